/*
 * Builds in code the visual for one row of the vendor list: a rounded white card inside a soft
 * shadow, holding a glyph icon, the vendor's name, category and city/district text, and a trailing
 * glyph. The text labels take their values from bindings to the row's item, and tapping the row
 * raises ListviewItemTapped with that item as the parameter. Fonts and the label style are looked
 * up by key in App.Current.Resources, so those keys must exist with the cast types before this
 * runs.
 */
using System.Collections.ObjectModel;
using Sharpnado.Shades;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.ViewModels;
using NorraLix.ViewModels.Vendor;

namespace NorraLix.Views.Vendor
{
    public partial class VendorListPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new view tree, so every row that uses it gets its own controls and
        /// gesture recognizer rather than sharing instances. The result is returned as object, and
        /// the bindings resolve against whatever binding context that view is later given.
        /// </summary>
        private object LoadDataTemplate()
        {
            #region PrilenexBase
            // The recognizer is attached to the inner horizontal row further down, so only taps
            // inside that 90-unit-high row are caught, not taps on the border padding or the
            // shadow margin around it.
            var itemTap = new TapGestureRecognizer();
            itemTap.Tapped += ListviewItemTapped;
            // The path "." binds CommandParameter to the binding context itself, so the handler
            // receives the whole row item rather than one of its properties.
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            // MaxLines of 2 lets a long vendor name wrap once and then stop, which keeps the card
            // within its fixed row height.
            var nameLabel = new Label{VerticalOptions=LayoutOptions.Start,VerticalTextAlignment=TextAlignment.Center,  Style = (Style)App.Current.Resources["LabelStyle"], HorizontalTextAlignment=TextAlignment.Start, FontFamily = (OnPlatform<string>)App.Current.Resources["Roboto-Medium"], MaxLines = 2, FontAttributes = FontAttributes.Bold, TextColor=new Color(0.1764705926179886, 0.48235294222831726, 0.6784313917160034, 1),HorizontalOptions=LayoutOptions.FillAndExpand};
            // Name, CategoryName, CityName and DistrictName are binding paths looked up on the row
            // item at runtime.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

            var categoryLabel = new Label{ TextColor=new Color(0.7215686440467834, 0.5921568870544434, 0.5333333611488342, 1), VerticalTextAlignment=TextAlignment.Center, Style = (Style) App.Current.Resources["LabelStyle"], HorizontalTextAlignment=TextAlignment.Start, FontFamily = (OnPlatform<string>)App.Current.Resources["Roboto-Medium"]};
            categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryName"));

            // City and district sit side by side in a horizontal stack with a literal "/" label
            // between them, so they read as city / district.
            var cityLabel = new Label{ TextColor=new Color(0.7215686440467834, 0.5921568870544434, 0.5333333611488342, 1)};
            cityLabel.SetBinding(Label.TextProperty, new Binding("CityName"));

            var districtLabel = new Label{ HorizontalOptions =LayoutOptions.Start, TextColor=new Color(0.7215686440467834, 0.5921568870544434, 0.5333333611488342, 1)};
            Grid.SetColumn(districtLabel, 1);
            districtLabel.SetBinding(Label.TextProperty, new Binding("DistrictName"));

            // The name, the category and the city/district line are stacked vertically with 2
            // units of spacing and are centered vertically within the card row.
            var detailsLayout = new StackLayout{
                                  Padding=new Thickness(10),
                                   Spacing = 2,
                                  BackgroundColor=new Color(1, 1, 1, 1),
                                  Orientation = StackOrientation.Vertical,
                                  VerticalOptions=LayoutOptions.CenterAndExpand,
                                  Children={
                                     nameLabel,
                                     categoryLabel,
                                     new StackLayout{
                                       Orientation=StackOrientation.Horizontal,
                                       Children={
                                            cityLabel,
                                            new Label{Text="/"},
                                            districtLabel
                                       }
                                   }
                               }
                           };
            Grid.SetRow(detailsLayout, 1);

            // The outer shadow wraps an SfBorder with a 10-unit corner radius, which in turn holds
            // the tappable row. The 10-unit bottom margin keeps the shadows of neighbouring rows
            // apart.
            var root = new Sharpnado.Shades.Shadows
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10),
                Shades = ((IMarkupExtension<ReadOnlyCollection<Shade>>)new SingleShadeExtension
                {
                    // The shade collection is built in code by calling the SingleShadeExtension
                    // markup extension's ProvideValue directly, which gives the same read-only
                    // Shade collection the extension would produce in XAML. The shadow is moved 10
                    // units down and blurred with a radius of 50.
                    Offset = new Point(0, 10),
                    Color = new Xamarin.Forms.Color(0.8705882430076599, 0.8705882430076599, 0.8705882430076599, 1.0),
                    Opacity = 0.9,
                    BlurRadius = 50
                }).ProvideValue(null),
                Padding = new Thickness(0),
                CornerRadius = 50,
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                Content =
                    new Syncfusion.XForms.Border.SfBorder
                    {
                        CornerRadius = new Thickness(10),
                        BorderWidth = 0,
                        BackgroundColor = Color.White,
                        HasShadow = false,
                        Padding = new Thickness(5, 0),
                         Content = new StackLayout{
                   Orientation=StackOrientation.Horizontal,
                   HeightRequest=90,
                   HorizontalOptions=LayoutOptions.FillAndExpand,
                   GestureRecognizers = {
                            itemTap
                            },
                   Children={
                       new Syncfusion.XForms.Border.SfBorder{
                       // A fixed 50 by 50 bordered box holds the icon glyph at font size 40, so
                       // the icon takes the same width in every row whatever the text beside it.
                       CornerRadius=new Thickness(60),
                       BorderColor=new Color(0.7215686440467834, 0.5921568870544434, 0.5333333611488342, 1),
                       MinimumWidthRequest=50,
                       HeightRequest=50,
                       WidthRequest=50,
                       VerticalOptions=LayoutOptions.CenterAndExpand,
                       HasShadow=false,
                       BorderWidth=0,
                       Content=new Label{
                           Text="\uF2BD",
                           FontSize=40,
                           Margin=new Thickness(0),
                           FontFamily = (OnPlatform<string>)App.Current.Resources["FontAwesomeSolid"],
                           TextColor=new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                           HorizontalOptions=LayoutOptions.CenterAndExpand,
                           FontAttributes = FontAttributes.None,
                           BackgroundColor=Xamarin.Forms.Color.Transparent,
                           VerticalOptions=LayoutOptions.Center
                       }
                   },
                      new StackLayout{
                       Orientation = StackOrientation.Horizontal,
                       VerticalOptions=LayoutOptions.CenterAndExpand,
                           Children={
                               detailsLayout
                       }
                   },
                       new Label{
                        Text="\uF054",
                        HorizontalTextAlignment = TextAlignment.Center,
                           FontSize = 15,
                           FontFamily = (OnPlatform<string>)App.Current.Resources["FontAwesomeSolid"],
                           TextColor=new Color(0.2705882489681244, 0.3529411852359772, 0.4901960790157318, 1),
                           HorizontalOptions=LayoutOptions.EndAndExpand,
                        FontAttributes = FontAttributes.None,
                           VerticalOptions=LayoutOptions.CenterAndExpand
                       }
                   }
               }
                    }
            };
            #endregion
            // The caller receives the outer Shadows view as the root of the row.
            return root;
        }
    }
}
