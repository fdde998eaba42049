using NorraLix.Helpers;
using NorraLix.ViewModels.BO.ServiceRequest;
using NorraLix.Views.BO.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace NorraLix.Views.BO.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalList : ContentPage
    {
        /// <summary>
        /// The XAML wires card taps to Proposal_Detail and Delete_Proposal, so this class needs
        /// handlers with those exact names.
        /// </summary>
        public ServiceProposalList()
        {
            // Builds the list template; it must run before any code touches the page's visual
            // elements.
            InitializeComponent();
        }
    }
}
