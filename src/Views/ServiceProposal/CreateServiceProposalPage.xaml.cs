/*
 * Code-behind for a Xamarin.Forms page that takes its view model from the BindingContext set by
 * the XAML, passes it the price-visibility flag and sends the page's save event to it.
 */
using NorraLix.ViewModels.ServiceProposal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateServiceProposalPage : ContentPage
    {
        private CreateServiceProposalPageViewModel _currentViewModel;
        public CreateServiceProposalPage(bool PriceVisible)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets BindingContext.
            _currentViewModel = BindingContext as CreateServiceProposalPageViewModel;
            _currentViewModel.IsPriceVisible = PriceVisible;
        }

        private void ToCreateProposalPage(object sender, System.EventArgs e)
        {
            // Saving is done by the view model.
            _currentViewModel.SaveProposalAsync();
        }
    }
}
