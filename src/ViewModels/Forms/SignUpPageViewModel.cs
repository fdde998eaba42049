/*
 * Registers a new customer from bound form fields. SignUp first runs RequestCheck and then
 * validates the fields in a fixed order. It next asks the server whether the phone number and the
 * email are already taken, and only then posts a RegisterCustomerRequestModel to the
 * create-customer endpoint. Each failed step shows one alert and stops. Success plays a sound,
 * vibrates and closes the modal sign-up page.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using Plugin.SimpleAudioPlayer;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraLix.ViewModels.Forms
{
    public class SignUpPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Unlike the text fields, ShowPass notifies even when it is set to its current value.
        /// </summary>
        private bool _showPass;
        public bool ShowPass
        {
            get
            {
                return _showPass;
            }
            set
            {
                _showPass = value;
                NotifyPropertyChanged(nameof(ShowPass));
            }
        }
        private string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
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
        private string firstName;
        public string FirstName
        {
            get
            {
                return firstName;
            }
            set
            {
                if (firstName == value)
                    return;
                firstName = value;
                NotifyPropertyChanged(nameof(FirstName));
            }
        }
        private string email;
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                if (email == value)
                    return;
                email = value;
                NotifyPropertyChanged(nameof(Email));
            }
        }
        private string lastName;
        public string LastName
        {
            get
            {
                return lastName;
            }
            set
            {
                if (lastName == value)
                    return;
                lastName = value;
                NotifyPropertyChanged(nameof(LastName));
            }
        }

        public SignUpPageViewModel()
        {

        }

        public async Task SignUp()
        {


            // RequestCheck is evaluated a second time to get the message, so the alert shows the
            // result of that second call.
            if (RequestCheck().IsHasError)
            {
                UserDialogs.Instance.Alert(RequestCheck().Message);
                return;
            }
            // The request is filled before validation, so it holds whatever the fields contain; it
            // is only sent once every check below passes.
            var registerCustomerModel = new RegisterCustomerRequestModel();
            registerCustomerModel.Customer.first_name = this.FirstName;
            registerCustomerModel.Customer.username = this.UserName;
            registerCustomerModel.Customer.Email = this.Email;
            registerCustomerModel.Customer.password = this.Password;
            registerCustomerModel.Customer.last_name = this.LastName;
            registerCustomerModel.Customer.active = true;
            // Every new customer gets role id 3 and is marked active.
            registerCustomerModel.Customer.role_ids.Add(3);

            if (string.IsNullOrEmpty(UserName))
            {
                UserDialogs.Instance.Alert("GSM alanı boş geçilemez.");
                return;
            }

            // UserName is known to be non-empty here, so First() cannot throw. Example:
            // 05321234567 gets the leading-zero alert before its length is checked, while
            // 5321234567 passes both this check and the ten-digit check.
            if (UserName.First() == '0')
            {
                UserDialogs.Instance.Alert("GSM numarasını başında 0 olmadan giriniz");
                return;
            }
            if (string.IsNullOrEmpty(Email))
            {
                UserDialogs.Instance.Alert("Email alanı boş geçilemez.");
                return;
            }
            if (UserName.Length != 10)
            {
                UserDialogs.Instance.Alert("Lütfen GSM numaranızı kontrol ediniz.");
                return;
            }
            if (string.IsNullOrEmpty(FirstName))
            {
                UserDialogs.Instance.Alert("İsim alanı boş geçilemez.");
                return;
            }

            if (string.IsNullOrEmpty(LastName))
            {
                UserDialogs.Instance.Alert("Soyisim alanı boş geçilemez.");
                return;
            }
            // A null Password makes the null-conditional comparison false, so this check passes
            // and the empty check below catches it. An empty string has length 0 and gets the
            // minimum-length alert instead.
            if (Password?.Length < 6)
            {
                UserDialogs.Instance.Alert("Şifre uzunluğu minimum 6 karakter olmalıdır.");
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                UserDialogs.Instance.Alert("Şifreniz uyuşmamaktadır.");
                return;
            }

            // One client from the manager serves both availability checks. Each value is
            // URI-escaped so characters such as + or @ survive in the query string.
            ServiceManager manager = new ServiceManager();
            var client = manager.GetClient();
            var usernameAvailability = await client.GetAsync(Constraints.BaseUrl +
                                                     Constraints.CheckUsernameAvailability + "?username=" + Uri.EscapeDataString(UserName));
            // A 200 status means the value is already registered. Any other status, including a
            // server error, is treated as available and sign-up continues.
            if (usernameAvailability.StatusCode == HttpStatusCode.OK)
            {
                UserDialogs.Instance.Alert("Bu telefon numarası sisteme kayıtlıdır.");
                return;
            }
            var emailAvailability = await client.GetAsync(Constraints.BaseUrl +
                                                          Constraints.CheckEmailAvailability + "?email=" + Uri.EscapeDataString(Email));




            if (emailAvailability.StatusCode == HttpStatusCode.OK)
            {
                UserDialogs.Instance.Alert("Bu e-posta adresi sisteme kayıtlıdır. Lütfen başka bir e-posta adresi belirtiniz.");
                return;
            }


            // A null result is treated as the service being down. A non-null result whose first
            // customer id is 0 shows no alert and leaves the page open.
            var result = await manager.Post<RegisterCustomerRequestModel, RegisterCustomerResponseModel>(registerCustomerModel, Constraints.CreateCustomer);
            if (result == null)
            {
                UserDialogs.Instance.Alert("Lütfen bu işlemi daha sonra tekrar deneyiniz. Şuan da hizmet verilmemektedir.");
                return;

            }

            // Success is judged by the first returned customer having a nonzero id; a missing or
            // empty customers list counts as id 0.
            if ((result.customers?.FirstOrDefault()?.id ?? 0) != 0)
            {
                UserDialogs.Instance.Alert("Tebrikler... Kaydınız oluşturuldu.");
                ISimpleAudioPlayer player = CrossSimpleAudioPlayer.Current;
                player.Load("graceful.mp3");
                player.Play();
                Vibration.Vibrate(150);
                // The sign-up page is expected to sit on the main page's modal stack; popping it
                // returns the user to the page beneath.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            }


        }
    }


}
