/*
 * Builds the request list page in code: a header with back and filter icons, a pull-to-refresh
 * list with an add panel, and a top-sliding drawer holding the filter options, all bound to a
 * fresh view model.
 */
namespace NorraLix.Views.ServiceRequest
{
    using FFImageLoading.Svg.Forms;
    using NorraLix.Templates;
    using NorraLix.ViewModels.ServiceRequest;
    using Sharpnado.Shades;
    using Syncfusion.ListView.XForms;
    using Syncfusion.SfNavigationDrawer.XForms;
    using Syncfusion.SfPullToRefresh.XForms;
    using Syncfusion.XForms.Border;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ServiceRequestListPage : ContentPage
    {
        SfNavigationDrawer navigationDrawer; Label backButton; SfListView listView; SfPullToRefresh pullToRefresh; StackLayout stkFilterCategory;
        /// <summary>
        /// Each piece is built before its container, and the navigation drawer becomes the page's
        /// Content last.
        /// </summary>
        private void InitializeComponent()
        {
            var fontAwesomeSolid = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
            var robotoBold = (OnPlatform<string>)Application.Current.Resources["Roboto-Bold"];
            var robotoMedium = (OnPlatform<string>)Application.Current.Resources["Roboto-Medium"];
            var labelStyle = (Style)Application.Current.Resources["LabelStyle"];
            var headerColor = Color.FromHex("#455A7D");
            var accentColor = Color.FromHex("#B89788");
            var textColor = Color.FromHex("#575757");
            var iosTopPadding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0, 0, 0, 0);

            BackgroundColor = Color.FromHex("#F6F6F6");
            NavigationPage.SetHasNavigationBar(this, false);
            Padding = new Thickness(0, 0, 0, 0);
            BindingContext = new ServiceRequestListPageViewModel();

            navigationDrawer = new SfNavigationDrawer
            {
                Position = Position.Top,
                DrawerFooterHeight = 0,
                DrawerHeaderHeight = 0
            };

            backButton = new Label
            {
                Text = "\uF060",
                Margin = new Thickness(20, 0),
                FontSize = 20,
                FontFamily = fontAwesomeSolid,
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
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += BackToPreviousPage;
            backStack.GestureRecognizers.Add(backTap);
            backStack.Children.Add(backButton);

            var logoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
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
            var filterButton = new Label
            {
                Text = "\uF0B0",
                IsVisible = true,
                Margin = new Thickness(20, 0),
                FontSize = 20,
                FontFamily = fontAwesomeSolid,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OpenFilter;
            filterButton.GestureRecognizers.Add(filterTap);
            filterStack.Children.Add(filterButton);

            var headerLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            headerLayout.Children.Add(backStack,
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            headerLayout.Children.Add(logoStack,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            headerLayout.Children.Add(filterStack,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            var headerBorder = new SfBorder
            {
                HasShadow = false,
                BorderWidth = 0,
                HeightRequest = 50,
                BackgroundColor = headerColor,
                Margin = new Thickness(0),
                Padding = iosTopPadding,
                Content = headerLayout
            };

            var headerStack = new StackLayout { BackgroundColor = headerColor };
            headerStack.Children.Add(headerBorder);

            listView = new SfListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionBackgroundColor = Color.Transparent,
                AutoFitMode = AutoFitMode.Height,
                Margin = new Thickness(10, 0)
            };
            listView.SetBinding(SfListView.IsBusyProperty, "IsBusy");
            listView.SetValue(Grid.RowSpacingProperty, 15d);
            listView.SetBinding(SfListView.ItemsSourceProperty, "ServiceRequestList");
            listView.ItemTemplate = CreateServiceRequestTemplate();

            var listStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F6F6F6"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var swipe = new SwipeGestureRecognizer { Direction = Xamarin.Forms.SwipeDirection.Right };
            swipe.Swiped += SwipeGestureRecognizer_Swiped;
            listStack.GestureRecognizers.Add(swipe);
            listStack.Children.Add(listView);

            var infoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 10),
                WidthRequest = 200
            };
            infoStack.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Yeni İlan Ekleme",
                FontFamily = robotoMedium,
                Style = labelStyle,
                TextColor = accentColor
            });
            infoStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = accentColor,
                Opacity = 0.1,
                Margin = new Thickness(0, 3)
            });
            infoStack.Children.Add(new Label
            {
                Text = "Taleplerinize yanıt ve teklif almak için ücretsiz ilan oluşturabilirsiniz.",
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

            var addStack = new StackLayout
            {
                Spacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var addIcon = new Label
            {
                Text = "\uF055",
                FontSize = 30,
                FontFamily = fontAwesomeSolid,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontAttributes = FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(addIcon, 0);
            addStack.Children.Add(addIcon);
            addStack.Children.Add(new Label
            {
                Text = "İlan Ekle",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            });

            var addBorder = new SfBorder
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = new Thickness(0, 5, 5, 0),
                BackgroundColor = headerColor,
                HasShadow = false,
                Content = addStack
            };
            var addTap = new TapGestureRecognizer();
            addTap.Tapped += CreateServiceRequest;
            addBorder.GestureRecognizers.Add(addTap);

            var actionGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(10, 10, 10, 10),
                HeightRequest = 120,
                VerticalOptions = LayoutOptions.End
            };
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionGrid.Children.Add(infoBorder, 0, 0);
            actionGrid.Children.Add(addBorder, 1, 0);

            var actionShadow = new Shadows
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
                Content = actionGrid
            };

            var pullableContent = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };
            pullableContent.Children.Add(listStack);
            pullableContent.Children.Add(actionShadow);
            pullableContent.Children.Add(new BottomBarTemplate { VerticalOptions = LayoutOptions.End });

            pullToRefresh = new SfPullToRefresh
            {
                Margin = new Thickness(0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.Push
            };
            pullToRefresh.Refreshing += Listview_Refreshed;
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing");
            pullToRefresh.PullableContent = pullableContent;

            var mainStack = new StackLayout();
            mainStack.Children.Add(headerStack);
            mainStack.Children.Add(pullToRefresh);
            navigationDrawer.ContentView = mainStack;

            var doneLabel = new Label
            {
                Margin = new Thickness(10),
                FontFamily = robotoBold,
                TextColor = textColor,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = "Tamam"
            };
            var doneTap = new TapGestureRecognizer();
            doneTap.Tapped += DrawerToggle;
            doneLabel.GestureRecognizers.Add(doneTap);

            stkFilterCategory = new StackLayout();
            stkFilterCategory.Children.Add(new Label
            {
                Margin = new Thickness(10, 2),
                FontFamily = robotoBold,
                TextColor = textColor,
                Text = "Kategori",
                Style = labelStyle
            });
            var categoryStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5)
            };
            var categoryTap = new TapGestureRecognizer();
            categoryTap.Tapped += FilterCategory;
            categoryStack.GestureRecognizers.Add(categoryTap);
            var selectedCategory = new Label
            {
                Margin = new Thickness(10, 5),
                TextColor = textColor,
                Style = labelStyle
            };
            selectedCategory.SetBinding(Label.TextProperty, new Binding("SelectedCategory.Name") { FallbackValue = "Seçilmedi" });
            categoryStack.Children.Add(selectedCategory);
            stkFilterCategory.Children.Add(categoryStack);

            var optionsStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            optionsStack.Children.Add(new Label
            {
                Margin = new Thickness(10, 20, 0, 0),
                FontFamily = robotoBold,
                TextColor = textColor,
                Text = "Seçenekler",
                Style = labelStyle
            });
            var vendorStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var vendorTap = new TapGestureRecognizer();
            vendorTap.Tapped += FilterVendor;
            vendorStack.GestureRecognizers.Add(vendorTap);
            vendorStack.Children.Add(new Label
            {
                FontFamily = robotoBold,
                TextColor = textColor,
                Text = "Firma",
                Style = labelStyle
            });
            var selectedVendor = new Label
            {
                TextColor = textColor,
                Style = labelStyle
            };
            selectedVendor.SetBinding(Label.TextProperty, new Binding("SelectedVendor.Name") { FallbackValue = "Seçilmedi" });
            vendorStack.Children.Add(selectedVendor);
            optionsStack.Children.Add(vendorStack);

            var favoritesOuterStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            var favoritesStack = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            var favoritesTap = new TapGestureRecognizer();
            favoritesTap.Tapped += FilteredFavoriteProducts;
            favoritesStack.GestureRecognizers.Add(favoritesTap);
            favoritesStack.Children.Add(new Label
            {
                Text = "\uF005",
                IsVisible = true,
                Margin = new Thickness(0, 0, 5, 0),
                FontSize = 15,
                FontFamily = fontAwesomeSolid,
                HorizontalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.None,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            favoritesStack.Children.Add(new Label
            {
                FontFamily = robotoBold,
                TextColor = textColor,
                Text = "Favori İlanlarım",
                Style = labelStyle
            });
            favoritesOuterStack.Children.Add(favoritesStack);

            var filterContent = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            filterContent.Children.Add(stkFilterCategory);
            filterContent.Children.Add(optionsStack);
            filterContent.Children.Add(favoritesOuterStack);

            var drawerStack = new StackLayout
            {
                Spacing = 0,
                Padding = iosTopPadding
            };
            drawerStack.Children.Add(doneLabel);
            drawerStack.Children.Add(filterContent);

            var drawerScroll = new ScrollView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#F0F2F5"),
                Content = drawerStack
            };
            navigationDrawer.DrawerContentView = drawerScroll;

            Content = navigationDrawer;
        }
    }
}
