/*
 * Holds the vendor picture mapping for a vendor slider detail page, and raises a change
 * notification each time that model is replaced.
 */
using NorraLix.Models.Response;

namespace NorraLix.ViewModels.BO.VendorSlider
{
    public class VendorSliderDetailPageViewModel : BaseViewModel
    {
        private VendorPictureMappingModel _vendorSliderModel;
        public VendorPictureMappingModel VendorSliderModel
        {
            get { return _vendorSliderModel; }
            set
            {
                _vendorSliderModel = value;
                NotifyPropertyChanged(nameof(VendorSliderModel));
            }
        }
    }
}
