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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();

            ViewModels.Home.HomePageViewModel VM = new ViewModels.Home.HomePageViewModel();
            this.BindingContext = VM;
            // Each fetch runs on a pool thread but Wait() blocks the constructor until it
            // finishes, so the three loads run one after another and the page is not returned
            // until all three are done.
            Task.Factory.StartNew(() =>
            {
                VM.GetAdvertisings();
                // IsRefreshing is reset after each load; since the loads run in sequence, it ends
                // false once the last one completes.
                VM.IsRefreshing = false;
            }).Wait();
            Task.Factory.StartNew(() =>
            {
                VM.GetVendors();
                VM.IsRefreshing = false;
            }).Wait();
            Task.Factory.StartNew(() =>
            {
                VM.GetHomeVendors();
                VM.IsRefreshing = false;
            }).Wait();

            // CurrentDay follows the index of the advertising item that most recently appeared, so
            // it tracks the banner scrolled into view rather than the one tapped.
            AdvertisingSlider.ItemAppearing += (sender, e) =>
            {
                (BindingContext as ViewModels.Home.HomePageViewModel).CurrentDay = e.ItemIndex;
            };
            PanGestureRecognizer panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += PanGestureRecognizer_PanUpdated;

            BtnFab.GestureRecognizers.Add(panGesture);
            // The rating prompt is shown while RATING_KEY is still "false"; the default "false"
            // makes a fresh install count as not yet rated, so any other stored value suppresses
            // it.
            if (Preferences.Get(Constants.LocalDatabase.RATING_KEY, "false") == "false")
            {
                ShowRateMessage();
            };

            RequestCommand = new Command(() =>
            {
                Navigation.PopAsync();
            });
        }

        public ICommand RequestCommand { get; set; }
        ClassNotification classNotification = new ClassNotification();
        /// <summary>
        /// Does nothing unless the binding context is a HomePageViewModel.
        /// </summary>
        public void NotifyPropertyChanged()
        {
            if (BindingContext is ViewModels.Home.HomePageViewModel)
            {
                var vm = this.BindingContext as ViewModels.Home.HomePageViewModel;

                // The counts are rebuilt from a fresh read of the notification store on every
                // call, so repeated calls do not accumulate.
                vm.OpenedRequestCount = 0;
                var values = classNotification.SelectAll();
                // Each count is the number of stored notifications whose ItemId equals the
                // matching request type constant; an empty store gives 0 for all three.
                vm.ProductRequestCount = values.Count(x => x.ItemId == Constants.TYPE_REQUESTED_PRODUCT_MESSAGE);
                vm.ServiceRequestCount = values.Count(x => x.ItemId == Constants.TYPE_REQUESTED_SERVICE_MESSAGE);
                vm.CourierRequestCount = values.Count(x => x.ItemId == Constants.TYPE_REQUESTED_COURIER_MESSAGE);

            }

        }

        /// <summary>
        /// async void, so the constructor does not wait for the dialog; the rest of the page setup
        /// goes on while the confirmation is still open.
        /// </summary>
        public async void ShowRateMessage()
        {
            var toast = Acr.UserDialogs.UserDialogs.Instance;
            if (await toast.ConfirmAsync(new ConfirmConfig()
            {
                Message = "Uygulamımızı beğendinizmi?",
                OkText = "Evet",
                CancelText = "Hayır",
            }))
            {
                await StoreReview.RequestAsync();
                // The flag is written only after the user confirms and the store review request
                // returns; answering "Hayır" leaves it "false", so the prompt appears again the
                // next time the page is built.
                Preferences.Set(Constants.LocalDatabase.RATING_KEY, "true");
            }
        }

        /// <summary>
        /// Category names are matched case-insensitively with the invariant culture; a name with no
        /// matching branch opens nothing.
        /// </summary>
        private async void GridCategory_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (sender as ListView).SelectedItem as Models.FavoritesModel;

            // The item is read from SelectedItem rather than the event arguments, so a tap that
            // leaves no FavoritesModel selected makes item null here.
            if (item.CategoryName.Equals("Gazete", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Profile.BlogPage());
            }
            else if (item.CategoryName.Equals("Yemek", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Food.FoodPage());
            }
            else if (item.CategoryName.Equals("Eczane", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Market.MarketPage());
            }
            else if (item.CategoryName.Equals("Nöbetçi Eczane", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new NobetciEczanePage());
            }
            else if (item.CategoryName.Equals("Mezat", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Tender.TenderPage());
            }
            else if (item.CategoryName.Equals("Duyuru", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.NotificationPage());
            }
            else if (item.CategoryName.Equals("İmsakiye", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new ImsakiyePage());
            }
            else if (item.CategoryName.Equals("Oto Kiralama", StringComparison.InvariantCultureIgnoreCase))
            {
                // "Oto Kiralama" opens QrMenuListPage.
                await Navigation.PushModalAsync(new QrMenuListPage());
            }
            else if (item.CategoryName.Equals("YÖ", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Settings.MaintenancePage());
            }
            else if (item.CategoryName.Equals("Şikayet", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new ReportMedia());
            }
            else if (item.CategoryName.Equals("Hava Durumu", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new HavaDurumuPage());
            }
            else if (item.CategoryName.Equals("Yardım Hattı", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new HelpLinePage());
            }
        }

        /// <summary>
        /// Uses the same name-to-page mapping as GridCategory_ItemTapped; a new category has to be
        /// added to both handlers to open from the list and from the tabs.
        /// </summary>
        private async void TabView_TabItemTapping(object sender, Syncfusion.XForms.TabView.TabItemTappedEventArgs e)
        {
            var item = (sender as Syncfusion.XForms.TabView.SfTabView).SelectedItem as ViewModels.Home.HomePageViewModel.Menu;

            if (item.CategoryName.Equals("Gazete", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Profile.BlogPage());
            }
            else if (item.CategoryName.Equals("Yemek", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Food.FoodPage());
            }
            else if (item.CategoryName.Equals("Eczane", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Market.MarketPage());
            }
            else if (item.CategoryName.Equals("Nöbetçi Eczane", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new NobetciEczanePage());
            }
            else if (item.CategoryName.Equals("Mezat", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Tender.TenderPage());
            }
            else if (item.CategoryName.Equals("Duyuru", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.NotificationPage());
            }
            else if (item.CategoryName.Equals("İmsakiye", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new ImsakiyePage());
            }
            else if (item.CategoryName.Equals("Oto Kiralama", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new QrMenuListPage());
            }
            else if (item.CategoryName.Equals("YÖ", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new Views.Settings.MaintenancePage());
            }
            else if (item.CategoryName.Equals("Şikayet", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new ReportMedia());
            }
            else if (item.CategoryName.Equals("Hava Durumu", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new HavaDurumuPage());
            }
            else if (item.CategoryName.Equals("Yardım Hattı", StringComparison.InvariantCultureIgnoreCase))
            {
                await Navigation.PushModalAsync(new HelpLinePage());
            }

        }

        private async void AdvertisingSlider_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (BindingContext is ViewModels.Home.HomePageViewModel)
            {
                var vm = this.BindingContext as ViewModels.Home.HomePageViewModel;
                var selectedItem = (this.AdvertisingSlider as Syncfusion.ListView.XForms.SfListView).SelectedItem as AdvertisingModel;


                // Only Vendor-type advertisements navigate; other types and a missing selection
                // are ignored.
                if (selectedItem != null && selectedItem.Type == (int)AdvertisingTypeEnum.Vendor)
                {
                    try
                    {
                        // ItemId is cast to long, so a null ItemId throws before the catch below
                        // can log it as a navigation failure.
                        await Navigation.PushModalAsync(new VendorDetailPage((long)selectedItem.ItemId));
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                    }
                }
            }
        }

        private async void GridStore_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // As above, the vendor is read from SelectedItem, so item is null if nothing is
            // selected when the tap arrives.
            var item = (sender as ListView).SelectedItem as Models.Vendor;

                try
                {
                    await Navigation.PushModalAsync(new VendorDetailPage((long)item.Id));
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            
        }

        /// <summary>
        /// The PushModalAsync task is not awaited, so an exception from it is not observed here.
        /// </summary>
        private void To_ServiceRequest(object sender, EventArgs e)
        {
            // The tapped row's binding context reaches the handler as the gesture's
            // CommandParameter; it has to be a FavoritesModel, or the cast gives null and reading
            // Id throws.
            Navigation.PushModalAsync(new ServiceRequestPage((long)((e as TappedEventArgs).Parameter as FavoritesModel).Id));
        }

        /// <summary>
        /// Builds the service request cell in code rather than XAML.
        /// </summary>
        private DataTemplate CreateServiceRequestTemplate()
        {
            return new DataTemplate(() =>
            {
                // The page's own resources are checked first, then the application's; if neither
                // has "Roboto-Bold", the label falls back to the default font.
                object boldFont;
                if (!Resources.TryGetValue("Roboto-Bold", out boldFont))
                    Application.Current.Resources.TryGetValue("Roboto-Bold", out boldFont);

                var vendorNameLabel = new Label
                {
                    FontFamily = boldFont as string,
                    TextColor = Color.FromHex("#B89788")
                };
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
                // The Id is shown with a leading hash, e.g. Id 42 renders as "#42".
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
                // Binding "." passes the whole item as the parameter that To_ServiceRequest reads.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var itemStack = new StackLayout();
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
                // Column 1 applies only when the cell sits inside a Grid.
                Grid.SetColumn(shadows, 1);

                return new ViewCell { View = shadows };
            });
        }
    }
}
