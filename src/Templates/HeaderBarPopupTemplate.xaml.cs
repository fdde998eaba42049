/*
 * Content view whose back handler closes the topmost modal page on the navigation stack of the
 * application's main page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderBarPopupTemplate : ContentView
    {
        public HeaderBarPopupTemplate()
        {
            InitializeComponent();
        }
        private async void BackToPreviousPage(object sender, EventArgs e)
        {
            // Only modal pages are popped here, not regular pushed ones.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
