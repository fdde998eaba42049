/*
 * Third step of the service-request wizard, holding the comment, the chosen expiry and the
 * attached images. When the page is rebuilt, the comment and images are restored from
 * App.ServiceRequestWizardModel. CreateServiceRequest saves those two values back to the wizard
 * model before sending a guest to the login page, so a new instance picks them up again. For a
 * logged-in customer with a nonzero vendor_id, it checks the comment, defaults the expiry and
 * reads each image into bytes. It then posts the request and, on success, plays a sound, vibrates
 * and replaces the main page with the request list.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using NorraLix.Views.Forms;
using Plugin.Media.Abstractions;
using Plugin.SimpleAudioPlayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class CreateServiceRequestStep3PageViewModel : ServiceRequestViewModel
    {
        #region Fields
        private CommonListItemModel _selectedExpiryDate;
        private ObservableCollection<CommonListItemModel> _expiryDateValues;
        private Models.Services.ServiceRequestModel _serviceRequestResponseModel;
        private string _comment;
        private ObservableCollection<TicketImage> _resources = new ObservableCollection<TicketImage>();
        #endregion

        /// <summary>
        /// This property reads through on each access, so it always reflects the current
        /// App.ServiceRequestWizardModel. The request's category and subcategory ids come from
        /// here.
        /// </summary>
        public ServiceRequestWizardModel CreateServiceRequestWizardModel => App.ServiceRequestWizardModel;

        /// <summary>
        /// The getter creates an empty item on first read, without raising a change, so code can
        /// read SelectedExpiryDate.Value without a null check. An empty Value is what
        /// CreateServiceRequest replaces with the 720-hour default.
        /// </summary>
        public CommonListItemModel SelectedExpiryDate
        {
            get
            {
                if (_selectedExpiryDate == null)
                    _selectedExpiryDate = new CommonListItemModel();

                return _selectedExpiryDate;
            }
            set
            {
                _selectedExpiryDate = value;
                NotifyPropertyChanged(nameof(SelectedExpiryDate));
            }
        }
        public ObservableCollection<CommonListItemModel> ExpiryDateValues
        {
            get { return _expiryDateValues; }
            set
            {
                _expiryDateValues = value;
                NotifyPropertyChanged(nameof(ExpiryDateValues));
            }
        }
        public Models.Services.ServiceRequestModel ServiceRequestResponseModel
        {
            get { return _serviceRequestResponseModel; }
            set
            {
                _serviceRequestResponseModel = value;
                NotifyPropertyChanged(nameof(ServiceRequestResponseModel));
            }
        }
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                NotifyPropertyChanged(nameof(Comment));
            }
        }
        /// <summary>
        /// This starts as an empty collection, but the constructor may assign the wizard model's
        /// Images instead. The reference is shared, not copied, so changes made here show up in the
        /// wizard model too.
        /// </summary>
        public ObservableCollection<TicketImage> Resources
        {
            get { return _resources; }
            set
            {
                _resources = value;
                NotifyPropertyChanged(nameof(Resources));
            }
        }

        /// <summary>
        /// The expiry list is filled first. The comment and images are restored only when a wizard
        /// model exists.
        /// </summary>
        public CreateServiceRequestStep3PageViewModel()
        {
            ExpiryDateValues = new ObservableCollection<CommonListItemModel>();
            LoadExpiryDateValues();
            if(App.ServiceRequestWizardModel!=null)
            {
                Comment = App.ServiceRequestWizardModel.Comment;
                Resources = App.ServiceRequestWizardModel.Images;
            }
        }

        /// <summary>
        /// Value is a number of hours and Key is the label shown to the user. CreateServiceRequest
        /// parses Value with double.Parse and passes it to AddHours, so "72" puts CompletedDate
        /// three days from now. Any new entry needs a Value that parses as a number.
        /// </summary>
        void LoadExpiryDateValues()
        {
            ExpiryDateValues.Add(new CommonListItemModel { Value = "1", Key = "1 Saat İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "3", Key = "3 Saat İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "6", Key = "6 Saat İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "12", Key = "12 Saat İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "24", Key = "1 Gün İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "72", Key = "3 Gün İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "168", Key = "1 Hafta İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "336", Key = "2 Hafta İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "720", Key = "1 Ay İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "2160", Key = "3 Ay İçinde" });
            ExpiryDateValues.Add(new CommonListItemModel { Value = "4320", Key = "6 Ay İçinde" });
        }

        /// <summary>
        /// Copies the stream from its current position to the end in 16 KB chunks until Read
        /// returns 0, then returns the MemoryStream's full contents. An empty stream gives an empty
        /// array. The input stream is not disposed here; the caller's using block does that.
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
        /// Calls the source's stream factory with the token and returns that stream, or returns
        /// null when the source has no factory.
        /// </summary>
        private static async Task<Stream> GetStreamFromImageSourceAsync(StreamImageSource imageSource, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource.Stream != null)
            {
                return await imageSource.Stream(cancellationToken);
            }
            return null;
        }

        public async void CreateServiceRequest()
        {
            if (App.CurrentCustomer == null)
            {
                var confirmConfig = new ConfirmConfig
                {
                    CancelText = "Vazgeç",
                    OkText = "Hemen Giriş Yap",
                    Message = "Devam edebilmek için lütfen giriş yapınız.",
                    Title = "Bilgilendirme"
                };
                var result = await UserDialogs.Instance.ConfirmAsync(confirmConfig);
                if (result)
                {
                    // These are saved before the login page opens so the rebuilt page can restore
                    // them through the constructor.
                    App.ServiceRequestWizardModel.Comment = Comment;
                    App.ServiceRequestWizardModel.Images = Resources;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                }
            }
            else
            {
                // The vendor check below reads App.CurrentCustomer only after this call has
                // finished.
                await CheckCompanyInfo();
                // A customer whose vendor_id is 0 goes no further, and no message is shown.
                if (App.CurrentCustomer?.vendor_id != 0)
                {
                    // The loader is shown before the checks, so an early return has to hide it
                    // first, as the comment check does.
                    UserDialogs.Instance.ShowLoading("İsteğiniz Alınıyor...");

                    var serviceRequestModel = new Models.Services.Request.ServiceRequestModel();

                    if (string.IsNullOrEmpty(Comment))
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Lütfen Açıklama Yapınız.");
                        return;
                    }
                    // If no expiry was chosen, the selected item is given "720", so CompletedDate
                    // becomes 720 hours from now.
                    if (string.IsNullOrEmpty(SelectedExpiryDate.Value))
                    {
                        IsBusy = false;
                        SelectedExpiryDate.Value = "720";
                    }

                    serviceRequestModel.CategoryId = CreateServiceRequestWizardModel.MainCategoryId;
                    serviceRequestModel.SubCategoryId = CreateServiceRequestWizardModel.SubCategoryId;
                    serviceRequestModel.CreatedDate = DateTime.Now;
                    serviceRequestModel.CustomerId = App.CurrentCustomer.id;
                    serviceRequestModel.VendorId = App.CurrentCustomer.vendor_id;
                    serviceRequestModel.IsCompleted = false;
                    serviceRequestModel.Comment = Comment;
                    // For example, Value "24" at 10:00 gives a CompletedDate of 10:00 the next
                    // day. Both dates use local time from DateTime.Now.
                    serviceRequestModel.CompletedDate = DateTime.Now.AddHours(double.Parse(SelectedExpiryDate.Value));

                    var images = new List<ImageModel>();

                    // Each attached media file is read fully into memory, and its stream is
                    // disposed right after copying. Name is a new GUID string, not the file name.
                    foreach (TicketImage item in Resources)
                    {
                        var image = new ImageModel();
                        using (var stream = item.MediaFile.GetStream())
                            image.Binary = GetImageStreamAsBytes(stream);
                        // .jpg and .jpeg, in any case, are sent as image/jpg, and every other
                        // extension as image/png.
                        if (new[] { ".jpg", ".jpeg" }.Contains(Path.GetExtension(item.MediaFile.Path).ToLowerInvariant()))
                        {
                            image.MimeType = "image/jpg";
                        }
                        else
                        {
                            image.MimeType = "image/png";
                        }
                        image.Name = Guid.NewGuid().ToString();
                        images.Add(image);
                    }

                    // Images is assigned only when at least one image was read; otherwise the
                    // model keeps its own default.
                    if (images.Any())
                        serviceRequestModel.Images = images;

                    ServiceManager manager = new ServiceManager();
                    var response = await manager.Post<Models.Services.Request.ServiceRequestModel, ServiceRequestResponseModel>(serviceRequestModel, Constraints.CreateServiceRequest);

                    // A null response or an empty result means the call failed, so the loader is
                    // hidden and the problem handler runs.
                    if (response == null || !response.ServiceRequests.Any())
                    {
                        UserDialogs.Instance.HideLoading();
                        HasProblem();
                        return;
                    }
                    if (response.ServiceRequests.Any())
                    {
                        UserDialogs.Instance.HideLoading();
                        // Only the first returned request is kept.
                        ServiceRequestResponseModel = response.ServiceRequests.First();
                        // The sound file is loaded by name before it plays, and the vibration
                        // lasts 150 milliseconds.
                        var sound = CrossSimpleAudioPlayer.Current;
                        sound.Load("graceful.mp3");
                        sound.Play();
                        Vibration.Vibrate(150);

                        // Assigning MainPage replaces the whole current page stack, the wizard
                        // included, with a fresh list page.
                        Application.Current.MainPage = new NavigationPage(new Views.ServiceRequest.ServiceRequestListPage(0, 0));
                    }
                }

            }

        }
    }
}
