/*
 * Describes a service request in snake_case JSON. The constructor starts Images as an empty list,
 * so items can be added before any assignment.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using NorraLix.Models.Services.Response;

namespace NorraLix.Models.Services.Request
{
    public class ServiceRequestModel
    {
        public ServiceRequestModel()
        {
            Images = new List<NorraLix.Models.Services.Response.ImageModel>();
        }

        [JsonProperty("images")]
        public List<NorraLix.Models.Services.Response.ImageModel> Images { get; set; }

        /// <summary>
        /// Nullable, so a missing or null published value stays null instead of false.
        /// </summary>
        [JsonProperty("published")]
        public bool? Published { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("category_id")]
        public int CategoryId { get; set; }

        [JsonProperty("subcategory_id")]
        public int SubCategoryId { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("customer_id")]
        public int CustomerId { get; set; }

        [JsonProperty("category_name")]
        public string CategoryName { get; set; }

        [JsonProperty("subcategory_name")]
        public string SubCategoryName { get; set; }

        [JsonProperty("vendor_id")]
        public int VendorId { get; set; }

        /// <summary>
        /// The JSON key is spelled differently from the property name; changing it changes which
        /// field is read and written.
        /// </summary>
        [JsonProperty("careated_date")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("is_completed")]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Non-nullable DateTime, so an absent date stays DateTime.MinValue.
        /// </summary>
        [JsonProperty("completed_date")]
        public DateTime CompletedDate { get; set; }

        /// <summary>
        /// Left out of serialized JSON when null, and a JSON null is skipped when reading.
        /// </summary>
        [JsonProperty("customer", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerModel CustomerModel { get; set; }
    }
}
