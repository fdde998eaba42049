/*
 * Code-behind for a page that lists service requests and filters them by category, vendor and
 * request-number text. The constructor takes the view model from the XAML binding context. It
 * subscribes to "Category" and "Vendor" messages, which the filter pages send back, and reruns the
 * view model's filtering when either selection changes. Text in the search bar installs a
 * predicate on the list's data source. Taps, buttons and swipes push or pop pages on the
 * application's main navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorraLix.Models.Services;
using NorraLix.Views.Account;
using NorraLix.Views.BO.ServiceRequest;
using NorraLix.Views.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.ListView.XForms;
using NorraLix.ViewModels.ServiceRequest;
using NorraLix.Models;
using Xamarin.Forms.Maps;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestListPage : ContentPage
    {
        /// <summary>
        /// Read from BindingContext in the constructor. Every handler assumes the XAML set a
        /// ServiceRequestListPageViewModel there.
        /// </summary>
        private ServiceRequestListPageViewModel _currentViewModel;
        /// <summary>
        /// Set by the first TextChanged event. While it is null, FilterServiceRequest lets every
        /// item through.
        /// </summary>
        private SearchBar searchBar;

        public ServiceRequestListPage(int categoryId = 0, int vendorId = 0)
        {
            InitializeComponent();
            // The as cast yields null if the context is another type, and the member accesses
            // below would then throw.
            _currentViewModel = BindingContext as ServiceRequestListPageViewModel;
                MessagingCenter.Subscribe<Category>(this, "Category", sender =>
                {
                    // A Category message with id 1064 hides the category filter row before the
                    // category is applied.
                    if (sender.id == 1064)
                    {
                        stkFilterCategory.IsVisible = false;
                    }

                    _currentViewModel.SelectedCategory = sender;
                    _currentViewModel.FilteredServiceRequests();
                });
                MessagingCenter.Subscribe<VendorModel>(this, "Vendor", sender =>
                {
                    // A vendor with Id 0 clears the vendor filter instead of selecting a vendor.
                    if (sender.Id == 0)
                    {
                        _currentViewModel.SelectedVendor = null;
                    }
                    else
                    {
                        _currentViewModel.SelectedVendor = sender;
                    }
                    _currentViewModel.FilteredServiceRequests();
                });
            // Constructor arguments preselect filters using bare models that hold only the id. A
            // value of 0 means no preselection.
            if (categoryId != 0) _currentViewModel.SelectedCategory = new Category { id = categoryId };
            if (vendorId != 0) _currentViewModel.SelectedVendor = new VendorModel { Id = vendorId };
            _currentViewModel.FilteredServiceRequests();
        }

        private void AddCreateRequest(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new CategorySelectionPage());
        }

        private void Listview_Refreshed(object sender, EventArgs e)
        {
            try
            {
                _currentViewModel.FilteredServiceRequests();
            }
            catch (Exception)
            {
            }
        }
        private void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // DataSource can be null before the list is populated. The predicate is then not
            // installed until a later keystroke.
            if (listView.DataSource != null)
            {
                listView.DataSource.Filter = FilterServiceRequest;
                listView.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Case-sensitive substring match on ServiceRequestNo, so text "12" keeps "SR-0012". Once
        /// any text is set, even an empty string, requests without a number are hidden.
        /// </summary>
        private bool FilterServiceRequest(object serviceRequestModel)
        {
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }
            else
            {
                ServiceRequestModel serviceRequest = serviceRequestModel as ServiceRequestModel;
                if (string.IsNullOrEmpty(serviceRequest.ServiceRequestNo))
                {
                    return false;
                }
                else if (serviceRequest.ServiceRequestNo.Contains(searchBar.Text))
                {
                    return true;
                }
            }
            return false;
        }

        private async void Listview_Tapped(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            // Disabling the tapped grid until navigation completes keeps a double tap from pushing
            // two detail pages.
            control.IsEnabled = false;
            // The request comes from the first gesture recognizer's CommandParameter, so the item
            // template must attach that recognizer first.
            var tapGestureRecognizer = (TapGestureRecognizer)control.GestureRecognizers[0];
            NorraLix.Models.Services.ServiceRequestModel serviceRequest = tapGestureRecognizer.CommandParameter as NorraLix.Models.Services.ServiceRequestModel;
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestDetailPage(serviceRequest));
            control.IsEnabled = true;
        }

        private async void CreateServiceRequest(object sender, EventArgs e)
        {
            Syncfusion.XForms.Border.SfBorder control = (Syncfusion.XForms.Border.SfBorder)sender;
            control.IsEnabled = false;
            // Without a signed-in customer the login modal opens. A customer whose vendor_id is 0
            // goes to company information first. Only after both checks does the create page open.
            // Each branch re-enables the button after its push completes.
            if (App.CurrentCustomer == null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                control.IsEnabled = true;
            }
            else
            {
                if (App.CurrentCustomer.vendor_id == 0)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage(), false);
                    control.IsEnabled = true;
                }
                else
                {
                    if (_currentViewModel.SelectedCategory?.id == 1064)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(null), false);
                        // Sent after the create page is pushed. This page's own "Category"
                        // subscription also receives it, so the list switches to id 1065 and
                        // refilters.
                        MessagingCenter.Send<Category>(new Category { id = 1065, Name = "İş İlanları - Genel" }, "Category");
                        control.IsEnabled = true;
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(null), false);
                        control.IsEnabled = true;
                    }
                }
            }
        }

        private void OpenFilter(object sender, EventArgs e)
        {
            // OpenFilter and DrawerToggle both toggle the same drawer, so either one closes it if
            // it is open.
            navigationDrawer.ToggleDrawer();
        }

        private void DrawerToggle(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        private async void FilterCategory(object sender, EventArgs e)
        {
            // The category page starts from id 616. The user's choice returns through the
            // "Category" subscription.
            await Application.Current.MainPage.Navigation.PushAsync(new FilterCategoryPage(new Category { id = 616 }));
        }

        private async void FilterVendor(object sender, EventArgs e)
        {
            // The chosen vendor returns as a "Vendor" message handled in the constructor.
            await Application.Current.MainPage.Navigation.PushAsync(new FilterVendorPage());
        }

        private void FilteredFavoriteProducts(object sender, EventArgs e)
        {
        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// A swipe pops this page, the same as the back button.
        /// </summary>
        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
