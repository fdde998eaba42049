/*
 * Shows the current vendor's products and appends more pages on demand. LoadProducts fetches the
 * list without a page parameter, resets pageNo to 1 and replaces Products. LoadMoreItemsCommand
 * calls LoadMoreItems, which raises pageNo and lets AddProducts append that page. IsBusy is shared
 * between both loads.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.ViewModels.BO.Products
{
    public class ProductListPageViewModel:BaseViewModel
    {
        private ObservableCollection<ProductModel> _products = new ObservableCollection<ProductModel>();
        public ObservableCollection<ProductModel> Products
        {
            get { return _products; }
            set { _products = value; NotifyPropertyChanged("Products"); }
        }

        Command<object> tappedCommand;
        public ProductListPageViewModel()
        {
            LoadProducts();
            // The command's can-execute check returns false while IsBusy is set.
            LoadMoreItemsCommand = new Command<object>(LoadMoreItems, obj => !IsBusy);
        }

        public async void LoadProducts()
        {
            
            ServiceManager serviceManager = new ServiceManager();
             
            IsBusy = true;
            pageNo = 1;
            // With no current customer the vendorId value is empty.
            ProductResponseModel response = await serviceManager.Get<ProductResponseModel>($"{Constraints.Products}?vendorId={App.CurrentCustomer?.vendor_id}");
            if (response == null)
            {
                IsBusy = false;
                Acr.UserDialogs.UserDialogs.Instance.Alert("Ürünler Yüklenemedi");
                return;
            }
            // Only this first load is sorted newest id first; pages added later are appended in
            // server order.
            this.Products = new ObservableCollection<ProductModel>(response.products.OrderByDescending(x => x.id));
            IsBusy = false;
            NotifyPropertyChanged("Products");
        }

        public async Task AddProducts(int page=0)
        {
            
            ServiceManager serviceManager = new ServiceManager();
            
            ProductResponseModel response = await serviceManager.Get<ProductResponseModel>($"{Constraints.Products}?vendorId={App.CurrentCustomer?.vendor_id}&page={page}");
            if (response == null)
            {
                // Stepping pageNo back makes the next load request the same page again; e.g. page
                // 3 fails, pageNo returns to 2, and the next call asks for 3.
                pageNo--;
                Acr.UserDialogs.UserDialogs.Instance.Alert("Ürünler Yüklenemedi");
                return;
            }
            if (!response.products.Any())
            {
                // An empty page also steps back, so later attempts keep asking for the page after
                // the last filled one.
                pageNo--;
            }
            foreach (var item in response.products)
            {
                // Products starts empty, so a failed first load still leaves a list to add to.
                this.Products.Add(item);
            }
            NotifyPropertyChanged("Products");
        }

        public Command<object> LoadMoreItemsCommand
        {
            get;
            set;
        }
        /// <summary>
        /// The last page number requested; LoadProducts resets it to 1.
        /// </summary>
        int pageNo = 1;
        public async void LoadMoreItems(object obj)
        {
            
            try
            {
                IsBusy = true;
                pageNo++;
                // IsBusy stays set until the page has arrived, so no second load starts meanwhile,
                // and the catch sees errors raised inside it.
                await AddProducts(pageNo);

                IsBusy = false;
            }
            catch { IsBusy = false; }
            
        }
    }
}
