/*
 * Builds the item template for pictures that have not been uploaded yet: each item shows a
 * thumbnail bound to its ImageSource, with a small red round badge below it inside a shadow, and
 * tapping the badge calls RemoveNotUploadedPicture. The factory lambda runs once per realized
 * item, so every item gets its own views and its own tap recognizer.
 */
using NorraLix.ViewModels.BO.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Plugin.SimpleAudioPlayer;
using NorraLix.Models;
using Syncfusion.SfNumericTextBox.XForms;
using FFImageLoading.Forms;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;

namespace NorraLix.Views.BO.ServiceRequest
{
    public partial class ServiceRequestCreateOrUpdatePage : ContentPage
    {
        private DataTemplate CreateNotUploadedPictureTemplate()
        {
            return new DataTemplate(() =>
            {
                // The AbsoluteLayout is the root returned for each item.
                var container = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The fixed 70-unit width with 10 padding on each side leaves 50 units for the
                // thumbnail and badge.
                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 70,
                    Padding = new Thickness(10)
                };

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 85,
                    VerticalOptions = LayoutOptions.End
                };
                // The binding path is resolved against each item's BindingContext, so items need
                // an ImageSource property or the image stays empty.
                image.SetBinding(CachedImage.SourceProperty, "ImageSource");
                stack.Children.Add(image);

                var shadows = new Shadows
                {
                    HorizontalOptions = LayoutOptions.Center,
                    CornerRadius = 50,
                    VerticalOptions = LayoutOptions.Center
                };
                // Only one shade is used: no offset, so the 10-unit blur spreads evenly around the
                // badge.
                shadows.Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                {
                    new Shade
                    {
                        Offset = new Point(0, 0),
                        Opacity = 0.9,
                        Color = Color.FromRgb(87, 87, 87),
                        BlurRadius = 10
                    }
                });

                // The negative top margin of 20 pulls the 15x15 badge up over the lower edge of
                // the thumbnail above it.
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
                // Width and height of -1 are AbsoluteLayout's auto-size value, and with no flags
                // set, 25 and 0.1 are absolute units, not proportions.
                AbsoluteLayout.SetLayoutBounds(removeBorder, new Rectangle(25, 0.1, -1, -1));

                var removeTap = new TapGestureRecognizer();
                removeTap.Tapped += RemoveNotUploadedPicture;
                // Binding "." sets the whole item as CommandParameter, so the Tapped handler can
                // tell which picture was tapped.
                removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                removeBorder.GestureRecognizers.Add(removeTap);

                object fontFamily;
                // The page's resources are checked first, then the application's. If neither has
                // the key, fontFamily stays null and the label uses the default font.
                if (!Resources.TryGetValue("FontAwesomeSolid", out fontFamily) && Application.Current != null)
                    Application.Current.Resources.TryGetValue("FontAwesomeSolid", out fontFamily);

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

                // Nesting order: label in border, border in shadow, shadow under the image in the
                // stack.
                removeBorder.Content = removeLabel;
                shadows.Content = removeBorder;
                stack.Children.Add(shadows);
                container.Children.Add(stack);

                return container;
            });
        }
    }
}
