/*
 * Manages the slider pictures of the signed-in vendor: it lists them, uploads one picture from
 * MediaFile, and deletes them by id. Loading starts in the constructor and runs again after each
 * successful upload or delete. LoadVendorSlider fills VendorSliderList and sets HasSlider from the
 * count returned. SaveVendorSlider needs MediaFile to be set beforehand, and turns it into a
 * base64 image record attached to the vendor's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Request;
using NorraLix.Models.Response;
using NorraLix.Models.Services.Response;
using Plugin.Media.Abstractions;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Acr.UserDialogs;


namespace NorraLix.ViewModels.BO.VendorSlider
{
    public class VendorSliderListPageViewModel : BaseViewModel
    {
        /// <summary>
        /// False until a load returns at least one picture; HasSlider reflects the size of the last
        /// reply.
        /// </summary>
        bool _hasSlider;

        public VendorSliderListPageViewModel()
        {
            // LoadVendorSlider is started but not awaited, so the constructor returns before the
            // list arrives.
            HasSlider = false;

            LoadVendorSlider();
        }

        public bool HasSlider
        {
            get
            {
                return _hasSlider;
            }
            set
            {
                _hasSlider = value;
                NotifyPropertyChanged(nameof(HasSlider));
            }
        }

        // Vendor Pictures için ObservableCollection Listesi Concreate Edilir.
        ObservableCollection<VendorPictureMappingModel> _vendorSliderList;
        public ObservableCollection<VendorPictureMappingModel> VendorSliderList
        {
            get
            {
                return _vendorSliderList;
            }
            set
            {
                _vendorSliderList = value;
                NotifyPropertyChanged(nameof(VendorSliderList));
            }
        }

        // Vendor Sliders Gesetter ve Getter Değeri Concreate Edilir.
        public MediaFile MediaFile { get; set; }

        //Load Vendor Slider
        async Task LoadVendorSlider()
        {
            var service = new ServiceManager();
            // A customer with vendor id 0 has no slider to fetch, so the current list and flag are
            // left unchanged.
            if (App.CurrentCustomer.vendor_id==0)
            {
                return;
            }

            var response = await service.Get<List<VendorPictureMappingModel>>($"{NorraLix.Helpers.Constraints.VendorPictures}?vendorId={App.CurrentCustomer.vendor_id}");
            if (response==null)
            {
                return;
            }
            // An empty reply sets HasSlider to false but still replaces the list with an empty
            // collection.
            HasSlider = response.Count>0;
            VendorSliderList = new ObservableCollection<VendorPictureMappingModel>(response);
        }

        // Vendor Pictures İçin CRUD Fonksiyonelliği Oluşturuldu. Model Resim Yükleme İşlemi Yapıldı.
        #region CRUD
        public async Task DeleteVendorSlider(int id)
        {
            // IsBusy is cleared on both branches. On a successful delete it is cleared before the
            // alert, and the list is then reloaded.
            IsBusy = true;
            var service = new ServiceManager();
            if (await service.Delete<bool>($"{NorraLix.Helpers.Constraints.VendorPictures}/{id}"))
            {
                IsBusy = false;
                UserDialogs.Instance.Alert("İşlem Başarılı");
                await LoadVendorSlider();
            }

            IsBusy = false;
        }

        public async void SaveVendorSlider()
        {
            // Reads the whole MediaFile stream, so a picture must have been picked and assigned to
            // MediaFile before this is called.
            IsBusy = true;
            VendorPictureMappingDTO vendorPictureMappingModel = new VendorPictureMappingDTO();
            vendorPictureMappingModel.VendorId = App.CurrentCustomer.vendor_id;

            ImageModel imageModel = new ImageModel();
            using (var stream = MediaFile.GetStream())
                imageModel.Binary = ImageHelper.GetImageStreamAsBytes(stream);
            imageModel.Attachment = Convert.ToBase64String(imageModel.Binary);

            // Only .jpg and .jpeg, in any case, get image/jpg; every other extension, including
            // none, is labelled image/png.
            if (new[] { ".jpg", ".jpeg" }.Contains(Path.GetExtension(MediaFile.Path).ToLowerInvariant()))
            {
                imageModel.MimeType = "image/jpg";
            }
            else
            {
                imageModel.MimeType = "image/png";
            }

            // A fresh GUID names each upload, so repeated uploads of the same file do not share a
            // name.
            imageModel.Name = Guid.NewGuid().ToString();
            vendorPictureMappingModel.ImageModel = imageModel;

            VendorPictureMappingRequestModel model = new VendorPictureMappingRequestModel();
            model.VendorPictureMapping = vendorPictureMappingModel;



            var service = new ServiceManager();
            // Any non-null DTO reply counts as success. A null reply only clears IsBusy and shows
            // no message.
            var response = await service.Post<VendorPictureMappingRequestModel,VendorPictureMappingDTO>(model, NorraLix.Helpers.Constraints.VendorPictures);
            if (response == null)
            {
                IsBusy = false;
                return;
            }



            UserDialogs.Instance.Alert("İşlem Başarılı");
            IsBusy = false;
            // The list is reloaded after the alert so that the new picture and HasSlider reflect
            // what the server holds.
            await LoadVendorSlider();

        }
        #endregion
    }
}
