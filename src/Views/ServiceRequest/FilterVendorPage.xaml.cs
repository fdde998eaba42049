/*
 * Lists vendors for a filter: the view model comes from the binding context set in XAML, and
 * vendors load when the page is built. Tapping a vendor, or the all-vendors option, closes the
 * page and sends a VendorModel under the "Vendor" message.
 */
using NorraLix.Models.Services;
using NorraLix.ViewModels.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterVendorPage : ContentPage
    {
        private FilterPageViewModel _currentViewModel;
        public FilterVendorPage()
        {
            InitializeComponent();

            // The XAML must set a FilterPageViewModel as BindingContext; otherwise the next line
            // throws.
            _currentViewModel = BindingContext as FilterPageViewModel;
            _currentViewModel.LoadVendors();
        }
        private async void Tapped_VendorSelect(object sender, System.EventArgs e)
        {
            // Expects sender to be a StackLayout whose first recognizer is the tap carrying the
            // vendor.
            var tapGesture = (TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0];
            var vendor = tapGesture.CommandParameter as VendorModel;
            if (vendor == null) return;
            await Application.Current.MainPage.Navigation.PopAsync();
            // Sent only after the page has popped.
            MessagingCenter.Send(vendor, "Vendor");

        }
        private async void Tapped_AllVendorSelected(object sender, System.EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
            // A new VendorModel with default fields marks the all-vendors choice.
            MessagingCenter.Send(new VendorModel(), "Vendor");
        }
    }
}
