/*
 * Lets the user review and edit their own profile and attach at most one photo to the page. On
 * construction it fetches the current customer by username and shows it through the bindable
 * CustomerModel; the save button validates that model and sends it back for update. After a
 * successful load or save, the returned customer becomes App.CurrentCustomer and is also written
 * to Settings as JSON along with the username. Photos come from the camera or the gallery through
 * an action sheet and are kept in Images. HasImage is derived from that collection, so every add
 * or remove raises its change notification by hand.
 */
using Acr.UserDialogs;
using NorraLix.BL.Customer;
using NorraLix.Helpers;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Serves both the initial fetch and the update; the save handler replaces it with a fresh
        /// instance before updating.
        /// </summary>
        CustomerManager _customerManager;


        CustomerModel _customerModel;
        /// <summary>
        /// Null until the first load returns at least one customer; the setter notifies so bound
        /// fields refresh with the fetched data.
        /// </summary>
        public CustomerModel CustomerModel
        {
            get => _customerModel;
            set
            {
                _customerModel = value;
                OnPropertyChanged(nameof(CustomerModel));
            }
        }

        ObservableCollection<MediaFile> _images;
        /// <summary>
        /// The photo handlers add to this collection only while it is empty, so it holds at most
        /// one file.
        /// </summary>
        public ObservableCollection<MediaFile> Images
        {
            get => _images;
            set
            {
                _images = value;
                OnPropertyChanged(nameof(Images));
            }
        }

        /// <summary>
        /// False when Images is null or empty. It does not track the collection itself, so callers
        /// must raise its change notification after each add or remove.
        /// </summary>
        public bool HasImage
        {
            get
            {
                bool result = false;

                if (Images != null)
                {
                    result = Images.Count > 0;
                }

                return result;
            }
        }
        #endregion
        /// <summary>
        /// Images is created before the load starts, so the photo handlers never see null.
        /// LoadCustomerInfo is not awaited, so the page appears before the profile arrives.
        /// </summary>
        public MyProfilePage()
        {

            InitializeComponent();

            _customerManager = new CustomerManager();

            Images = new ObservableCollection<MediaFile>();

            LoadCustomerInfo();
        }

        /// <summary>
        /// Copies from the stream's current position in 16 KB chunks until Read returns 0. For
        /// example, a 40 KB stream is read as 16 + 16 + 8 KB. The input stream is left open.
        /// </summary>
        private byte[] GetImageStreamAsBytes(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Each option carries its handler, which the dialog runs when that entry is chosen; Cancel
        /// only closes the sheet.
        /// </summary>
        private void OptionMedia(object sender, EventArgs e)
        {
            var actionSheetOption = new List<Acr.UserDialogs.ActionSheetOption>();

            actionSheetOption.Add(new ActionSheetOption("Fotoğraf Çek", TakePhotoAsync));
            actionSheetOption.Add(new ActionSheetOption("Fotoğraf Seç", PickPhotoAsync));

            UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Title = "İşlem Seç",
                Options = actionSheetOption,
                Cancel = new ActionSheetOption("Vazgeç")
            });
        }



        private void RemovePicture(object sender, EventArgs e)
        {
            // Requires the sender to be a StackLayout whose first gesture recognizer is a
            // TapGestureRecognizer carrying the MediaFile; any other layout throws on the casts.
            var mediaFile = ((TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0]).CommandParameter as MediaFile;

            // A file that is not in the collection leaves it unchanged.
            Images.Remove(mediaFile);

            OnPropertyChanged(nameof(Images));

            OnPropertyChanged(nameof(HasImage));

        }

        private async void LoadCustomerInfo()
        {

            // Needs App.CurrentCustomer to be set already, since its username selects the record.
            CustomerResponseModel customerResponse = await _customerManager.GetCustomerByUsername(App.CurrentCustomer.username);
            if (customerResponse == null)
            {
                UserDialogs.Instance.Toast("Üye bilgileri yüklenemedi.");
                return;
            }

            // An empty result changes nothing and shows no message.
            if (customerResponse.customers.Any())
            {
                // The first customer is stored in three places, the app state, the persisted
                // settings and the bound model, so they stay in step.
                App.CurrentCustomer = customerResponse.customers.FirstOrDefault();
                Settings.CustomerInfo = JsonConvert.SerializeObject(customerResponse.customers.FirstOrDefault());
                Settings.UserName = App.CurrentCustomer.username;
                CustomerModel = customerResponse.customers.FirstOrDefault();
            }
        }

        private async void SfButton_Clicked(object sender, EventArgs e)
        {

            UserDialogs.Instance.ShowLoading();

            // IsNullOrEmpty lets whitespace-only text through. Each early return hides the loading
            // dialog first so it does not stay on screen; a profile not loaded yet has no name.
            if (string.IsNullOrEmpty(CustomerModel?.first_name))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Ad alanı boş bırakılamaz");
                return;
            }

            if (string.IsNullOrEmpty(CustomerModel.last_name))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Soyad alanı boş bırakılamaz");
                return;
            }

            if (string.IsNullOrEmpty(CustomerModel.Email))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Email alanı boş bırakılamaz");
                return;
            }

            _customerManager = new CustomerManager();

            var request = new RegisterCustomerRequestModel();
            // The bound model itself is sent, so any edits made through the page's bindings are
            // included.
            request.Customer = CustomerModel;

            CustomerResponseModel customerResponse = await _customerManager.CustomerUpdate(request);
            if (customerResponse == null)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Bir sorun oluştu. Lütfen daha sonra tekrar deneyiniz.");
                return;
            }

            // With an empty result nothing is stored and no message appears, but the loading
            // dialog is still hidden below.
            if (customerResponse.customers.Any())
            {
                App.CurrentCustomer = customerResponse.customers.FirstOrDefault();
                Settings.CustomerInfo = JsonConvert.SerializeObject(customerResponse.customers.FirstOrDefault());
                Settings.UserName = App.CurrentCustomer.username;
                UserDialogs.Instance.Toast("Bilgileriniz güncellendi.");
            }


            UserDialogs.Instance.HideLoading();

        }

        private async void PickPhotoAsync()
        {
            // Unsupported-feature, permission and all other errors are swallowed with no message,
            // so a failed pick leaves the page unchanged.
            try
            {
                var pickAndCrop = new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Large,
                    CompressionQuality = 50,
                    CustomPhotoSize = 20
                };

                // The picker returns null when the user backs out.
                var mediaFile = await CrossMedia.Current.PickPhotoAsync(pickAndCrop);

                // The one-photo limit is checked only after the picker closes, so when a photo is
                // already attached the new file is discarded.
                if (Images.Count >= 1)
                {
                    UserDialogs.Instance.Toast("");
                    return;
                }

                if (mediaFile != null)
                {
                    Images.Add(mediaFile);
                }

                // Needed because HasImage does not observe Images.
                OnPropertyChanged(nameof(HasImage));
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                // Feature is not supported on the device
            }
            catch (Xamarin.Essentials.PermissionException)
            {
                // Permissions not granted
            }
            catch (Exception)
            {
            }
        }

        private async void TakePhotoAsync()
        {
            try
            {
                // SaveToAlbum also keeps a copy of the shot in the device album; this happens even
                // when the one-photo rule below later discards it.
                var takeCamera = new StoreCameraMediaOptions()
                {
                    SaveToAlbum = true,
                    CompressionQuality = 50,
                    PhotoSize = PhotoSize.Large,
                    CustomPhotoSize = 20
                };

                var mediaFile = await CrossMedia.Current.TakePhotoAsync(takeCamera);

                // Same one-photo rule as the gallery path, also checked only after the camera
                // closes.
                if (Images.Count >= 1)
                {
                    UserDialogs.Instance.Toast("");
                    return;
                }

                if (mediaFile != null)
                {
                    Images.Add(mediaFile);
                }


                // Raised whether or not a file was added, which keeps bindings on HasImage
                // current.
                OnPropertyChanged(nameof(HasImage));
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                // Feature is not supported on the device
            }
            catch (Xamarin.Essentials.PermissionException)
            {
                // Permissions not granted
            }
            catch (Exception)
            {
            }
        }
    }
}
