/*
 * Shows one news item on a modal page: the constructor passes the given model to the XAML-created
 * view model, and a swipe closes the page.
 */
using System;
using NorraLix.ViewModels.News;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using NorraLix.Models;
using Acr.UserDialogs;
namespace NorraLix.Views.News
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailPage : ContentPage
    {
        NewsDetailPageViewModel _currentViewModel;
        public NewsDetailPage(NewsModel model )
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets BindingContext; a different context type
            // makes this null and the next line throw.
            _currentViewModel = BindingContext as NewsDetailPageViewModel;
            _currentViewModel.News = model;
            // Tells bindings to re-read News.
            _currentViewModel.NotifyPropertyChanged("News");
        }
        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // Pops through the app's main page.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
