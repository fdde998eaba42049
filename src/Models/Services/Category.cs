/*
 * A category as JSON: id, name, the parent category's id, meta keywords and an image.
 * ExpertiseImagePath returns that image's src, gives null when image is null, and is left out of
 * JSON.
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Services
{
    public class Category
    {
        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parent_category_id")]
        public int parent_category_id { get; set; }

        [JsonProperty("meta_keywords")]
        public string meta_keywords { get; set; }

        [JsonProperty("image")]
        public CategoryImage image { get; set; }

        [JsonIgnore]
        public string ExpertiseImagePath => image?.src;

        public class CategoryImage
        {
            [JsonProperty("src")]
            public string src { get; set; }
        }
    }
}
