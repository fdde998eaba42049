/*
 * Loads the full category list on construction and exposes it as Categories for a selection page.
 * A null result from CategoryManager sends the app to the no-internet page.
 */
using FFImageLoading.Helpers;
using NorraLix.BL.Category;
using NorraLix.Models.Services;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class CategorySelectionPageViewModel: ServiceRequestViewModel
    {
        ObservableCollection<Models.Services.Category> _categories;
        CategoryManager _categoryManager = null;
        public ObservableCollection<Models.Services.Category> Categories
        {
            get { return _categories; }
            set
            {
                // Assigning the same collection instance raises no change event.
                if (_categories == value)
                    return;

                _categories = value;
                NotifyPropertyChanged();
            }
        }
        public CategorySelectionPageViewModel()
        {
            _categoryManager = new CategoryManager();            
            LoadCategories();
        }
        
        /// <summary>
        /// Started unawaited from the constructor, so Categories stays null until the call
        /// finishes. An empty list also leaves it null.
        /// </summary>
        private async void LoadCategories()
        {
            var result = await _categoryManager.GetCategories();
            if (result == null)
            {
                NoInternet();
                return;
            }

            if (result.categories.Any())
            {
                Categories= new ObservableCollection<Models.Services.Category>(result.categories);
            }
        }
    }

    /// <summary>
    /// Key holds the display text and Value the stored value, as in the expiry choices of
    /// CreateServiceRequestPageViewModel.
    /// </summary>
    public class CommonListItemModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
