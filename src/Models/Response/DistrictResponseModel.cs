/*
 * Districts under the JSON key "districts"; the constructor starts the list empty, so a new
 * instance never holds null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Response
{
    public class DistrictResponseModel
    {
        public DistrictResponseModel()
        {
            Districts = new List<DistrictModel>();
        }

        [JsonProperty("districts")]
        public List<DistrictModel> Districts { get; set; }
    }
}
