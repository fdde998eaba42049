/*
 * Sets up the app at launch: a data store, a component license, Turkish as the default culture and
 * push notifications, then StartPage inside a navigation stack. The static properties hold the
 * signed-in customer, current service request, wizard state and vendor for other pages to share.
 * OnStart restores the customer from the JSON in Settings.CustomerInfo, or clears all settings
 * when none is saved. LoadCustomerInfo fetches the customer by the saved user name, rewrites that
 * JSON and tags the device in OneSignal.
 */
using NorraLix.Services;
using NorraLix.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models.Services.Response;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Linq;
using NorraLix.Models.Services;
using NorraLix.Models;
using NorraLix.Views.Home;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using System.Globalization;
using NorraLix.Views;
using NorraLix.Views.News;

namespace NorraLix
{
    public partial class App : Application
    {
        public static CustomerModel CurrentCustomer { get; set; }
        public static ServiceRequestModel CurrentServiceRequest { get; set; }
        public static ServiceRequestWizardModel ServiceRequestWizardModel { get; set; }
        public static VendorModel CurrentVendor { get; set; }

        public App()
        {
            InitializeComponent();
             DependencyService.Register<MockDataStore>();
            SyncfusionLicenseProvider.RegisterLicense("SYNCFUSION_LICENSE_KEY");
            // A pending service request from an earlier session is dropped at every launch.
            Settings.ServiceRequestPending = null;
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("tr");
            // Gives Turkish formatting to threads that do not set a culture of their own.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            OneSignal.Current.SetLogLevel(LOG_LEVEL.VERBOSE, LOG_LEVEL.NONE);
            // On iOS the permission prompt is not shown automatically; while the app is in focus a
            // notification is still displayed, and opening one calls HandleNotificationOpened.
            OneSignal.Current.StartInit("ONESIGNAL_APP_ID")
                                .Settings(new Dictionary<string, bool>(){
                                  { IOSSettings.kOSSettingsKeyAutoPrompt, false },
                                  { IOSSettings.kOSSettingsKeyInAppLaunchURL, false }
                            })
                            .InFocusDisplaying(OSInFocusDisplayOption.Notification)
                            .HandleNotificationOpened(HandleNotificationOpened)
                            .EndInit();
            OneSignal.Current.RegisterForPushNotifications();

            MainPage = new NavigationPage(new StartPage());
        }
        private void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            var actionID = result.action.actionID;

            // A payload without additional data or without a "page" key opens nothing.
            if (result.notification.payload.additionalData?.TryGetValue("page", out var page) == true && Convert.ToString(page).Equals("news"))
            {
                // Replacing MainPage first makes HomePage the page under NewsListPage, so going
                // back lands there.
                Current.MainPage = new NavigationPage(new HomePage());
                Current.MainPage.Navigation.PushAsync(new NewsListPage());
            }
        }

        public async Task LoadCustomerInfo()
        {
            UserDialogs.Instance.ShowLoading("Oturum Açılıyor...");

            ServiceManager serviceManager = new ServiceManager();
            // The path is the constant, a slash and the saved user name.
            CustomerResponseModel customerResponseModel = await serviceManager.Get<CustomerResponseModel>(Constraints.GetCustomerByUsername + "/" + Settings.UserName);

            // A null response or an empty list leaves CurrentCustomer and Settings unchanged.
            if (customerResponseModel != null && customerResponseModel.customers.Any())
            {
                CurrentCustomer = customerResponseModel.customers.FirstOrDefault();
                // Saving the first customer as JSON lets OnStart restore it on the next launch.
                Settings.CustomerInfo = JsonConvert.SerializeObject(customerResponseModel.customers.FirstOrDefault());
                Settings.UserName = CurrentCustomer.username;

                Dictionary<string, string> tags = new Dictionary<string, string>();
                tags.Add("customer_name", CurrentCustomer.FullName);
                tags.Add("customer_id", CurrentCustomer.id.ToString());
                tags.Add("vendor_id", CurrentCustomer.vendor_id.ToString());
                // These tags let notifications target a customer or vendor.
                OneSignal.Current.SendTags(tags);
            }

            UserDialogs.Instance.HideLoading();
        }

        protected override void OnStart()
        {
            // No saved customer means signed out, so every stored setting is cleared.
            if (string.IsNullOrEmpty(Settings.CustomerInfo))
            {
                CurrentCustomer = null;
                Settings.ClearEverything();
            }
            else
                CurrentCustomer = JsonConvert.DeserializeObject<CustomerModel>(Settings.CustomerInfo);
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
