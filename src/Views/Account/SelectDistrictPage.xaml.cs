/*
 * Shows the districts of one city, fetched by formatting the city id into the districts endpoint,
 * and publishes the tapped district as a "District" message before closing the page.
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
    public partial class SelectDistrictPage : ContentPage {

        /// <summary>
        /// cityId defaults to 0, which is formatted into the request like any other id.
        /// </summary>
        public SelectDistrictPage(int cityId = 0) {
            InitializeComponent();
            LoadDistricts(cityId);
        }

        public async Task LoadDistricts(int cityId) {
            var manager = new ServiceManager();
            var result = await manager.Get<DistrictResponseModel>(string.Format(Constraints.Districts,cityId));

            if(result == null)
                return;

            if(result.Districts.Any())
                lst_Districts.ItemsSource = new ObservableCollection<DistrictModel>(result.Districts);
        }

        void Tapped_DistrictSelect(object sender,EventArgs e) {
            StackLayout current = (StackLayout)sender;
            var recognizer = (TapGestureRecognizer)current.GestureRecognizers[0];
            DistrictModel district = recognizer.CommandParameter as DistrictModel;

            // Sent before popping, and sent even when CommandParameter is not a DistrictModel, in
            // which case district is null.
            MessagingCenter.Send(this,"District",district);
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
