/*
 * News entries under the JSON key "news"; the constructor starts the list empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Response
{
    public class NewsResponseModel
    {
        public NewsResponseModel()
        {
            News = new List<NewsModel>();
        }

        [JsonProperty("news")]
        public List<NewsModel> News { get; set; }
    }
}
