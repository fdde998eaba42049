/*
 * Backs the home page. Constructing it starts two fire-and-forget loads: a random page of six
 * published products, and the published service requests sorted newest first. Both loads are async
 * void, so the constructor returns before any data arrives. Each bound collection is filled later,
 * replaced whole and announced through a change notification. Loading indicators and alerts go
 * through UserDialogs.
 */
using Acr.UserDialogs;
using NorraLix.BL.Category;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;

namespace NorraLix.ViewModels.Home
{
    public class HomePageViewModel : BaseViewModel
    {
        private ObservableCollection<CarouselViewModel> _carouselViewModels;
        public ObservableCollection<CarouselViewModel> CarouselViewModels
        {
            get { return _carouselViewModels; }
            // This setter raises no change notification; code that fills the carousel writes the
            // field and notifies by hand.
            set
            {
                _carouselViewModels = value;
            }
        }

        #region CategoryLoader

        CategoryManager _categoryManager;
        private ObservableCollection<Category> _categories;
        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged(nameof(Categories));
            }
        }
        #endregion

        #region Products
        private ObservableCollection<ProductModel> _products;
        public ObservableCollection<ProductModel> Products
        {
            get { return _products; }
            set { _products = value; NotifyPropertyChanged(nameof(Products)); }
        }


        #endregion

        #region ServisTalepleri
        private ObservableCollection<ServiceRequestModel> _serviceRequestList;
        public ObservableCollection<ServiceRequestModel> ServiceRequestList
        {
            get { return _serviceRequestList; }
            set
            {
                _serviceRequestList = value;
                NotifyPropertyChanged(nameof(ServiceRequestList));
            }
        }
        #endregion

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

        public bool IsRefreshing { get; set; }

        public HomePageViewModel()
        {
            // Both calls run until their first await and then return, so exceptions thrown after
            // that point do not reach the constructor.
            LoadProducts();
            LoadServiceRequestList();
        }

        private async void LoadCategories()
        {
            IsBusy = true;
            _categoryManager = new CategoryManager();
            var result = await _categoryManager.GetCategoriesByOffers();
            if (result == null)
            {
                IsBusy = false;
                NoInternet();
                return;
            }
            // An empty list keeps the previous Categories.
            if (result.categories.Any())
            {
                Categories = new ObservableCollection<Category>(result.categories);

            }
            IsBusy = false;
        }
        public async void LoadServiceRequestList()
        {
            // Nothing is loaded or shown when RequestCheck reports an error.
            if (!RequestCheck().IsHasError)
            {
                var manager = new ServiceManager();
                var subUrl = Constraints.ServiceRequests;
                // The separator depends on whether the base path already holds a ?; with none, the
                // URL ends in ?published=true.
                subUrl += subUrl.Contains("?") ? $"&published=true" : $"?published=true";

                IsBusy = false;
                var result = await manager.Get<ServiceRequestResponseModel>(subUrl);
                if (result == null)
                {
                    UserDialogs.Instance.Alert("Lütfen daha sonra tekrar deneyiniz...");
                    return;
                }
                // An empty result keeps the earlier list in place instead of clearing it.
                if (result.ServiceRequests.Any())
                {
                    ServiceRequestList = new ObservableCollection<ServiceRequestModel>(result.ServiceRequests?.OrderByDescending(x => x.CreatedDate));
                }
                // IsRefreshing is not set here, only announced again, so a bound refresh view
                // rereads its current value.
                NotifyPropertyChanged(nameof(IsRefreshing));
            }
        }
        public async void LoadProducts()
        {

            UserDialogs.Instance.ShowLoading();
            var random = new Random();
            // Random.Next excludes its upper bound, so page is 1, 2, 3 or 4, and visits can show
            // different products.
            var page = random.Next(1, 5);
            ServiceManager manager = new ServiceManager();
            var subUrl = Constraints.Products;
            // Each parameter picks ? or & by checking for a ?. Example: with a base path lacking
            // one and page 3, the tail is ?PublishedStatus=published&page=3&limit=6.
            subUrl += subUrl.Contains("?") ? $"&PublishedStatus=published" : $"?PublishedStatus=published";
            subUrl += subUrl.Contains("?") ? $"&page={page}" : $"?page={page}";
            subUrl += subUrl.Contains("?") ? $"&limit={6}" : $"?limit={6}";
            var productResult = await manager.Get<ProductResponseModel>(subUrl);
            if (productResult == null)
            {
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
                return;
            }


            // Take(6) caps the list even if the server returns more items than the limit asks for.
            Products = new ObservableCollection<ProductModel>(productResult.products.Take(6));


            // The setter already notifies, so this raises the same notification a second time.
            NotifyPropertyChanged(nameof(Products));



            UserDialogs.Instance.HideLoading();




        }
        private async void LoadImages()
        {
            {
                IsBusy = true;

                var requestStatus = RequestCheck();
                if (requestStatus.IsHasError)
                {
                    UserDialogs.Instance.Alert(requestStatus.Message);
                    IsBusy = false;
                    return;
                }


                // The field is written directly, and the notification at the end tells bindings
                // that the collection was replaced.
                _carouselViewModels = new ObservableCollection<CarouselViewModel>();
                for (int i = 1; i <= 5; i++)
                {
                    _carouselViewModels.Add(new CarouselViewModel
                    {
                        ImageUrl = $"http://images.example/{i}.jpg"
                    });
                }


                IsBusy = false;
                NotifyPropertyChanged(nameof(CarouselViewModels));
            }
        }
        /// <summary>
        /// Each carousel item carries only an image URL. ImageUrl's setter raises no event, so a
        /// change made after binding is not seen by the view.
        /// </summary>
        public class CarouselViewModel : INotifyPropertyChanged
        {
            public string ImageUrl { get; set; }


            public event PropertyChangedEventHandler PropertyChanged;


            protected void OnPropertyChanged(string propertyName)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
