/*
 * A customer account as JSON: id, username, first and last name, email, password, an active flag,
 * role ids and a vendor id; the constructor starts role_ids as an empty list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class CustomerModel
    {
        public CustomerModel()
        {
            role_ids = new List<int>();
        }

        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("username")]
        public string username { get; set; }

        [JsonProperty("first_name")]
        public string first_name { get; set; }

        [JsonProperty("last_name")]
        public string last_name { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string password { get; set; }

        [JsonProperty("active")]
        public bool active { get; set; }

        [JsonProperty("role_ids")]
        public List<int> role_ids { get; set; }

        [JsonProperty("vendor_id")]
        public int vendor_id { get; set; }

        /// <summary>
        /// Not serialized; string concatenation turns a null part into an empty string, so a
        /// missing last name leaves a trailing space.
        /// </summary>
        [JsonIgnore]
        public string FullName => first_name + " " + last_name;
    }
}
