/*
 * Code-behind for a form that creates or edits a service request, handing state and persistence to
 * the view model that the XAML declares as its binding context. The constructor loads that view
 * model with either a fresh model or the one passed in. It then subscribes to "Category" messages,
 * so a category sent through MessagingCenter is written back into the model. Photo handlers add
 * picked or captured media to the view model's Resources list. Remove handlers drop either those
 * pending items or saved images from the model's Images, and save and delete go to the view model.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using NorraLix.ViewModels.BO.ServiceRequest;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestCreateOrUpdatePage : ContentPage
    {
        private ServiceRequestCreateOrUpdatePageViewModel _currentViewModel;
        public ServiceRequestCreateOrUpdatePage(ServiceRequestModel serviceRequestModel = null)
        {
            InitializeComponent();
            // The view model comes from the BindingContext that InitializeComponent sets from
            // XAML, so it must run first; otherwise this cast yields null and every later access
            // fails.
            _currentViewModel = BindingContext as ServiceRequestCreateOrUpdatePageViewModel;
            if (serviceRequestModel == null)
            {
                _currentViewModel.ServiceRequestModel = new ServiceRequestModel();
            }
            else
            {
                _currentViewModel.ServiceRequestModel = serviceRequestModel;
                _currentViewModel.IsNewServiceRequest = false;
                // When editing, the stored subcategory id and name are wrapped in a Category so
                // the selected-category binding shows the current value with no lookup.
                _currentViewModel.SelectedCategory = new Category()
                {
                    id = serviceRequestModel.SubCategoryId,
                    Name = serviceRequestModel.SubCategoryName
                };
            }
            // The handler copies the received category into both SelectedCategory and the model's
            // SubCategoryId and SubCategoryName, then raises change notifications so the bindings
            // refresh.
            MessagingCenter.Subscribe<Category>(this, "Category", sender => {
                // Receiving id 1065 hides the chooseCategory control; any other id leaves its
                // visibility as it was.
                if (sender.id == 1065)
                    chooseCategory.IsVisible = false;
                _currentViewModel.SelectedCategory = sender;
                _currentViewModel.ServiceRequestModel.SubCategoryId = sender.id;
                _currentViewModel.ServiceRequestModel.SubCategoryName = sender.Name;
                _currentViewModel.NotifyPropertyChanged(nameof(ServiceRequestModel));
                _currentViewModel.NotifyPropertyChanged("SelectedCategory");
            });
        }

        private void OpenImage(object sender, EventArgs e)
        {
        }

        private void OptionMedia(object sender, EventArgs e)
        {
            var options = new List<ActionSheetOption>();
            // Each option carries the method run when it is tapped; the cancel option has no
            // action, so dismissing the sheet does nothing.
            options.Add(new ActionSheetOption("Fotoğraf Çek", TakePicture));
            options.Add(new ActionSheetOption("Fotoğraf Seç", ChoosePicture));
            var mediaSheet = new ActionSheetConfig();
            mediaSheet.Options = options;
            mediaSheet.Title = "İşlem Seç";
            mediaSheet.Cancel = new ActionSheetOption("Vazgeç");
            UserDialogs.Instance.ActionSheet(mediaSheet);
        }

        private async void SaveRequest(object sender, EventArgs e)
        {
            await _currentViewModel.CreateOrUpdateServiceRequest();
        }

        private async void RemoveUploadedPicture(object sender, EventArgs e)
        {
            var tapped = sender as Syncfusion.XForms.Border.SfBorder;
            // The code relies on the tapped SfBorder's first gesture recognizer being the
            // TapGestureRecognizer whose CommandParameter holds the bound item.
            var tapGesture = tapped.GestureRecognizers[0] as TapGestureRecognizer;
            var uploadedImage = tapGesture.CommandParameter as ImageModel;
            if (uploadedImage != null)
            {
                // An image is removed only after confirmation; a declined dialog or a parameter
                // that is not an ImageModel leaves Images unchanged, but the list is still
                // refreshed below.
                var confirmDialog = await UserDialogs.Instance.ConfirmAsync("Emin misiniz?", "Uyarı", "Evet",
                    "Vazgeç");
                if (confirmDialog)
                {
                    _currentViewModel.ServiceRequestModel.Images.Remove(uploadedImage);
                }
            }
            lstImages.RefreshListViewItem(-1, -1, false);
            _currentViewModel.NotifyPropertyChanged(nameof(ServiceRequestModel));
            _currentViewModel.NotifyPropertyChanged("Images");
        }

        private async void ChoosePicture()
        {
            // The image is scaled to 50 percent at compression quality 50; a null file means the
            // user cancelled, so nothing is added.
            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50
            });
            if (file != null)
            {
                // The ImageSource reopens the file's stream each time it loads, and the MediaFile
                // is kept alongside it in Resources.
                _currentViewModel.Resources.Add(new TicketImage()
                {
                    ImageSource = ImageSource.FromStream(() => file.GetStream()),
                    MediaFile = file
                });
            }
        }

        private async void TakePicture()
        {
            // Uses the same sizing and quality as ChoosePicture, and also allows cropping.
            var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50,
                AllowCropping = true
            });
            if (file != null)
            {
                _currentViewModel.Resources.Add(new TicketImage()
                {
                    ImageSource = ImageSource.FromStream(() => file.GetStream()),
                    MediaFile = file
                });
            }
        }

        private void RemoveNotUploadedPicture(object sender, EventArgs e)
        {
            var tapped = sender as Syncfusion.XForms.Border.SfBorder;
            var tapGesture = tapped.GestureRecognizers[0] as TapGestureRecognizer;
            // Images not yet saved are TicketImage items held in Resources rather than ImageModel
            // items in the model's Images.
            var notUploadedImage = tapGesture.CommandParameter as TicketImage;
            _currentViewModel.Resources.Remove(notUploadedImage);
            _currentViewModel.NotifyPropertyChanged(nameof(Resources));
        }

        private async void CategorySelect(object sender, EventArgs e)
        {           
            // A category sent back through MessagingCenter is applied by the "Category"
            // subscription made in the constructor.
            await App.Current.MainPage.Navigation.PushAsync(new ServiceRequestCategorySelectPage(616));
        }

        private async void RemoveServiceRequest(object sender, EventArgs e)
        {
            var comfirm = await UserDialogs.Instance.ConfirmAsync("Emin misiniz?", "Uyarı", "Evet", "Vazgeç");
            // The request is deleted only when the user confirms.
            if (comfirm)
            {
                _currentViewModel.DeleteServiceRequest();
            }
        }
    }
}
