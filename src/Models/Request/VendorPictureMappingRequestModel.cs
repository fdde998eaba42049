/*
 * Wraps a VendorPictureMappingDTO under the JSON key "vendor_picture_mapping"; the property starts
 * null.
 */
using Newtonsoft.Json;

namespace NorraLix.Models.Request
{
    public class VendorPictureMappingRequestModel
    {
        [JsonProperty("vendor_picture_mapping")]
        public VendorPictureMappingDTO VendorPictureMapping { get; set; }
    }
}
