/*
 * Fills the service request list with published requests, newest first. LoadServiceRequestList
 * loads them unfiltered, and FilteredServiceRequests narrows them by the selected category and
 * vendor. The filtered path builds its query string step by step, putting '?' before the first
 * parameter and '&' before the rest. It records that URL in _requestedUrl before awaiting, so a
 * later call makes an earlier answer stale. A null response leaves the current list in place.
 */
using Acr.UserDialogs;
using NorraLix.BL.Category;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class ServiceRequestListPageViewModel : ServiceRequestViewModel
    {
        private ObservableCollection<ServiceRequestModel> _serviceRequestList;
        private CategoryManager _categoryManager;
        private bool _isRefreshing;
        private Category _selectedCategory;
        private VendorModel _selectedVendor;
        /// <summary>
        /// Holds the URL of the latest FilteredServiceRequests call; only the response that matches
        /// it is applied.
        /// </summary>
        private string _requestedUrl;

        public ObservableCollection<ServiceRequestModel> ServiceRequestList
        {
            get { return _serviceRequestList; }
            set
            {
                _serviceRequestList = value;
                NotifyPropertyChanged(nameof(ServiceRequestList));
            }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                NotifyPropertyChanged(nameof(IsRefreshing));
            }
        }

        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged(nameof(SelectedCategory));
            }
        }

        public VendorModel SelectedVendor
        {
            get { return _selectedVendor; }
            set
            {
                _selectedVendor = value;
                NotifyPropertyChanged(nameof(SelectedVendor));
            }
        }

        public ServiceRequestListPageViewModel()
        {
        }

        public async void FilteredServiceRequests()
        {
            IsBusy = true;
            UserDialogs.Instance.ShowLoading();
            var serviceManager = new ServiceManager();
            var url = Constraints.ServiceRequests;
            // Category id 616 adds no categoryId parameter, the same as having no category. For
            // example, category 5 and vendor 7 on a base URL without '?' give
            // "{ServiceRequests}?categoryId=5&vendorId=7&published=true".
            if (SelectedCategory != null && SelectedCategory.id != 616)
            {
                url += url.Contains("?") ? string.Format("&categoryId={0}", SelectedCategory.id) : string.Format("?categoryId={0}", SelectedCategory.id);
            }
            if (SelectedVendor != null)
            {
                url += url.Contains("?") ? string.Format("&vendorId={0}", SelectedVendor.Id) : string.Format("?vendorId={0}", SelectedVendor.Id);
            }

            url += url.Contains("?") ? "&published=true" : "?published=true";

            // The URL is recorded before the await, so any call started while this one waits
            // overwrites it.
            _requestedUrl = url;
            var response = await serviceManager.Get<ServiceRequestResponseModel>(url);
            // A filter asked for while this one loaded (the page's own load on open, then the
            // opener's "Category"/"Vendor" message) wins: this answer is dropped.
            if (url != _requestedUrl)
                return;

            if (response == null)
            {
                UserDialogs.Instance.HideLoading();
                IsRefreshing = false;
                IsBusy = false;
                return;
            }

            // Without a category filter (null or 616), requests whose CategoryId is 1064 are left
            // out; with a filter, the server's list is kept whole. Both lists are ordered by
            // CreatedDate descending.
            if (SelectedCategory?.id == 616 || SelectedCategory==null)
            {
                ServiceRequestList = new ObservableCollection<ServiceRequestModel>(response.ServiceRequests.Where(x => x.CategoryId != 1064).OrderByDescending(x => x.CreatedDate));
            }
            else
            {
                ServiceRequestList = new ObservableCollection<ServiceRequestModel>(response.ServiceRequests.OrderByDescending(x => x.CreatedDate));
            }

            NotifyPropertyChanged(nameof(ServiceRequestList));
            IsBusy = false;
            IsRefreshing = false;
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Runs only when RequestCheck reports no error; otherwise nothing is fetched or changed.
        /// It does not touch _requestedUrl, so it never makes a pending filtered call stale.
        /// </summary>
        internal async void LoadServiceRequestList()
        {
            var check = RequestCheck();
            if (!check.IsHasError)
            {
                var serviceManager = new ServiceManager();
                var url = Constraints.ServiceRequests;
                // published=true is appended with '?' or '&', depending on whether the base URL
                // already has a query.
                url += url.Contains("?") ? "&published=true" : "?published=true";

                IsBusy = false;
                var response = await serviceManager.Get<ServiceRequestResponseModel>(url);

                // On failure the pull-to-refresh spinner is stopped too.
                if (response == null)
                {
                    IsRefreshing = false;
                    UserDialogs.Instance.Alert("Lütfen daha sonra tekrar deneyiniz...");
                    return;
                }

                // An empty result keeps the previous list instead of clearing it.
                if (response.ServiceRequests.Any())
                {
                    ServiceRequestList = new ObservableCollection<ServiceRequestModel>(response.ServiceRequests?.OrderByDescending(x => x.CreatedDate));
                }

                IsRefreshing = false;
                NotifyPropertyChanged(nameof(IsRefreshing));
            }
        }
    }
}
