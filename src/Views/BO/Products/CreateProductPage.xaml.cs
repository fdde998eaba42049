/*
 * Code-behind for a page that creates a new product or edits an existing one, with the view model
 * from the XAML BindingContext holding all state. The constructor either starts an empty
 * ProductModel or asks the view model to load one by id, then listens for "Category" messages to
 * fill in the chosen category. New photos from the camera or gallery go into the view model's
 * Resources as TicketImage items, while already stored images in ProductModel.Images are removed
 * only after a confirmation. Saving and deleting are passed straight to the view model, and
 * leaving a new product asks for confirmation first.
 */
using Acr.UserDialogs;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using NorraLix.ViewModels.BO.Products;
using NorraLix.Views.ServiceRequest;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateProductPage : ContentPage
    {
        /// <summary>
        /// Every handler reads and changes state through this field, so it must be set before the
        /// constructor's later steps run.
        /// </summary>
        CreateProductPageViewModel _currentViewModel;

        public CreateProductPage(int productId = 0)
        {
            InitializeComponent();

            // The "as" cast gives null if the XAML binds another type, and the next uses would
            // then throw.
            _currentViewModel = BindingContext as CreateProductPageViewModel;

            // The Turkish culture makes the numeric box format and parse numbers with a comma as
            // the decimal separator.
            numericTextBox.Culture = new CultureInfo("tr");
            lstImages.ItemTemplate = CreateUploadedImageTemplate();

            // A productId of 0 means a new product, so a fresh model is made; any other id is
            // loaded by the view model.
            if (productId == 0)
                _currentViewModel.ProductModel = new ProductModel();
            else
                _currentViewModel.LoadProductDetail(productId);

            // Any "Category" message copies the category's id and name into the model, and the
            // change event is raised by hand so bindings on ProductModel pick up the new values.
            MessagingCenter.Subscribe<Category>(this, "Category", (sender) =>
            {
                _currentViewModel.SelectedCategory = sender;

                _currentViewModel.ProductModel.CategoryId = sender.id;

                _currentViewModel.ProductModel.CategoryName = sender.Name;

                _currentViewModel.NotifyPropertyChanged("ProductModel");
            });
        }

        private void FilterCategory(object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new Product.FilterCategoryPage(null));
        }

        void OptionMedia(object sender, System.EventArgs e)
        {
            IList<ActionSheetOption> options = new List<ActionSheetOption>();
            // Each option carries its callback, and the Cancel option has no action.
            options.Add(new ActionSheetOption("Fotoğraf Çek", TakePicture, null));
            options.Add(new ActionSheetOption("Fotoğraf Seç", ChoosePicture, null));
            UserDialogs.Instance.ActionSheet(new ActionSheetConfig
            {
                Title = "İşlem Seç",
                Options = options,
                Cancel = new ActionSheetOption("Vazgeç")
            });
        }

        private void SaveProduct(object sender, System.EventArgs e)
        {
            _currentViewModel.SaveProduct();
        }

        async void ChoosePicture()
        {
            // With PhotoSize.Custom, CustomPhotoSize 50 scales the picked photo to 50 percent, and
            // CompressionQuality 50 sets the JPEG quality.
            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50,
            });

            // The result is null when the user cancels, and then nothing is added.
            if (photo != null)
                _currentViewModel.Resources.Add(new TicketImage()
                {
                    ImageSource = ImageSource.FromStream(() =>
                    {
                        // The stream is reopened from the MediaFile each time the image is loaded,
                        // and the MediaFile itself is kept on the item.
                        return photo.GetStream();
                    }),
                    MediaFile = photo
                });
        }

        async void TakePicture()
        {
            // These are the same size settings as for the gallery, with cropping allowed after the
            // shot.
            var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
            {
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 50,
                CustomPhotoSize = 50,
                AllowCropping = true,
            });

            if (photo != null)
                _currentViewModel.Resources.Add(new TicketImage()
                {
                    ImageSource = ImageSource.FromStream(() =>
                    {
                        return photo.GetStream();
                    }),
                    MediaFile = photo
                });
        }

        async void OpenImage(object sender, System.EventArgs e)
        {
            var control = (SfBorder)sender;
            // The border is disabled so repeated taps don't push several popups, and
            // PushModalAsync finishes once the popup is shown, not when it closes.
            control.IsEnabled = false;

            // This expects the first recognizer to be a TapGestureRecognizer whose
            // CommandParameter is the list item, and the cast throws otherwise.
            var gesture = (TapGestureRecognizer)control.GestureRecognizers[0];
            var model = gesture.CommandParameter as TicketImage;
            await Application.Current.MainPage.Navigation.PushModalAsync(new ImagePopup(model));

            control.IsEnabled = true;
        }

        private async void CategorySelect(object sender, System.EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new CreateProductCategorySelectPage(1063));
        }

        private void RemoveNotUploadedPicture(object sender, System.EventArgs e)
        {
            var control = (SfBorder)sender;
            var gesture = (TapGestureRecognizer)control.GestureRecognizers[0];
            var model = gesture.CommandParameter as TicketImage;
            _currentViewModel.Resources.Remove(model);
            _currentViewModel.NotifyPropertyChanged("Resources");
        }

        async void RemoveUploadedPicture(object sender, System.EventArgs e)
        {
            var control = (SfBorder)sender;
            var gesture = (TapGestureRecognizer)control.GestureRecognizers[0];
            // If the parameter is not an ImageModel, no confirmation appears, but the list is
            // still refreshed below.
            var model = gesture.CommandParameter as ImageModel;
            if (model != null)
            {

                var result = await UserDialogs.Instance.ConfirmAsync(
                    "Emin misiniz?",
                    "Uyarı",
                    "Evet", "Vazgeç", default);

                if (result)
                    _currentViewModel.ProductModel.Images.Remove(model);
            }

            // The list and the change notices are refreshed whether or not an image was removed.
            lstImages.RefreshListViewItem(-1, -1, false);
            _currentViewModel.NotifyPropertyChanged("ProductModel");
            _currentViewModel.NotifyPropertyChanged("Images");
        }

        private void RemoveProduct(object sender, System.EventArgs e)
        {
            _currentViewModel.DeleteProduct();
        }

        async void BackToPreviousPage(object sender, System.EventArgs e)
        {
            // Only new products ask before leaving, and existing ones pop at once.
            if (_currentViewModel.IsNewProduct)
            {
                var result = await UserDialogs.Instance.ConfirmAsync(
                    "Yaptığınız değişiklikler geri alınamayacaktır. Emin misiniz?",
                    "Uyarı",
                    "Evet", "Vazgeç", default);

                if (result)
                    await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
                await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
