/*
 * Shows a vendor list with a search box, pull-to-refresh and a drawer of category, city and
 * district filters. Every loading and selection state lives in the view model taken from the XAML
 * binding context. Each filter tap records which filter is open in CurrentFilter, fetches the
 * options and pushes a VendorFilterPage. The choice comes back as a "SelectedItemModel" message,
 * and the handler subscribed in the constructor writes it into the view model and reloads the
 * vendors.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorraLix.BL.Category;
using NorraLix.BL.Common;
using NorraLix.ViewModels.Vendor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.Models;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.SfPullToRefresh.XForms;

namespace NorraLix.Views.Vendor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorListPage : ContentPage
    {
        /// <summary>
        /// Read from the BindingContext that the XAML sets; the handlers here call into it rather
        /// than holding vendor data themselves.
        /// </summary>
        VendorListPageViewModel _currentViewModel;

        readonly CategoryManager _categoryManager;
        readonly DistrictManager _districtManager;
        readonly CityManager _cityManager;
        /// <summary>
        /// Backing fields for the bindable selections below; the message handler writes into the
        /// view model's selections, not into these.
        /// </summary>
        CityModel _selectedCity;
        DistrictModel _selectedDistrict;
        NorraLix.Models.Services.Category _selectedCategory;

        /// <summary>
        /// Names the picker opened last, so the message handler knows which selection the returned
        /// item belongs to.
        /// </summary>
        string CurrentFilter { get; set; }

        public CityModel SelectedCity
        {
            get => _selectedCity;
            set
            {
                _selectedCity = value;
                OnPropertyChanged(nameof(SelectedCity));
            }
        }

        public DistrictModel SelectedDistrict
        {
            get => _selectedDistrict;
            set
            {
                _selectedDistrict = value;
                OnPropertyChanged(nameof(SelectedDistrict));
            }
        }
        
        public NorraLix.Models.Services.Category SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                _selectedCategory = value;
                OnPropertyChanged(nameof(SelectedCategory));
            }
        }
        
        public VendorListPage()
        {
            InitializeComponent();
            _currentViewModel = this.BindingContext as VendorListPageViewModel;
            // Ties the refresh spinner to the view model's IsBusy, so it follows whatever
            // LoadVendors does with that flag.
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsBusy");
            _categoryManager = new CategoryManager();
            _cityManager = new CityManager();
            _districtManager = new DistrictManager();
            
            // Starts the first load off the UI thread so the constructor returns without waiting
            // for it.
            Task.Run(async () =>
            {
                _currentViewModel.LoadVendors();
            });
            
            MessagingCenter.Subscribe<VendorFilterPage, SelectListItemModel>(this, "SelectedItemModel", (sender, args) =>
            {
                if (CurrentFilter == "CATEGORY_FILTER")
                {
                    _currentViewModel.SelectedCategory = new Models.Services.Category()
                    {
                        id = Convert.ToInt32(args.Value),
                        Name = args.Text
                    };
                    
                    // A value of "0" clears the category filter instead of keeping a category with
                    // id 0.
                    if (args.Value == "0")
                    {
                        _currentViewModel.SelectedCategory = null;
                    }
                    _currentViewModel.LoadVendors();
                }

                if (CurrentFilter == "CITY_FILTER")
                {
                    _currentViewModel.SelectedCity = new CityModel()
                    {
                        Id = Convert.ToInt32(args.Value),
                        Name = args.Text
                    };
                    
                    if (args.Value == "0")
                    {
                        _currentViewModel.SelectedCity = null;
                    }
                    
                    // Changing the city always clears the district, since districts are fetched by
                    // the chosen city's id.
                    _currentViewModel.SelectedDistrict = null;
                    _currentViewModel.LoadVendors();
                }

                if (CurrentFilter == "DISTRICT_FILTER")
                {
                    _currentViewModel.SelectedDistrict = new DistrictModel()
                    {
                        Id = Convert.ToInt32(args.Value),
                        Name = args.Text
                    };
                    
                    if (args.Value == "0")
                    {
                        _currentViewModel.SelectedDistrict = null;
                    }

                    _currentViewModel.LoadVendors();
                }

                // The handler drops its own subscription after handling one message.
                MessagingCenter.Unsubscribe<VendorFilterPage>(this, "SelectedItemModel");
            });
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the sender SearchBar so FilterVendors can read its current text.
            filterText = sender as SearchBar;

            if (listView.DataSource != null)
            {
                // Setting the predicate and calling RefreshFilter runs FilterVendors on every
                // item; nothing is filtered while the DataSource is still null.
                listView.DataSource.Filter = FilterVendors;
                listView.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the vendor name: "bak" matches "Bakery". A null
        /// search text shows every vendor. Once text exists, vendors with no name are hidden, even
        /// for an empty query, which every named vendor matches.
        /// </summary>
        private bool FilterVendors(object vendor)
        {
            if (filterText == null || filterText.Text == null)
            {
                return true;
            }

            var item = vendor as NorraLix.Models.Services.VendorModel;
            
            if (string.IsNullOrEmpty(item.Name))
            {
                return false;
            }

            if (item.Name.ToLower().Contains(filterText.Text.ToLower()))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        
        private void pullToRefresh_Refreshed(object sender, EventArgs e)
        {
            _currentViewModel.LoadVendors();
        }

        private async void ListviewItemTapped(object sender, EventArgs e)
        {
            // The tapped row is disabled while the detail page is pushed and enabled again after
            // PushAsync completes, so a second tap in that time does nothing.
            StackLayout control = (StackLayout) sender;

            control.IsEnabled = false;
            
            // The vendor is taken from the CommandParameter of the row's first gesture recognizer.
            var model = ((TapGestureRecognizer) control.GestureRecognizers[0])
                .CommandParameter as NorraLix.Models.Services.VendorModel;
            
            await  Application.Current.MainPage.Navigation.PushAsync(
                new VendorDetailPage(model.Id));
            
            control.IsEnabled = true;
        }

        private async void BackToPreviousPage(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Both the filter button and the drawer toggle flip the drawer's open state.
        /// </summary>
        private void OpenFilter(object sender, EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }
        
        private void DrawerToggle(object sender, EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }

        private async void Tapped_CategoryFilter(object sender, EventArgs e)
        {
            CurrentFilter = "CATEGORY_FILTER";
            
            // Options are the sub categories of the fixed parent id 616. Ids are sent as strings,
            // and the message handler turns them back into numbers with Convert.ToInt32.
            var categories = await _categoryManager.GetSubCategories(616);

            var items = categories.categories.Select(x => new SelectListItemModel()
            {
                Text = x.Name,
                Value = x.id.ToString()
            }).ToList();

            
            await Application.Current.MainPage.Navigation.PushAsync(new VendorFilterPage(items));
        }

        private async void Tapped_CityFilter(object sender, EventArgs e)
        {
            CurrentFilter = "CITY_FILTER";
            
            // Each city id becomes the item value; the message handler later stores it as
            // SelectedCity.Id, which the district picker needs.
            var cities = await _cityManager.GetCities();

            var items = cities.Select(x => new SelectListItemModel()
            {
                Text = x.Name,
                Value = x.Id.ToString()
            }).ToList();

            
            await Application.Current.MainPage.Navigation.PushAsync(new VendorFilterPage(items));
        }

        private async void Tapped_DistrictFilter(object sender, EventArgs e)
        {
            // CurrentFilter is set before the city check, so it stays "DISTRICT_FILTER" even when
            // the picker is not opened.
            CurrentFilter = "DISTRICT_FILTER";

            // Districts need a chosen city, so without one a toast is shown and no picker opens.
            if (_currentViewModel.SelectedCity == null)
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast("Lütfen il seçiniz");
                return;
            }
            
            var districts = await _districtManager.GetDistricts(_currentViewModel.SelectedCity.Id);

            var items = districts.Select(x => new SelectListItemModel()
            {
                Text = x.Name,
                Value = x.Id.ToString()
            }).ToList();

            
            await Application.Current.MainPage.Navigation.PushAsync(new VendorFilterPage(items));
        }
    }
}
