/*
 * Base for the service-request view models. It gives them two protected fetches from the
 * ServiceRequests endpoint: all requests, or the requests for one vendor id. Each fetch builds a
 * new ServiceManager and returns the service's result as it comes.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class ServiceRequestViewModel: BaseViewModel
    {
        protected async Task<ServiceRequestResponseModel> GetServiceRequests()
        {
            ServiceManager serviceManager = new ServiceManager();

            return await serviceManager.Get<ServiceRequestResponseModel>(string.Format(Constraints.ServiceRequests));
        }

        protected async Task<ServiceRequestResponseModel> GetServiceRequestByVendorId(int vendorId = 0)
        {
            ServiceManager serviceManager = new ServiceManager();
            // The default vendorId of 0 still sends "?vendorId=0".
            return await serviceManager.Get<ServiceRequestResponseModel>(string.Format("{0}?vendorId={1}", Constraints.ServiceRequests,vendorId));
        }
    }
}
