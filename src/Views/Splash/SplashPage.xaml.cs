/*
 * Splash page whose logo fades in once the page is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
            // The logo starts hidden so FadeTo brings it to full opacity over 1.5 seconds.
            logo.Opacity = 0;
            logo.FadeTo(1, 1500);
        }
    }
}
