/*
 * Customers under the JSON key "customers", the same shape as CustomerResponseModel; the list
 * starts empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorraLix.Models.Services.Response
{
    public class RegisterCustomerResponseModel
    {
        public RegisterCustomerResponseModel()
        {
            customers = new List<CustomerModel>();
        }

        [JsonProperty("customers")]
        public List<CustomerModel> customers { get; set; }
    }
}
