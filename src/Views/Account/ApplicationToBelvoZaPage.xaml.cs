/*
 * Code-behind for a Xamarin.Forms page compiled from XAML, adding only construction-time layout
 * loading.
 */
using NorraLix.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationToBelvoZaPage : ContentPage
    {
        public ApplicationToBelvoZaPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
