/*
 * Builds in code the view for one uploaded picture: a 75-by-75 cached image bound to the item's
 * "Src" value, with a small round red remove badge under a soft shadow below it, all wrapped in an
 * absolute layout. The badge's tap passes the view's binding context to RemoveUploadedPicture, so
 * the built view depends on a binding context that both supplies Src and identifies the item to
 * remove.
 */
using Syncfusion.ListView.XForms;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Web;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Services;
using NorraLix.ViewModels.BO.ServiceRequest;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;

namespace NorraLix.Views.BO.ServiceRequest
{
    public partial class ServiceRequestCreateOrUpdatePage : ContentPage
    {
        /// <summary>
        /// Each call builds a new view tree with its own gesture recognizer, so no views or
        /// handlers are shared between items.
        /// </summary>
        private object CreateUploadedPictureItem()
        {
            var picture = new CachedImage
            {
                HeightRequest = 75d,
                WidthRequest = 75d,
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.End
            };
            picture.SetBinding(CachedImage.SourceProperty, "Src");

            var removeIcon = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF00D",
                IsVisible = true,
                FontSize = 12d,
                TextColor = Color.White,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The glyph in Text only draws as an icon when this resource supplies a matching font;
            // being dynamic, it also follows later resource changes.
            removeIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesomeSolid");

            var removeTap = new TapGestureRecognizer();
            removeTap.Tapped += RemoveUploadedPicture;
            // The "." path binds the whole binding context, which reaches the Tapped handler as
            // the event arguments' Parameter.
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            // A corner radius of 50 on a 15-unit box draws a circle, and the -15 top margin lifts
            // the badge by its full height.
            var removeButton = new SfBorder
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0d, -15d, 0d, 0d),
                CornerRadius = new Thickness(50d),
                WidthRequest = 15d,
                HeightRequest = 15d,
                HasShadow = false,
                BackgroundColor = Color.Red,
                VerticalOptions = LayoutOptions.Center,
                Content = removeIcon
            };
            AbsoluteLayout.SetLayoutBounds(removeButton, new Rectangle(25d, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            removeButton.GestureRecognizers.Add(removeTap);

            var removeShadow = new Shadows
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 50,
                VerticalOptions = LayoutOptions.Center,
                Shades = new ReadOnlyCollection<Shade>(new[]
                {
                    new Shade
                    {
                        // A zero offset spreads the blur evenly around the badge instead of
                        // casting it to one side.
                        Offset = new Point(0d, 0d),
                        Opacity = 0.9,
                        Color = Color.FromHex("#575757"),
                        BlurRadius = 10d
                    }
                }),
                Content = removeButton
            };

            var pictureStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 10d)
            };
            pictureStack.Children.Add(picture);
            pictureStack.Children.Add(removeShadow);

            var container = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // With no layout bounds set, the absolute layout places the stack at its default
            // origin.
            container.Children.Add(pictureStack);

            return container;
        }
    }
}
