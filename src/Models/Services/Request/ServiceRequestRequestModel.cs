/*
 * Wraps a service request under service_request, starting with an empty model rather than null.
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Services.Request
{
    public class ServiceRequestRequestModel
    {
        [JsonProperty("service_request")]
        public ServiceRequestModel ServiceRequestModel { get; set; } = new ServiceRequestModel();
    }
}
