/*
 * Lets the user drill down a category tree, one page per level, each loading the children of the
 * category it was given. Tapping a category that has children pushes another page of this kind.
 * Tapping a leaf, or choosing the current page's own category, unwinds the navigation stack back
 * to ServiceRequestListPage and then sends that category through MessagingCenter under "Category".
 */
using System;
using System.Linq;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Products;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCategoryPage : ContentPage
    {
        FilterPageViewModel _currentViewModel;

        public FilterCategoryPage(Category category = null)
        {
            InitializeComponent();
            // BindingContext comes from the XAML; if it is not a FilterPageViewModel, the cast
            // gives null and the next line throws.
            _currentViewModel = BindingContext as FilterPageViewModel;
            _currentViewModel.MainCategory = category;
            // With no category, id 0 is passed, which loads the top level.
            _currentViewModel.LoadCategories(category?.id ?? 0);
        }

        async void Tapped_CategorySelect(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            // The Category is read from the CommandParameter of the layout's first gesture
            // recognizer.
            TapGestureRecognizer tapGesture = (TapGestureRecognizer)layout.GestureRecognizers[0];
            Category category = tapGesture.CommandParameter as Category;
            int subCategoryCount = await _currentViewModel.GetCategoriesCount(category.id);

            if (subCategoryCount != 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new FilterCategoryPage(category), false);
            }
            else
            {
                await ToProductListPageBack();

                MessagingCenter.Send<Category>(category, "Category");
            }
        }

        private async System.Threading.Tasks.Task ToProductListPageBack()
        {
            var pagesToRemove = new System.Collections.Generic.List<Page>();
            var stack = Navigation.NavigationStack.Reverse().ToList();
            // Geçirilen son kategoriden çağırıldığı için filtreden çağırılana kadar çıkılır.
            stack.RemoveAt(0);

            // Example: the stack [Root, List, Filter1, Filter2] reversed and trimmed is [Filter1,
            // List, Root]. Only Filter1 is removed, and PopAsync then pops Filter2, leaving List
            // on top.
            foreach (var item in stack)
            {
                if (item is ServiceRequestListPage)
                {
                    break;
                }

                pagesToRemove.Add(item);
            }

            foreach (var item in pagesToRemove)
            {
                Navigation.RemovePage(item);
            }

            await Navigation.PopAsync();
        }

        async void Tapped_SelectParentCategory(object sender, EventArgs e)
        {
            if (_currentViewModel.MainCategory == null)
            {
                return;
            }

            if (_currentViewModel.MainCategory.parent_category_id == 0)
            {
                // This renames the shared Category object itself, not a copy.
                _currentViewModel.MainCategory.Name = "Tüm Kategoriler";
            }

            await ToProductListPageBack();

            MessagingCenter.Send<Category>(_currentViewModel.MainCategory, "Category");
        }
    }
}
