/*
 * One proposal on a service request as JSON: the ids of the proposal, request, customer and
 * vendor, a min-max price range in decimals, a comment, a creation time and a proposal number.
 */
using Newtonsoft.Json;
using System;

namespace NorraLix.Models.Services.Request
{
    public class ServiceProposalModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("service_request_id")]
        public int ServiceRequestId { get; set; }

        /// <summary>
        /// The type is named in full because NorraLix.Models.Services.Request, this class's own
        /// namespace, also holds a ServiceRequestModel, the base of the richer one used here.
        /// </summary>
        [JsonProperty("service_request")]
        public NorraLix.Models.Services.ServiceRequestModel ServiceRequest { get; set; }

        [JsonProperty("min_amount")]
        public decimal MinAmount { get; set; }

        [JsonProperty("max_amount")]
        public decimal MaxAmount { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("customer_id")]
        public int CustomerId { get; set; }

        [JsonProperty("vendor_id")]
        public int VendorId { get; set; }

        [JsonProperty("created_date")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("service_proposal_no")]
        public string ServiceProposalNo { get; set; }
    }
}
