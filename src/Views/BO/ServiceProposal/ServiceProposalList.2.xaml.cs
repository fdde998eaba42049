using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraLix.Views.BO.ServiceProposal;
using NorraLix.ViewModels.ServiceRequest;
using Acr.UserDialogs;

namespace NorraLix.Views.BO.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalList : ContentPage
    {
        public ServiceProposalList()
        {
            InitializeComponent();
            // This replaces the page-as-context binding the XAML sets during InitializeComponent.
            // It must run afterwards, or IsBusy and both list sources would bind to the page
            // instead of the model.
            BindingContext = new ServiceProposalListModel();

        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            Navigation.PopAsync(true);
        }

  
        /// <summary>
        /// Only the received list raises this handler, so only received offers open a detail page.
        /// </summary>
        async void listView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // A tapped item of any other type reaches the page as null.
            await Navigation.PushAsync(new ServiceProposalDetailPage(e.ItemData as ServiceProposalResponse));
        }
    }
}
