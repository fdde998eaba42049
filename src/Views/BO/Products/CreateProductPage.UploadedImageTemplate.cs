/*
 * Builds the item template for a page's list of uploaded pictures. Each item shows its image with
 * a small round red badge below it, and tapping the badge calls RemoveUploadedPicture. The
 * template binds the image to the item's Src and passes the item itself as the tap's command
 * parameter. FindStaticResource supplies the badge's icon font, looking in the page's resources
 * before the application's.
 */
using NorraLix.ViewModels.BO.Products;
using FFImageLoading.Forms;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.Products
{
    public partial class CreateProductPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once per displayed item, so every item gets its own views and
        /// its own tap recognizer bound to that item's context.
        /// </summary>
        private DataTemplate CreateUploadedImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    HeightRequest = 75d,
                    WidthRequest = 75d,
                    Aspect = Aspect.Fill,
                    VerticalOptions = LayoutOptions.End
                };
                image.SetBinding(CachedImage.SourceProperty, "Src");

                var removeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "\uF00D",
                    IsVisible = true,
                    FontSize = 12d,
                    FontFamily = FindStaticResource("FontAwesomeSolid") as string,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.None,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var removeTap = new TapGestureRecognizer();
                removeTap.Tapped += RemoveUploadedPicture;
                // Binding to "." sets the parameter to the item itself, so the handler can read
                // from the tap event's Parameter which picture to remove.
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                // The negative top margin pulls the badge up toward the image. A corner radius far
                // above half the 15-unit size makes the badge a circle.
                var removeBorder = new SfBorder
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0d, -5d, 0d, 0d),
                    CornerRadius = new Thickness(50d),
                    WidthRequest = 15d,
                    HeightRequest = 15d,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center
                };
                removeBorder.SetValue(SfBorder.BackgroundColorProperty, Color.Red);
                AbsoluteLayout.SetLayoutBounds(removeBorder, new Rectangle(25d, 0.1, -1d, -1d));
                removeBorder.GestureRecognizers.Add(removeTap);
                removeBorder.Content = removeLabel;

                // Wraps the badge in a single grey shadow with zero offset, so the glow spreads
                // evenly on all sides.
                var shadows = new Shadows
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 50,
                    VerticalOptions = LayoutOptions.Center,
                    Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                    {
                        new Shade
                        {
                            Offset = new Point(0d, 0d),
                            Opacity = 0.9,
                            Color = Color.FromRgb(87, 87, 87),
                            BlurRadius = 10d
                        }
                    }),
                    Content = removeBorder
                };

                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center
                };
                stack.Children.Add(image);
                stack.Children.Add(shadows);

                var layout = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(stack);

                return layout;
            });
        }

        /// <summary>
        /// Checks the page's own resources first, then the application's. It returns null when
        /// neither has the key, which leaves the badge's font family null after the string cast.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
