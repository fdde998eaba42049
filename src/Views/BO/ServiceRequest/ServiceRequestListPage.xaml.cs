/*
 * Shows a list of service requests and lets the user open one for editing. The view model comes
 * from the binding context set in XAML, the list is reloaded each time the page appears, and a
 * tapped row pushes the create-or-update page for that request.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.ViewModels;
using NorraLix.ViewModels.BO.ServiceRequest;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestListPage : ContentPage
    {
        ServiceRequestListPageViewModel _currentViewModel;
        public ServiceRequestListPage()
        {
            InitializeComponent();
            // The as-cast gives null if the XAML binding context is another type, so OnAppearing
            // relies on it being this view model.
            _currentViewModel = BindingContext as ServiceRequestListPageViewModel;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including on return from the pushed edit page.
            _currentViewModel.LoadServiceRequestList();
        }

        void UpdateServiceRequest(object sender, EventArgs e)
        {
            // The tapped StackLayout must hold a TapGestureRecognizer as its first recognizer,
            // with the row's request as CommandParameter.
            var selectedSR = (((StackLayout)sender).GestureRecognizers[0] as TapGestureRecognizer).CommandParameter;
            Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCreateOrUpdatePage(selectedSR as ServiceRequestModel));
        }
    }
}
