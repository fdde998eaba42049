/*
 * Tapping a category starts a fresh wizard model, shared through App, that holds the chosen
 * category, then pushes the second step page. A back handler pops the navigation stack.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using System;
using NorraLix.ViewModels.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateServiceRequestStep1 : ContentPage
    {
        public CreateServiceRequestStep1()
        {
            InitializeComponent();
        }
        void Listview_Tapped(object sender, EventArgs e)
        {
            // The category comes from the CommandParameter of the first gesture recognizer on the
            // tapped SfBorder, so the binding must pass a Category there.
            NorraLix.Models.Services.Category mainCategory =
                (((sender as Syncfusion.XForms.Border.SfBorder).GestureRecognizers[0] as TapGestureRecognizer).CommandParameter
                    as NorraLix.Models.Services.Category);
            // A new model replaces any earlier selections, so each tap starts the wizard over
            // before step 2 reads it.
            App.ServiceRequestWizardModel = new ServiceRequestWizardModel();
            App.ServiceRequestWizardModel.MainCategory = mainCategory;
            App.ServiceRequestWizardModel.MainCategoryId = mainCategory.id;
            Application.Current.MainPage.Navigation.PushAsync(new CreateServiceRequestStep2());
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
        }
        void BackToPreviousPage(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        void CloseWizard(object sender, EventArgs e)
        {
        }
    }
}
