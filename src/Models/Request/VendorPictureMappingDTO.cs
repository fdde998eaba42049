/*
 * Links a picture to a vendor: the vendor's id and an ImageModel, as "vendor_id" and "image".
 */
using Newtonsoft.Json;
using NorraLix.Models.Services.Response;

namespace NorraLix.Models.Request
{
    public class VendorPictureMappingDTO
    {
        [JsonProperty("vendor_id")]
        public int VendorId { get; set; }

        [JsonProperty("image")]
        public ImageModel ImageModel { get; set; }
    }
}
