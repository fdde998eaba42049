/*
 * Keeps the favorite products as one JSON string in Settings.FavoriteProducts. Each call
 * deserializes the whole list, adds, removes or checks entries by product id, and writes the list
 * back when it changes.
 */
using NorraLix.Models;
using NorraLix.Models.Services;
using Newtonsoft.Json;

namespace NorraLix.Helpers
{
    public static class FavoriteProductHelper
    {
        #region Public Methods

        public static void AddFavorite(ProductModel productModel)
        {
            var model = (FavoriteProductList)JsonConvert.DeserializeObject(Settings.FavoriteProducts, typeof(FavoriteProductList));
            if (model == null)
            {
                model = new FavoriteProductList();
            }

            // A product whose id is already stored is not added again, so adding it twice leaves
            // one entry.
            if (model?.Products.Find(x => x.id == productModel.id) == null)
            {
                model.Products.Add(productModel);
            }

            Settings.FavoriteProducts = JsonConvert.SerializeObject(model);
        }

        public static void RemoveFavorite(int id)
        {
            var model = (FavoriteProductList)JsonConvert.DeserializeObject(Settings.FavoriteProducts, typeof(FavoriteProductList));
            // Removes every entry with this id. An id not in the list still rewrites the same
            // JSON.
            model.Products.RemoveAll(x => x.id == id);
            Settings.FavoriteProducts = JsonConvert.SerializeObject(model);
        }

        public static bool IsHasProduct(int id)
        {
            var model = (FavoriteProductList)JsonConvert.DeserializeObject(Settings.FavoriteProducts, typeof(FavoriteProductList));
            // Returns false when nothing deserializes or when no stored entry has this id.
            if (model?.Products.Find(x => x.id == id) == null)
            {
                return false;
            }

            return true;
        }

        #endregion Public Methods
    }
}
