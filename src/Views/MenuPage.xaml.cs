/*
 * Side menu whose tap handlers open web addresses in the system browser, show an alert, or swap
 * the pages of the hosting MainPage. Most handlers first vibrate briefly. The branch and home
 * handlers cast Parent to MainPage, put a new NavigationPage in Detail and put a fresh MenuPage in
 * Master.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Acr.UserDialogs;
using NorraLix.Models;
using NorraLix.Views.Branchs;
using NorraLix.Views.Home;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraLix.Views
{
    [DesignTimeVisible(false)]
    public partial class MenuPage : ContentPage
    {
        MainPage RootPage => Application.Current.MainPage as MainPage;
        public MenuPage()
        {
            InitializeComponent();
        }
        void ToNewsPage(object sender, EventArgs e)
        {
            // Opens the address outside the app rather than navigating within it.
            Device.OpenUri(new Uri("https://www.association-portal.example/haberler/"));
        }

        void ToNewsRegisterPage(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.association-portal.example/uyelik/"));
        }

        void ToBranchsPage(object sender, EventArgs e)
        {
            // Vibrates for 150 milliseconds as tap feedback.
            Vibration.Vibrate(150);
            // The cast throws InvalidCastException unless this menu is hosted directly by
            // MainPage.
            var rootPage = (MainPage)Parent;
            // A new NavigationPage is built on every tap, so the detail back stack starts empty.
            rootPage.Detail = new NavigationPage(new BranchListPage());
            // Replacing Master drops this menu instance and any state it held.
            rootPage.Master = new MenuPage();
        }
        void ToFirmsPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            // Shows a single-button alert and does not navigate.
            UserDialogs.Instance.Alert("Yakında");
        }

        void ToCorparatePage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            Device.OpenUri(new Uri("https://www.association-portal.example/kurumsal/"));
        }

        async void ToHomePage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            var rootPage = (MainPage)Parent;
            // Performs the same swap as the branch handler, with the home page as detail.
            rootPage.Detail = new NavigationPage(new HomePage());
            rootPage.Master = new MenuPage();
        }
        void ToAccountPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            UserDialogs.Instance.Alert("Yakında");
        }

        void ToAggrementCompanyPage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            UserDialogs.Instance.Alert("Yakında");
        }

        void ToOnlineServicePage(object sender, EventArgs e)
        {
            Vibration.Vibrate(150);
            UserDialogs.Instance.Alert("Yakında");
        }

    }
}
