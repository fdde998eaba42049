/*
 * Loads one product by id from the Products endpoint and turns it into display flags for the
 * detail page: whether the price is hidden, whether the price text is struck through, and whether
 * there are images. Only the first product in the response is used. A null or empty response
 * leaves every property as it was.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Response;
using System.Linq;
using Xamarin.Forms;

namespace NorraLix.ViewModels.Products
{
    public class ProductDetailPageViewModel : BaseViewModel
    {
        private ProductModel _productModel;
        private bool _hidePrice;
        private TextDecorations _priceTextDecorations;
        private bool _hasImage;

        public ProductDetailPageViewModel()
        {
        }

        #region Properties

        public ProductModel ProductModel
        {
            get { return _productModel; }
            set
            {
                _productModel = value;
                NotifyPropertyChanged(nameof(ProductModel));
            }
        }
        public bool HidePrice
        {
            get { return _hidePrice; }
            set
            {
                _hidePrice = value;
                NotifyPropertyChanged(nameof(HidePrice));
            }
        }
        public TextDecorations PriceTextDecorations
        {
            get { return _priceTextDecorations; }
            set
            {
                _priceTextDecorations = value;
                NotifyPropertyChanged(nameof(PriceTextDecorations));
            }
        }
        public bool HasImage
        {
            get { return _hasImage; }
            set
            {
                _hasImage = value;
                NotifyPropertyChanged(nameof(HasImage));
            }
        }
        #endregion

        /// <summary>
        /// The product id goes into the URL as a path segment, so id 42 gives "{Products}/42". This
        /// method only sets HidePrice and HasImage to true and PriceTextDecorations to
        /// Strikethrough; it never resets them, so values from an earlier product stay on this
        /// instance.
        /// </summary>
        public async void LoadProductDetail(int productId)
        {
            ServiceManager serviceManager = new ServiceManager();
            var response = await serviceManager.Get<ProductResponseModel>(string.Format("{0}/{1}", Constraints.Products, productId));
            if (response == null)
            {
                return;
            }
            if (response.products.Any())
            {
                ProductModel = response.products.First();
                // A zero price hides the price, and any other price is shown struck through.
                if (ProductModel.price == 0)
                {
                    HidePrice = true;
                }
                else
                {
                    PriceTextDecorations = TextDecorations.Strikethrough;
                }

                if(ProductModel.Images.Any())
                {
                    HasImage = true;
                }
            }
        }
    }
}
