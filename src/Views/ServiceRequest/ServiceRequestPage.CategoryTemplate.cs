/*
 * Builds in code the layout shown for each category item: a tappable vertical stack holding a
 * rounded 75-unit image and a bold name label, both bound to the item's data. Styles and fonts
 * come from FindResource, which checks the page's resources before the application's.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using FFImageLoading.Forms;
using NorraLix.ViewModels.ServiceRequest;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    public partial class ServiceRequestPage : ContentPage
    {
        protected override void OnAppearing()
        {
          

        }

        private View LoadItemTemplate()
        {
            var itemLayout = new StackLayout
            {
                Margin = new Thickness(10, 20),
                Spacing = 15
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Tapped_ListviewItem;
            // Binding the command parameter to "." passes the whole bound item, so the tap handler
            // can tell which entry was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            itemLayout.GestureRecognizers.Add(tapGesture);

            var itemImage = new CachedImage
            {
                Aspect = Aspect.AspectFill
            };
            // Each item supplies its picture through the nested path image.src, not a flat
            // property.
            itemImage.SetBinding(CachedImage.SourceProperty, "image.src");

            // A 75 by 75 border with a corner radius of 35 clips the image to a near circle, and
            // AspectFill crops whatever overflows it.
            var imageBorder = new SfBorder
            {
                WidthRequest = 75,
                HeightRequest = 75,
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(35),
                BorderWidth = 0,
                HasShadow = false,
                Content = itemImage
            };
            itemLayout.Children.Add(imageBorder);

            // For a missing key FindResource returns null and the "as" casts keep it null, so the
            // label falls back to its default style and font.
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = FindResource("LabelStyle") as Style,
                FontFamily = FindResource("Roboto-Bold") as string,
                FontSize = 11,
                TextColor = Color.FromRgb(87, 87, 87)
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            itemLayout.Children.Add(nameLabel);

            return itemLayout;
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a local entry overrides an application entry
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

    }

}
