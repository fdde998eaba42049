using Newtonsoft.Json;

namespace NorraLix.Models.Services
{
    /// <summary>
    /// A service request as the lists and pages show it: the request with its vendor, its running number and the
    /// count of proposals made on it.
    /// </summary>
    public class ServiceRequestModel : Request.ServiceRequestModel
    {
        [JsonProperty("vendor")]
        public VendorModel Vendor { get; set; }

        [JsonProperty("service_request_no")]
        public string ServiceRequestNo { get; set; }

        [JsonProperty("proposal_count")]
        public int ProposalCount { get; set; }
    }
}
