/*
 * Code-behind for an account screen that takes its view model from the XAML binding context. On
 * each appearance it asks that view model to re-announce the guest and logged-in visibility flags
 * and the current user, so bindings refresh after a login or logout made on another page. Tap
 * handlers push sign-up, login, info and back-office pages onto the main page's navigation, or
 * open external sites through the system launcher. Logging off clears settings and the app-wide
 * user fields, then replaces the main page with a fresh home stack.
 */
using NorraLix.ViewModels.Account;
using NorraLix.Views.BO.ServiceProposal;
using NorraLix.Views.BO.ServiceRequest;
using NorraLix.Views.Forms;
using NorraLix.Views.Home;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor, and null when the binding context from the XAML is not a
        /// MyAccountPageViewModel.
        /// </summary>
        MyAccountPageViewModel _currentViewModel;

        public MyAccountPage()
        {
            InitializeComponent();
            // Read after InitializeComponent, which loads the XAML that sets the binding context.
            _currentViewModel = this.BindingContext as MyAccountPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The notifications are posted to the main thread so bound controls update there. The
            // three names are passed as strings, so they must match the view model's property
            // names exactly.
            Device.BeginInvokeOnMainThread(() =>
            {
                _currentViewModel.NotifyPropertyChanged("ShowToGuestUser");
                _currentViewModel.NotifyPropertyChanged("ShowToLoggedUser");
                _currentViewModel.NotifyPropertyChanged("CurrentUser");
            });
        }

        private async void ToRegisterPage(object sender, EventArgs e)
        {
            // The cast assumes the handler is attached to a Grid; any other sender throws
            // InvalidCastException.
            var control = (Grid)sender;

            // STOP DUAL TAP
            control.IsEnabled = false;

            // The Grid stays disabled until the modal push completes, so a second tap during the
            // transition cannot open a second page.
            await Application.Current.MainPage.Navigation.PushModalAsync(new SignUpPage());

            // OPEN CONTROL TAP
            control.IsEnabled = true;
        }

        private async void ToLoginPage(object sender, EventArgs e)
        {
            var control = (Grid)sender;

            // STOP DUAL TAP
            control.IsEnabled = false;

            await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());

            // OPEN CONTROL TAP
            control.IsEnabled = true;
        }

        private void LogOff(object sender, EventArgs e)
        {
            // Both the persisted settings and the in-memory customer and vendor are cleared, so
            // the new home page starts with no signed-in user.
            Helpers.Settings.ClearEverything();

            // CLEAR CURRENT USER
            App.CurrentCustomer = null;
            App.CurrentVendor = null;

            // Replacing MainPage instead of pushing discards the whole navigation stack, so Back
            // cannot return to this page.
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        #region FIRMA
        private async void ToCompanyInformationPage(object sender, EventArgs e)
        {
            var control = (Grid)sender;

            // STOP DUAL TAP
            control.IsEnabled = false;

            // This page is pushed onto the stack rather than shown modally, so Back returns here.
            await Application.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage());

            // OPEN CONTROL TAP
            control.IsEnabled = true;
        }

        private async void ToAboutUsPage(object sender, EventArgs e)
        {
            var control = (Grid)sender;

            // STOP DUAL TAP
            control.IsEnabled = false;

            await Application.Current.MainPage.Navigation.PushModalAsync(new AboutUsPage());

            // OPEN CONTROL TAP
            control.IsEnabled = true;
        }
        #endregion

        #region INFO
        private async void ToApplicationBelvoZa(object sender, EventArgs e)
        {
            // Launcher passes the address to the system, which opens it outside the app.
            Xamarin.Essentials.Launcher.OpenAsync("http://forms.youth-association.example/form/3");
        }

        private void ToEServices(object sender, EventArgs e)
        {
            Xamarin.Essentials.Launcher.OpenAsync("http://forms.youth-association.example");
        }

        private void ToWebSite(object sender, EventArgs e)
        {
            Xamarin.Essentials.Launcher.OpenAsync("http://www.youth-association.example");
        }
        #endregion

        #region OTHERS

        private async void ToMyProducts(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new BO.Products.ProductListPage());
        }

        private async void ToMyCampaigns(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new BO.VendorSlider.VendorSliderListPage());
        }

        private async void ToServiceRequestListPage(object sender, EventArgs e)
        {
            // The false argument turns off the push animation, as it does in the three account
            // handlers below.
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(), false);
        }

        #endregion

        #region HESAP GENEL
        private async void Tapped_PasswordChange(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new PasswordChangePage(), false);
        }

        private async void Tapped_MyProfile(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new MyProfilePage(), false);
        }

        private async void Tapped_MyOffer(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceProposalList(), false);
        }
        #endregion
    }
}
