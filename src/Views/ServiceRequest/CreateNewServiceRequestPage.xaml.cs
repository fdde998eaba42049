/*
 * Code-behind for a XAML page compiled at build time; the constructor calls InitializeComponent,
 * which builds the page from its markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewServiceRequestPage : ContentPage
    {
        public CreateNewServiceRequestPage()
        {
            InitializeComponent();
        }

        private void ToCreateProposalPage(object sender, EventArgs e)
        {
        }
    }
}
