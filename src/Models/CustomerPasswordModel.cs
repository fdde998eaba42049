/*
 * One customer's password change: the customer id, the old password and the new password, as
 * snake_case JSON properties.
 */
using Newtonsoft.Json;

namespace NorraLix.Models
{
    public class CustomerPasswordModel
    {
        [JsonProperty("customer_id")]
        public int CustomerId { get; set; }

        [JsonProperty("old_password")]
        public string OldPassword { get; set; }

        [JsonProperty("new_password")]
        public string NewPassword { get; set; }
    }
}
