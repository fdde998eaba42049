/*
 * Wraps a customer model under the JSON key customer for use as a request body.
 */
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;

namespace NorraLix.Models.Services.Request
{
    public class UpdateCustomerRequestModel
    {
        [JsonProperty("customer")]
        public CustomerModel CustomerModel { get; set; }
    }
}
