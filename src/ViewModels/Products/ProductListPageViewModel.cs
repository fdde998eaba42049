/*
 * Drives a product list page that can be loaded unfiltered, filtered by the selected category and
 * vendor, or extended page by page. FilteredProducts replaces Products with page 1 of ten items
 * and resets pageNo. LoadMoreItemsCommand then calls LoadMoreItems, which advances pageNo and
 * awaits AddProducts to append the next page to the same collection. AddProducts needs Products to
 * have been set by one of the loading methods first.
 */
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using NorraLix.ViewModels.Home;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.ViewModels.Products
{
    public class ProductListPageViewModel : BaseViewModel
    {
        private ObservableCollection<ProductModel> _products;
        public ObservableCollection<ProductModel> Products
        {
            get { return _products; }
            set { _products = value; NotifyPropertyChanged(nameof(Products)); }
        }


        private Category _selectedCategory;
        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set { _selectedCategory = value; NotifyPropertyChanged(nameof(SelectedCategory)); }
        }

        private VendorModel _selectedVendor;
        public VendorModel SelectedVendor
        {
            get { return _selectedVendor; }
            set { _selectedVendor = value; NotifyPropertyChanged(nameof(SelectedVendor)); }
        }
        /// <summary>
        /// Last page requested by LoadMoreItems; FilteredProducts starts again from page 1.
        /// </summary>
        private int pageNo = 1;

        public ProductListPageViewModel()
        {
            // The command reports that it can execute only while IsBusy is false, and
            // LoadMoreItems holds IsBusy true for the length of a load.
            LoadMoreItemsCommand = new Command<object>(LoadMoreItems, obj => !IsBusy);
        }
        public async void LoadProducts()
        {
            ServiceManager manager = new ServiceManager();
            UserDialogs.Instance.ShowLoading();

            // This path adds no paging, vendor or category filter, and it sends published=true
            // rather than PublishedStatus. Products without images get no placeholder here.
            var productResult = await manager.Get<ProductResponseModel>(Constraints.Products + "?published=true");

            if (productResult == null)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Ürünler Yüklenemedi", null, null);
                return;
            }

            Products = new ObservableCollection<ProductModel>(productResult.products);
            UserDialogs.Instance.HideLoading();
        }
        public async void FilteredProducts()
        {

            IsBusy = true;
            UserDialogs.Instance.ShowLoading();
            ServiceManager manager = new ServiceManager();
            // Resetting pageNo makes the next LoadMoreItems call ask for page 2.
            pageNo = 1;

            var subUrl = Constraints.Products;
            // Category id 1063 adds no categoryId parameter, the same as having no category
            // selected.
            if (SelectedCategory != null && SelectedCategory.id != 1063)
            {
                subUrl += subUrl.Contains("?") ? $"&categoryId={SelectedCategory.id}" : $"?categoryId={SelectedCategory.id}";
            }

            if (SelectedVendor != null)
            {
                subUrl += subUrl.Contains("?") ? $"&vendorId={SelectedVendor.Id}" : $"?vendorId={SelectedVendor.Id}";
            }
            subUrl += subUrl.Contains("?") ? $"&PublishedStatus=published" : $"?PublishedStatus=published";
            subUrl += subUrl.Contains("?") ? $"&page={1}" : $"?page={1}";
            // Example: category 12 with no vendor, on a base path lacking a ?, gives
            // ?categoryId=12&PublishedStatus=published&page=1&limit=10.
            subUrl += subUrl.Contains("?") ? $"&limit={10}" : $"?limit={10}";
            var productResult = await manager.Get<ProductResponseModel>(subUrl);

            if (productResult == null)
            {
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
                return;
            }


            Products = new ObservableCollection<ProductModel>(productResult.products);
            foreach (var item in Products)
            {
                // A product with no images gets one local placeholder entry, so each product
                // leaves this loop with at least one image.
                if (!item.Images.Any())
                {
                    var model = new Models.Services.Response.ImageModel();
                    model.Src = "defaultproduct.jpg";
                    item.Images.Add(model);
                }
            }
            UserDialogs.Instance.HideLoading();
            IsBusy = false;


            NotifyPropertyChanged(nameof(Products));





        }
        public Command<object> LoadMoreItemsCommand { get; set; }
        /// <summary>
        /// AddProducts is awaited, so IsBusy is reset in finally once the page has loaded, and no
        /// second page is asked for meanwhile.
        /// </summary>
        public async void LoadMoreItems(object obj)
        {
            try
            {
                IsBusy = true;
             
                // pageNo is advanced before the fetch; AddProducts steps it back if the page fails
                // or comes back empty.
                pageNo = pageNo + 1;
                await AddProducts(pageNo);



            }
            finally
            {
                // This runs even when AddProducts throws, so IsBusy cannot stay true and keep the
                // command disabled.
                IsBusy = false;

                NotifyPropertyChanged(nameof(IsBusy));
            }


        }
        /// <summary>
        /// page defaults to 0, which is sent as given; LoadMoreItems always passes the advanced
        /// pageNo.
        /// </summary>
        public async Task AddProducts(int page = 0)
        {

            ServiceManager manager = new ServiceManager();



            var subUrl = Constraints.Products;
            if (SelectedCategory != null && SelectedCategory.id != 1063)
            {
                subUrl += subUrl.Contains("?") ? $"&categoryId={SelectedCategory.id}" : $"?categoryId={SelectedCategory.id}";
            }

            if (SelectedVendor != null)
            {
                subUrl += subUrl.Contains("?") ? $"&vendorId={SelectedVendor.Id}" : $"?vendorId={SelectedVendor.Id}";
            }
            subUrl += subUrl.Contains("?") ? $"&PublishedStatus=published" : $"?PublishedStatus=published";
            subUrl += subUrl.Contains("?") ? $"&page={page}" : $"?page={page}";
            subUrl += subUrl.Contains("?") ? $"&limit={10}" : $"?limit={10}";
            var productResult = await manager.Get<ProductResponseModel>(subUrl);

            if (productResult == null)
            {
                // Undoing the increment makes the next load ask for the same page again. Example:
                // pageNo 2 becomes 3 for the request, and a failure or an empty result puts it
                // back to 2.
                pageNo--;
                UserDialogs.Instance.Alert("Ürünler Yüklenemedi", null, null);
                return;
            }
            if (!productResult.products.Any())
            {
                pageNo--;
            }
            foreach (var item in productResult.products)
            {
                if (!item.Images.Any())
                {
                    var model = new Models.Services.Response.ImageModel();
                    model.Src = "defaultproduct.jpg";
                    item.Images.Add(model);
                }
                // Items are appended to the existing collection, so Products must already be
                // non-null, and each Add raises its own collection change.
                Products.Add(item);
            }



            NotifyPropertyChanged(nameof(Products));


        }
    }
}
