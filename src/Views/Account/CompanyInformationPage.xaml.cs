/*
 * Code-behind for a company information form whose state lives in a CompanyInformationViewModel
 * taken from the page's BindingContext. Tapping a row pushes a city, district or category picker
 * page. Each picker sends its choice back through MessagingCenter under the "City", "District" or
 * "Category" key. The subscriptions made here write that choice into the view model's VendorModel
 * and raise change notifications so the bindings refresh. Saving, and loading districts after a
 * combo box change, are delegated to the view model.
 */
using Acr.UserDialogs;
using NorraLix.Models;
using NorraLix.Models.Services;
using NorraLix.ViewModels.Account;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorraLix.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyInformationPage : ContentPage
    {
        CompanyInformationViewModel _currentViewModel;
        public CompanyInformationPage()
        {
            InitializeComponent();
            // Relies on the XAML having set BindingContext to a CompanyInformationViewModel during
            // InitializeComponent; the as-cast yields null otherwise, and every handler below
            // dereferences this field.
            _currentViewModel =
                BindingContext as CompanyInformationViewModel;

            // Choosing a city clears the district ID, district name and SelectedDistrict, and sets
            // the shown district name back to its fixed text. The district picker is opened with
            // the city ID, so a district kept from an earlier city would no longer belong to the
            // chosen one.
            MessagingCenter.Subscribe<SelectCityPage, CityModel>(this, "City", (sender, args) =>
            {
                _currentViewModel.VendorModel.CityId = args.Id;
                _currentViewModel.VendorModel.CityName = args.Name;
                _currentViewModel.VendorModel.DistrictId = null;
                _currentViewModel.VendorModel.DistrictName = null;
                _currentViewModel.SelectedDistrict = null;
                _currentViewModel.DistrictName = "Seçiniz";
                _currentViewModel.NotifyPropertyChanged(nameof(_currentViewModel.CityId));
                _currentViewModel.NotifyPropertyChanged(nameof(_currentViewModel.VendorModel));
                _currentViewModel.NotifyPropertyChanged(nameof(_currentViewModel.CityName));
            });

            // Stores the picked district both as SelectedDistrict and in VendorModel, with the
            // name in two places.
            MessagingCenter.Subscribe<SelectDistrictPage, DistrictModel>(this, "District", (sender, args) =>
            {
               _currentViewModel.SelectedDistrict=args;
                _currentViewModel.DistrictName = args.Name;
                _currentViewModel.VendorModel.DistrictId = args.Id;
                _currentViewModel.VendorModel.DistrictName = args.Name;

                _currentViewModel.NotifyPropertyChanged(nameof(_currentViewModel.VendorModel));
            });

            // Only VendorModel's category fields change, so a VendorModel notification is the only
            // one raised.
            MessagingCenter.Subscribe<SelectCategoryPage, Category>(this, "Category", (sender, args) =>
            {
                _currentViewModel.VendorModel.CategoryId = args.id;
                _currentViewModel.VendorModel.CategoryName = args.Name;
                _currentViewModel.NotifyPropertyChanged(nameof(_currentViewModel.VendorModel));
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void SfButton_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled while SaveCompanyInfo is awaited, so repeated taps during
            // a save start no second save.
            var control = (Syncfusion.XForms.Buttons.SfButton)sender;
            control.IsEnabled = false;
            await _currentViewModel.SaveCompanyInfo();
            control.IsEnabled = true;
        }

        private async void SfComboBox_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            await _currentViewModel.LoadDistricts();
        }

        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private void tapped_SelectCityPage(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            s.IsEnabled = false;
            Application.Current.MainPage.Navigation.PushAsync(new SelectCityPage());
            s.IsEnabled = true;
        }

        private void tapped_SelectDistrictPage(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            s.IsEnabled = false;
            // CityId is nullable, and GetValueOrDefault turns null into 0, so "no city yet" and an
            // ID of 0 both stop here. The row is re-enabled before returning so the tap target is
            // not left disabled.
            if(_currentViewModel.VendorModel.CityId.GetValueOrDefault()==0)
            {
                UserDialogs.Instance.Toast("Lütfen il seçiniz");
                s.IsEnabled = true;
                return;
            }
            // The same city ID is passed to SelectDistrictPage to open the district list for that
            // city.
            Application.Current.MainPage.Navigation.PushAsync(new SelectDistrictPage(_currentViewModel.VendorModel.CityId.GetValueOrDefault()));
            s.IsEnabled = true;
        }

        private void tapped_SelectCategoryPage(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            s.IsEnabled = false;
            Application.Current.MainPage.Navigation.PushAsync(new SelectCategoryPage());
            s.IsEnabled = true;
        }
    }
}
