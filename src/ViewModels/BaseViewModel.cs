/*
 * Base class for the app's view models. It raises INotifyPropertyChanged events and exposes the
 * logged-in customer and vendor held in static App properties. It also offers toast, alert and
 * connectivity helpers. A static constructor hooks connectivity changes once, while each instance
 * records whether internet access was available when it was built. Derived classes update bound
 * values through SetProperty, NotifyPropertyChanged or OnPropertyChanged, and all three raise the
 * same PropertyChanged event. RequestCheck combines a device connectivity test with a blocking
 * request to the service base URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorraLix.Models;
using NorraLix.Services;
using NorraLix.Views.Account;
using Acr.UserDialogs;
using NorraLix.BL;
using Xamarin.Essentials;
using NorraLix.Helpers;
using NorraLix.Models.Services.Response;
using NorraLix.Models.Services;
using NorraLix.Views.Home;
using NorraLix.Views.Common;
using System.Net;

namespace NorraLix.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only in the constructor. The static connectivity handler does not update it, so it
        /// reflects the state when the view model was created.
        /// </summary>
        public bool IsNotConnected { get; set; }
        static BaseViewModel()
        {
            // Subscribed once for all view models, so a connectivity change shows one toast and
            // the static event holds no view model alive.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }
        public BaseViewModel()
        {
            // Only NetworkAccess.Internet counts as connected here, so Local, ConstrainedInternet
            // or Unknown access leave IsNotConnected true.
            IsNotConnected = Connectivity.NetworkAccess != NetworkAccess.Internet;
        }

        internal async Task CheckCompanyInfo()
        {
            // With no customer, the null-conditional yields a null int, and null == 0 is false, so
            // guests are never prompted. Only a logged-in customer whose vendor_id is 0 sees the
            // dialog.
            if (App.CurrentCustomer?.vendor_id == 0)
            {
                if (await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                {
                    CancelText ="Vazgeç",                    
                    OkText="Evet",
                    Message = "Firma bilgisine ulaşılamadı. Hızlıca ekleme yapmak ister misiniz?",
                    Title = "Bilgilendirme"
                }))
                {
                    // Pushed on the main stack, where its city, district and category pages open too.
                    await Application.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage());
                } 
        }
        }

        /// <summary>
        /// The three notification helpers differ only in background colour. Each vibrates for 100
        /// ms before showing its toast.
        /// </summary>
        internal static void ErrorNotification(string message)
        {
            var toastConfig = new ToastConfig(message);
            toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
            toastConfig.SetMessageTextColor(Xamarin.Forms.Color.White);
            Vibration.Vibrate(100);
            UserDialogs.Instance.Toast(toastConfig);
        }
        internal static void SuccessNotification(string message)
        {
            var toastConfig = new ToastConfig(message);
            toastConfig.SetBackgroundColor(System.Drawing.Color.Green);
            toastConfig.SetMessageTextColor(Xamarin.Forms.Color.White);
            Vibration.Vibrate(100);
            UserDialogs.Instance.Toast(toastConfig);
        }
        internal void InfoNotification(string message)
        {
            var toastConfig = new ToastConfig(message);
            toastConfig.SetBackgroundColor(System.Drawing.Color.Blue);
            toastConfig.SetMessageTextColor(Xamarin.Forms.Color.White);
            Vibration.Vibrate(100);
            UserDialogs.Instance.Toast(toastConfig);
        }
        static void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Any state other than Internet, including Local or ConstrainedInternet, shows the
            // error toast.
            if (e.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorNotification("Lütfen bağlantınızı kontrol ediniz.");
            }
            else
            {
                SuccessNotification("İnternet bağlantınız başarılı");
            }
        }
        bool _showToLoggedUser;
        /// <summary>
        /// ShowToLoggedUser, ShowToGuestUser and IsLoggedUser are recomputed from
        /// App.CurrentCustomer on every read. Their backing fields only hold the last answer, and
        /// no change event is raised when the customer changes.
        /// </summary>
        public bool ShowToLoggedUser
        {
            get
            {
                if (App.CurrentCustomer == null)
                {
                    _showToLoggedUser = false;
                }
                else
                {
                    _showToLoggedUser= true;
                }
                return _showToLoggedUser;
            }
        }

        bool _showToGuestUser;
        public bool ShowToGuestUser

        {
            get
            {
                if (App.CurrentCustomer == null)
                {
                    _showToGuestUser = true;
                }
                else
                {
                    _showToGuestUser = false;
                }
                return _showToGuestUser;
            }
        }       
        bool _isLoggedUser;
        public bool IsLoggedUser
        {
            get
            {
                if (App.CurrentCustomer == null)
                {
                    _isLoggedUser = false;
                }
                else
                {
                    _isLoggedUser = true;
                }
                return _isLoggedUser;
            }
        }
        public VendorModel CurrentVendor
        {
            get
            {
                return App.CurrentVendor;
            }
        }
        public CustomerModel CurrentCustomer
        {
            get
            {
                return App.CurrentCustomer;
            }
        }
        public UserModel CurrentUser
        {
            get
            {
                // A new UserModel is built on every read. UserStatus is "Pasif" only when active
                // is exactly false, so a null customer leaves active null and gives "Aktif".
                // UserType depends only on whether a vendor is loaded.
                return new UserModel()
                {
                    Email = App.CurrentCustomer?.Email,
                    FullName = App.CurrentCustomer?.FullName,
                    Company = App.CurrentVendor?.Name,
                    UserStatus = App.CurrentCustomer?.active == false ? "Pasif" : "Aktif",
                    UserType = App.CurrentVendor==null? "Bireysel" : "Kurumsal"
                };
            }
        }
        /// <summary>
        /// Resolved from DependencyService on each access rather than cached.
        /// </summary>
        public IDataStore<Item> DataStore => DependencyService.Get<IDataStore<Item>>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                // Raised on every set, even when the value is unchanged, unlike Title, which goes
                // through SetProperty.
                NotifyPropertyChanged();
            }
        }
        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// If the value equals the current one under the default comparer, nothing is stored or
        /// raised and false is returned. Otherwise it stores the value, runs onChanged, then raises
        /// PropertyChanged with the caller's member name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// Downloads the base URL response synchronously, so the calling thread waits for the whole
        /// request. Any exception, whether from the network, an HTTP error status or the URL,
        /// yields false.
        /// </summary>
        public bool IsServiceAvailable()
        {
            bool output = false;
            
            try
            {
                using WebClient wc = new WebClient();
                wc.DownloadData(Constraints.BaseUrl);
                output = true;
            }
            catch
            {
                output = false;
            }
            return output;

        }

        public bool IsHasInternet()
        {
            // Only NetworkAccess.None returns false. Local, ConstrainedInternet and Unknown all
            // count as having internet, which is a looser test than the constructor's.
            if(Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.None)
            {
                return false;
            }
            return true;
        }
        public void NoInternet()
        {
            // Replaces the whole main page, dropping the current navigation stack.
            Application.Current.MainPage = new NoInternetPage();
        }
        public void HasProblem()
        {
            UserDialogs.Instance.Alert("Bir problem oluştu. Lütfen daha sonra tekrar deneyiniz.");
        }
        public RequestCheckResponseModel RequestCheck()
        {
            var model = new RequestCheckResponseModel();
            // Both checks always run, so the service request is tried even with no connection.
            // When both fail, the service message overwrites the connection message and IsHasError
            // stays true.
            if (!IsHasInternet())
            {
                model.IsHasError = true;
                model.Message = "Lütfen bağlantınızı kontrol ediniz.";
            }
            if (!IsServiceAvailable())
            {
                model.IsHasError = true;
                model.Message = "Lütfen bu işlemi daha sonra tekrar deneyiniz. Şuan da hizmet verilmemektedir.";
            }
            return model;
        }
        public class RequestCheckResponseModel
        {
            public string Message { get; set; }
            public bool IsHasError { get; set; }
        }
        public void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the handler to a local keeps the null check and the invoke on the same
            // delegate if a subscriber detaches in between.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
