/*
 * Loads the category page from compiled XAML; taps on category borders read the command parameter
 * of their tap recognizer.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategorySelectionPage : ContentPage
    {
        public CategorySelectionPage()
        {
            InitializeComponent();
        }

        private void Tapped_CategoryItem(object sender, EventArgs e)
        {
            // Throws unless sender is an SfBorder whose first recognizer is a
            // TapGestureRecognizer.
            var tg = ((Syncfusion.XForms.Border.SfBorder)sender).GestureRecognizers[0] as TapGestureRecognizer;
            object args = tg.CommandParameter;
        }
    }
}
