/*
 * Code-behind for a product detail screen: the constructor takes the view model that the XAML sets
 * as binding context and asks it to load the given product. The handlers then push or pop pages on
 * the main page's navigation stack. The vendor and favorite handlers read ProductModel through the
 * shared _currentViewModel field.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.ViewModels.Products;
using NorraLix.Views.Vendor;
using Syncfusion.XForms.RichTextEditor;
using System;
using Xamarin.Forms;

namespace NorraLix.Views.Product
{
    public partial class ProductDetailPage : ContentPage
    {
        ProductDetailPageViewModel _currentViewModel;
        public ProductDetailPage(int productId = 0)
        {
            InitializeComponent();

            // InitializeComponent must run first so the XAML-declared BindingContext exists before
            // this cast.
            _currentViewModel = BindingContext as ProductDetailPageViewModel;
            _currentViewModel.LoadProductDetail(productId);
        }

        private async void BackToPreviousPage(object sender, EventArgs e)
        {

            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void FilterPage(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new FilterPage());
        }

        private void ToVendorDetail(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(_currentViewModel.ProductModel.vendor_id));
        }

        private void AddFavorite(object sender, EventArgs e)
        {
            // Toggles favorite state: removal uses only the product id, while adding stores the
            // whole model.
            bool isFavorite = FavoriteProductHelper.IsHasProduct(_currentViewModel.ProductModel.id);

            if (isFavorite)
            {
                FavoriteProductHelper.RemoveFavorite(_currentViewModel.ProductModel.id);
                UserDialogs.Instance.Alert("Ürün favorilerden çıkartıldı");
            }
            else
            {
                FavoriteProductHelper.AddFavorite(_currentViewModel.ProductModel);
                UserDialogs.Instance.Alert("Ürün favorilere eklendi");
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }
    }
}
