/*
 * Vendors under the JSON key "vendors"; the constructor starts the list empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class VendorResponseModel
    {
        public VendorResponseModel()
        {
            Vendors = new List<VendorModel>();
        }

        [JsonProperty("vendors")]
        public List<VendorModel> Vendors { get; set; }
    }
}
