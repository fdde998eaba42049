/*
 * A stored picture as JSON: its numeric "id" and its "picture_url" string.
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Response
{
    public class VendorPictureMappingModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("picture_url")]
        public string PictureUrl { get; set; }
    }
}
