/*
 * Lets the user drill down a category tree. Each page shows the children of one category. Tapping
 * a child that has children of its own pushes another page of this kind. Tapping a leaf or the
 * parent entry unwinds the navigation stack back to the product list and broadcasts that category
 * through MessagingCenter under "Category".
 */
using NorraLix.Models.Services;
using NorraLix.ViewModels.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCategoryPage : ContentPage
    {
        /// <summary>
        /// Taken from the BindingContext that the XAML sets, so it is only available after
        /// InitializeComponent; both tap handlers share it.
        /// </summary>
        private FilterPageViewModel _currentViewModel;

        public SelectCategoryPage(Category category = null)
        {
            InitializeComponent();

            // Bütün Kategorileri Göster Butonu için gerekli fonksiyonlar
            _currentViewModel = BindingContext as FilterPageViewModel;
            _currentViewModel.MainCategory = category;

            // A null category loads with id 0, the top level.
            _currentViewModel.LoadCategories(category == null ? 0 : category.id);
        }

        private async void Tapped_CategorySelect(object sender, EventArgs e)
        {
            var layout = sender as StackLayout;
            var tg = (TapGestureRecognizer)layout.GestureRecognizers[0];
            var category = tg.CommandParameter as Category;

            // A count of zero marks a leaf, so the product list becomes the destination instead of
            // a deeper page.
            int catCount = await _currentViewModel.GetCategoriesCount(category.id);
            if (catCount != 0)
            {
                // Sayfa geçişi
                await Application.Current.MainPage.Navigation.PushAsync(new SelectCategoryPage(category), false);
            }
            else
            {
                // Ürünler Sayfasına Yönlendir ve Kategoriyi Seçilen Kategori Olarak Değiştir
                await ToProductListPageBack();
                // Sent after navigating back, so the product list is visible again when the
                // message arrives.
                MessagingCenter.Send(category, "Category");
            }
        }

        private async void Tapped_SelectParentCategory(object sender, EventArgs e)
        {
            // The root page has no main category, so there is nothing to send.
            if(_currentViewModel.MainCategory == null)
            {
                return;
            }

            // A parent id of 0 marks a top-level category, which is relabelled with the
            // all-categories text before it is sent.
            if(_currentViewModel.MainCategory.parent_category_id == 0)
            {
                _currentViewModel.MainCategory.Name = "Tüm Kategoriler";
            }

            // Ürünler Sayfasına Yönlendir ve Kategoriyi Seçilen Kategori Olarak Değiştir
            await ToProductListPageBack();
            MessagingCenter.Send(_currentViewModel.MainCategory, "Category");
        }
        
        private async Task ToProductListPageBack()
        {
            // Ürünlere gitmek için olan sayfaları al
            List<Page> pagesToBeRemoved = new List<Page>();
            // Reversed so index 0 is this page; it is dropped because the final PopAsync removes
            // it.
            List<Page> pages = Navigation.NavigationStack.Reverse().ToList();

            pages.RemoveAt(0);
            // Collects the pages lying between this one and the nearest ProductListPage below it.
            foreach(var page in pages)
            {
                if(page is ProductListPage)
                {
                    break;
                }
                else
                {
                    pagesToBeRemoved.Add(page);
                }
            }

            // Ürün Listesi sayfasına kadar olan sayfaları sil.
            foreach(var page in pagesToBeRemoved)
            {
                // Removing those pages first lets the single PopAsync land directly on the product
                // list.
                Navigation.RemovePage(page);
            }
            await Navigation.PopAsync();
        }
    }
}
