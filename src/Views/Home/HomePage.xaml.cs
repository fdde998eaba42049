/*
 * Code-behind for the home screen: it sets up the item templates for the product and
 * service-request lists, plays a slide-in animation, and handles taps that open other pages
 * through App.Current.MainPage.Navigation. Most tap handlers disable the tapped control while the
 * push is awaited and re-enable it afterwards, so repeated taps can't stack duplicate pages.
 * Several handlers send a Category through MessagingCenter under the "Category" key once the push
 * has completed. The two create handlers check App.CurrentCustomer first: with no customer they
 * open the login modal, with a vendor_id of 0 the company information page, and otherwise the
 * create page.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Home;
using NorraLix.Views.Account;
using NorraLix.Views.BO;
using NorraLix.Views.BO.ServiceRequest;
using NorraLix.Views.ContractedBrands;
using NorraLix.Views.Forms;
using NorraLix.Views.News;
using NorraLix.Views.Product;
using NorraLix.Views.ServiceRequest;
using NorraLix.Views.Vendor;
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Launcher = Xamarin.Essentials.Launcher;
using Vibration = Xamarin.Essentials.Vibration;
using ServiceRequestListPage = NorraLix.Views.ServiceRequest.ServiceRequestListPage;

namespace NorraLix.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Soft-cast copy of the BindingContext; it is null when the context is not a
        /// HomePageViewModel.
        /// </summary>
        HomePageViewModel _currentViewModel;
        int panCount;
        public HomePage()
        {
            InitializeComponent();
            // Set after InitializeComponent because the named fields productList and
            // serviceRequestList are only assigned by that call.
            productList.ItemTemplate = CreateProductItemTemplate();
            serviceRequestList.ItemTemplate = CreateServiceRequestTemplate();

            // Read after InitializeComponent so that a BindingContext set in the XAML is already
            // present.
            _currentViewModel = BindingContext as HomePageViewModel;
            // Runs as async void and is not awaited, so the constructor returns while the
            // animation is still playing.
            Animation();
        }

        private async void Animation()
        {
            // A duration of 0 moves the view 200 units down at once, so the next call slides it
            // from y=200 back to 0 over 500 ms.
            await scroll.TranslateTo(0, 200, 0, null);
            await scroll.TranslateTo(0, 0, 500, Easing.Linear);
        }

        async Task LoadFeed()
        {
            await Task.Delay(0);
        }

        private void ToEServices(object sender, EventArgs e)
        {
            Launcher.OpenAsync("http://e-services.example");
        }
        private void ToBelvoZaWebSite(object sender, EventArgs e)
        {
            Launcher.OpenAsync("https://www.association.example");
        }
        private void ToWhyVendorInfoPage(object sender, EventArgs e)
        {
            // Gives 150 ms of haptic feedback before the modal page opens.
            Vibration.Vibrate(150);
            App.Current.MainPage.Navigation.PushModalAsync(new Common.WhyVendorInfo());
        }

        private async void ToSignupPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            await App.Current.MainPage.Navigation.PushModalAsync(new SignUpPage());
        }
        private void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void ToCreateProposalPage(object sender, EventArgs e)
        {
        }
        private void Tapped_CreateRequest(object sender, EventArgs e)
        {

        }
        private async void ToServiceRequestListPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(0, 0));

        }
        private async void Tapped_ListviewItem(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            // Relies on the tapped StackLayout having a TapGestureRecognizer as its first
            // recognizer, with a Category as its CommandParameter. The casts throw if the layout
            // or recognizer types differ.
            Category selectedCategory = ((TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0]).CommandParameter as Category;
            // The chosen category's id is passed as the first argument and 0 as the second.
            // ToServiceRequestListPage passes 0 for both.
            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(selectedCategory.id, 0));
        }
        private async void ToServiceRequestList(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            // Disabling the Grid during the awaited push blocks a second tap from pushing another
            // copy of the page.
            control.IsEnabled = false;

            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(0, 0));
            // Sent only after PushAsync completes, so the new page is already on the stack when
            // the message goes out. ToProductListPage and ToJobPostings follow the same pattern
            // with their own fixed ids.
            MessagingCenter.Send<Category>(new Category { id = 616, Name = "Tüm Kategoriler" }, "Category");
            control.IsEnabled = true;
        }
        private async void ToVendorListPage(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            control.IsEnabled = false;

            await App.Current.MainPage.Navigation.PushAsync(new VendorListPage());
            control.IsEnabled = true;
        }
        private async void ToAggrementCompanies(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            control.IsEnabled = false;

            await App.Current.MainPage.Navigation.PushAsync(new ContractedBrandsPage());
            control.IsEnabled = true;
        }

        private async void ToNewsPage(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            control.IsEnabled = false;

            await App.Current.MainPage.Navigation.PushAsync(new NewsListPage());
            control.IsEnabled = true;
        }
        private async void ToProductListPage(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            control.IsEnabled = false;

            await App.Current.MainPage.Navigation.PushAsync(new ProductListPage());
            MessagingCenter.Send<Category>(new Category { id = 1063, Name = "Tüm Kategoriler" }, "Category");
            control.IsEnabled = true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

        }
        private async void To_ProductDetail(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            stackLayout.IsEnabled = false;
            // Same recognizer precondition as Tapped_ListviewItem, but the parameter must be a
            // ProductModel. Only its id goes to the detail page.
            ProductModel selectedProduct = ((TapGestureRecognizer)stackLayout.GestureRecognizers[0]).CommandParameter as ProductModel;
            await App.Current.MainPage.Navigation.PushAsync(new ProductDetailPage(selectedProduct.id));
            stackLayout.IsEnabled = true;
        }
        private async void To_ServiceRequest(object sender, EventArgs e)
        {
            StackLayout control = (StackLayout)sender;
            control.IsEnabled = false;
            ServiceRequestModel selectedServiceRequest = ((TapGestureRecognizer)control.GestureRecognizers[0]).CommandParameter as ServiceRequestModel;
            // Unlike the product handler, the whole ServiceRequestModel is passed rather than its
            // id.
            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestDetailPage(selectedServiceRequest));
            control.IsEnabled = true;
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            StackLayout swipedLayout = (StackLayout)sender;
            // The two awaited moves run one after the other: 100 units down over 100 ms, then back
            // to 0 over 100 ms, each with a bounce easing.
            await swipedLayout.TranslateTo(0, 100, 100, Easing.BounceOut);
            await swipedLayout.TranslateTo(0, 0, 100, Easing.BounceOut);
        }

        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
        }

        private async void ToJobPostings(object sender, EventArgs e)
        {
            Grid control = (Grid)sender;
            control.IsEnabled = false;
            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(0, 0));
            MessagingCenter.Send<Category>(new Category { id = 1064, Name = "İş İlanları - Genel" }, "Category");
            control.IsEnabled = true;
        }

        private async void CreateServiceRequest(object sender, EventArgs e)
        {
            var control = (Frame)sender;
            control.IsEnabled = false;

            // With no signed-in customer, the login page opens modally and the method returns
            // early. The control is re-enabled first so it isn't left disabled.
            if (App.CurrentCustomer == null)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                control.IsEnabled = true;
                return;
            }

            // A customer whose vendor_id is 0 goes to CompanyInformationPage instead of the create
            // page. Both pushes pass false, so they run without a transition animation.
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await App.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage(), false);
                control.IsEnabled = true;
            }
            else
            {
                // Passing null opens the create-or-update page with no existing request supplied.
                await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(null), false);
                control.IsEnabled = true;
            }
        }


        /// <summary>
        /// Uses the same login and vendor_id checks as CreateServiceRequest. The only difference is
        /// the Category message sent after the create page has been pushed.
        /// </summary>
        private async void CreateServiceRequestForJobPosting(object sender, EventArgs e)
        {
            var control = (Frame)sender;
            control.IsEnabled = false;

            if (App.CurrentCustomer == null)
            {
                await App.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                control.IsEnabled = true;
                return;
            }
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await App.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage(), false);
                control.IsEnabled = true;
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(null), false);
                // This id differs from the one ToJobPostings sends (1064), although both messages
                // carry the same display name.
                MessagingCenter.Send<Category>(new Category { id = 1065, Name = "İş İlanları - Genel" }, "Category");
                control.IsEnabled = true;
            }

        }
    }
}
