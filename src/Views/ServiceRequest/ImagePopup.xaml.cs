using System;
using System.Collections.Generic;
using System.Linq;
using NorraLix.Models;
using NorraLix.ViewModels.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopup : ContentPage
    {
        TicketImage _ticketImage;

        /// <summary>
        /// Shows the given photo immediately.
        /// </summary>
        public ImagePopup(TicketImage ticketImage)
        {
            InitializeComponent();
            _ticketImage = ticketImage;
            this.ffimage.Source = _ticketImage.ImageSource;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The page this popup was pushed over sits last in the navigation stack, so its view
            // model (the wizard's or the product form's) holds the drafted photos.
            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            var vm = (ViewModels.BaseViewModel)page.BindingContext;
            // Removes by reference, so the same TicketImage instance passed in must still be in
            // Resources.
            ((vm as CreateServiceRequestStep3PageViewModel)?.Resources ?? ((ViewModels.BO.Products.CreateProductPageViewModel)vm).Resources).Remove(_ticketImage);
            // Raised by hand so bindings on Resources refresh after the removal.
            vm.NotifyPropertyChanged("Resources");
            Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
