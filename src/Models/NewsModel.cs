/*
 * One news entry from JSON: a title, a short description and a start date, the last read into a
 * DateTime.
 */
using Newtonsoft.Json;
using System;

namespace NorraLix.Models
{
    public class NewsModel
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("short_description")]
        public string ShortDescription { get; set; }

        [JsonProperty("start_date")]
        public DateTime StartDate { get; set; }
    }
}
