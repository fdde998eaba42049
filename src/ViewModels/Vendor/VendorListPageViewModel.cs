/*
 * Loads vendors filtered by an optional category, city and district for a list page, showing a
 * loading dialog and setting IsBusy while the request runs. The constructor loads nothing, so the
 * page calls LoadVendors once the filters are chosen.
 */
using Acr.UserDialogs;
using NorraLix.BL;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System.Collections.ObjectModel;
using System;

namespace NorraLix.ViewModels.Vendor
{
    public class VendorListPageViewModel : BaseViewModel
    {
        ObservableCollection<VendorModel> _vendors;
        VendorManager _vendorManager = null;
        Models.Services.Category _selectedCategory;
        CityModel _selectedCity;
        DistrictModel _selectedDistrict;
        public ObservableCollection<VendorModel> Vendors
        {
            get { return _vendors; }
            set
            {
                _vendors = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The filter setters use OnPropertyChanged, which raises the same PropertyChanged event as
        /// NotifyPropertyChanged.
        /// </summary>
        public Models.Services.Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                OnPropertyChanged();
            }
        }
        public CityModel SelectedCity
        {
            get { return _selectedCity; }
            set
            {
                _selectedCity = value;
                OnPropertyChanged();
            }
        }
        public DistrictModel SelectedDistrict
        {
            get { return _selectedDistrict; }
            set
            {
                _selectedDistrict = value;
                OnPropertyChanged();
            }
        }       

        public VendorListPageViewModel()
        {            
        }

        internal async void LoadVendors()
        {
            IsBusy = true;
            UserDialogs.Instance.ShowLoading();
            _vendorManager = new VendorManager();
            // An unselected filter passes null for that argument; a new VendorManager is built on
            // each call.
            var result = await _vendorManager.GetVendors(SelectedCategory?.id, SelectedCity?.Id, SelectedDistrict?.Id);
            // IsBusy and the loading dialog are cleared on this path too, so the dialog does not
            // stay open. Vendors keeps its previous value.
            if (result == null)
            {
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Lütfen daha sonra tekar deneyiniz");
                return;
            }
            // A new collection replaces the old one, so the bound list refreshes through the
            // Vendors change event.
            Vendors = new ObservableCollection<VendorModel>(result.Vendors);
            UserDialogs.Instance.HideLoading();
            IsBusy = false;            

        }
    }
}
