/*
 * Feeds the category picker used when creating a service request, one parent level at a time.
 * GetCategoriesCount reports how many children a parent has, and LoadCategories replaces
 * Categories with those children; 0 stands for the root.
 */
using System.Threading.Tasks;
using NorraLix.BL.Category;
using System.Collections.ObjectModel;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Helpers;
using Acr.UserDialogs;
namespace NorraLix.ViewModels.BO.ServiceRequest
{
    public class ServiceRequestCategorySelectPageViewModel: BaseViewModel
    {
        CategoryManager _categoryManager;
        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged(nameof(Categories));
            }
        }
        
        ObservableCollection<Category> _categories;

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

        public ServiceRequestCategorySelectPageViewModel()
        {
        }

        /// <summary>
        /// Returns the Count of child categories under the given parent, as reported by the count
        /// endpoint.
        /// </summary>
        public async Task<int> GetCategoriesCount(int categoryId)
        {
            ServiceManager serviceManager = new ServiceManager();

            var response = await serviceManager.Get<CategoryCountModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.CategoriesCount, categoryId));
            return response.Count;
        }

        /// <summary>
        /// Async void, so callers cannot await it and Categories updates whenever the reply lands.
        /// Passing 0 or nothing lists the top-level categories.
        /// </summary>
        public async void LoadCategories(int categoryId = 0)
        {
            ServiceManager serviceManager = new ServiceManager();
            CategoryModel response = new CategoryModel();

            if (categoryId != 0)
            {
                response = await serviceManager.Get<CategoryModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.Categories, categoryId));
            }

            // Gönderilen CategoryId sıfır ise direk olarak kategorilerden  sıfırıncı kategoriyi parent olarak gönderiyorum. 
            if (categoryId == 0)
            {
                response = await serviceManager.Get<CategoryModel>(Constraints.Categories + "?ParentCategoryId=0");
            }

            // When the reply is null the method returns early, and the list already shown stays as
            // it was.
            if (response == null)
            {
                return;
            }
            Categories = new ObservableCollection<Category>(response.categories);
        }
    }
}
