/*
 * Code-behind for the service request creation page: once the XAML is built, it takes the page's
 * view model from the binding context and has it load categories.
 */
namespace NorraLix.Views.ServiceRequest
{
	using NorraLix.ViewModels.ServiceRequest;
	using Syncfusion.XForms.ComboBox;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreateServiceRequest : ContentPage
    {
		/// <summary>
		/// Null when the binding context is not a CreateServiceRequestPageViewModel, because it is
		/// assigned with an as-cast.
		/// </summary>
		CreateServiceRequestPageViewModel _currentViewModel;

		public CreateServiceRequest()
		{
			this.InitializeComponent ();
			// Read after InitializeComponent so that any binding context set by the page's XAML is
			// in place.
			_currentViewModel = base.BindingContext as CreateServiceRequestPageViewModel;
			// A null view model here raises a NullReferenceException, so constructing the page
			// fails.
			_currentViewModel.LoadCategories();
		}

		void BtnCreateServiceRequest(object sender, System.EventArgs e)
		{
		}

		void SfComboBox_SelectionChanged(System.Object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
		{
		}

		void Listview_Tapped(System.Object sender, System.EventArgs e)
		{
		}

		void ToCreateProposalPage(System.Object sender, System.EventArgs e)
		{
		}

	}
}
