/*
 * Builds pieces of the home page: a carousel item model, an RSS reader and the card template for
 * product list cells. FetchRSSFeedAsync downloads a feed from a fixed address, parses it as XML
 * and builds one RSSFeedItem per channel item, filling only the title. CreateProductItemTemplate
 * returns a DataTemplate whose factory builds the cell from the inside out: a horizontal card with
 * an image column and a text column, wrapped in an SfBorder, which is wrapped in a Shadows view.
 * Each card binds to the product in its cell and sends taps to To_ProductDetail.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml;
using Acr.UserDialogs;
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Request;
using NorraLix.Services;
using NorraLix.ViewModels;
using NorraLix.ViewModels.Account;
using NorraLix.ViewModels.Home;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using NorraLix.Views.Account;
using Xamarin.Forms.Internals;
using System.Threading.Tasks;
using static NorraLix.Views.Home.HomePage;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using FFImageLoading.Forms;
using Sharpnado.Shades;

namespace NorraLix.Views.Home
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Holds one carousel image address. ImageUrl is a plain auto-property that raises no
        /// PropertyChanged, so a binding reads its value when the binding context is set and is not
        /// told of later changes.
        /// </summary>
        public class CarouselViewModel : INotifyPropertyChanged
        {
            public string ImageUrl { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                // Property değiştiğinde eventini tetikleyelim.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public async Task FetchRSSFeedAsync()
        {
            string url = "https://www.news-portal.example/feed";
            List<RSSFeedItem> feedItems = new List<RSSFeedItem>();

            try
            {
                // Create a new XmlDocument from the given XML Source
                XmlDocument xmlDocument = new XmlDocument();
                // Turning off the resolver and ignoring DTDs means a DOCTYPE in the feed is
                // skipped rather than throwing, and no external entities or DTDs are fetched while
                // the document is parsed.
                xmlDocument.XmlResolver = null;
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(url, readerSettings))
                {
                    xmlDocument.Load(reader);
                }

                // The XPath starts at the document node, so the root element must be named rss.
                // Any other root gives an empty node list and the loop adds nothing.
                var items = xmlDocument.SelectNodes("rss/channel/item");

                // Parse each item and fetch the first item value only
                foreach (XmlNode item in items)
                {
                    // An item without a title element gets an empty string rather than null.
                    XmlNode titleNode = item.SelectSingleNode("title");
                    feedItems.Add(new RSSFeedItem
                    {
                        
                        Title = titleNode != null ? titleNode.InnerText : "",
                        
                    });
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The parse in FetchRSSFeedAsync sets only Title, so Description, Link and PublishDate
        /// stay null.
        /// </summary>
        private class RSSFeedItem
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public string Link { get; set; }
            public string PublishDate { get; set; }
        }

        private DataTemplate CreateProductItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The single shade is offset one unit downward with a wide blur of 50, so it shows
                // mostly below the card. On iOS and Android the 10-unit bottom margin spaces cells
                // apart, while other platforms get no margin.
                var shadows = new Shadows
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                    {
                        new Shade
                        {
                            Offset = new Point(0, 1),
                            Opacity = 0.9,
                            Color = Color.FromHex("#DEDEDE"),
                            BlurRadius = 50
                        }
                    }),
                    Margin = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android
                        ? new Thickness(0, 0, 0, 10)
                        : new Thickness(0)
                };
                Grid.SetColumn(shadows, 1);

                var border = new SfBorder
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 100,
                    WidthRequest = 200,
                    BorderColor = Color.FromHex("#DEDEDE"),
                    CornerRadius = new Thickness(10),
                    Padding = new Thickness(0),
                    HasShadow = false,
                    BorderWidth = 0,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Start
                };

                var cardLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal
                };

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += To_ProductDetail;
                // Binding CommandParameter to "." passes the cell's whole binding context, which
                // is the product item, so the tap handler can read the tapped product from the
                // recognizer.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                cardLayout.GestureRecognizers.Add(tapGesture);

                var imageLayout = new StackLayout { WidthRequest = 50 };

                var productImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    Opacity = 0.9,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true
                };
                Grid.SetRow(productImage, 0);
                // The indexer path reads the first image of the bound item. If Images is empty or
                // null, the binding fails without an exception and the image stays blank.
                productImage.SetBinding(CachedImage.SourceProperty, "Images[0].Src");
                imageLayout.Children.Add(productImage);
                cardLayout.Children.Add(imageLayout);

                var textLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10, 10),
                    WidthRequest = 200
                };

                var categoryLabel = new Label
                {
                    TextColor = Color.FromHex("#B89788")
                };
                categoryLabel.SetBinding(Label.TextProperty, "CategoryName");
                object boldFont;
                // The page's resources are checked first, then the application's. If neither has
                // the key, the label keeps its default font. The cast requires the resource to be
                // an OnPlatform<string>, whose implicit conversion supplies the current platform's
                // font name.
                if (this.Resources.TryGetValue("Roboto-Bold", out boldFont) || Application.Current.Resources.TryGetValue("Roboto-Bold", out boldFont))
                {
                    categoryLabel.FontFamily = (OnPlatform<string>)boldFont;
                }
                textLayout.Children.Add(categoryLabel);

                textLayout.Children.Add(new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#B89788"),
                    Opacity = 0.1,
                    Margin = new Thickness(0, 3)
                });

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#575757"),
                    FontSize = 12
                };
                // Binding paths are case-sensitive, so the lowercase "name" must match the item's
                // property name exactly, unlike the "CategoryName" binding above.
                nameLabel.SetBinding(Label.TextProperty, "name");
                textLayout.Children.Add(nameLabel);
                cardLayout.Children.Add(textLayout);

                border.Content = cardLayout;
                shadows.Content = border;

                // The factory runs each time the list creates a cell, so every cell gets its own
                // view tree and its own tap recognizer bound to that cell's item.
                return new ViewCell { View = shadows };
            });
        }
    }
}
