/*
 * A single integer read from the JSON key "count".
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Services
{
    public class CategoryCountModel
    {
        [JsonProperty("count")]
        public int Count { get; set; }
    }
}
