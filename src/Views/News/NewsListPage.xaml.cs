/*
 * Code-behind for the news list page. It takes its view model from the binding context set in
 * XAML, opens a modal detail page for a tapped item, reloads on pull-to-refresh, and pops
 * navigation on swipe.
 */
using NorraLix.Models;
using NorraLix.ViewModels.News;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.News
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsListPage : ContentPage
    {
        NewsListPageViewModel _currentViewModel;
        public NewsListPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns the binding context; a context of
            // another type leaves this null.
            _currentViewModel = this.BindingContext as NewsListPageViewModel;
        }

        private async void ListviewItemTapped(object sender, EventArgs e)
        {
            Syncfusion.XForms.Border.SfBorder sfBorderControl = (Syncfusion.XForms.Border.SfBorder)sender;
            // Disabled until the modal push completes, so repeated taps cannot open several detail
            // pages.
            sfBorderControl.IsEnabled = false;
            TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)sfBorderControl.GestureRecognizers[0];
            NewsModel item = tapGestureRecognizer.CommandParameter as NewsModel;

            await Application.Current.MainPage.Navigation.PushModalAsync(new NewsDetailPage(item));

            sfBorderControl.IsEnabled = true;
        }

        private async void pullToRefresh_Refreshed(object sender, EventArgs e)
        {
            await _currentViewModel.LoadNews();
            // The spinner is cleared only once loading has finished.
            pullToRefresh.IsRefreshing = false;
           
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
