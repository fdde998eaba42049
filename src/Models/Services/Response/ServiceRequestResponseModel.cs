/*
 * Service requests under the JSON key "service_requests"; the constructor starts the list empty
 * rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class ServiceRequestResponseModel
    {
        public ServiceRequestResponseModel()
        {
            ServiceRequests = new List<ServiceRequestModel>();
        }

        [JsonProperty("service_requests")]
        public List<ServiceRequestModel> ServiceRequests { get; set; }
    }
}
