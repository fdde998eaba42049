/*
 * Wraps one proposal under the JSON key service_proposal for CreateProposal's post body.
 */
namespace NorraLix.Models.Services.Request
{
    using Newtonsoft.Json;

    public class ServiceProposalRequestModel
    {
        [JsonProperty("service_proposal")]
        public ServiceProposalModel ServiceProposalModel { get; set; }
    }
}
