/*
 * Loads the current vendor's service request listings for the back-office list page. It reuses
 * GetServiceRequestByVendorId from its base class and shows the results newest first.
 */
using System;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.ListView.XForms;


namespace NorraLix.ViewModels.BO.ServiceRequest
{
    public class ServiceRequestListPageViewModel : ViewModels.ServiceRequest.ServiceRequestViewModel
    {

        ObservableCollection<ServiceRequestModel> _serviceRequestList;
        public ObservableCollection<ServiceRequestModel> ServiceRequestList
        {
            get { return _serviceRequestList; }
            set
            {
                _serviceRequestList = value;
                NotifyPropertyChanged(nameof(ServiceRequestList));
            }
        }

        public ServiceRequestListPageViewModel()
        {

        }

        /// <summary>
        /// IsBusy is raised at the start and cleared on every exit path. A vendor id of 0 exits
        /// quietly, while a null reply shows a try-later alert.
        /// </summary>
        internal async void LoadServiceRequestList()
        {
            IsBusy = true;
            if (App.CurrentCustomer.vendor_id == 0)
            {
                IsBusy = false;
                return;
            }

            ServiceRequestResponseModel response = await GetServiceRequestByVendorId(App.CurrentCustomer.vendor_id);

            if (response==null)
            {
                IsBusy = false;
                UserDialogs.Instance.Alert("Lütfen daha sonra tekrar deneyiniz...");
                return;
            }

            // A reply without a list leaves ServiceRequestList as it was. Otherwise the list is
            // rebuilt sorted by CreatedDate in descending order, so the newest request comes
            // first.
            if (response.ServiceRequests != null)
            {
                ServiceRequestList = new ObservableCollection<ServiceRequestModel>(response.ServiceRequests?.OrderByDescending(x => x.CreatedDate));
            }

            IsBusy = false;
        }
    }
}
