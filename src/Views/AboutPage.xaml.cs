using System.ComponentModel;
using Xamarin.Forms;

namespace NorraLix.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Page content, including its AboutViewModel binding context, is declared in
        /// AboutPage.xaml.
        /// </summary>
        public AboutPage()
        {
            // Builds the XAML tree and binding context; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
