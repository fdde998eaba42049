/*
 * Sets up a page for creating or editing a vendor slider picture mapping, handing the view model
 * either the given mapping or a new empty one.
 */
using NorraLix.Models.Response;
using NorraLix.ViewModels.BO.VendorSlider;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.VendorSlider
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateOrUpdatePage : ContentPage
    {
        VendorSliderDetailPageViewModel _currentViewModel;

        public CreateOrUpdatePage(VendorPictureMappingModel vendorPictureMappingModel = null)
        {
            InitializeComponent();

            // Read after InitializeComponent so that any binding context the XAML assigns is
            // already in place.
            _currentViewModel = this.BindingContext as VendorSliderDetailPageViewModel;

            // Null, the default, means create mode.
            if (vendorPictureMappingModel == null)
            {
                _currentViewModel.VendorSliderModel = new VendorPictureMappingModel();
            }
            else
            { 
                _currentViewModel.VendorSliderModel = vendorPictureMappingModel;
            }
        }
    }
}
