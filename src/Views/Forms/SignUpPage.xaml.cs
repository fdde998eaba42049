using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.ViewModels.Forms;
using NorraLix.ViewModels.Home;
using NorraLix.Views.Home;
using Com.OneSignal;
using System.Runtime.CompilerServices;
using NorraLix.Models;
using System.Net.Http;
using Xamarin.Essentials;

namespace NorraLix.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        /// <summary>
        /// Set once from the BindingContext the XAML declares; stays null if that context is
        /// replaced with another type, and Clicked_Signup would then throw.
        /// </summary>
        SignUpPageViewModel _currentViewModel;

        public SignUpPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the XAML BindingContext this reads.
            _currentViewModel = BindingContext as SignUpPageViewModel;
        }

        private async void Clicked_Signup(object sender, EventArgs e)
        {
            var control = (Syncfusion.XForms.Buttons.SfButton)sender;
            // Disabling the button until SignUp finishes blocks a second sign-up from repeated
            // taps.
            control.IsEnabled = false;

            Vibration.Vibrate(150);
            await _currentViewModel.SignUp();

            // Skipped if SignUp throws, leaving the button disabled.
            control.IsEnabled = true;
        }

        private async void Clicked_Login(object sender, EventArgs e)
        {
            // As LoginPage's "Kayıt Ol": the login page takes this modal's place, so its close button has a modal to close.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
        }

        private async void ToHomePage(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // Pops only when MainPage is a NavigationPage with a page below this one.
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
