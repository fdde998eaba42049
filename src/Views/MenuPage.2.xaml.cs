using System.ComponentModel;
using Xamarin.Forms;

namespace NorraLix.Views
{
	[DesignTimeVisible(false)]
	public partial class MenuPage : ContentPage
	{
		/// <summary>
		/// Tap handlers named in the XAML must exist in this partial class.
		/// </summary>
		public MenuPage()
		{
			// Builds the menu from MenuPage.xaml and attaches its handlers.
			InitializeComponent();
		}
	}
}
