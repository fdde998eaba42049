/*
 * Runs the start-up load. When a token and user name are stored, it fetches the customer and then
 * that customer's vendor into the static App properties, and finally shows the home page. Each
 * lookup also sends OneSignal tags with the ids it found. The home page opens whether or not the
 * lookups succeed.
 */
using Com.OneSignal;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Response;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using NorraLix.Services;
using NorraLix.Views.Common;
using NorraLix.Views.Home;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.ViewModels
{
    public class StartPageViewModel : BaseViewModel
    {
        public StartPageViewModel()
        {
            LoadData();
        }
    
    
        private async void LoadData()
        {
            // Both stored values must be non-empty; otherwise no request is made and home opens
            // straight away.
            if (!string.IsNullOrEmpty(Settings.Token) && !string.IsNullOrEmpty(Settings.UserName))
            {
                await LoadCustomerInfo(Settings.UserName);
                // The vendor lookup needs the customer's vendor_id, so it runs only after a
                // customer was found.
                if (App.CurrentCustomer != null)
                    await LoadVendorInfo();
                
            }           
    
            // Setting MainPage is a UI change, so it is posted to the main thread and placed after
            // the awaited lookups.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new NavigationPage(new HomePage());                
            });
        }
        public async Task LoadVendorInfo()
        {
            var serviceManager = new ServiceManager();
            // Constraints.Vendors is a format string filled with vendor_id. A null Vendors list
            // leaves App.CurrentVendor unchanged.
            var result = await serviceManager.Get<VendorResponseModel>(string.Format(Constraints.Vendors, App.CurrentCustomer?.vendor_id));
            if (result?.Vendors == null)
            {
                return;
            }
            if (result.Vendors.Any())
            {
                // Only the first vendor returned is kept.
                App.CurrentVendor = result.Vendors.FirstOrDefault();
                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("customer_id", App.CurrentCustomer.id.ToString());
                tags.Add("vendor_id", App.CurrentVendor.Id.ToString());
                OneSignal.Current.SendTags(tags);


            }
        }

        public async Task LoadCustomerInfo(string userName)
        {
            var serviceManager = new ServiceManager();
            // The URL is the username endpoint plus "/" and the user name. A null result leaves
            // App.CurrentCustomer and the stored settings as they were.
            var result = await serviceManager.Get<CustomerResponseModel>(Constraints.GetCustomerByUsername + "/" + userName);
            if (result != null)
            {
                // An empty customers list means the backend no longer knows this session: it ends,
                // as App.OnStart ends an empty one, and home opens for a guest.
                var resultCustomer = result.customers.FirstOrDefault();
                if (resultCustomer == null)
                {
                    Settings.ClearEverything();
                    App.CurrentCustomer = null;
                    return;
                }
                App.CurrentCustomer = resultCustomer;

                // The customer is cached as JSON, and the stored user name is replaced with the
                // one the server returned.
                Settings.CustomerInfo = JsonConvert.SerializeObject(resultCustomer);
                Settings.UserName = App.CurrentCustomer.username;

                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("customer_id", App.CurrentCustomer.id.ToString());
                OneSignal.Current.SendTags(tags);
            }
        }
    }
}
