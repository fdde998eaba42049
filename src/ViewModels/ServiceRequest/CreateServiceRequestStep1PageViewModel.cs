/*
 * Fetches categories with offers on construction for the first wizard step and exposes them as
 * Categories. A null result swaps to the no-internet page, and an empty list leaves Categories
 * null.
 */
using NorraLix.BL.Category;
using NorraLix.Models.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class CreateServiceRequestStep1PageViewModel : ServiceRequestViewModel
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
        public CreateServiceRequestStep1PageViewModel()
        {
            LoadCategories();
        }
        /// <summary>
        /// Async void started from the constructor, so the view model exists before its categories
        /// arrive through the Categories change event.
        /// </summary>
        private async void LoadCategories()
        {
            _categoryManager = new CategoryManager();
            var result = await _categoryManager.GetCategoriesByOffers();
            if (result == null)
            {
                NoInternet();
                return;
            }
            if (result.categories.Any())
            {
                Categories =  new ObservableCollection<Models.Services.Category>(result?.categories);
            }
        }
    }
}
