/*
 * Runs the login flow for a bound login page. Bindings fill UserName and Password, and
 * LoginClicked checks connectivity and input, then asks ServiceManager for an access token. On
 * success it stores the token and user name in Settings and loads customer data through the App
 * instance. It then plays a sound, vibrates and swaps the main page for StartPage. Each failure
 * ends in an alert and resets IsBusy.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using NorraLix.Views;
using Plugin.SimpleAudioPlayer;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraLix.ViewModels.Forms
{
    public class LoginPageViewModel : BaseViewModel
    {
        private string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                // An equal value returns early, so setting the same text again raises no change
                // notification.
                if (_userName == value)
                    return;
                _userName = value;
                NotifyPropertyChanged(nameof(UserName));
            }
        }
        private string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (password == value)
                    return;
                password = value;
                NotifyPropertyChanged(nameof(Password));
            }
        }

        internal async Task LoginClicked()
        {
            if (!IsHasInternet())
            {
                NoInternet();
                return;
            }
            // Stored settings and the token are cleared before any check, so even a rejected
            // attempt leaves no earlier token in Settings.
            Settings.GeneralSettings = "";
            Settings.Token = "";
            var userName = UserName;
            var password = Password;
            if (string.IsNullOrEmpty(userName))
            {
                IsBusy = false;
                UserDialogs.Instance.Alert("GSM numarası boş geçilemez.");
                return;
            }

            if (string.IsNullOrEmpty(password))
            {
                IsBusy = false;
                UserDialogs.Instance.Alert("Şifre boş geçilemez.");

                return;
            }
            ServiceManager client = new ServiceManager();


            // The token call is not awaited. A null result is taken as the service being
            // unavailable, while a result with an empty AccessToken means the credentials were
            // refused.
            var token = client.GetAccessToken(userName, password);

            if (token != null)
            {
                if (!string.IsNullOrEmpty(token.AccessToken))
                {
                    UserDialogs.Instance.HideLoading();
                    Settings.Token = token.AccessToken;
                    Settings.UserName = userName;
                    // Token and user name are saved first, then customer data is loaded. If
                    // App.CurrentCustomer is still null afterwards, no navigation happens and the
                    // login page stays shown with no alert.
                    await (Application.Current as App).LoadCustomerInfo();
                    ISimpleAudioPlayer player = CrossSimpleAudioPlayer.Current;
                    player.Load("graceful.mp3");
                    player.Play();
                    Vibration.Vibrate(150);
                    UserDialogs.Instance.HideLoading();

                    if (App.CurrentCustomer != null)
                    {
                        Application.Current.MainPage = new NavigationPage(new StartPage());
                    }
                }
                else
                {
                    IsBusy = false;
                    UserDialogs.Instance.Alert("Giriş yapılamadı. Lütfen bilgilerinizi kontrol ediniz.");
                }
            }
            else
            {
                IsBusy = false;
                UserDialogs.Instance.Alert("Sistemdeki yoğunluktan dolayı.Şuan da hizmet verememekteyiz.");


            }
        }
    }
}
