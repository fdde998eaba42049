/*
 * Builds in code the row template for a list of service requests. Each row is a white rounded card
 * inside a shadow wrapper, with the proposal count on the left, the request details in the middle
 * and an arrow on the right. Every data label binds to a property of the row's binding context:
 * ProposalCount, CreatedDate, Vendor.Name, CategoryName, SubCategoryName or ServiceRequestNo. A
 * tap anywhere on the card raises Listview_Tapped with the row's item as the parameter. Fonts and
 * styles come from FindResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using NorraLix.Services;
using NorraLix.ViewModels.ServiceRequest;
using Sharpnado.Shades;
using Syncfusion.XForms.Border;
using System.Collections.Generic;

namespace NorraLix.Views.ServiceRequest
{
    /// <summary>
    /// Talepleri Listeleyen Sınıf
    /// </summary>
    public partial class ServiceRequestListPage : ContentPage
    {
        /// <summary>
        /// Talep listesinin satır şablonu
        /// </summary>
        DataTemplate CreateServiceRequestTemplate()
        {
            // The factory runs whenever the template creates a row view, so each row gets its own
            // controls, tap recognizer and bindings rather than sharing one visual tree.
            return new DataTemplate(() =>
            {
                var darkBlue = Color.FromHex("#394B6A");
                var lightBlue = Color.FromHex("#455A7D");

                // The Sharpnado Shadows view is the root of every row and draws the card's only
                // shadow: a single light grey shade shifted 1 unit down, with a wide 50 blur
                // radius and opacity 0.9.
                var shadows = new Shadows
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Shades = new List<Shade>
                    {
                        new Shade
                        {
                            Offset = new Point(0, 1),
                            Opacity = 0.9,
                            Color = Color.FromHex("#DEDEDE"),
                            BlurRadius = 50d
                        }
                    },
                    Margin = new Thickness(0)
                };

                // The 10-unit bottom margin spaces one card from the next, and it lies inside the
                // shadow wrapper.
                var outerGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                // The recognizer sits on the outer grid, so a tap on any part of the card, the
                // arrow included, is caught.
                var tap = new TapGestureRecognizer();
                tap.Tapped += Listview_Tapped;
                // Binding "." sets CommandParameter to the row's whole binding context. No Command
                // is set, so the item reaches the Tapped handler only through the event arguments'
                // Parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                outerGrid.GestureRecognizers.Add(tap);

                // HasShadow is off because the Shadows wrapper already draws the shadow. A
                // CornerRadius of 5 on all sides gives the rounded card.
                var border = new SfBorder
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    BorderWidth = 0,
                    HasShadow = false,
                    CornerRadius = new Thickness(5)
                };

                var cardGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // Three columns: a fixed 80-unit column for the count, a star column that takes
                // the remaining width for the details, and an auto column sized to the arrow.
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Teklif sayısı
                var countStack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                countStack.Children.Add(new Label
                {
                    Text = "Teklif Sayısı",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                });
                // The count stack is never given a column, so it stays in column 0, the fixed
                // 80-unit one.
                var countLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = darkBlue,
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Bold"),
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 30
                };
                countLabel.SetBinding(Label.TextProperty, "ProposalCount");
                countStack.Children.Add(countLabel);
                cardGrid.Children.Add(countStack);

                // Talep bilgileri
                var infoStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(10, 10),
                    Spacing = 5
                };
                // Column 1 is the star column, so the details stack widens or narrows with the
                // card while the count and arrow columns keep their size.
                Grid.SetColumn(infoStack, 1);

                var dateStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0)
                };
                // Three labels bind the same CreatedDate, each with its own format: dd gives a
                // two-digit day, MMMM the full month name and yyyy the four-digit year. They sit
                // side by side, 2 units apart.
                foreach (var format in new[] { "{0:dd}", "{0:MMMM}", "{0:yyyy}" })
                {
                    var datePart = new Label
                    {
                        TextColor = lightBlue,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start,
                        FontFamily = (OnPlatform<string>)FindResource("Roboto-Bold"),
                        FontSize = 12
                    };
                    datePart.SetBinding(Label.TextProperty, new Binding("CreatedDate", stringFormat: format));
                    dateStack.Children.Add(datePart);
                }
                infoStack.Children.Add(dateStack);

                var vendorLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Bold"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = darkBlue,
                    Style = (Style)FindResource("LabelStyle")
                };
                vendorLabel.SetBinding(Label.TextProperty, "Vendor.Name");
                infoStack.Children.Add(vendorLabel);

                // This label starts hidden and nothing in the template shows it, but its text
                // stays bound to CategoryName.
                var categoryLabel = new Label
                {
                    IsVisible = false,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Style = (Style)FindResource("LabelStyle"),
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Medium"),
                    TextColor = Color.FromHex("#575757"),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                categoryLabel.SetBinding(Label.TextProperty, "CategoryName");
                infoStack.Children.Add(categoryLabel);

                // The sub-category is the one visible category line, at a fixed size of 10.
                var subCategoryLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 10,
                    Style = (Style)FindResource("LabelStyle"),
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Medium"),
                    TextColor = darkBlue,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                subCategoryLabel.SetBinding(Label.TextProperty, "SubCategoryName");
                infoStack.Children.Add(subCategoryLabel);

                var createdDateLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    IsVisible = false,
                    Style = (Style)FindResource("LabelStyle"),
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Medium"),
                    TextColor = darkBlue,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // This full timestamp uses HH, so hours run from 00 to 23. The label starts hidden
                // like the category line.
                createdDateLabel.SetBinding(Label.TextProperty, new Binding("CreatedDate", stringFormat: "{0:dd MMMM yyyy HH:mm}"));
                infoStack.Children.Add(createdDateLabel);

                // The grid starts hidden, so on the card the proposal count appears only in the
                // left column.
                var proposalGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0,
                    IsVisible = false
                };
                // The title label has no column set, so it sits in column 0 of the proposal grid.
                proposalGrid.Children.Add(new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = (Style)FindResource("LabelStyle"),
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Medium"),
                    TextColor = darkBlue,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Text = "Teklif Sayısı:"
                });
                var proposalCountLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0),
                    Style = (Style)FindResource("LabelStyle"),
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Medium"),
                    TextColor = darkBlue,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // Column 1 puts the bound count to the right of the "Teklif Sayısı:" title in the
                // same grid.
                Grid.SetColumn(proposalCountLabel, 1);
                proposalCountLabel.SetBinding(Label.TextProperty, "ProposalCount");
                proposalGrid.Children.Add(proposalCountLabel);
                infoStack.Children.Add(proposalGrid);

                // In this horizontal stack the request number follows its title, 5 units apart.
                var requestNoStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5
                };
                var requestNoTitle = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = darkBlue,
                    Style = (Style)FindResource("LabelStyle"),
                    Text = "Talep Numarası:"
                };
                Grid.SetColumn(requestNoTitle, 1);
                requestNoStack.Children.Add(requestNoTitle);
                var requestNoLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = (OnPlatform<string>)FindResource("Roboto-Bold"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = darkBlue,
                    Style = (Style)FindResource("LabelStyle")
                };
                Grid.SetColumn(requestNoLabel, 1);
                // The request number is the one identifier on the card that comes from the bound
                // item.
                requestNoLabel.SetBinding(Label.TextProperty, "ServiceRequestNo");
                requestNoStack.Children.Add(requestNoLabel);
                infoStack.Children.Add(requestNoStack);

                // The hint's text is fixed and not bound, so every row shows the same sentence
                // whatever the item's data.
                var offerHint = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = darkBlue,
                    Style = (Style)FindResource("LabelStyle"),
                    Text = "Teklif verilebilir."
                };
                Grid.SetColumn(offerHint, 1);
                infoStack.Children.Add(offerHint);
                cardGrid.Children.Add(infoStack);

                // Sağ ok
                var arrow = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Text = "\uF054",
                    Margin = new Thickness(0, 0, 15, 0),
                    IsVisible = true,
                    FontSize = 20,
                    FontFamily = (OnPlatform<string>)FindResource("FontAwesomeSolid"),
                    TextColor = lightBlue,
                    FontAttributes = FontAttributes.None,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Column 2 is auto-sized, so its width follows the 20-point glyph plus its margin.
                Grid.SetColumn(arrow, 2);
                cardGrid.Children.Add(arrow);

                // Nesting from the inside out: card grid in the rounded border, border in the
                // outer grid that holds the tap recognizer and bottom margin, outer grid in the
                // Shadows view, which the factory returns as the row.
                border.Content = cardGrid;
                outerGrid.Children.Add(border);
                shadows.Content = outerGrid;
                return shadows;
            });
        }

        /// <summary>
        /// Looks a key up in the page's own ResourceDictionary first, so a page entry overrides an
        /// application entry with the same key. Otherwise it falls back to
        /// Application.Current.Resources.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is missing
            // from both dictionaries, so every key the template asks for must be defined in one of
            // them.
            return Application.Current.Resources[key];
        }
    }
}
