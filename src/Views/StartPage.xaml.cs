using NorraLix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : ContentPage
    {
        public StartPage()
        {
            InitializeComponent();
            // Restores a stored session, then opens the home page.
            BindingContext = new StartPageViewModel();
        }
    }
}
