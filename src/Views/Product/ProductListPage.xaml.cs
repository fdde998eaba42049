/*
 * Code-behind for a product list page. Its handlers push or pop pages on the app's main navigation
 * stack, or change the filter state of the view model that the XAML sets as binding context.
 * Filter pages send the chosen category or vendor back through MessagingCenter, and each message
 * sets the view model's selection and reruns its filtering. The favourites button replaces the
 * list with products read from settings. Product creation opens a different page depending on the
 * customer's login and vendor state.
 */
using System;
using Com.OneSignal;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Products;
using NorraLix.Views.Account;
using NorraLix.Views.BO.Products;
using NorraLix.Views.Forms;
using Newtonsoft.Json;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductListPage : ContentPage
    {
        /// <summary>
        /// Read once from the BindingContext after InitializeComponent has run; every handler below
        /// works on this instance.
        /// </summary>
        private ProductListPageViewModel _currentViewModel;

        public ProductListPage()
        {
            InitializeComponent();

            _currentViewModel = BindingContext as ProductListPageViewModel;

                // Any "Category" message sets the category filter, and FilteredProducts then
                // reapplies all filters to the list.
                MessagingCenter.Subscribe<Category>(this, "Category", sender =>
                {
                    _currentViewModel.SelectedCategory = sender;
                    _currentViewModel.FilteredProducts();
                });

                MessagingCenter.Subscribe<VendorModel>(this, "Vendor", sender =>
                {
                    // A vendor with Id 0 clears the vendor filter: Id 0 leaves SelectedVendor
                    // null, while Id 5 keeps that vendor selected.
                    if (sender.Id == 0)
                    {
                        _currentViewModel.SelectedVendor = null;
                    }
                    else
                    {
                        _currentViewModel.SelectedVendor = sender;
                    }
                    _currentViewModel.FilteredProducts();
                });
        }

        private async void ListViewItemGesture(object sender, EventArgs e)
        {
            var control = (StackLayout)sender;
            // The row stays disabled until the push completes, so a second tap cannot open the
            // detail page twice.
            control.IsEnabled = false;
            // The tapped product comes from the CommandParameter of the row's first gesture
            // recognizer.
            var gesture = (TapGestureRecognizer)control.GestureRecognizers[0];
            var product = gesture.CommandParameter as ProductModel;

            await Application.Current.MainPage.Navigation.PushAsync(new ProductDetailPage(product.id));

            control.IsEnabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void BackToPreviousPage(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private void OpenFilter(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        private async void FilterCategory(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(
                new FilterCategoryPage(new Category { id = 1063 }));
        }

        private async void FilterVendor(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new FilterVendorPage());
        }

        private void DrawerToggle(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        private void FilteredFavoriteProducts(object sender, EventArgs e)
        {
            // Favourites are kept as JSON in settings; with none saved the list is empty.
            var model = JsonConvert.DeserializeObject<FavoriteProductList>(Settings.FavoriteProducts) ?? new FavoriteProductList();
            // The list is replaced with the favourites, not filtered, so the category and vendor
            // selections do not apply to it.
            _currentViewModel.Products = new System.Collections.ObjectModel.ObservableCollection<ProductModel>(model.Products);
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void CreateProduct(object sender, EventArgs e)
        {
            var control = (SfBorder)sender;
            // The button stays disabled while routing, and each path enables it again after its
            // navigation call returns.
            control.IsEnabled = false;

            if (App.CurrentCustomer == null)
            {
                // With no logged-in customer, the login page opens modally and no product page is
                // reached.
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage(), false);
                control.IsEnabled = true;
                return;
            }

            // A customer whose vendor_id is 0 goes to company information, and any other value
            // opens the product form with 0 passed in.
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new CompanyInformationPage(), false);
                control.IsEnabled = true;
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new CreateProductPage(0), false);
                control.IsEnabled = true;
            }
        }
    }
}
