/*
 * Wraps a CustomerPasswordModel under the JSON key "customer_password"; the property starts null.
 */
using Newtonsoft.Json;

namespace NorraLix.Models
{
    public class CustomerPasswordRequestModel
    {
        [JsonProperty("customer_password")]
        public CustomerPasswordModel CustomerPassword { get; set; }
    }
}
