/*
 * Backs the page that creates, edits or deletes a vendor's service request listing.
 * CreateOrUpdateServiceRequest first awaits CheckCompanyInfo, and then continues only when the
 * current customer's vendor id is not 0. It validates the comment and selected category, and
 * builds a separate request object from ServiceRequestModel, the signed-in customer and the picked
 * pictures in Resources. It then posts the object when the id is 0 and puts it otherwise. The
 * saved record that comes back is stored in ServiceRequestResponseModel before the page is popped.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NorraLix.Models.Services.Request;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;
using ServiceRequestModel = NorraLix.Models.Services.ServiceRequestModel;

namespace NorraLix.ViewModels.BO.ServiceRequest
{
    public class ServiceRequestCreateOrUpdatePageViewModel : BaseViewModel
    {
        public ServiceRequestCreateOrUpdatePageViewModel()
        {
        }

        /// <summary>
        /// Stays true unless a caller sets IsNewServiceRequest to false. After saving, it picks
        /// between the "added" and "edited" alert.
        /// </summary>
        bool _isNewServiceRequest = true;

        public ServiceRequestModel ServiceRequestModel
        {
            get { return _serviceRequestModel; }
            set
            {
                _serviceRequestModel = value;
                NotifyPropertyChanged(nameof(ServiceRequestModel));
            }
        }

        ServiceRequestModel _serviceRequestModel;

        /// <summary>
        /// Holds the record returned by the server after a successful save. It is kept apart from
        /// ServiceRequestModel, which remains the edited input.
        /// </summary>
        public ServiceRequestModel ServiceRequestResponseModel
        {
            get { return _serviceRequestResponseModel; }
            set
            {
                _serviceRequestResponseModel = value;
                NotifyPropertyChanged(nameof(ServiceRequestResponseModel));
            }
        }

        ServiceRequestModel _serviceRequestResponseModel;
        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged(nameof(SelectedCategory));
            }
        }

        Category _selectedCategory;

        public bool HasPicture
        {
            get { return _hasPicture; }
            set
            {
                _hasPicture = value;
                NotifyPropertyChanged(nameof(HasPicture));
            }
        }

        bool _hasPicture;

        public bool IsNewServiceRequest
        {
            get
            {
                return _isNewServiceRequest;
            }
            set
            {
                _isNewServiceRequest = value;
                NotifyPropertyChanged(nameof(IsNewServiceRequest));
            }
        }

        ObservableCollection<TicketImage> _resources = new ObservableCollection<TicketImage>();

        public ObservableCollection<TicketImage> Resources
        {
            get
            {
                return _resources;
            }
            set
            {
                _resources = value;
                NotifyPropertyChanged(nameof(Resources));
            }
        }

        /// <summary>
        /// Deletes the listing at ServiceRequests/{Id} and pops the page only when the service
        /// returns true. Otherwise nothing is shown.
        /// </summary>
        public async void DeleteServiceRequest()
        {
            var serviceManager = new ServiceManager();
            if (await serviceManager.Delete<bool>($"{Constraints.ServiceRequests}/{ServiceRequestModel.Id}"))
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                UserDialogs.Instance.Alert("İlan Kaldırıldı.");
            }
        }

        public async Task CreateOrUpdateServiceRequest()
        {
            // CheckCompanyInfo runs to completion before the vendor id below is read.
            await CheckCompanyInfo();

            // When the vendor id is 0, the whole save is skipped without any dialog.
            if (App.CurrentCustomer?.vendor_id != 0)
            {
                UserDialogs.Instance.ShowLoading("İsteğiniz Alınıyor...");

                // The outgoing object is a different ServiceRequestModel type, from the Request
                // namespace, so values are copied across field by field.
                var mainObject = new Models.Services.Request.ServiceRequestModel();

                if (string.IsNullOrEmpty(ServiceRequestModel.Comment))
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Açıklama alanı zorunludur.");
                    return;
                }

                // The selected category is only checked for presence; the ids sent are still taken
                // from ServiceRequestModel.
                if (SelectedCategory == null)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Kategori alanı zorunludur.");
                    return;
                }

                mainObject.Id = ServiceRequestModel.Id == 0 ? 0 : ServiceRequestModel.Id;
                // When no main category is set, the subcategory is used in its place. For example,
                // CategoryId 0 and SubCategoryId 12 send 12 in both fields.
                mainObject.CategoryId = ServiceRequestModel.CategoryId == 0 ? ServiceRequestModel.SubCategoryId : ServiceRequestModel.CategoryId;
                mainObject.SubCategoryId = ServiceRequestModel.SubCategoryId;
                mainObject.CreatedDate = DateTime.Now;
                mainObject.CustomerId = App.CurrentCustomer.id;
                mainObject.VendorId = App.CurrentCustomer.vendor_id;
                mainObject.IsCompleted = false;
                mainObject.Published = ServiceRequestModel.Published;
                mainObject.Comment = ServiceRequestModel.Comment;
                // Adding 500000 hours puts the completion date about 57 years after the current
                // local time.
                mainObject.CompletedDate = DateTime.Now.AddHours(500000);
                // Images already on the listing are sent first, and newly picked pictures are
                // appended after them.
                mainObject.Images.AddRange(ServiceRequestModel.Images);

                var imagesModel = new List<ImageModel>();

                foreach (var resource in Resources)
                {
                    var imageModel = new ImageModel();

                    using (var stream = resource.MediaFile.GetStream())
                        imageModel.Binary = ImageHelper.GetImageStreamAsBytes(stream);
                    imageModel.Attachment = Convert.ToBase64String(imageModel.Binary);

                    // .jpg and .jpeg, in any case, get image/jpg; everything else is labelled
                    // image/png.
                    if (new[] { ".jpg", ".jpeg" }.Contains(Path.GetExtension(resource.MediaFile.Path).ToLowerInvariant()))
                    {
                        imageModel.MimeType = "image/jpg";
                    }
                    else
                    {
                        imageModel.MimeType = "image/png";
                    }

                    imageModel.Name = Guid.NewGuid().ToString();

                    imagesModel.Add(imageModel);
                }


                if (imagesModel.Any())
                {
                    mainObject.Images.AddRange(imagesModel);
                }

                var serviceRequestRequestModel = new ServiceRequestRequestModel();
                serviceRequestRequestModel.ServiceRequestModel = mainObject;
                var serviceManager = new ServiceManager();
                var response = new ServiceRequestResponseModel();
                // An id of 0 means a new listing, which is posted to the collection. Otherwise the
                // listing is put to ServiceRequests/{Id}.
                if (ServiceRequestModel.Id == 0)
                {
                    response = await serviceManager.Post<ServiceRequestRequestModel, ServiceRequestResponseModel>(serviceRequestRequestModel, Constraints.ServiceRequests);
                }
                else
                {
                    response = await serviceManager.Put<ServiceRequestRequestModel, ServiceRequestResponseModel>(serviceRequestRequestModel, Constraints.ServiceRequests+"/"+mainObject.Id);

                }

                // On a null response or an empty result list the dialog is hidden but no message is
                // shown and the page stays open.
                if (response==null || !response.ServiceRequests.Any())
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (response.ServiceRequests.Any())
                {
                    UserDialogs.Instance.HideLoading();
                    // The first returned listing is stored before the confirmation sound, the
                    // vibration and popping the page.
                    ServiceRequestResponseModel = response.ServiceRequests.First();
                    var player = CrossSimpleAudioPlayer.Current;
                    player.Load("graceful.mp3");
                    player.Play();
                    Vibration.Vibrate(150);

                    await Application.Current.MainPage.Navigation.PopAsync();

                    // The mode flag is read after navigation so that the alert appears over the
                    // previous page.
                    if (IsNewServiceRequest)
                    {
                        UserDialogs.Instance.Alert("İlanınız eklenmiştir.");
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("İlanınız düzenlenmiştir.");
                    }
                }
            }
        }
    }
}
