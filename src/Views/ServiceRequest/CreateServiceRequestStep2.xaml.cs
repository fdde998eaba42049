/*
 * Second step of a service request wizard: tapping a category records it as the subcategory on the
 * app-wide wizard model, then opens step three.
 */
using NorraLix.Models.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.ServiceRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateServiceRequestStep2 : ContentPage
    {
        public CreateServiceRequestStep2()
        {
            InitializeComponent();
        }

        void Listview_Tapped(System.Object sender, System.EventArgs e)
        {
            var element = (Syncfusion.XForms.Border.SfBorder)sender;
            // Expects the tapped border's first gesture recognizer to be a TapGestureRecognizer
            // whose parameter is a Category; otherwise the cast throws, or item is null and the
            // next line throws.
            Category item = ((TapGestureRecognizer)element.GestureRecognizers[0]).CommandParameter as Category;
            // Stored before navigating, so the model already holds the choice when step three is
            // built.
            App.ServiceRequestWizardModel.SubCategoryId = item.id;
            App.ServiceRequestWizardModel.SubCategory = item;
            // The push is not awaited, so this handler returns before navigation completes.
            Application.Current.MainPage.Navigation.PushAsync(new CreateServiceRequestStep3(null));
        }

        void BackToPreviousPage(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        void CloseWizard(System.Object sender, System.EventArgs e)
        {
        }
    }
}
