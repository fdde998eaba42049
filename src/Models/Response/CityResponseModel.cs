/*
 * Cities under the JSON key "cities"; the constructor starts the list empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Response
{
    public class CityResponseModel
    {
        public CityResponseModel()
        {
            Cities = new List<CityModel>();
        }

        [JsonProperty("cities")]
        public List<CityModel> Cities { get; set; }
    }
}
