/*
 * A product as JSON: images, id, name, full description, price and old price, a published flag,
 * the vendor's id, and the category's id and name. The constructor starts Images as an empty list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services
{
    public class ProductModel
    {
        public ProductModel()
        {
            Images = new List<NorraLix.Models.Services.Response.ImageModel>();
        }

        [JsonProperty("images")]
        public List<NorraLix.Models.Services.Response.ImageModel> Images { get; set; }

        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("full_description")]
        public string full_description { get; set; }

        /// <summary>
        /// Price and old_price are decimal, so an amount such as 0.1 stays exact, which a double
        /// could not guarantee.
        /// </summary>
        [JsonProperty("price")]
        public decimal price { get; set; }

        [JsonProperty("old_price")]
        public decimal old_price { get; set; }

        [JsonProperty("published")]
        public bool published { get; set; }

        [JsonProperty("vendor_id")]
        public int vendor_id { get; set; }

        [JsonProperty("category_id")]
        public int CategoryId { get; set; }

        [JsonProperty("category_name")]
        public string CategoryName { get; set; }
    }
}
