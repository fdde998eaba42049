/*
 * Builds the vendor list page in code: a header with back and filter taps, a search bar, a
 * pull-to-refresh list bound to Vendors, and a top drawer of category, city and district pickers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Sharpnado.Shades;
using FFImageLoading.Svg.Forms;

using NorraLix.ViewModels.Vendor;

namespace NorraLix.Views.Vendor
{
	public partial class VendorListPage : ContentPage
	{
        #region Layout

        SfNavigationDrawer navigationDrawer;
        Label backButton;
        SearchBar filterText;
        /// <summary>
        /// Created with IsRefreshing already true, so its indicator shows when the page first
        /// appears.
        /// </summary>
        SfPullToRefresh pullToRefresh;
        SfListView listView;

        private void InitializeComponent()
        {
            var fontAwesomeSolid = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
            var robotoBold = (OnPlatform<string>)Application.Current.Resources["Roboto-Bold"];
            var labelStyle = (Style)Application.Current.Resources["LabelStyle"];
            var headerColor = Color.FromHex("#455A7D");
            var drawerTextColor = Color.FromHex("#575757");

            BackgroundColor = Color.FromHex("#F2F2F2");
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new VendorListPageViewModel();

            // Header bar
            var headerLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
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
            var backButtonStack = new StackLayout
            {
                WidthRequest = 100,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += BackToPreviousPage;
            backButtonStack.GestureRecognizers.Add(backTap);
            backButtonStack.Children.Add(backButton);
            headerLayout.Children.Add(backButtonStack,
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            var logoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            logoStack.Children.Add(new SvgCachedImage
            {
                HeightRequest = 35,
                Source = ImageSource.FromFile("gaskonwhitelogo.svg")
            });
            headerLayout.Children.Add(logoStack,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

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
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0),
                Content = headerLayout
            };

            // Search bar
            filterText = new SearchBar
            {
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                PlaceholderColor = headerColor,
                TextColor = headerColor,
                Keyboard = Keyboard.Chat,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["Roboto-Light"],
                Placeholder = "Firma Adı...",
                FontSize = 15
            };
            filterText.TextChanged += OnFilterTextChanged;

            var searchBorder = new SfBorder
            {
                Margin = new Thickness(15, 10, 15, 0),
                CornerRadius = new Thickness(10),
                BackgroundColor = Color.White,
                BorderWidth = 0,
                HasShadow = false,
                Content = filterText
            };
            Grid.SetRow(searchBorder, 0);

            var searchShadows = new Shadows
            {
                CornerRadius = 10,
                Shades = new[]
                {
                    new Shade
                    {
                        Offset = new Point(0, 0),
                        Opacity = 0,
                        Color = Color.FromHex("#8F8F8F")
                    }
                },
                Content = searchBorder
            };

            var searchStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 15) : new Thickness(0)
            };
            searchStack.Children.Add(searchShadows);

            // Vendor list
            listView = new SfListView
            {
                SelectionBackgroundColor = Color.Transparent,
                AutoFitMode = AutoFitMode.Height,
                Margin = new Thickness(10, 0),
                ItemTemplate = new DataTemplate(LoadDataTemplate),
                LayoutManager = new GridLayout { SpanCount = 1 }
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "Vendors");

            pullToRefresh = new SfPullToRefresh
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ProgressBackgroundColor = Color.FromHex("#428BCA"),
                RefreshContentHeight = 50,
                IsEnabled = true,
                Margin = new Thickness(15, 5, 15, 0),
                RefreshContentWidth = 50,
                TransitionMode = TransitionType.SlideOnTop,
                IsRefreshing = true,
                PullableContent = listView
            };
            pullToRefresh.Refreshed += pullToRefresh_Refreshed;
            Grid.SetRow(pullToRefresh, 1);

            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(9, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            contentGrid.Children.Add(searchStack);
            contentGrid.Children.Add(pullToRefresh);

            var mainStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainStack.Children.Add(headerBorder);
            mainStack.Children.Add(contentGrid);

            // Drawer
            var doneLabel = new Label
            {
                Margin = new Thickness(10),
                FontFamily = robotoBold,
                TextColor = drawerTextColor,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = "Tamam"
            };
            var doneTap = new TapGestureRecognizer();
            doneTap.Tapped += DrawerToggle;
            doneLabel.GestureRecognizers.Add(doneTap);

            var categoryStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            categoryStack.Children.Add(new Label
            {
                Margin = new Thickness(10, 20, 0, 0),
                FontFamily = robotoBold,
                TextColor = drawerTextColor,
                Text = "İş Alanı",
                Style = labelStyle
            });
            var categoryValueStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var categoryTap = new TapGestureRecognizer();
            categoryTap.Tapped += Tapped_CategoryFilter;
            categoryValueStack.GestureRecognizers.Add(categoryTap);
            var categoryValueLabel = new Label
            {
                TextColor = drawerTextColor,
                Style = labelStyle
            };
            categoryValueLabel.SetBinding(Label.TextProperty, new Binding("SelectedCategory.Name") { FallbackValue = "Seçilmedi" });
            categoryValueStack.Children.Add(categoryValueLabel);
            categoryStack.Children.Add(categoryValueStack);

            var cityStack = new StackLayout
            {
                Margin = new Thickness(0, 10)
            };
            cityStack.Children.Add(new Label
            {
                Margin = new Thickness(10, 2),
                FontFamily = robotoBold,
                TextColor = drawerTextColor,
                Text = "İl",
                Style = labelStyle
            });
            var cityValueStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5)
            };
            var cityTap = new TapGestureRecognizer();
            cityTap.Tapped += Tapped_CityFilter;
            cityValueStack.GestureRecognizers.Add(cityTap);
            var cityValueLabel = new Label
            {
                Margin = new Thickness(10, 5),
                TextColor = drawerTextColor,
                Style = labelStyle
            };
            cityValueLabel.SetBinding(Label.TextProperty, new Binding("SelectedCity.Name") { FallbackValue = "Seçilmedi" });
            cityValueStack.Children.Add(cityValueLabel);
            cityStack.Children.Add(cityValueStack);

            var districtStack = new StackLayout();
            districtStack.Children.Add(new Label
            {
                Margin = new Thickness(10, 2),
                FontFamily = robotoBold,
                TextColor = drawerTextColor,
                Text = "İlçe",
                Style = labelStyle
            });
            var districtValueStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5)
            };
            var districtTap = new TapGestureRecognizer();
            districtTap.Tapped += Tapped_DistrictFilter;
            districtValueStack.GestureRecognizers.Add(districtTap);
            var districtValueLabel = new Label
            {
                Margin = new Thickness(10, 5),
                TextColor = drawerTextColor,
                Style = labelStyle
            };
            districtValueLabel.SetBinding(Label.TextProperty, new Binding("SelectedDistrict.Name") { FallbackValue = "Seçilmedi" });
            districtValueStack.Children.Add(districtValueLabel);
            districtStack.Children.Add(districtValueStack);

            var filtersStack = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            filtersStack.Children.Add(categoryStack);
            filtersStack.Children.Add(cityStack);
            filtersStack.Children.Add(districtStack);

            var drawerStack = new StackLayout
            {
                Spacing = 0,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 40, 0, 0) : new Thickness(0)
            };
            drawerStack.Children.Add(doneLabel);
            drawerStack.Children.Add(filtersStack);

            var drawerScroll = new ScrollView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#F0F2F5"),
                Content = drawerStack
            };

            navigationDrawer = new SfNavigationDrawer
            {
                Position = Position.Top,
                DrawerFooterHeight = 0,
                DrawerHeaderHeight = 0,
                ContentView = mainStack,
                DrawerContentView = drawerScroll
            };

            Content = navigationDrawer;
        }

        #endregion
    }
}
