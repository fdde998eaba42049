/*
 * Code-behind for a XAML content page compiled at build time; its constructor only loads the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalListPage : ContentPage
    {
        public ServiceProposalListPage()
        {
            InitializeComponent();
        }
    }
}
