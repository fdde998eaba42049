/*
 * Holds products under the JSON key "products"; the constructor sets an empty list, so a new
 * instance does not start with null.
 */
using Newtonsoft.Json;
using NorraLix.Models.Services;
using System.Collections.Generic;

namespace NorraLix.Models
{
    public class FavoriteProductList
    {
        public FavoriteProductList()
        {
            Products = new List<ProductModel>();
        }

        [JsonProperty("products")]
        public List<ProductModel> Products { get; set; }
    }
}
