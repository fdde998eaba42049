/*
 * Wraps one ProductModel under the JSON key "product".
 */
using Newtonsoft.Json;
using NorraLix.Models.Services;

namespace NorraLix.Models.Request
{
    public class ProductRequestModel
    {
        [JsonProperty("product")]
        public ProductModel ProductModel { get; set; }
    }
}
