/*
 * Proposals under the JSON key "service_proposals"; the list starts empty, and its item type comes
 * from the Services.Request namespace imported above.
 */
using Newtonsoft.Json;
using NorraLix.Models.Services.Request;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class ServiceProposalResponseModel
    {
        public ServiceProposalResponseModel()
        {
            ServiceProposals = new List<ServiceProposalModel>();
        }

        [JsonProperty("service_proposals")]
        public List<ServiceProposalModel> ServiceProposals { get; set; }
    }
}
