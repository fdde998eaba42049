/*
 * Lets the user pick a product category by drilling down the category tree, one page per level.
 * Tapping a category asks the view model how many child categories it has. If it has any, another
 * instance of this page opens for that category. If it has none, the selection pages above the
 * nearest CreateProductPage are removed, this page is popped, and the category is broadcast
 * through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorraLix.Models.Services;
using NorraLix.ViewModels.BO.Products;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreateProductCategorySelectPage : ContentPage
	{
        private CreateProductPageViewModel _currentViewModel;

        public CreateProductCategorySelectPage(int categoryId = 0)
		{
			InitializeComponent ();

            _currentViewModel = this.BindingContext as CreateProductPageViewModel;
            _currentViewModel.LoadCategories(categoryId);
		}

        private async void Tapped_CategorySelect(object sender, EventArgs e)
        {
            // The tapped StackLayout's first gesture recognizer carries the category as its
            // CommandParameter.
            var tapGestureRecognizer = (TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0];
            var category = tapGestureRecognizer.CommandParameter as Category;

            if (await _currentViewModel.GetCategoriesCount(category.id) != 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new CreateProductCategorySelectPage(category.id));
            }
            else
            {
                List<Page> popupPages = new List<Page>();
                // Example: stack [Root, CreateProductPage, Select(0), Select(5), this] reversed
                // without this gives [Select(5), Select(0), CreateProductPage, Root]. Select(5)
                // and Select(0) are removed, and PopAsync then returns to CreateProductPage.
                List<Page> navStack = this.Navigation.NavigationStack.Reverse().ToList();
                navStack.RemoveAt(0);
                foreach (var item in navStack)
                {
                    if (item is CreateProductPage)
                        break;

                    popupPages.Add(item);
                }

                foreach (var item in popupPages)
                {
                    this.Navigation.RemovePage(item);
                }
                
                await this.Navigation.PopAsync();
                MessagingCenter.Send(category, "Category");
            }
        }


    }
}
