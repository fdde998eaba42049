/*
 * Shows a list of cities fetched from the service and reports the tapped one back to whoever
 * listens for the "City" message. Loading starts in the constructor and fills the list once the
 * request returns; a tap then closes the page and publishes the chosen city.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Response;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Account {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCityPage : ContentPage {

        public SelectCityPage() {
            InitializeComponent();
            LoadCities();
        }

        async Task LoadCities() {
            var manager = new ServiceManager();
            var result = await manager.Get<CityResponseModel>(Constraints.Cities);

            if(result == null)
                return;

            if(result.Cities.Any())
                lst_City.ItemsSource = new ObservableCollection<CityModel>(result.Cities);
        }

        async void Tapped_CitySelect(object sender,EventArgs e) {
            StackLayout current = (StackLayout)sender;
            var recognizer = (TapGestureRecognizer)current.GestureRecognizers[0];
            CityModel city = recognizer.CommandParameter as CityModel;
            // The page is popped first and the message sent afterwards; subscribers must register
            // with sender type SelectCityPage and key "City".
            if(city != null) {
                await Application.Current.MainPage.Navigation.PopAsync();
                MessagingCenter.Send(this,"City",city);
            }
        }
    }
}
