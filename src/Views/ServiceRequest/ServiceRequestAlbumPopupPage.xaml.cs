/*
 * Shows a service request's images in a collection view on a modal page and closes that page when
 * the user swipes.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceRequestAlbumPopupPage : ContentPage
    {
        public ServiceRequestAlbumPopupPage(ServiceRequestModel model)
        {
            InitializeComponent();
            this.cvImages.ItemsSource = model.Images;
        }

        private void ImageShow(object sender, EventArgs e)
        {
            
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // Closing pops the modal stack, which assumes this page was opened with a modal push.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
