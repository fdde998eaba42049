/*
 * Drives the back-office product create and edit page, holding the product being edited in
 * ProductModel and the pictures picked for upload in Resources. LoadCategories and
 * GetCategoriesCount query the category service one parent level at a time, and LoadProductDetail
 * fills ProductModel when an existing product is opened. SaveProduct validates ProductModel, turns
 * each picked picture into a base64 image record, and then posts a new product or puts an existing
 * one depending on its id. On success the returned product replaces ProductModel, the pending
 * pictures are cleared, and the page is popped. DeleteProduct removes the product whose id is in
 * ProductModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.Models.Request;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;
using NorraLix.Models.Services.Response;

namespace NorraLix.ViewModels.BO.Products
{
    public class CreateProductPageViewModel : BaseViewModel
    {
        public CreateProductPageViewModel()
        {

        }

        string _productName;
        public string ProductName
        {
            get { return _productName; }
            set
            {
                _productName = value;
                NotifyPropertyChanged(nameof(ProductName));
            }
        }

        Category _selectedCategory;
        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged(nameof(SelectedCategory));
            }
        }

        /// <summary>
        /// Starts as true and is set to false only by LoadProductDetail, so a page that never loads
        /// a product stays in new-product mode.
        /// </summary>
        bool _isNewProduct = true;
        ProductModel _productModel;
        public ProductModel ProductModel
        {
            get { return _productModel; }
            set
            {
                _productModel = value;
                NotifyPropertyChanged(nameof(ProductModel));
            }
        }

        /// <summary>
        /// Fetches the children of the given parent category and replaces Categories with them.
        /// Because the method is async void, callers cannot await it, so Categories changes
        /// whenever the reply arrives.
        /// </summary>
        public async void LoadCategories(int categoryId = 0)
        {
            ServiceManager serviceManager = new ServiceManager();
            CategoryModel response = new CategoryModel();


            if (categoryId != 0)
            {
                response = await serviceManager.Get<CategoryModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.Categories, categoryId));
            }

            // Gönderilen CategoryId sıfır ise direk olarak kategorilerden  sıfırıncı kategoriyi parent olarak gönderiyorum. 
            if (categoryId == 0)
            {
                response = await serviceManager.Get<CategoryModel>(Constraints.Categories + "?ParentCategoryId=0");
            }

            // A null reply returns before the assignment, so Categories keeps whatever list it
            // already held.
            if (response == null)
            {
                return;
            }

            Categories = new ObservableCollection<Category>(response.categories);
        }

        ObservableCollection<Category> _categories;
        public ObservableCollection<Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged(nameof(Categories));
            }
        }

        bool _hasPicture;
        public bool HasPicture
        {
            get { return _hasPicture; }
            set
            {
                _hasPicture = value;
                NotifyPropertyChanged(nameof(HasPicture));
            }
        }

        /// <summary>
        /// Asks the count endpoint how many child categories the given parent has and returns the
        /// Count field of the reply.
        /// </summary>
        public async Task<int> GetCategoriesCount(int categoryId)
        {
            ServiceManager serviceManager = new ServiceManager();

            var response =  await serviceManager.Get<CategoryCountModel>(string.Format("{0}?ParentCategoryId={1}", Constraints.CategoriesCount, categoryId));
            return response.Count;
        }



        public bool IsNewProduct
        {
            get
            {
                return _isNewProduct;
            }
            set
            {
                _isNewProduct = value;
                NotifyPropertyChanged(nameof(IsNewProduct));
            }
        }

        string _productDescription;
        public string ProductDescription
        {
            get { return _productDescription; }
            set
            {
                _productDescription = value;
                NotifyPropertyChanged(nameof(ProductDescription));
            }
        }

        Category _productCategory;
        public Category ProductCategory
        {
            get { return _productCategory; }
            set
            {
                _productCategory = value;
                NotifyPropertyChanged(nameof(ProductCategory));
            }
        }

        string _price;
        public string Price
        {
            get { return _price; }
            set
            {
                _price = value;
                NotifyPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// Starts as an empty collection, so SaveProduct can loop over it even when no picture was
        /// picked. It is cleared after a successful save so the same pictures are not sent again.
        /// </summary>
        ObservableCollection<TicketImage> _resources = new ObservableCollection<TicketImage>();

        public ObservableCollection<TicketImage> Resources
        {
            get
            {
                return _resources;
            }
            set
            {
                _resources = value;
                NotifyPropertyChanged(nameof(Resources));
            }
        }

        bool _published;
        public bool Published
        {
            get { return _published; }
            set
            {
                _published = value;
                NotifyPropertyChanged(nameof(Published));
            }
        }


        /// <summary>
        /// The checks run in a fixed order (name, description, category, old price), and each
        /// failure hides the loading dialog before its alert, so only the first failing check is
        /// reported. Everything is read from ProductModel rather than from the separate
        /// ProductName, Price and similar properties.
        /// </summary>
        public async void SaveProduct()
        {


            UserDialogs.Instance.ShowLoading("İsteğiniz Alınıyor...");

            if (string.IsNullOrEmpty(ProductModel.name))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Ürün adı boş geçilmez");
                return;
            }

            if (string.IsNullOrEmpty(ProductModel.full_description))
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Ürün açıklaması boş geçilmez");
                return;
            }


            // A category id of 0 counts as no category. This matches the root value that
            // LoadCategories uses for parent 0.
            if (ProductModel.CategoryId == 0)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Kategori boş geçilmez");
                return;
            }

            // An old price of 0 means no discount; otherwise the price may not exceed it: old 100
            // with price 80 or 100 passes, while 70 with price 80 is rejected.
            if (ProductModel.old_price != 0 && ProductModel.old_price < ProductModel.price)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("İndirimli fiyat, ana ürün fiyatından yüksek olamaz.");
                return;
            }

            // The vendor id is copied from the signed-in customer only after every check has
            // passed, so a rejected save leaves ProductModel unchanged.
            ProductModel.vendor_id = App.CurrentCustomer.vendor_id;

            var request = new ProductRequestModel();
            request.ProductModel = ProductModel;
            var imagesModel = new List<ImageModel>();

            // Each picture's stream is read completely into Binary and disposed before the base64
            // Attachment is built from those bytes.
            foreach (var resource in Resources)
            {
                var imageModel = new ImageModel();

                using (var stream = resource.MediaFile.GetStream())
                    imageModel.Binary = GetImageStreamAsBytes(stream);
                imageModel.Attachment = Convert.ToBase64String(imageModel.Binary);
                // .jpg and .jpeg, in any case, get image/jpg; all others, including none, are
                // labelled image/png.
                if (new[] { ".jpg", ".jpeg" }.Contains(Path.GetExtension(resource.MediaFile.Path).ToLowerInvariant()))
                {
                    imageModel.MimeType = "image/jpg";
                }
                else
                {
                    imageModel.MimeType = "image/png";
                }

                // Every upload gets a fresh GUID as its name, so two pictures with the same file
                // name still go up under distinct names.
                imageModel.Name = Guid.NewGuid().ToString();

                imagesModel.Add(imageModel);
            }

            // The new images are appended after any images ProductModel already carried, for
            // example ones loaded by LoadProductDetail.
            if (imagesModel.Any())
            {
                foreach (var image in imagesModel)
                {
                    request.ProductModel.Images.Add(image);
                }
            }

            var serviceManager = new ServiceManager();
            var response = new ProductResponseModel();
            // An id of 0 marks a product the server has not stored yet, so it is posted to the
            // collection. Any other id is put to that product's own address, for example
            // Products/42.
            if (ProductModel.id == 0)
            {
                response = await serviceManager.Post<ProductRequestModel, ProductResponseModel>(request, Constraints.Products);
            }
            else
            {
                response = await serviceManager.Put<ProductRequestModel, ProductResponseModel>(request, $"{Constraints.Products}/{ProductModel.id}");
            }

            // No answer, or one with no product, hides the loading dialog and asks to try later.
            if (response == null || !response.products.Any())
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Lütfen daha sonra tekrar deneyiniz");
                return;
            }

            if (response.products.Any())
            {
                UserDialogs.Instance.HideLoading();
                Resources.Clear();

                // The first product in the reply replaces the edited model, so fields filled in by
                // the server, such as a new id, become visible to the bindings.
                ProductModel = response.products.First();

                NotifyPropertyChanged(nameof(Resources));
                NotifyPropertyChanged(nameof(ProductModel));


                // A short sound and a 150 ms vibration confirm the save before the page is popped.
                // The completion alert is shown only after navigation returns.
                var player = CrossSimpleAudioPlayer.Current;
                player.Load("graceful.mp3");
                player.Play();
                Vibration.Vibrate(150);

                await Application.Current.MainPage.Navigation.PopAsync();
                UserDialogs.Instance.Alert("İşlem Tamamlandı");
            }
        }

        /// <summary>
        /// Loads one product by id and switches the page to edit mode. A null reply or an empty
        /// product list leaves the view model untouched.
        /// </summary>
        public async void LoadProductDetail(int productId)
        {
            var serviceManager = new ServiceManager();

            var response = await serviceManager.Get<ProductResponseModel>($"{Constraints.Products}/{productId}");

            if (response==null)
            {
                return;
            }

            if (response.products.Any())
            {
                ProductModel = response.products.First();
                IsNewProduct = false;

                if (ProductModel == null)
                {
                    return;
                }

                // HasPicture is only ever set to true here, so a product without images leaves it
                // at its previous value.
                if (ProductModel.Images.Any())
                {
                    HasPicture = true;
                }
            }
        }

        /// <summary>
        /// Copies the stream to a byte array in 16 KB chunks until Read returns 0. A stream that is
        /// already at its end gives an empty array.
        /// </summary>
        private byte[] GetImageStreamAsBytes(Stream input)
        {
            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deletes the product at Products/{id} and pops the page only when the service reports
        /// true. A false result gives no feedback.
        /// </summary>
        public async void DeleteProduct()
        {
            var serviceManager = new ServiceManager();
            if (await serviceManager.Delete<bool>($"{Constraints.Products}/{ProductModel.id}"))
            {
                await Application.Current.MainPage.Navigation.PopAsync();
                UserDialogs.Instance.Alert("Ürün Kaldırıldı");
            }
        }
    }
}
