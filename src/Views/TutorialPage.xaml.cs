using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialPage : CarouselPage
    {
        public TutorialPage()
        {
            // Builds the page's content from its XAML markup, which must happen before the
            // carousel's child pages can be shown.
            InitializeComponent();
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Closes the topmost modal page through the application's main page navigation rather
            // than this page's own.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
