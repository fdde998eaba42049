/*
 * Code-behind for the branch list page; it only loads the XAML layout through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Branchs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BranchListPage : ContentPage
    {
        public BranchListPage()
        {
            InitializeComponent();
        }
    }
}
