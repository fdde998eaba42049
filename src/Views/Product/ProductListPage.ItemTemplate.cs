/*
 * Builds in code the view for one product item: a shadow wrapper around a white rounded border,
 * which holds a tappable vertical stack with an image on top and a name label below. FindResource
 * looks up resources first in the page and then in the application, and LoadDataTemplate uses it
 * for the label's style. The view holds only bindings, so what it shows comes from the binding
 * context it receives.
 */
using FFImageLoading.Forms;
using NorraLix.ViewModels.Products;
using Sharpnado.Shades;
using Syncfusion.DataSource;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Product
{
	public partial class ProductListPage : ContentPage
	{
        /// <summary>
        /// Page resources win over application resources with the same key; when neither has the
        /// key the result is null, so the cast at the label then yields a null style.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private View LoadDataTemplate()
        {
            var shadows = new Shadows
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Shades = new List<Shade>
                {
                    new Shade
                    {
                        Offset = new Point(0, 1),
                        Opacity = 0.9,
                        Color = Color.FromHex("#DEDEDE"),
                        BlurRadius = 50
                    }
                }
            };
            // The column takes effect only when a Grid hosts this view.
            Grid.SetColumn(shadows, 1);

            var border = new SfBorder
            {
                Margin = new Thickness(5, 5),
                CornerRadius = new Thickness(5),
                Padding = new Thickness(0),
                HasShadow = false,
                BorderWidth = 0,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Start
            };

            var itemLayout = new StackLayout();

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += ListViewItemGesture;
            // The path "." passes the item's whole binding context as the tap parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            itemLayout.GestureRecognizers.Add(tapGesture);

            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 150,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                DownsampleToViewSize = true
            };
            Grid.SetRow(image, 0);
            // The path yields a source only when Images has at least one element.
            image.SetBinding(CachedImage.SourceProperty, "Images[0].Src");
            itemLayout.Children.Add(image);

            var textLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 10)
            };

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#575757"),
                FontFamily = Resource<string>("Roboto-Bold"),
                FontSize = 11,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Values set directly above override the style's setters, so the style supplies only
            // the other properties.
            nameLabel.Style = (Style)FindResource("LabelStyle");
            nameLabel.SetBinding(Label.TextProperty, "name");
            textLayout.Children.Add(nameLabel);

            itemLayout.Children.Add(textLayout);
            border.Content = itemLayout;
            // The nesting runs shadows, border, then item stack, and the outermost wrapper is
            // returned.
            shadows.Content = border;
            return shadows;
        }
    }
}
