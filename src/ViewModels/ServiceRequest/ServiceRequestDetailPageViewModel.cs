/*
 * Bindable holder for the request shown on the detail page, plus a flag for showing its image
 * section. Both are set from outside; nothing here loads or derives them, and the flag stays false
 * until it is set.
 */
using NorraLix.Models.Services;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class ServiceRequestDetailPageViewModel : ServiceRequestViewModel
    {
        private ServiceRequestModel _serviceRequestModel;
        private bool _isVisibleImageSection;

        public ServiceRequestModel ServiceRequestModel
        {
            get { return _serviceRequestModel; }
            set
            {
                _serviceRequestModel = value;
                NotifyPropertyChanged(nameof(ServiceRequestModel));
            }
        }

        public bool IsVisibleImageSection
        {
            get { return _isVisibleImageSection; }
            set
            {
                _isVisibleImageSection = value;
                NotifyPropertyChanged(nameof(IsVisibleImageSection));
            }
        }

        public ServiceRequestDetailPageViewModel()
        {
        }
    }
}
