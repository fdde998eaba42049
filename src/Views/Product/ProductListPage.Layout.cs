/*
 * Builds the product list page entirely in code: a header with back and filter taps, a two-column
 * list bound to the view model's Products that loads more on scroll, a banner for adding products,
 * and a bottom bar, all placed inside a top drawer holding the filter options.
 */
using FFImageLoading.Svg.Forms;
using NorraLix.Templates;
using NorraLix.ViewModels.Products;
using NorraLix.Views.Vendor;
using Sharpnado.Shades;
using Syncfusion.ListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.XForms.Border;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Product
{
    public partial class ProductListPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Stays null until InitializeComponent runs, since it is only assigned at that method's
        /// end.
        /// </summary>
        public SfNavigationDrawer navigationDrawer;
        public Label backButton;
        public SfListView listView;

        #endregion

        #region Layout

        /// <summary>
        /// Throws if the key is missing from application resources or holds another type; a value
        /// set per platform (OnPlatform) gives this platform's value.
        /// </summary>
        private static T Resource<T>(string key)
        {
            var value = Application.Current.Resources[key];
            return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
        }

        /// <summary>
        /// The list passes itself as the parameter of its load-more command.
        /// </summary>
        private void InitializeComponent()
        {
            var darkBlue = Color.FromHex("#455A7D");
            var brown = Color.FromHex("#B89788");
            var darkGray = Color.FromHex("#575757");
            var topPadding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0);

            BackgroundColor = Color.FromHex("#F2F2F2");
            NavigationPage.SetHasNavigationBar(this, false);
            Title = "Ürünler";
            BindingContext = new ProductListPageViewModel();

            // Header bar
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += BackToPreviousPage;

            backButton = new Label
            {
                Text = "\uF060",
                Margin = new Thickness(20, 0),
                FontSize = 20,
                FontFamily = Resource<string>("FontAwesomeSolid"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var backStack = new StackLayout
            {
                WidthRequest = 100,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            RelativeLayout.SetHeightConstraint(backStack, Constraint.RelativeToParent(parent => parent.Height));
            backStack.GestureRecognizers.Add(backTap);
            backStack.Children.Add(backButton);

            var logoStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
            RelativeLayout.SetWidthConstraint(logoStack, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(logoStack, Constraint.RelativeToParent(parent => parent.Height));
            logoStack.HorizontalOptions = LayoutOptions.Center;
            logoStack.Children.Add(new SvgCachedImage
            {
                HeightRequest = 35,
                Source = "gaskonwhitelogo.svg"
            });

            var filterStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 50
            };
            RelativeLayout.SetWidthConstraint(filterStack, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(filterStack, Constraint.RelativeToParent(parent => parent.Height));

            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OpenFilter;

            var filterButton = new Label
            {
                Text = "\uF0B0",
                IsVisible = true,
                Margin = new Thickness(20, 0),
                FontSize = 20,
                FontFamily = Resource<string>("FontAwesomeSolid"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            filterButton.GestureRecognizers.Add(filterTap);
            filterStack.Children.Add(filterButton);

            var headerLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ((ICollection<View>)headerLayout.Children).Add(backStack);
            ((ICollection<View>)headerLayout.Children).Add(logoStack);
            ((ICollection<View>)headerLayout.Children).Add(filterStack);

            var header = new SfBorder
            {
                HasShadow = false,
                BorderWidth = 0,
                HeightRequest = 50,
                Margin = new Thickness(0),
                BackgroundColor = darkBlue,
                Padding = topPadding,
                Content = headerLayout
            };

            // Product list
            listView = new SfListView
            {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionBackgroundColor = Color.Transparent,
                AutoFitMode = AutoFitMode.Height
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Products"));
            listView.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreItemsCommand"));
            listView.SetBinding(SfListView.IsBusyProperty, new Binding("IsBusy"));
            listView.LoadMoreOption = LoadMoreOption.AutoOnScroll;
            listView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView));
            listView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            listView.LayoutManager = new GridLayout { SpanCount = 2 };

            // New product banner
            var infoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 10),
                WidthRequest = 200
            };

            var infoTitle = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Yeni Ürün Ekleme",
                FontFamily = Resource<string>("Roboto-Medium")
            };
            infoTitle.Style = Resource<Style>("LabelStyle");
            infoTitle.TextColor = brown;
            infoStack.Children.Add(infoTitle);

            infoStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = brown,
                Opacity = 0.1,
                Margin = new Thickness(0, 3)
            });

            infoStack.Children.Add(new Label
            {
                Text = "Hızlıca ürün eklemesi yaparak alıcılarınızla iletişime geçebilir ayrıca ön siparişler alabilirsiniz.",
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 12
            });

            var infoBorder = new SfBorder
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new Thickness(5, 0, 0, 5),
                Padding = new Thickness(0),
                HasShadow = false,
                BorderWidth = 0,
                BackgroundColor = Color.White,
                Content = infoStack
            };
            Grid.SetColumn(infoBorder, 0);

            var createTap = new TapGestureRecognizer();
            createTap.Tapped += CreateProduct;

            var createStack = new StackLayout
            {
                Spacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var createIcon = new Label
            {
                Text = "\uF055",
                FontSize = 30,
                FontFamily = Resource<string>("FontAwesomeSolid"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(createIcon, 0);
            createStack.Children.Add(createIcon);

            createStack.Children.Add(new Label
            {
                Text = "Ürün Ekle",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            });

            var createBorder = new SfBorder
            {
                BorderWidth = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new Thickness(0, 5, 5, 0),
                BackgroundColor = darkBlue,
                HasShadow = false,
                Content = createStack
            };
            Grid.SetColumn(createBorder, 1);
            createBorder.GestureRecognizers.Add(createTap);

            var bannerGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(10),
                HeightRequest = 120,
                VerticalOptions = LayoutOptions.End
            };
            bannerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            bannerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bannerGrid.Children.Add(infoBorder);
            bannerGrid.Children.Add(createBorder);

            var banner = new Shadows
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Shades = new List<Shade>
                {
                    new Shade
                    {
                        Offset = new Point(0, 1),
                        Opacity = 0.9,
                        Color = Color.FromHex("#DEDEDE"),
                        BlurRadius = 50
                    }
                },
                Content = bannerGrid
            };

            var mainStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            mainStack.Children.Add(header);
            mainStack.Children.Add(listView);
            mainStack.Children.Add(banner);
            mainStack.Children.Add(new BottomBarTemplate { VerticalOptions = LayoutOptions.End });

            // Filter drawer
            var drawerStack = new StackLayout
            {
                Spacing = 0,
                Padding = topPadding
            };

            var doneTap = new TapGestureRecognizer();
            doneTap.Tapped += DrawerToggle;

            var doneLabel = new Label
            {
                Margin = new Thickness(10),
                FontFamily = Resource<string>("Roboto-Bold"),
                TextColor = darkGray,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = "Tamam"
            };
            doneLabel.GestureRecognizers.Add(doneTap);
            drawerStack.Children.Add(doneLabel);

            var filterContent = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var categorySection = new StackLayout();

            var categoryTitle = new Label
            {
                Margin = new Thickness(10, 2),
                FontFamily = Resource<string>("Roboto-Bold"),
                TextColor = darkGray,
                Text = "Kategori"
            };
            categoryTitle.Style = Resource<Style>("LabelStyle");
            categorySection.Children.Add(categoryTitle);

            var categoryTap = new TapGestureRecognizer();
            categoryTap.Tapped += FilterCategory;

            var categoryStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5)
            };
            categoryStack.GestureRecognizers.Add(categoryTap);

            var selectedCategory = new Label
            {
                Margin = new Thickness(10, 5),
                TextColor = darkGray
            };
            selectedCategory.SetBinding(Label.TextProperty, new Binding("SelectedCategory.Name") { FallbackValue = "Seçilmedi" });
            selectedCategory.Style = Resource<Style>("LabelStyle");
            categoryStack.Children.Add(selectedCategory);
            categorySection.Children.Add(categoryStack);
            filterContent.Children.Add(categorySection);

            var optionsSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };

            var optionsTitle = new Label
            {
                Margin = new Thickness(10, 20, 0, 0),
                FontFamily = Resource<string>("Roboto-Bold"),
                TextColor = darkGray,
                Text = "Seçenekler"
            };
            optionsTitle.Style = Resource<Style>("LabelStyle");
            optionsSection.Children.Add(optionsTitle);

            var vendorTap = new TapGestureRecognizer();
            vendorTap.Tapped += FilterVendor;

            var vendorStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            vendorStack.GestureRecognizers.Add(vendorTap);

            var vendorTitle = new Label
            {
                FontFamily = Resource<string>("Roboto-Bold"),
                TextColor = darkGray,
                Text = "Firma"
            };
            vendorTitle.Style = Resource<Style>("LabelStyle");
            vendorStack.Children.Add(vendorTitle);

            var selectedVendor = new Label { TextColor = darkGray };
            selectedVendor.SetBinding(Label.TextProperty, new Binding("SelectedVendor.Name") { FallbackValue = "Seçilmedi" });
            selectedVendor.Style = Resource<Style>("LabelStyle");
            vendorStack.Children.Add(selectedVendor);
            optionsSection.Children.Add(vendorStack);
            filterContent.Children.Add(optionsSection);

            var favoriteSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };

            var favoriteStack = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };

            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.Tapped += FilteredFavoriteProducts;
            favoriteStack.GestureRecognizers.Add(favoriteTap);

            favoriteStack.Children.Add(new Label
            {
                Text = "\uF005",
                IsVisible = true,
                Margin = new Thickness(0, 0, 5, 0),
                FontSize = 15,
                FontFamily = Resource<string>("FontAwesomeSolid"),
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            var favoriteTitle = new Label
            {
                FontFamily = Resource<string>("Roboto-Bold"),
                TextColor = darkGray,
                Text = "Favori Ürünlerim"
            };
            favoriteTitle.Style = Resource<Style>("LabelStyle");
            favoriteStack.Children.Add(favoriteTitle);
            favoriteSection.Children.Add(favoriteStack);
            filterContent.Children.Add(favoriteSection);

            drawerStack.Children.Add(filterContent);

            var drawerScroll = new ScrollView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#F0F2F5"),
                Content = drawerStack
            };

            navigationDrawer = new SfNavigationDrawer
            {
                Position = Position.Top,
                DrawerFooterHeight = 0f,
                DrawerHeaderHeight = 0f,
                ContentView = mainStack,
                DrawerContentView = drawerScroll
            };

            Content = navigationDrawer;
        }

        #endregion
    }
}
