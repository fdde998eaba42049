/*
 * Handles the taps on a page offering three create actions, all gated the same way: with no
 * current customer the login page opens modally, with a customer whose vendor_id is 0 the company
 * information page is pushed, and otherwise the target create page is pushed. Each tap handler
 * disables the tapped Grid while navigation is awaited and re-enables it on every return path,
 * blocking repeat taps meanwhile. A swipe pops the page.
 */
using NorraLix.Models.Services;
using NorraLix.Views.BO.Products;
using NorraLix.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectActionPage : ContentPage
    {
        public SelectActionPage()
        {
            InitializeComponent();
        }

        async private void CreateServiceRequest(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if this handler is wired to anything other than
            // a Grid.
            var control = (Grid)sender;
            control.IsEnabled = false;
            if (App.CurrentCustomer == null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                control.IsEnabled = true;
                return;
            }
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.Account.CompanyInformationPage(), false);
                control.IsEnabled = true;
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new BO.ServiceRequest.ServiceRequestCreateOrUpdatePage(null), false);
            control.IsEnabled = true;
            return;
        }

        async private void CreateProduct(object sender, EventArgs e)
        {
            var control = (Grid)sender;
            control.IsEnabled = false;
            if (App.CurrentCustomer == null)
            {
                // Unlike the other two handlers, this login page is shown without animation.
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage(), false);
                control.IsEnabled = true;
                return;
            }
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.Account.CompanyInformationPage(), false);
                control.IsEnabled = true;
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new CreateProductPage(0), false);
            control.IsEnabled = true;
            return;
        }

        async private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // This pops the main page's navigation stack, not a modal stack.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        async private void CreateServiceRequestForJobPosting(object sender, EventArgs e)
        {
            var control = (Grid)sender;
            control.IsEnabled = false;
            if (App.CurrentCustomer == null)
            {
                await Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                control.IsEnabled = true;
                return;
            }
            if (App.CurrentCustomer.vendor_id == 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.Account.CompanyInformationPage(), false);
                control.IsEnabled = true;
                return;
            }

            // This pushes the same create page as CreateServiceRequest; the only difference is the
            // category message sent next.
            await Application.Current.MainPage.Navigation.PushAsync(new BO.ServiceRequest.ServiceRequestCreateOrUpdatePage(null), false);
            // The message goes out only after the push completes, so only subscribers to
            // "Category" registered by then receive this preset category.
            MessagingCenter.Send(new Category() { id = 1065, Name = "İş İlanları - Genel" }, "Category");
            control.IsEnabled = true;
            return;
        }
    }
}
