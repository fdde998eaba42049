/*
 * A city as JSON: its numeric "id" and its "name".
 */
using Newtonsoft.Json;

namespace NorraLix.Models
{
    public class CityModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
