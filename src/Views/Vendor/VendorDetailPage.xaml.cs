/*
 * Code-behind for a page showing one vendor's details. The constructor reads the view model from
 * the XAML binding context and asks it to load the vendor. Tap handlers then read that loaded
 * VendorModel to open its website, dial or message its phone, or get driving directions to its
 * address, showing a toast when the field is empty. Other handlers navigate back, or open product
 * and service-request lists and send the vendor to them through MessagingCenter.
 */
using Acr.UserDialogs;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Vendor;
using NorraLix.Views.Product;
using NorraLix.Views.ServiceRequest;
using Plugin.Messaging;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Vendor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorDetailPage : ContentPage
    {
        private VendorDetailPageViewModel _currentViewModel;
        public VendorDetailPage(int vendorId)
        {
            // InitializeComponent must run first: it creates the binding context and the carousel
            // that the next two lines use.
            InitializeComponent();
            _currentViewModel = BindingContext as VendorDetailPageViewModel;
            carousel.ItemTemplate = CreateCarouselItemTemplate();
            _currentViewModel.LoadVendorDetail(vendorId);
        }

        /// <summary>
        /// Keeps only the digits and lays them out in a fixed pattern; for example "0532 123 45 67"
        /// gives "05321234567", which the Int64 conversion turns into 5321234567 (dropping the
        /// leading zero) and then into "+90 (532) 123 45 67".
        /// </summary>
        private string FormatToPhoneNumber(string phone)
        {
            var format = "+90 (###) ### ## ##";
            Regex rgx = new Regex("[^\\d]");

            phone = rgx.Replace(phone, "");
            // An input with no digits returns as an empty string instead of reaching
            // Convert.ToInt64.
            if (phone.Length > 0)
            {
                phone = Convert.ToInt64(phone).ToString(format);
            }
            return phone;
        }

        async void Tapped_WebSite(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(_currentViewModel.VendorModel.Website))
            {
                UserDialogs.Instance.Toast("Web sitesi tanımlanmamıştır.");
                return;
            }
            string webUrl = _currentViewModel.VendorModel.Website;
            if (!_currentViewModel.VendorModel.Website.Contains("http"))
            {
                webUrl = $"http://{_currentViewModel.VendorModel.Website}";
            }
            await Launcher.OpenAsync(new Uri(webUrl));
        }

        async void Call(System.Object sender, System.EventArgs e)
        {
            // The vibration happens before the phone check, so it fires even when the call is
            // refused.
            Vibration.Vibrate(150);
            if (string.IsNullOrEmpty(_currentViewModel.VendorModel.Phone))
            {
                UserDialogs.Instance.Toast("Telefon numarası tanımlanmamıştır.");
                return;
            }
            var phone = CrossMessaging.Current.PhoneDialer;
            if (phone.CanMakePhoneCall)
                phone.MakePhoneCall(FormatToPhoneNumber(_currentViewModel.VendorModel.Phone), null);
        }

        async void ToWhatsapp(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(_currentViewModel.VendorModel.Phone))
            {
                UserDialogs.Instance.Toast("Telefon numarası tanımlanmamıştır.");
                return;
            }
            // Removes the format characters again, so the link gets digits only, such as
            // "905321234567".
            Device.OpenUri(new Uri($"whatsapp://send?phone={ Regex.Replace(FormatToPhoneNumber(_currentViewModel.VendorModel.Phone), "[^\\d]", "")}"));

         
        }

        async void GoLocation(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(_currentViewModel.VendorModel.Address))
            {
                UserDialogs.Instance.Toast("Adres tanımlanmamıştır.");
                return;
            }
            var geocoder = new Geocoder();
            // Joins the street address with the district and city to give the geocoder more to
            // match.
            var address = $"{_currentViewModel.VendorModel.Address} {_currentViewModel.VendorModel.DistrictName}/{_currentViewModel.VendorModel.CityName}";
            // Only the first geocoder result is used for directions; with none, the map is not opened.
            var positions = await geocoder.GetPositionsForAddressAsync(address);
            if (!positions.Any())
            {
                UserDialogs.Instance.Toast("Adres haritada bulunamadı.");
                return;
            }
            var approximateLocation = positions.First();
            var options = new MapLaunchOptions
            {
                NavigationMode = NavigationMode.Driving
            };
            await Xamarin.Essentials.Map.OpenAsync(new Xamarin.Essentials.Location(approximateLocation.Latitude, approximateLocation.Longitude), options);

        
        }

        async void SwipeGestureRecognizer_Swiped(System.Object sender, SwipedEventArgs e)
        {
            // Pops this page off the main page's navigation stack.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        async void GoProductPage(System.Object sender, System.EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProductListPage());
            // Sent only after the push completes, so the new list page already exists when the
            // vendor is published under "Vendor".
            MessagingCenter.Send(_currentViewModel.VendorModel, "Vendor");
        }

        async void GoServiceRequestListPage(System.Object sender, System.EventArgs e)
        {
            // Opens the service-request list with both arguments set to zero, then passes along
            // the current vendor in the same way as the product page.
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestListPage(0, 0));
            MessagingCenter.Send(_currentViewModel.VendorModel, "Vendor");
        }
    }
}
