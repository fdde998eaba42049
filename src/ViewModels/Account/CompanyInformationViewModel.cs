/*
 * Backs a company-information form by loading the city list and then the current customer's vendor
 * record from the service, one request after the other. It also loads the districts of a chosen
 * city and saves the vendor. The form's data lives in VendorModel. LoadDistricts reads
 * SelectedCity and preselects the vendor's stored district. SaveCompanyInfo checks the required
 * fields, copies VendorModel into a fresh model and sends it. It updates when the customer already
 * has a vendor id and creates otherwise, then stores the returned vendor in the App-wide customer
 * and vendor state.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Response;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorraLix.ViewModels.Account
{
    public class CompanyInformationViewModel : BaseViewModel
    {
        private string _firmName;
        private string _phone;
        private string _jobDescription;
        private string _address;
        private string _cityName;
        private string _districtName;
        private int _selectedCityId;
        private VendorModel _vendorModel;
        private CityModel _selectedCity;
        private DistrictModel _selectedDistrict;
        private ObservableCollection<DistrictModel> _districts;
        private ObservableCollection<CityModel> _cities;
        private bool _visibleDistrict;

        public string FirmName
        {
            get { return _firmName; }
            set { _firmName = value; NotifyPropertyChanged("FirmName"); }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; NotifyPropertyChanged("Phone"); }
        }

        public string JobDescription
        {
            get { return _jobDescription; }
            set { _jobDescription = value; NotifyPropertyChanged("JobDescription"); }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; NotifyPropertyChanged("Address"); }
        }

        public string CityName
        {
            get { return _cityName; }
            set { _cityName = value; NotifyPropertyChanged("CityName"); }
        }

        public string DistrictName
        {
            get { return _districtName; }
            set { _districtName = value; NotifyPropertyChanged("DistrictName"); }
        }

        public int SelectedCityId
        {
            get { return _selectedCityId; }
            set { _selectedCityId = value; NotifyPropertyChanged("SelectedCityId"); }
        }

        /// <summary>
        /// Derived from VendorModel, so it is null both when VendorModel is null and when its
        /// CityId has no value.
        /// </summary>
        public int? CityId => VendorModel?.CityId;

        public VendorModel VendorModel
        {
            get
            {
                return _vendorModel;
            }
            set
            {
                _vendorModel = value;
                NotifyPropertyChanged("VendorModel");
            }
        }

        /// <summary>
        /// LoadDistricts reads this city's Id, so a city must be selected before that call.
        /// </summary>
        public CityModel SelectedCity
        {
            get
            {
                return _selectedCity;
            }
            set
            {
                _selectedCity = value;
            }
        }

        public DistrictModel SelectedDistrict
        {
            get
            {
                return _selectedDistrict;
            }
            set
            {
                _selectedDistrict = value;
                NotifyPropertyChanged("SelectedDistrict");
            }
        }

        public ObservableCollection<DistrictModel> Districts
        {
            get
            {
                return _districts;
            }
            set
            {
                _districts = value;
                NotifyPropertyChanged("Districts");
            }
        }

        public ObservableCollection<CityModel> Cities
        {
            get
            {
                return _cities;
            }
            set
            {
                _cities = value;
                NotifyPropertyChanged("Cities");
            }
        }

        /// <summary>
        /// Set true only once a non-empty district list has arrived for the selected city.
        /// </summary>
        public bool VisibleDistrict
        {
            get
            {
                return _visibleDistrict;
            }
            set
            {
                _visibleDistrict = value;
                NotifyPropertyChanged("VisibleDistrict");
            }
        }

        /// <summary>
        /// VendorModel starts as an empty model so bindings and SaveCompanyInfo never see null
        /// before loading ends; LoadData is started without awaiting, so the constructor returns at
        /// once and the data arrives later.
        /// </summary>
        public CompanyInformationViewModel()
        {
            VendorModel = new VendorModel();
            LoadData();
        }

        /// <summary>
        /// Cities load first and the vendor record is requested only after that request has
        /// finished.
        /// </summary>
        async Task LoadData()
        {
            await LoadCities();
            await LoadVendorDetail();
        }

        async Task LoadVendorDetail()
        {
            ServiceManager serviceManager = new ServiceManager();
            
            // The vendor id is formatted into the Constraints.Vendors URL; with no current
            // customer the argument is null and string.Format inserts an empty string.
            VendorResponseModel result = await serviceManager.Get<VendorResponseModel>(string.Format(Constraints.Vendors, App.CurrentCustomer?.vendor_id));
            // On a failed request the empty model from the constructor stays in place.
            if (result == null)
            {
                return;
            }
            // Only the first returned vendor is used; an empty list keeps the current model.
            if (result.Vendors.Any())
            {
                VendorModel = result.Vendors.First();
            }
        }

        async Task LoadCities()
        {
            ServiceManager serviceManager = new ServiceManager();
            CityResponseModel result = await serviceManager.Get<CityResponseModel>(Constraints.Cities);
            if (result == null)
            {
                return;
            }
            // An empty city list leaves Cities as it was, which is null if no earlier load
            // succeeded.
            if (result.Cities.Any())
            {
                Cities = new ObservableCollection<CityModel>(result.Cities);
            }
        }

        internal async Task LoadDistricts()
        {
            // The list is hidden and the selection cleared before the request, so a district of
            // the previous city is not shown for the new one; on a null or empty result they stay
            // cleared.
            VisibleDistrict = false;
            SelectedDistrict = null;
            ServiceManager serviceManager = new ServiceManager();
            
            DistrictResponseModel result = await serviceManager.Get<DistrictResponseModel>(string.Format(Constraints.Districts, SelectedCity.Id));
            if (result == null)
            {
                return;
            }
            if (result.Districts.Any())
            {
                Districts = new ObservableCollection<DistrictModel>(result.Districts);
                VisibleDistrict = true;
                // Preselects the vendor's saved district if the new list contains it, else null;
                // e.g. DistrictId 5 with list ids 3, 5, 9 selects the item with id 5.
                SelectedDistrict = Districts.FirstOrDefault(x => x.Id == VendorModel.DistrictId);
                NotifyPropertyChanged("Districts");
                NotifyPropertyChanged("SelectedDistrict");
            }
        }

        /// <summary>
        /// Fields are checked in form order and the first empty one shows its alert and stops the
        /// save before anything is sent; null and "" both count as empty, and city and district
        /// only need a value.
        /// </summary>
        internal async Task SaveCompanyInfo()
        {
            if (string.IsNullOrEmpty(VendorModel.Name))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Firma Adı alanı zorunludur.");
                return;
            }
            if (string.IsNullOrEmpty(VendorModel.Phone))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Telefon alanı zorunludur.");
                return;
            }
            if (string.IsNullOrEmpty(VendorModel.Description))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("İş Açıklama alanı zorunludur.");
                return;
            }
            if (string.IsNullOrEmpty(VendorModel.Address))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Adres alanı zorunludur.");
                return;
            }
            if (!VendorModel.CityId.HasValue)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("İl alanı zorunludur.");
                return;
            }

            if (!VendorModel.DistrictId.HasValue)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("İlçe alanı zorunludur.");
                return;
            }
            // The loading overlay appears only after validation passes, so each path below must
            // hide it again.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading();

            // The sent model is built by field copies; Email comes from the current customer
            // rather than the form, and Id is set only on the update path.
            VendorModel vendorModel = new VendorModel();
            vendorModel.Email = App.CurrentCustomer.Email;
            vendorModel.Address = VendorModel.Address;
            vendorModel.Phone = VendorModel.Phone;
            vendorModel.Name = VendorModel.Name;
            vendorModel.CityId = VendorModel.CityId;
            vendorModel.DistrictId = VendorModel.DistrictId;
            vendorModel.Description = VendorModel.Description;
            vendorModel.TaxNumber = VendorModel.TaxNumber;
            vendorModel.TaxOffice = VendorModel.TaxOffice;
            vendorModel.BillingAddress = VendorModel.BillingAddress;
            vendorModel.Instagram = VendorModel.Instagram;
            vendorModel.Facebook = VendorModel.Facebook;
            vendorModel.Twitter = VendorModel.Twitter;
            vendorModel.Website = VendorModel.Website;
            vendorModel.Linkedin = VendorModel.Linkedin;
            vendorModel.Latitude = VendorModel.Latitude;
            vendorModel.Longitude = VendorModel.Longitude;
            vendorModel.CategoryId = VendorModel.CategoryId;

            ServiceManager serviceManager = new ServiceManager();
            // A nonzero vendor_id means the customer already has a vendor, so the model is sent by
            // PUT with that Id; zero sends it by POST to the same endpoint to create one.
            if (App.CurrentCustomer.vendor_id != 0)
            {
                vendorModel.Id = App.CurrentCustomer.vendor_id;
                VendorResponseModel result = await serviceManager.Put<VendorModel, VendorResponseModel>(vendorModel, Constraints.ApplyVendor);
                // A failed update hides the overlay and returns without any message.
                if (result == null || !result.Vendors.Any())
                {
                    IsBusy = false;
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    return;
                }
                if (result != null)
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    // The returned vendor replaces the App-wide vendor, and its id replaces the
                    // customer's vendor_id.
                    App.CurrentCustomer.vendor_id = result.Vendors.FirstOrDefault().Id;
                    App.CurrentVendor = result.Vendors.FirstOrDefault();
                    IsBusy = false;
                    Acr.UserDialogs.UserDialogs.Instance.Alert("Bilgileriniz Güncellendi.");
                }
            }
            else
            {
                // Reached only when vendor_id is 0, so the model goes out without an Id.
                VendorResponseModel result = await serviceManager.Post<VendorModel, VendorResponseModel>(vendorModel, Constraints.ApplyVendor);
                if (result == null || !result.Vendors.Any())
                {
                    IsBusy = false;
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    Acr.UserDialogs.UserDialogs.Instance.Alert("Lütfen bağlantınızı kontrol ediniz.");
                    return;
                }
                if (result != null)
                {
                    // Recording the new id sends later saves down the update path; e.g. vendor_id
                    // 0, response Id 42, next save PUTs with Id 42.
                    App.CurrentCustomer.vendor_id = result.Vendors.FirstOrDefault().Id;
                    App.CurrentVendor = result.Vendors.FirstOrDefault();
                    IsBusy = false;
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    Acr.UserDialogs.UserDialogs.Instance.Alert("Bilgileriniz Kaydedildi.");
                    return;
                }
            }
            // Only the successful update reaches this line, since every other path returns
            // earlier.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
