using NorraLix.Views.Home;
using Xamarin.Forms;

namespace NorraLix.Views
{
    /// <summary>
    /// The master-detail page MenuPage's handlers cast their parent to: the menu as master, the home page as detail.
    /// </summary>
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            Master = new MenuPage();
            Detail = new NavigationPage(new HomePage());
        }
    }
}
