/*
 * Fetches category lists from a remote service. Each method creates its own ServiceManager and
 * awaits a GET that returns a CategoryModel; only the query added to a Constraints endpoint
 * differs.
 */
using System;
using System.Threading.Tasks;
using NorraLix.Helpers;
using NorraLix.Models.Services;

namespace NorraLix.BL.Category
{
    public class CategoryManager
    {
        public CategoryManager()
        {
        }

        //Ana Kategorileri almak için
        internal async Task<CategoryModel> GetCategories()
        {
            var manager = new ServiceManager();

            return await manager.Get<CategoryModel>(Constraints.Categories + "?ParentCategoryId=0");
        }

        internal async Task<CategoryModel> GetCategoriesByOffers()
        {
            var manager = new ServiceManager();

            // Uses the same endpoint as GetCategories, filtered by a fixed parent id instead of 0.
            return await manager.Get<CategoryModel>(Constraints.Categories + "?ParentCategoryId=616");
        }

        //Alt Kategorileri Almak için
        internal async Task<CategoryModel> GetSubCategories(int categoryId)
        {
            var manager = new ServiceManager();

            // The query fragment fills the GetSubCategories format string; for example, id 5 gives
            // "?parent_category_id=5".
            return await manager.Get<CategoryModel>(string.Format(Constraints.GetSubCategories, "?parent_category_id="+ categoryId));
        }
    }
}
