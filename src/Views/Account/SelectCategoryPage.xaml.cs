/*
 * Lets the user pick a category: the constructor fetches subcategories of a fixed parent id into
 * the list, and a tap closes the page and broadcasts the chosen category through MessagingCenter
 * under "Category".
 */
using NorraLix.BL.Category;
using NorraLix.Models.Services;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCategoryPage : ContentPage
    {

        private readonly CategoryManager _categoryManager;
        public SelectCategoryPage()
        {
            InitializeComponent();
            _categoryManager = new CategoryManager();
            // Not awaited, so the constructor returns before the list is filled.
            LoadCategories();
        }
        


        public async System.Threading.Tasks.Task LoadCategories()
        {

            var response = await _categoryManager.GetSubCategories(616);

            if (response == null)
                return;

            if (response.categories.Any())
            {
                lst_Category.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Category>(response.categories);

            }

        }



        private async void Tapped_CitySelect(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;


            // The tapped row's Category is the CommandParameter of its first gesture recognizer.
            var tapGesture = (TapGestureRecognizer)stackLayout.GestureRecognizers[0];
            var categoryModel = tapGesture.CommandParameter as Category;

            if (categoryModel != null)
            {
                // The pop is awaited first, so subscribers receive the category only after this
                // page has left the navigation stack.
                await Application.Current.MainPage.Navigation.PopAsync();
                MessagingCenter.Send(this, "Category", categoryModel);

            }
        }
    }
}
