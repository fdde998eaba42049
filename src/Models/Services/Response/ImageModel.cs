/*
 * An image as JSON: a source, raw bytes, a string attachment, a MIME type and a name; Json.NET
 * writes and reads the byte array as a base64 string.
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Services.Response
{
    public class ImageModel
    {
        [JsonProperty("src")]
        public string Src { get; set; }

        [JsonProperty("binary")]
        public byte[] Binary { get; set; }

        [JsonProperty("attachment")]
        public string Attachment { get; set; }

        [JsonProperty("mime_type")]
        public string MimeType { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
