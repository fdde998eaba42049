/*
 * Code-behind for a vendor slider list page that deletes entries after a confirmation and adds new
 * ones from a taken or picked photo. Both paths go to the view model read from the BindingContext,
 * which must be set before any handler runs.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using NorraLix.ViewModels.BO.VendorSlider;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.VendorSlider
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorSliderListPage : ContentPage
    {
        VendorSliderListPageViewModel _currentViewModel = null;

        public VendorSliderListPage()
        {
            InitializeComponent();
            // Read after InitializeComponent, which is where the XAML assigns the BindingContext;
            // the cast yields null if it is a different type.
            _currentViewModel = BindingContext as VendorSliderListPageViewModel;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
        }

        private async void DeleteVendorSlider(object sender, EventArgs e)
        {
            // Expects the sender to be a Label whose first gesture recognizer carries the item as
            // its CommandParameter.
            var tapGesture = (TapGestureRecognizer)((Label)sender).GestureRecognizers[0];
            var model = tapGesture.CommandParameter as Models.Response.VendorPictureMappingModel;
            // A missing or differently typed parameter returns quietly without prompting.
            if (model == null)
            {
                return;
            }

            // The delete runs only when the user confirms; cancelling the dialog leaves the item
            // in place.
            if (await UserDialogs.Instance.ConfirmAsync("Emin misiniz?", "Uyarı", "Evet", "Vazgeç"))
            {
                await _currentViewModel.DeleteVendorSlider(model.Id);
            }
        }

        MediaFile photo;

        void OptionMedia(object sender, System.EventArgs e)
        {
            var actionSheetOptions = new List<ActionSheetOption>();
            // Each option runs its callback when chosen; the cancel option has no action.
            actionSheetOptions.Add(new ActionSheetOption("Fotoğraf Çek", TakePicture));
            actionSheetOptions.Add(new ActionSheetOption("Fotoğraf Seç", ChoosePicture));

            UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Title = "İşlem Seç",
                Options = actionSheetOptions,
                Cancel = new ActionSheetOption("Vazgeç")
            });
        }

        async void ChoosePicture()
        {
            // PhotoSize.Custom scales the image to CustomPhotoSize percent, here 50, and also
            // applies JPEG quality 50.
            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50
            });

            photo = file;

            // The file is null when the user cancels the picker, and then nothing is saved.
            if (photo != null)
            {
                _currentViewModel.MediaFile = photo;
                _currentViewModel.SaveVendorSlider();
            }
        }


        async void TakePicture()
        {
            MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50,
                AllowCropping = true,
            });

            // Unlike ChoosePicture, this path does not store the file in the photo field.
            if (file != null)
            {
                _currentViewModel.MediaFile = file;
                _currentViewModel.SaveVendorSlider();
            }
        }
    }
}
