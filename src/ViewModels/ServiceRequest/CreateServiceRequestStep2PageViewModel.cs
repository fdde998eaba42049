/*
 * Loads the subcategories of the main category chosen in the shared wizard model, for the second
 * wizard step.
 */
using FFImageLoading.Helpers;
using NorraLix.BL.Category;
using NorraLix.Models.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class CreateServiceRequestStep2PageViewModel : ServiceRequestViewModel
    {
        CategoryManager _categoryManager = null;
        ObservableCollection<Models.Services.Category> _categories;

        public ObservableCollection<Models.Services.Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged();
            }
        }
        public CreateServiceRequestStep2PageViewModel()
        {
            LoadCategories();
        }
        private async void LoadCategories()
        {
            _categoryManager = new CategoryManager();
            // MainCategoryId is read when the view model is built, so
            // App.ServiceRequestWizardModel must already hold the step-one choice. A later change
            // is not picked up.
            var result = await _categoryManager.GetSubCategories(App.ServiceRequestWizardModel.MainCategoryId);
            // A null result sends the app to the no-internet page; an empty list leaves Categories
            // null.
            if (result == null)
            {
                NoInternet();
                return;
            }
            if (result.categories.Any())
            {
                Categories = new ObservableCollection<Models.Services.Category>(result.categories);
            }
        
        }
    }
}
