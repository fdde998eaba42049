/*
 * Backs a XAML page where photos are attached to a request and the request is saved. The view
 * model is read from the BindingContext once InitializeComponent has run, and the photo handlers
 * and SaveRequest all work through it. An action sheet offers to take or pick a photo, and each
 * photo returned is appended to the view model's Resources as a TicketImage. Tapping an image's
 * border opens that image in a modal popup.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using NorraLix.Converters;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.ViewModels.ServiceRequest;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.Border;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateServiceRequestStep3 : ContentPage
    {
        private CreateServiceRequestStep3PageViewModel _currentViewModel;
        public CreateServiceRequestStep3(ServiceRequestModel serviceRequestModel = null)
        {
            InitializeComponent();
            // The as cast gives null if the binding context is absent or of another type, and
            // later calls through this field would then throw.
            _currentViewModel = BindingContext as CreateServiceRequestStep3PageViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void CloseWizard(object sender, EventArgs e)
        {

        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private void SaveRequest(object sender, EventArgs e)
        {
            _currentViewModel.CreateServiceRequest();
        }

        private async void ChoosePicture()
        {
            // With PhotoSize.Custom, CustomPhotoSize 50 scales the image to 50 percent of its
            // size, and CompressionQuality 50 sets the JPEG quality; photo is null when the user
            // cancels.
            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50
            });
            if (photo != null)
            {
                _currentViewModel.Resources.Add(new TicketImage
                {
                    ImageSource = ImageSource.FromStream(() =>
                    {
                        return photo.GetStream();
                    }),
                    MediaFile = photo
                });
            }
        }

        private async void TakePicture()
        {
            // Same sizing as ChoosePicture, and AllowCropping lets the camera screen offer
            // cropping where the platform supports it.
            var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50,
                AllowCropping = true
            });
            if (photo != null)
            {
                _currentViewModel.Resources.Add(new TicketImage
                {
                    ImageSource = ImageSource.FromStream(() =>
                    {
                        return photo.GetStream();
                    }),
                    MediaFile = photo
                });
            }
        }

        private void OptionMedia(object sender, EventArgs e)
        {
            var options = new List<ActionSheetOption>();
            // The handlers run as plain Actions, so the async void methods start without being
            // awaited; the cancel option has no action.
            options.Add(new ActionSheetOption("Fotoğraf Çek", TakePicture, null));
            options.Add(new ActionSheetOption("Fotoğraf Seç", ChoosePicture, null));
            Acr.UserDialogs.UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Title = "İşlem Seç",
                Options = options,
                Cancel = new ActionSheetOption("Vazgeç", null, null)
            });
        }

        private async void OpenImage(object sender, EventArgs e)
        {
            // Sender must be an SfBorder whose first gesture recognizer is a TapGestureRecognizer
            // carrying a TicketImage, or the casts throw.
            var border = (SfBorder) sender;
            // Disabling the border until the push finishes stops a second tap from pushing another
            // popup.
            border.IsEnabled = false;
            var ticketImage = ((TapGestureRecognizer) border.GestureRecognizers[0]).CommandParameter as TicketImage;
            await Application.Current.MainPage.Navigation.PushModalAsync(
                new ImagePopup(ticketImage));
            border.IsEnabled = true;
        }
    }
}
