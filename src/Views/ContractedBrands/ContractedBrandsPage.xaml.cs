/*
 * Page that loads its XAML layout and shows one web path in its webView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorraLix.Views.ContractedBrands
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractedBrandsPage : ContentPage
    {
        public ContractedBrandsPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates webView.
            webView.Source = Helpers.Constraints.BaseUrl + "/contracted-brands";
        }
    }
}
