/*
 * Empty view model for the service request page; adds nothing to its base.
 */
namespace NorraLix.ViewModels.ServiceRequest
{
    public class ServiceRequestPageViewModel :ServiceRequestViewModel
    {
        public ServiceRequestPageViewModel()
        {
        }
    }
}
