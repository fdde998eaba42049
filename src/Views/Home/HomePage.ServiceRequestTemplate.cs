/*
 * Builds, in code, the item template for a list of service requests. Each item becomes a white
 * rounded card showing the vendor name, category, sub-category and request id, all bound to the
 * item's properties. The card sits in a tappable stack under a soft shadow. A tap calls
 * To_ServiceRequest with the bound item as its parameter.
 */
using NorraLix.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Xml.Serialization;
using NorraLix.Models;
using System.Net.Http;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorraLix.Views.Vendor;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;

namespace NorraLix.Views.Home
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateServiceRequestTemplate()
        {
            // The factory runs once for each cell that is created, so every cell gets its own
            // labels, gesture recognizer and handler subscription.
            return new DataTemplate(() =>
            {
                object boldFont;
                // The page's own resources are checked first, then the application's. A resource
                // that exists but is not an OnPlatform<string> makes the cast below throw an
                // InvalidCastException.
                if (!Resources.TryGetValue("Roboto-Bold", out boldFont))
                    Application.Current.Resources.TryGetValue("Roboto-Bold", out boldFont);

                var vendorNameLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)boldFont,
                    TextColor = Color.FromHex("#B89788")
                };
                // The nested path reads Name from the item's Vendor object, so the item needs a
                // Vendor property rather than a flat name field.
                vendorNameLabel.SetBinding(Label.TextProperty, new Binding("Vendor.Name"));

                var categoryLabel = new Label { FontSize = 12 };
                categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryName"));

                var subCategoryLabel = new Label { FontSize = 10 };
                subCategoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryName"));

                var idLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontSize = 10
                };
                // The format string adds a hash prefix, so an Id of 42 shows as "#42".
                idLabel.SetBinding(Label.TextProperty, new Binding("Id", stringFormat: "#{0}"));

                var contentStack = new StackLayout
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                contentStack.Children.Add(vendorNameLabel);
                contentStack.Children.Add(categoryLabel);
                contentStack.Children.Add(subCategoryLabel);
                contentStack.Children.Add(idLabel);

                var border = new SfBorder
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 120,
                    WidthRequest = 200,
                    BorderColor = Color.FromHex("#DEDEDE"),
                    CornerRadius = new Thickness(10),
                    Padding = new Thickness(0),
                    HasShadow = false,
                    BorderWidth = 0,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Start,
                    Content = contentStack
                };

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += To_ServiceRequest;
                // The "." path binds the whole binding context, so the tap handler receives the
                // service request item itself as the parameter, not one of its fields.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var itemStack = new StackLayout();
                // The gesture is attached to the outer stack, so a tap on the card or on the "..."
                // label below it triggers the same handler.
                itemStack.GestureRecognizers.Add(tapGesture);
                itemStack.Children.Add(border);
                itemStack.Children.Add(new Label
                {
                    Text = "...",
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                });

                var shadows = new Shadows
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 0, 0),
                    Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                    {
                        new Shade
                        {
                            Offset = new Point(0, 1),
                            Opacity = 0.2,
                            Color = Color.FromHex("#DEDEDE"),
                            BlurRadius = 50
                        }
                    }),
                    Content = itemStack
                };
                // This attached column index only takes effect when the shadow view's parent is a
                // Grid.
                Grid.SetColumn(shadows, 1);

                // The template returns a ViewCell wrapping the shadowed stack.
                return new ViewCell { View = shadows };
            });
        }
    }
}
