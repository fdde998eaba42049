/*
 * Wraps a CustomerModel under the JSON key "customer"; the constructor creates it, so callers can
 * fill Customer's fields at once.
 */
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;

namespace NorraLix.Models.Services.Request
{
    public class RegisterCustomerRequestModel
    {
        public RegisterCustomerRequestModel()
        {
            Customer = new CustomerModel();
        }

        [JsonProperty("customer")]
        public CustomerModel Customer { get; set; }
    }
}
