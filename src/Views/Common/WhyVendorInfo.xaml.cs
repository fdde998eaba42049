/*
 * Content page that loads its compiled XAML when constructed and closes itself by popping the top
 * modal page off the main page's navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhyVendorInfo : ContentPage
    {
        public WhyVendorInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Async void so XAML can wire it as an event handler.
        /// </summary>
        async void BackToPreviousPage(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
