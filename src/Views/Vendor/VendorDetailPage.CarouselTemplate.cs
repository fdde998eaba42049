/*
 * Builds the carousel's item template for the vendor detail page. Each item becomes a cached image
 * whose source is bound to the item's PictureUrl.
 */
using FFImageLoading.Forms;
using NorraLix.Models;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Vendor
{
    public partial class VendorDetailPage : ContentPage
    {
        private DataTemplate CreateCarouselItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Downsampling decodes the picture at the view's size rather than at full
                // resolution, and AspectFit keeps the whole picture visible.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true
                };
                Grid.SetRow(image, 0);
                image.SetBinding(CachedImage.SourceProperty, "PictureUrl");
                return image;
            });
        }
    }
}
