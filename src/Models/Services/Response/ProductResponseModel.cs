/*
 * Products under the JSON key "products"; the constructor starts the list empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class ProductResponseModel
    {
        public ProductResponseModel()
        {
            products = new List<ProductModel>();
        }

        [JsonProperty("products")]
        public List<ProductModel> products { get; set; }
    }
}
