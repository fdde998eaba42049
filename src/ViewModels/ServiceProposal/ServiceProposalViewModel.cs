/*
 * Empty base for proposal view models; adds nothing to BaseViewModel.
 */
namespace NorraLix.ViewModels.ServiceProposal
{
    public class ServiceProposalViewModel : BaseViewModel
    {
        public ServiceProposalViewModel()
        {
        }
    }
}
