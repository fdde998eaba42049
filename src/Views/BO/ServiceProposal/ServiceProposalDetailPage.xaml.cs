/*
 * Shows one service proposal and the service request it belongs to, and lets the user open the
 * request or the vendor in detail pages. The constructor fills both properties from the proposal
 * it is given. Their setters raise property-change notifications so XAML bindings pick up each new
 * model. The navigation handlers read these properties when they run.
 */
using NorraLix.BL.ServiceProposal;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Request;
using NorraLix.Views.ServiceRequest;
using NorraLix.Views.Vendor;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ServiceRequestModel = NorraLix.Models.Services.ServiceRequestModel;

namespace NorraLix.Views.BO.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalDetailPage : ContentPage
    {
        private ServiceProposalModel _serviceProposalModel;

        public ServiceProposalModel ServiceProposalModel
        {
            get { return _serviceProposalModel; }
            // Raising the notification after storing the value lets bound controls read the new
            // model.
            set
            {
                _serviceProposalModel = value;
                OnPropertyChanged(nameof(ServiceProposalModel));
            }
        }

        private ServiceRequestModel _serviceRequestModel;

        public ServiceRequestModel ServiceRequestModel
        {
            get { return _serviceRequestModel; }
            set
            {
                _serviceRequestModel = value;
                OnPropertyChanged(nameof(ServiceRequestModel));
            }
        }

        private readonly ServiceProposalManager _serviceProposalManager;

        public ServiceProposalDetailPage(ServiceProposalModel proposal)
        {
            InitializeComponent();

            _serviceProposalManager = new ServiceProposalManager();
            ServiceProposalModel = new ServiceProposalModel();

            ServiceProposalModel = proposal;
            // Proposal must not be null, because its ServiceRequest is read here.
            ServiceRequestModel = proposal.ServiceRequest;
        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            // Removes this page from the navigation stack of the application's main page.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void To_Request(object sender, EventArgs e)
        {
            // Passes the request taken from the proposal at construction, or whatever later
            // replaced it.
            await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestDetailPage(ServiceRequestModel));
        }

        private async void To_Vendor(object sender, EventArgs e)
        {
            // The vendor page receives only the vendor's id.
            await Application.Current.MainPage.Navigation.PushAsync(new VendorDetailPage(ServiceProposalModel.VendorId));
        }
    }
}
