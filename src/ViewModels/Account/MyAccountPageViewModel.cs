/*
 * Empty view model that adds nothing to BaseViewModel.
 */
using NorraLix.Helpers;

namespace NorraLix.ViewModels.Account
{
    public class MyAccountPageViewModel:BaseViewModel
    {
        public MyAccountPageViewModel()
        {

        }
    }
}
