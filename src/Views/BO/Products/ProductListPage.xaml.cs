/*
 * Lists products through a view model taken from the XAML binding context, reloading them each
 * time the page appears. Tapping a product's layout pushes a product page for that item's id, and
 * leaving the page drops this page's "Category" message subscription.
 */
using NorraLix.Models.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductListPage : ContentPage
    {
        private ViewModels.BO.Products.ProductListPageViewModel _currentViewModel;
        public ProductListPage()
        {
            InitializeComponent();

            _currentViewModel = this.BindingContext as ViewModels.BO.Products.ProductListPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _currentViewModel.LoadProducts();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<ProductListPage, string>(this, "Category");
        }

        void CreateOrUpdatePage(object sender, EventArgs e)
        {
            // Expects the tapped StackLayout's first gesture recognizer to be a
            // TapGestureRecognizer carrying a ProductModel. Any other parameter gives null, so
            // nothing opens.
            var item = ((TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0]).CommandParameter as ProductModel;
            if (item == null)
            {
                return;
            }
            Application.Current.MainPage.Navigation.PushAsync(new CreateProductPage(item.id));
        }
    }
}
