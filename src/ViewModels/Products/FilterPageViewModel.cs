/*
 * Backs the product filter page. LoadCategories fetches the categories under a parent id, and
 * LoadVendors fetches the vendor list; each replaces its whole bound collection so the view
 * rebinds. GetCategoriesCount returns the Count field from the CategoriesCount endpoint for a
 * parent id. Each of the three calls builds its own ServiceManager and nothing is cached, so every
 * load goes back to the service. A null response leaves the previously loaded collection in place.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace NorraLix.ViewModels.Products
{
    public class FilterPageViewModel : BaseViewModel
    {
        private ObservableCollection<Category> _categories;
        private Category _mainCategory;
        private ObservableCollection<VendorModel> _vendors;

        #region Properties

        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set { _categories = value; NotifyPropertyChanged(nameof(Categories)); }
        }
        public Category MainCategory
        {
            get { return _mainCategory; }
            set { _mainCategory = value; NotifyPropertyChanged(nameof(MainCategory)); }
        }
        public ObservableCollection<VendorModel> Vendors
        {
            get { return _vendors; }
            set { _vendors = value; NotifyPropertyChanged(nameof(Vendors)); }
        }


        #endregion
        public FilterPageViewModel()
        {
        }

        /// <summary>
        /// Both branches send ParentCategoryId, and the default 0 asks for the top level. For
        /// example, categoryId 12 requests "{Categories}?ParentCategoryId=12". The method is async
        /// void, so callers cannot await it, and Categories changes whenever the response arrives.
        /// </summary>
        public async void LoadCategories(int categoryId=0)
        {
            ServiceManager serviceManager = new ServiceManager();
            CategoryModel response = new CategoryModel();
            if (categoryId != 0)
            {
                response = await serviceManager.Get<CategoryModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.Categories, categoryId));
            }
            if (categoryId == 0)
            {
                response = await serviceManager.Get<CategoryModel>(string.Format("{0}?ParentCategoryId=0", Constraints.Categories));
            }
            if (response == null)
            {
                return;
            }
            Categories = new ObservableCollection<Category>(response.categories);
        }

        /// <summary>
        /// Unlike the two loaders, this one can be awaited. It returns response.Count for the same
        /// ParentCategoryId query, sent to the CategoriesCount endpoint.
        /// </summary>
        public async Task<int> GetCategoriesCount(int categoryId)
        {
            ServiceManager serviceManager = new ServiceManager();
            var response = await serviceManager.Get<CategoryCountModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.CategoriesCount,  categoryId));
            return response.Count;
        }

        public async void LoadVendors()
        {
            ServiceManager serviceManager = new ServiceManager();
            // When the VendorsAll constant is null, the request falls back to an empty path.
            VendorResponseModel response = await serviceManager.Get<VendorResponseModel>(Constraints.VendorsAll ?? "");
            if(response == null)
            {
                return;
            }
            Vendors = new ObservableCollection<VendorModel>(response.Vendors);
        }
    }
}
