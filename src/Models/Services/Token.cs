/*
 * Holds one string read from the JSON key "access_token".
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Services
{
    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
