/*
 * Code-behind for a page whose content and behavior are defined entirely in its compiled XAML.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace NorraLix.Views.BO.Campaign
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CampaignListPage : ContentPage
	{
		public CampaignListPage ()
		{
			InitializeComponent ();
		}
	}
}
