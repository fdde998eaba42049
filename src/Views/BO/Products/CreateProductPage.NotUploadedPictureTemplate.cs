/*
 * Builds the item template for pictures that are not yet uploaded. Each item shows its image,
 * bound to the item's ImageSource, with a small round red remove button stacked under it and
 * pulled up to overlap the image's bottom edge. The button's icon font is looked up in the page's
 * resources first, then in the application's. Tapping the button raises RemoveNotUploadedPicture,
 * and the bound item is passed as the tap's command parameter.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Drawing;
using Color = Xamarin.Forms.Color;
using NorraLix.Views.BO.Products;
using System.Collections.Generic;
using NorraLix.ViewModels.BO.Products;
using NorraLix.ViewModels;
using NorraLix.Views;
using System.Collections.ObjectModel;
using NorraLix.Models;
using FFImageLoading.Forms;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;

namespace NorraLix.Views.BO.Products
{
	public partial class CreateProductPage : ContentPage
	{
        private DataTemplate CreateNotUploadedPictureTemplate()
        {
            // The factory lambda runs once per rendered item, so every item gets its own controls
            // and its own tap recognizer.
            return new DataTemplate(() =>
            {
                var pictureImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.End
                };
                // The binding resolves against each item's binding context, so items need an
                // ImageSource property.
                pictureImage.SetBinding(CachedImage.SourceProperty, "ImageSource");

                object fontFamily;
                // Page resources win. Application resources are checked only when the page lacks
                // the key and an application exists. If neither has it, fontFamily stays null and
                // the label uses the default font.
                if (!Resources.TryGetValue("FontAwesomeSolid", out fontFamily) && Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue("FontAwesomeSolid", out fontFamily);
                }

                var removeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "\uF00D",
                    IsVisible = true,
                    FontSize = 12,
                    FontFamily = fontFamily as string,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.None,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var removeTap = new TapGestureRecognizer();
                removeTap.Tapped += RemoveNotUploadedPicture;
                // Binding to "." makes the whole item the command parameter, which ties each tap
                // to the item it belongs to.
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var removeBorder = new SfBorder
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -20, 0, 0),
                    CornerRadius = new Thickness(50),
                    WidthRequest = 15,
                    HeightRequest = 15,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center
                };
                removeBorder.SetValue(SfBorder.BackgroundColorProperty, Color.Red);
                AbsoluteLayout.SetLayoutBounds(removeBorder, new Xamarin.Forms.Rectangle(25, 0.1, -1, -1));
                removeBorder.GestureRecognizers.Add(removeTap);
                removeBorder.Content = removeLabel;

                var removeShadow = new Shadows
                {
                    HorizontalOptions = LayoutOptions.Center,
                    CornerRadius = 50,
                    VerticalOptions = LayoutOptions.Center,
                    Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                    {
                        new Shade
                        {
                            // A zero offset spreads the shadow evenly around the circular button
                            // instead of casting it to one side.
                            Offset = new Xamarin.Forms.Point(0, 0),
                            Opacity = 0.9,
                            Color = Color.FromRgb(87, 87, 87),
                            BlurRadius = 10
                        }
                    }),
                    Content = removeBorder
                };

                var pictureStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 75
                };
                // Order matters: the image is added first, so the remove button stacks below it
                // before its margin pulls it up.
                pictureStack.Children.Add(pictureImage);
                pictureStack.Children.Add(removeShadow);

                var pictureLayout = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                pictureLayout.Children.Add(pictureStack);

                // The absolute layout is the root view each item gets.
                return pictureLayout;
            });
        }
    }
}
