/*
 * Shows one service request and routes its buttons, taps and swipe gesture to navigation. The
 * constructor hands the request to the view model that XAML creates and stores it in app-wide
 * state. It also sets two visibility flags. The event handlers read that request back from the
 * view model to build the pages they open.
 */
using System;
using System.Linq;
using NorraLix.ViewModels.ServiceRequest;
using NorraLix.Models.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.Models.Services.Response;
using NorraLix.Views.ServiceProposal;
using NorraLix.Views.Vendor;
using NorraLix.Views.Forms;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestDetailPage
    {
        ServiceRequestDetailPageViewModel _currentViewModel;

        public ServiceRequestDetailPage(Models.Services.ServiceRequestModel model)
        {
            InitializeComponent();

            // BindingContext exists only after InitializeComponent runs, and a context of another
            // type would make the next line throw.
            _currentViewModel = BindingContext as ServiceRequestDetailPageViewModel;
            _currentViewModel.ServiceRequestModel = model;
            // This app-wide value is overwritten each time a detail page is built.
            App.CurrentServiceRequest = model;

            // Images must be non-null here, since Any() is called on it directly.
            if (_currentViewModel.ServiceRequestModel.Images.Any())
            {
                _currentViewModel.IsVisibleImageSection = true;
            }
            else
            {
                _currentViewModel.IsVisibleImageSection = false;
            }

            // Hides the proposal button when the signed-in customer owns this request.
            if (App.CurrentCustomer?.id == model.CustomerId)
            {
                tbutton.IsVisible = false;
            }
            else
            {
                tbutton.IsVisible = true;
            }
        }

        async void ToCreateProposalPage(object sender, EventArgs e)
        {
            if (App.CurrentCustomer == null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
            }
            else
            {
                // Category 1064 opens the proposal page with false, and every other category opens
                // it with true.
                if (_currentViewModel.ServiceRequestModel.CategoryId == 1064)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CreateServiceProposalPage(false));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CreateServiceProposalPage(true));
                }
            }
        }

        async void BackPage(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        async void Tapped_VendorDetail(object sender, EventArgs e)
        {
            var control = (Syncfusion.XForms.Border.SfBorder)sender;
            // Disabling the control while the push is awaited stops repeated taps from stacking
            // duplicate pages.
            control.IsEnabled = false;
            // A request with no vendor opens the vendor page with id 0.
            await Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(_currentViewModel.ServiceRequestModel.Vendor?.Id ?? 0));
            control.IsEnabled = true;
        }

        async void ImageShow(object sender, EventArgs e)
        {
            var control = (StackLayout)sender;
            control.IsEnabled = false;
            await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceRequestAlbumPopupPage(_currentViewModel.ServiceRequestModel));
            control.IsEnabled = true;
        }

        /// <summary>
        /// Swiping pops the page just like BackPage.
        /// </summary>
        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
