/*
 * Loads one vendor by id and then its picture list for a detail page with an image slider.
 * LoadVendorDetail must run first, because LoadVendorPictures builds its query from
 * VendorModel.Id. HasSlider turns on only when pictures are returned, and a null picture result
 * turns it off.
 */
using NorraLix.BL;
using NorraLix.Helpers;
using NorraLix.Models.Response;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorraLix.ViewModels.Vendor
{
    public class VendorDetailPageViewModel : BaseViewModel
    {
        VendorManager _vendorManager = null;

        public VendorDetailPageViewModel()
        {
            _vendorManager = new VendorManager();
        }

        VendorModel _vendorModel;
        public VendorModel VendorModel
        {
            get { return _vendorModel; }
            set
            {
                _vendorModel = value;
                NotifyPropertyChanged();
            }
        }


        bool _hasSlider;
        public bool HasSlider
        {
            get { return _hasSlider; }
            set
            {
                _hasSlider = value;
                NotifyPropertyChanged();
            }
        }

        bool _isVendorPictureLoading;
        public bool IsVendorPictureLoading
        {
            get { return _isVendorPictureLoading; }
            set
            {
                _isVendorPictureLoading = value;
                NotifyPropertyChanged();
            }
        }

        public async Task LoadVendorPictures()
        {
            var serviceHelper = new ServiceManager();
            // VendorModel must be set before this call, since its Id goes into the vendorId query
            // string.
            var result = await serviceHelper.Get<List<VendorPictureMappingModel>>($"{Constraints.VendorPictures}?vendorId={VendorModel.Id}");
            if (result == null)
            {          
                // The setter already raises the change, so HasSlider is announced twice. An empty
                // list takes neither branch and leaves HasSlider and IsVendorPictureLoading as
                // they were.
                HasSlider = false;
                NotifyPropertyChanged(nameof(HasSlider));
                return;
            }
            if (result.Any())
            {
                HasSlider = true;
                // The new collection replaces the old one, and IsVendorPictureLoading is cleared
                // only on this path.
                VendorPictures = new ObservableCollection<VendorPictureMappingModel>(result);
                IsVendorPictureLoading = false;
                NotifyPropertyChanged(nameof(HasSlider));
                NotifyPropertyChanged(nameof(VendorPictures));
                NotifyPropertyChanged("Categories");
            }
        }
        private ObservableCollection<VendorPictureMappingModel> _vendorPictures;

        public ObservableCollection<VendorPictureMappingModel> VendorPictures
        {
            get { return _vendorPictures; }
            set
            {
                _vendorPictures = value;
                NotifyPropertyChanged();
            }
        }

        internal async void LoadVendorDetail(int id)
        {
            // A null result swaps to the no-internet page. An empty vendor list leaves VendorModel
            // unset and loads no pictures.
            var result = await _vendorManager.GetVendorById(id);
            if (result == null)
            {
                NoInternet();
                return;
            }
            if (result.Vendors.Any())
            {
                // Pictures are awaited only after VendorModel is assigned, since their query needs
                // its Id.
                VendorModel =  result.Vendors.First();
                    await LoadVendorPictures();
            }
        }
    }

}
