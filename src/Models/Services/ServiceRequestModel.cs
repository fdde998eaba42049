using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NorraLix.Models.Services
{
    public class ServiceRequestModel
    {
        public ServiceRequestModel()
        {
            Images = new List<NorraLix.Models.Services.Response.ImageModel>();
        }

        [JsonProperty("images")]
        public List<NorraLix.Models.Services.Response.ImageModel> Images { get; set; }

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

        [JsonProperty("careated_date")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("vendor")]
        public VendorModel Vendor { get; set; }

        [JsonProperty("service_request_no")]
        public string ServiceRequestNo { get; set; }

        [JsonProperty("proposal_count")]
        public int ProposalCount { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
