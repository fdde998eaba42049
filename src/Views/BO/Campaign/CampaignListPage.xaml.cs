using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.Models.Campaign;
using NorraLix.Services.Campaign;
using NorraLix.Helpers.Common;
using NorraLix.Helpers.Singleton;
using Acr.UserDialogs;
using NorraLix.Constants.Campaign;
using NorraLix.Constants.Common;
using NorraLix.Helpers.TreeView;
using NorraLix.Messages.Campaign;

namespace NorraLix.Views.BO.Campaign
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CampaignListPage : ContentPage
	{
		/// <summary>
		/// Placeholder page whose markup shows only a centered welcome label; the constructor loads
		/// the compiled XAML and nothing else.
		/// </summary>
		public CampaignListPage ()
		{
			InitializeComponent ();
		}
	}
}
