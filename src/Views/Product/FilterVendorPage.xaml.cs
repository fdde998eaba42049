/*
 * Lets the user pick one vendor, or all vendors, to filter by. On a tap the page pops itself off
 * the navigation stack and then publishes a VendorModel through MessagingCenter under the message
 * "Vendor". Choosing all vendors publishes a new empty VendorModel.
 */
using System;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterVendorPage : ContentPage
    {
        FilterPageViewModel _currentViewModel;

        public FilterVendorPage()
        {
            InitializeComponent();

            // The binding context is read only after InitializeComponent has applied the page's
            // markup.
            _currentViewModel = this.BindingContext as FilterPageViewModel;
            _currentViewModel.LoadVendors();
        }

        private async void Tapped_VendorSelect(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;

            TapGestureRecognizer tapped=(TapGestureRecognizer)stackLayout.GestureRecognizers[0];

            // If the parameter is missing or is not a VendorModel, the page stays open and nothing
            // is sent.
            VendorModel vendor = tapped.CommandParameter as VendorModel;

            if (vendor == null)
            {
                return;
            }
              
            // The page is popped before the message is sent, so subscribers receive the vendor
            // after this page has left the stack.
            await Application.Current.MainPage.Navigation.PopAsync();

            MessagingCenter.Send(vendor, "Vendor");
        }

        private async void Tapped_AllVendorSelected(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();

            MessagingCenter.Send(new VendorModel(), "Vendor");
        }
    }
}
