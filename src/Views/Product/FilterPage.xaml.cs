/*
 * Code-behind for a Xamarin.Forms filter page that builds its XAML-defined content and adds no
 * logic of its own.
 */
using NorraLix.ViewModels.Products;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorraLix.Views.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : ContentPage
    {
        public FilterPage()
        {           
            InitializeComponent();
        }
    }
}
