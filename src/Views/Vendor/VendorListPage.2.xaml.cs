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
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendorListPage : ContentPage
	{
		/// <summary>
		/// The page keeps its own reference so the handlers below reach the same view model that
		/// the bindings use.
		/// </summary>
		VendorListPageViewModel viewmodel { get; set; }
		public VendorListPage()
		{
			InitializeComponent();

			// This replaces the view model that InitializeComponent set as BindingContext, so
			// every binding resolves against this instance.
			viewmodel = new VendorListPageViewModel();
			BindingContext = viewmodel;

            searchBottomPopup = new VendorFilterBottomPopup();
            searchBottomPopup.DistrictClickButton.Tapped += DistrictClickButton_Tapped;
            searchBottomPopup.CityClickButton.Tapped += CityClickButton_Tapped;
            searchBottomPopup.Clicked_Search += searchBottomPopup_Clicked_Search;

            // This has to come after InitializeComponent, because that method creates
            // pullToRefresh. The spinner follows the view model's IsBusy, one way only.
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewmodel?.Subscribe();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewmodel?.Subscribe();
        }

        /// <summary>
        /// Toggles a vendor's favourite state. The tapped Image's Source tells the current state: a
        /// source containing "Solid" means it is already a favourite. The database row is keyed by
        /// the vendor Id.
        /// </summary>
        private void AddToFavorites(object sender, EventArgs e)
        {
            // On the first call, favourite flags are restored from the stored Fav_Vendors rows
            // before the tapped item is toggled.
            if (init)
            {
                init = false;
                var query = from db in SqliteManager.GetDatabase().Table<Fav_Vendors>()
                            select db;

                foreach (var item in query.ToList())
                {
                    var query1 = from liste in viewmodel.Vendors.ToList()
                                 where liste.Id == item.Id
                                 select liste;

                    foreach (var item1 in query1.ToList())
                    {
                        // The match comes from the same list, so FirstOrDefault finds the item
                        // being iterated.
                        viewmodel.Vendors.Where(predicate => predicate == item1).FirstOrDefault().IsFavorite = true;
                    }
                }
            }

            // The state check relies on the image file name containing "Solid". Renaming the icon
            // asset would reverse this branch.
            if (((Image)sender).Source.ToString().Contains("Solid"))
            {
                var query = from liste in viewmodel.Vendors.ToList()
                            where liste.Id == ((EVendorModel)((Image)sender).BindingContext).Id
                            select liste;

                foreach (var item in query.ToList())
                {
                    viewmodel.Vendors.Where(predicate => predicate == item).FirstOrDefault().IsFavorite = false;
                }

                // Deletion only needs the Id, so only the Id is set.
                SqliteManager.Delete(new Fav_Vendors
                {
                    Id = ((EVendorModel)((Image)sender).BindingContext).Id
                });
            }
            else
            {
                var query = from liste in viewmodel.Vendors.ToList()
                            where liste.Id == ((EVendorModel)((Image)sender).BindingContext).Id
                            select liste;

                foreach (var item in query.ToList())
                {
                    viewmodel.Vendors.Where(predicate => predicate == item).FirstOrDefault().IsFavorite = true;
                }

                // A full copy of the vendor is stored so favourites can be shown without the
                // server list.
                SqliteManager.Insert(new Fav_Vendors
                {
                    Id = ((EVendorModel)((Image)sender).BindingContext).Id,
                    Name = ((EVendorModel)((Image)sender).BindingContext).Name,
                    IsAuthorized = ((EVendorModel)((Image)sender).BindingContext).IsAuthorized,
                    UserId = ((EVendorModel)((Image)sender).BindingContext).UserId,
                    Address = ((EVendorModel)((Image)sender).BindingContext).Address,
                    LandlinePhone = ((EVendorModel)((Image)sender).BindingContext).LandlinePhone,
                    MobilePhone = ((EVendorModel)((Image)sender).BindingContext).MobilePhone,
                    Email = ((EVendorModel)((Image)sender).BindingContext).Email,
                    Website = ((EVendorModel)((Image)sender).BindingContext).Website,
                    LastUpdateTime = ((EVendorModel)((Image)sender).BindingContext).LastUpdateTime,
                    ManufacturerImage = ((EVendorModel)((Image)sender).BindingContext).ManufacturerImage,
                    CreateDate = ((EVendorModel)((Image)sender).BindingContext).CreateDate,
                });
            }

            // Assigning a new collection makes the bound ItemsSource rebuild, so the favourite
            // icons are redrawn. The Select itself changes nothing.
            viewmodel.Vendors = new System.Collections.ObjectModel.ObservableCollection<EVendorModel>(viewmodel.Vendors.Select(y => { y.IsFavorite = y.IsFavorite; return y; }));
        }

        /// <summary>
        /// Chooses the phone icon. While loading it only shows the state. Otherwise it flips
        /// between silver and blue. A vendor whose Id appears in the comma-separated PhoneFirst
        /// preference always gets the silver icon.
        /// </summary>
        private void AddPhoneToFirst(object sender, EventArgs e)
        {
            if (loading)
            {
                // The Contains test is a substring match on each comma-separated entry.
                int x = AppPreferences.PhoneFirst.Split(',').Where(w => w.Contains(((EVendorModel)((Image)sender).BindingContext).Id)).Count();

                if (x == 0)
                {
                    if (((EVendorModel)((Image)sender).BindingContext).IsLandlineFirst)
                        ((Image)sender).Source = "phonesilver.svg";
                    else
                        ((Image)sender).Source = "phoneblue.svg";
                }
                else
                    ((Image)sender).Source = "phonesilver.svg";
            }
            else
            {
                int x = AppPreferences.PhoneFirst.Split(',').Where(w => w.Contains(((EVendorModel)((Image)sender).BindingContext).Id)).Count();

                if (x == 0)
                {
                    // A silver icon turns blue, unless the vendor prefers its landline. A blue
                    // icon turns silver.
                    if (((Image)sender).Source.ToString().Contains("silver"))
                    {
                        if (((EVendorModel)((Image)sender).BindingContext).IsLandlineFirst)
                            ((Image)sender).Source = "phonesilver.svg";
                        else
                            ((Image)sender).Source = "phoneblue.svg";
                    }
                    else
                        ((Image)sender).Source = "phonesilver.svg";
                }
                else
                    ((Image)sender).Source = "phonesilver.svg";
            }
        }

        #region SearchBottomPopup

        void DistrictClickButton_Tapped(object sender, EventArgs e)
        {
            viewmodel.IsOpenDistrictBottomBox = true;
            searchBottomPopup.DistrictClickButton.Section(searchBottomPopup.DistrictGrid);
        }

        void CityClickButton_Tapped(object sender, EventArgs e)
        {
            viewmodel.IsOpenCityBottomBox = true;
            searchBottomPopup.CityClickButton.Section(searchBottomPopup.CityGrid);
        }

        void VendorsButton_Tapped(object sender, EventArgs e)
        {
            _ = Navigation.PushAsync(new Vendor.VendorAddPage());
        }

        void AddVendorButton_Tapped(object sender, EventArgs e)
        {
            _ = Navigation.PushAsync(new Vendor.VendorAddPage());
        }

        private async void Tapped_TopicFilter(object sender, EventArgs e)
        {
            // All topic selections are cleared first, so at most the restored one stays selected.
            viewmodel.FilterTopics.ForEach(x => { x.IsSelected = false; return; });

            // ClassId picks the header: 0 topic, 1 category, 2 province, 3 district.
            // Convert.ToInt32 gives 0 for a null ClassId and throws on text that is not a number.
            int number = Convert.ToInt32(searchBottomPopup.SelectFilterStack.ClassId);

            if (number == 0)
                searchBottomPopup.vendorfilterview.filterheaderlabel.Text = "KONU TİPİ SEÇİNİZ";
            else if (number == 1)
                searchBottomPopup.vendorfilterview.filterheaderlabel.Text = "KATEGORİ TİPİ SEÇİNİZ";
            else if (number == 2)
                searchBottomPopup.vendorfilterview.filterheaderlabel.Text = "İL SEÇİNİZ";
            else if (number == 3)
                searchBottomPopup.vendorfilterview.filterheaderlabel.Text = "İLÇE SEÇİNİZ";

            foreach (FilterDistrictResponse item in viewmodel.FilterDistricts)
            {
                // District flags are only reset when a district is already chosen. Otherwise the
                // old flags stay as they are.
                if (viewmodel.SelectedDistrict1 != null)
                {
                    if (viewmodel.SelectedDistrict1.Id == item.Id)
                        item.IsSelected = true;
                    else
                        item.IsSelected = false;
                }
            }

            foreach (KeyValuePair<string, int> item in searchBottomPopup.SelectedIndexList)
            {
                if (number == 0)
                {
                    try
                    {
                        if (item.Value == 0)
                        {
                            searchBottomPopup.vendorfilterview.filterList.SelectedIndex = item.Value;
                            AppPreferences.FilterSelectedindex = "0";
                        }
                        else if (item.Value == -1)
                        {
                            searchBottomPopup.vendorfilterview.filterList.SelectedIndex = 0;
                            AppPreferences.FilterSelectedindex = "0";
                        }
                        else
                        {
                            // An index beyond FilterTopics throws here and is caught below, which
                            // also resets to the first topic.
                            searchBottomPopup.vendorfilterview.filterList.SelectedItem = viewmodel.FilterTopics[item.Value];
                            AppPreferences.FilterSelectedindex = item.Value.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        searchBottomPopup.vendorfilterview.filterList.SelectedIndex = 0;
                        AppPreferences.FilterSelectedindex = "0";
                    }
                }
            }

            // Topic filtering opens the district stack, and every other filter opens the left
            // selection view.
            if (number == 0)
                await searchBottomPopup.LeftSectionButton.Section(searchBottomPopup.vendorfilterview.DistrictSelectStack);
            else
                await searchBottomPopup.LeftSectionButton.Section(searchBottomPopup.LeftSelectView);
        }

        private void searchBottomPopup_Clicked_Search(object sender, EventArgs e)
        {
            // The popup is closed before the fetch, so results show on the list and not behind the
            // popup.
            searchBottomPopup.CloseBottomPopup();

            viewmodel.GetVendors(false);
        }

        #endregion

        #region NavBar Events

        private async void BrandsListButton_Tapped(object sender, EventArgs e)
        {
            await searchBottomPopup.ShowBottomPopup();
        }

        private void DrawerToggle(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            // ContinueWith may run off the UI thread, so navigation is marshalled back with
            // BeginInvokeOnMainThread. A faulted dialog, or a "Hayır" answer, leaves the page
            // open.
            DisplayAlert("Uyarı!", AppMessages.FactoryBackWithUpdate, "Evet", "Hayır").ContinueWith((t) =>
            {
                if (t.IsFaulted)
                {
                    return;
                }
                else if (t.IsCompleted)
                {
                    if (!t.Result)
                        return;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        backButton.IsEnabled = false;
                        Navigation.PopAsync();
                        backButton.IsEnabled = true;
                    });
                }
            });
        }

        private void pullToRefresh_Refreshed(object sender, RefreshedEventArgs e)
        {
            // IsRefreshing is reset straight away. The binding to IsBusy then drives the spinner
            // while the fetch runs.
            viewmodel.GetVendors(false);
            pullToRefresh.IsRefreshing = false;
        }

        private async void list_ImageTapped(object sender, EventArgs e)
        {
            var data = ((EVendorModel)((TappedEventArgs)e).Parameter).Clone();
        }

        #endregion

        private async void Tapped_CategoryFilter(object sender, EventArgs e)
        {
            await CategorySelectedTool.Section(CategorySelectView);
        }

        private async void Tapped_SubCategoryFilter(object sender, EventArgs e)
        {
            await LeftSelectTool.Section(LeftSelectView);
        }

        private void Tapped_CityFilter(object sender, EventArgs e)
        {
            viewmodel.IsOpenCityBottomBox = true;
            CityClickButton.Section(CityGrid);
        }

        private void Tapped_DistrictFilter(object sender, EventArgs e)
        {
            viewmodel.IsOpenDistrictBottomBox = true;
            DistrictClickButton.Section(DistrictGrid);
        }

        private void OpenFilter(object sender, EventArgs e)
        {
            _ = Navigation.PushAsync(new Vendor.VendorFilterPage());
        }

        /// <summary>
        /// Each keystroke starts a new vendor fetch.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            viewmodel.GetVendors(false);
        }

        #region Layout

        SfNavigationDrawer navigationDrawer;
        Label backButton;
        SearchBar filterText;
        SfPullToRefresh pullToRefresh;
        SfListView listView;

        /// <summary>
        /// The layout is built in code. The fields above are set here, so the constructor must call
        /// this before using them.
        /// </summary>
        private void InitializeComponent()
        {
            var fontAwesomeSolid = (string)Application.Current.Resources["FontAwesomeSolid"];
            var robotoBold = (string)Application.Current.Resources["Roboto-Bold"];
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
                HorizontalOptions = LayoutOptions.Start,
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
                FontFamily = (string)Application.Current.Resources["Roboto-Light"],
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
                ItemTemplate = new DataTemplate(new VendorItemTemplate { root = this }.LoadDataTemplate),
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
