/*
 * Code-behind for a page where a signed-in customer changes their password. The page binds to its
 * own CustomerPasswordModel and ConfirmPassword properties. The button handler checks the input,
 * stamps the current customer's id, and sends the request through CustomerManager. It then reports
 * the outcome with toasts.
 */
using System;
namespace NorraLix.Views.Account
{
    using Models;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BL.Customer;
    using Acr.UserDialogs;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordChangePage : ContentPage
    {
        private CustomerPasswordModel _customerPasswordModel;

        private string _confirmPassword;

        private readonly CustomerManager _customerManager;

        /// <summary>
        /// Raises change notification so XAML bindings pick up a replaced model instance.
        /// </summary>
        public CustomerPasswordModel CustomerPasswordModel
        {
            get => _customerPasswordModel;
            set
            {
                _customerPasswordModel = value;
                OnPropertyChanged("CustomerPasswordModel");
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }
        public PasswordChangePage()
        {
            InitializeComponent();

            // Set through the property so bindings see an empty, non-null model before any input.
            CustomerPasswordModel = new CustomerPasswordModel();

            _customerManager = new CustomerManager();
         }
        private async void SfButton_Clicked(object sender, EventArgs e)
        {
            // The loading overlay is shown first, so every exit path below hides it again before
            // its toast.
            UserDialogs.Instance.ShowLoading();
            if (string.IsNullOrEmpty(CustomerPasswordModel.NewPassword))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Yeni şifre alanı boş geçilmez");
                return;
            }

            // The new password is checked before the old one, so with both empty only the
            // new-password message appears.
            if (string.IsNullOrEmpty(CustomerPasswordModel.OldPassword))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Eski şifre alanı boş geçilmez");
                return;
            }

            // NewPassword is known non-empty here, so Equals cannot hit a null receiver; a null
            // ConfirmPassword simply counts as a mismatch.
            if (!CustomerPasswordModel.NewPassword.Equals(ConfirmPassword))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Yeni şifreleriniz uyuşmuyor");
                return;
            }

            // Relies on App.CurrentCustomer being set by a prior sign-in.
            CustomerPasswordModel.CustomerId = App.CurrentCustomer.id;

            var request = new CustomerPasswordRequestModel();
            request.CustomerPassword = CustomerPasswordModel;
            var result = await _customerManager.ChangePassword(request);

            if (result)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Şifre değiştirme işlemi başarılı");
                await Application.Current.MainPage.Navigation.PushAsync(new MyAccountPage());
            }
            else {
                // Any false result from ChangePassword shows the wrong-current-password message.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Var olan şifrenizi hatalı girdiniz.");
            }
        }
    }
}
