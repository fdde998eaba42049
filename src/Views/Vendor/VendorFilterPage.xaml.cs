/*
 * Lists selectable items and hands the user's choice back through MessagingCenter under the
 * "SelectedItemModel" key, then pops this page off the navigation stack. A separate tap sends a
 * fixed select-all item with Value "0" instead.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using NorraLix.Models;

namespace NorraLix.Views.Vendor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorFilterPage : ContentPage
    {
        public VendorFilterPage(List<SelectListItemModel> items)
        {
            InitializeComponent();
            lstItems.ItemsSource = items;
        }

        private void Tapped_ItemSelect(object sender, EventArgs e)
        {
            var row = (StackLayout)sender;
            row.IsEnabled = false;
            // The item comes from the CommandParameter of the row's first gesture recognizer, so
            // that recognizer must carry the bound item.
            var selectedItem = ((SelectListItemModel)((TapGestureRecognizer)row.GestureRecognizers[0]).CommandParameter);

            if (selectedItem != null)
            {
                MessagingCenter.Send(this, "SelectedItemModel", selectedItem);
                Application.Current.MainPage.Navigation.PopAsync();
                row.IsEnabled = true;
            }
            row.IsEnabled = true;
        }

        private void Tapped_SelectAll(object sender, EventArgs e)
        {
            // Uses the same message key as a single pick, so one subscription receives both.
            MessagingCenter.Send(this, "SelectedItemModel", new SelectListItemModel { Text = "Tümü", Value = "0" });
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
