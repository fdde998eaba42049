/*
 * Categories under the JSON key "categories"; the constructor starts the list empty rather than
 * null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services
{
    public class CategoryModel
    {
        public CategoryModel()
        {
            categories = new List<Category>();
        }

        [JsonProperty("categories")]
        public List<Category> categories { get; set; }
    }
}
