/*
 * Code-behind for a login screen. Its handlers pass login to the view model taken from the binding
 * context, swap the top modal for a sign-up page, and open password recovery in the device
 * browser. They also replace the app's root with a navigation page around the home page, and pop a
 * page on swipe.
 */
using NorraLix.ViewModels.Forms;
using NorraLix.Views.Home;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly LoginPageViewModel _currentViewModel;
        public LoginPage()
        {

            InitializeComponent();
            // Read after InitializeComponent, so it sees whatever binding context exists by then;
            // the as cast leaves it null for any other type.
            _currentViewModel = BindingContext as LoginPageViewModel;


        }


        async void Clicked_Signup(object sender, EventArgs e)
        {
            // Pops the top modal before pushing sign-up, so the new page takes its place instead
            // of stacking on it. The push waits for the pop.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            await Application.Current.MainPage.Navigation.PushModalAsync(new SignUpPage());
        }

        void ToPasswordHelp(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://portal.example/passwordrecovery"));
        }

        void Clicked_Login(object sender, EventArgs e)
        {
            _currentViewModel.LoginClicked();
        }

        async void ToHomePage(System.Object sender, System.EventArgs e)
        {
            // Assigning MainPage replaces the whole root, with its navigation stack, instead of
            // pushing onto it.
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }

        async void SwipeGestureRecognizer_Swiped(System.Object sender, Xamarin.Forms.SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
