/*
 * Sets up a page whose view model loads categories, then turns taps into navigation. Each
 * navigating handler vibrates for 150 ms and pushes ServiceRequestListPage onto the main page's
 * navigation stack, passing either the tapped category's id or zero as its first argument.
 */
using NorraLix.Models.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestPage : ContentPage
    {
        public ServiceRequestPage()
        {
            InitializeComponent();
            var viewModel = new ViewModels.ServiceRequest.CreateServiceRequestPageViewModel();
            BindingContext = viewModel;
            viewModel.LoadCategories();
            // Each list item's view is built by calling LoadItemTemplate.
            listView2.ItemTemplate = new DataTemplate(LoadItemTemplate);
        }
        private void Tapped_CreateRequest(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }
        private async void ToServiceRequestListPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(0,0));
        }

        private async void Tapped_ListviewItem(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            var stackLayout = sender as StackLayout;
            // The tapped StackLayout's first gesture recognizer must be a TapGestureRecognizer
            // whose CommandParameter holds a Category, or the cast and id lookup fail.
            var tap = (TapGestureRecognizer)stackLayout.GestureRecognizers[0];
            var seciliCategory = tap.CommandParameter as Category;

            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(seciliCategory.id,0));
        }

        private void ToCreateProposalPage(object sender, EventArgs e)
        {
        }

        private void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
