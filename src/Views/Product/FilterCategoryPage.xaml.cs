/*
 * Lets the user drill down a category tree and hands the chosen category back to the product list.
 * Each page loads the child categories of the category it was given, or id 0 when none is given.
 * Tapping a category with children pushes another such page. Tapping a leaf, or the page's own
 * parent entry, unwinds the filter pages and then broadcasts that category through MessagingCenter
 * under "Category".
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
    public partial class FilterCategoryPage : ContentPage
    {
        FilterPageViewModel _currentViewModel;

        public FilterCategoryPage(Category category = null)
        {
            InitializeComponent();

            // InitializeComponent must run first because it creates the view model as the
            // BindingContext; the cast yields null for any other type.
            _currentViewModel = BindingContext as FilterPageViewModel;
            _currentViewModel.MainCategory = category;
            _currentViewModel.LoadCategories(category?.id ?? 0);
        }

        private async void Tapped_CategorySelect(object sender, EventArgs e)
        {
            // The category is read from the first gesture recognizer's CommandParameter, so each
            // row's TapGestureRecognizer must stay at index 0.
            var stackLayoutTap = ((StackLayout)sender).GestureRecognizers[0] as TapGestureRecognizer;
            Category selectedCategory = stackLayoutTap.CommandParameter as Category;

            // Altında kategori varsa, kategoriyi göstermek için yeni sayfa aç.
            int numberSubCategory = await _currentViewModel.GetCategoriesCount(selectedCategory.id);
            if (numberSubCategory != 0)
            {
                FilterCategoryPage filterCategoryPage = new FilterCategoryPage(selectedCategory);
                await Application.Current.MainPage.Navigation.PushAsync(filterCategoryPage, false);
            }
            else
            {
                // Altında kategori yok ise, liste sayfasına ürünler çekilsin ve da önceki filter kategori sayfaları kapatılsın.
                await this.ToProductListPageBack();
                // The message is sent only after navigation has finished, so it goes out once the
                // filter pages are gone.
                MessagingCenter.Send(selectedCategory, "Category");
            }
        }

        // Tüm Kategoriler veya İlgili Ana Kategoriye Tıklandığı zaman
        private async void Tapped_SelectParentCategory(object sender, EventArgs e)
        {
            if (_currentViewModel.MainCategory == null)
            {
                return;
            }

            // Eğer Tüm kategoriler de ise Tüm kategoriler Olarak Set edilsin.
            if (_currentViewModel.MainCategory.parent_category_id == 0)
            {
                // A top-level category (parent id 0) is relabelled on the shared instance itself
                // before it is sent.
                _currentViewModel.MainCategory.Name = "Tüm Kategoriler";
            }

            await this.ToProductListPageBack();
            MessagingCenter.Send(_currentViewModel.MainCategory, "Category");
        }

        private async Task ToProductListPageBack()
        {
            List<Page> pagesToRemove = new List<Page>();
            // With stack [Home, List, F1, F2], reversing gives [F2, F1, List, Home], and RemoveAt
            // drops the current page F2. The loop then collects F1 and stops at List. F1 is
            // removed and F2 is popped, leaving List on top.
            List<Page> navigationStack = Navigation.NavigationStack.Reverse().ToList();
            navigationStack.RemoveAt(0);
            foreach (var page in navigationStack)
            {
                if (page is ProductListPage)
                {
                    break;
                }
                pagesToRemove.Add(page);
            }

            foreach (var page in pagesToRemove)
            {
                Navigation.RemovePage(page);
            }

            await Navigation.PopAsync();
        }
    }
}
