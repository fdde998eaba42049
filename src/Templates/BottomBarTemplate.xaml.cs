/*
 * Handles taps on a bottom navigation bar by opening pages through Application.Current.MainPage.
 * The home and account handlers replace the main page with a new NavigationPage, while news,
 * tutorial and request creation push onto the current navigation. Several handlers disable the
 * tapped StackLayout while navigating to block repeated taps.
 */
using NorraLix.Views;
using NorraLix.Views.Account;
using NorraLix.Views.Common;
using NorraLix.Views.Forms;
using NorraLix.Views.Home;
using NorraLix.Views.News;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BottomBarTemplate : ContentView
	{
		public BottomBarTemplate()
		{
			InitializeComponent();
		}

		void ToHomePage(object sender, EventArgs e)
		{
            // Checking the top of the stack skips rebuilding when HomePage is already showing.
            if (Application.Current.MainPage.Navigation.NavigationStack.Last() is HomePage)
                return;

			Application.Current.MainPage = new NavigationPage(new HomePage());

		}

		void ToMyAccount(object sender, EventArgs e)
		{
            if (Application.Current.MainPage.Navigation.NavigationStack.Last() is MyAccountPage)
                return;

			StackLayout control = (StackLayout)sender;
            control.IsEnabled = false;
			// Assigning a new MainPage discards the whole existing back stack.
			Application.Current.MainPage = new NavigationPage(new MyAccountPage());
            control.IsEnabled = true;
        }

        void ToCreateProposalPage(object sender, EventArgs e)
        {
        }

		async void Tapped_CreateRequest(object sender, EventArgs e)
		{
            // With no signed-in customer, login opens modally and SelectActionPage is not pushed.
            if(App.CurrentCustomer == null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());

                return;
            }

            // The cast throws InvalidCastException if this handler is wired to anything but a
            // StackLayout.
            StackLayout control = (StackLayout)sender;
            control.IsEnabled = false;

            await Application.Current.MainPage.Navigation.PushAsync(new SelectActionPage());
            control.IsEnabled = true;
		}

		async void ToNewsPage(object sender, EventArgs e)
		{
			StackLayout control = (StackLayout)sender;
			control.IsEnabled = false;
			await Application.Current.MainPage.Navigation.PushAsync(new NewsListPage());
			control.IsEnabled = true;
		}

		async void ToTutorialPage(object sender, EventArgs e)
		{
			StackLayout control = (StackLayout)sender;
            control.IsEnabled = false;
            // The tutorial is pushed modally, above the navigation stack rather than into it.
            await Application.Current.MainPage.Navigation.PushModalAsync(new TutorialPage());
            control.IsEnabled = true;
		}

        void Tapped_Search(object sender, EventArgs e)
        {
            
        }
	}
}
