/*
 * Shows two groups of service proposals for the current customer and lets the user open or delete
 * them. The constructor starts two async loaders that each call GetMyProposals with a different
 * group number. Each loader replaces one bindable collection, sorted by descending Id, and raises
 * a change notification so the XAML bindings refresh. Both loaders share the _leaving flag, so the
 * page is popped at most once when a group comes back empty. Tap handlers push detail pages, and a
 * confirmed delete removes the item from the group-1 collection in place.
 */
using NorraLix.BL.ServiceProposal;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceProposal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceProposalList : ContentPage
    {
        /// <summary>
        /// Replaced as a whole by the group-0 loader rather than filled in place, so the setter's
        /// change notification is what refreshes the bound list.
        /// </summary>
        private ObservableCollection<ServiceProposalModel> _serviceProposalResponseList;
        
        /// <summary>
        /// Filled by the group-1 loader; DeleteProposal later removes items from this same
        /// instance, which ObservableCollection reports to the bound view.
        /// </summary>
        private ObservableCollection<ServiceProposalModel> _givenServiceProposalList;

        private ServiceProposalModel _serviceProposalModel;

        /// <summary>
        /// Created once in the constructor and shared by both loaders and by DeleteProposal.
        /// </summary>
        private readonly ServiceProposalManager _serviceProposalManager;

        // Set by the first loader that finds no proposals, so the page is left only once.
        private bool _leaving;

        public ObservableCollection<ServiceProposalModel> ServiceProposalResponseList
        {
            get => _serviceProposalResponseList;
            set
            {
                _serviceProposalResponseList = value;
                OnPropertyChanged(nameof(ServiceProposalResponseList));
            }
        }
        
        public ObservableCollection<ServiceProposalModel> GivenServiceProposalList
        {
            get => _givenServiceProposalList;
            set
            {
                _givenServiceProposalList = value;
                OnPropertyChanged(nameof(GivenServiceProposalList));
            }
        }

        public ServiceProposalModel ServiceProposalModel
        {
            get => _serviceProposalModel;
            set
            {
                _serviceProposalModel = value;
                OnPropertyChanged(nameof(ServiceProposalModel));
            }
        }

        public ServiceProposalList()
        {
            InitializeComponent();
            _serviceProposalManager = new ServiceProposalManager();
            // Both loaders are async void, so the constructor returns as soon as each reaches its
            // first await, and the lists stay null until the responses arrive.
            LoadServiceProposalRequestList();
            LoadGivenServiceProposalList();
        }

        /// <summary>
        /// Runs as async void from the constructor, so any exception from GetMyProposals escapes to
        /// the synchronization context and is not caught here. This method and
        /// LoadGivenServiceProposalList run concurrently, with no ordering between them.
        /// </summary>
        private async void LoadServiceProposalRequestList()
        {
            // App.CurrentCustomer must already be set when the page is built; if it is null, this
            // line throws.
            var customerId = App.CurrentCustomer.id;
            var serviceProposal = await _serviceProposalManager.GetMyProposals(customerId,0);
            // A null response only shows a toast, so the page stays open with this list unset.
            if (serviceProposal == null)
            {
                UserDialogs.Instance.Toast("Lütfen daha sonra tekrar deneyiniz...");
                return;
            }

            // Both loaders take this branch independently; only the first to get here alerts and
            // pops, so the page below stays.
            if (serviceProposal.ServiceProposals == null)
            {
                if (_leaving) return;
                _leaving = true;
                UserDialogs.Instance.Alert("Teklif yok");
                await Application.Current.MainPage.Navigation.PopAsync();
                return;
            }

            // Sorting by descending Id turns Ids 3, 7, 5 into 7, 5, 3.
            ServiceProposalResponseList =
                new ObservableCollection<ServiceProposalModel>(
                    serviceProposal.ServiceProposals.OrderByDescending(x => x.Id));
        }
        
        private async void LoadGivenServiceProposalList()
        {
            var customerId = App.CurrentCustomer.id;
            // The second argument selects the group: 0 fills ServiceProposalResponseList and 1
            // fills GivenServiceProposalList.
            var serviceProposal = await _serviceProposalManager.GetMyProposals(customerId,1);
            if (serviceProposal == null)
            {
                UserDialogs.Instance.Toast("Lütfen daha sonra tekrar deneyiniz...");
                return;
            }

            if (serviceProposal.ServiceProposals == null)
            {
                if (_leaving) return;
                _leaving = true;
                UserDialogs.Instance.Alert("Teklif yok");
                await Application.Current.MainPage.Navigation.PopAsync();
                return;
            }

            // Uses the same descending-Id order as the group-0 list.
            GivenServiceProposalList =
                new ObservableCollection<ServiceProposalModel>(
                    serviceProposal.ServiceProposals.OrderByDescending(x => x.Id));
        }

        private void BackToPreviousPage(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private async void ToProposalDetail(object sender, EventArgs e)
        {
        }

        private async void listView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // The as cast yields null when ItemData is not a ServiceProposalModel, and that null
            // is passed on to the detail page.
            var item = e.ItemData as ServiceProposalModel;
            await Navigation.PushAsync(new ServiceProposalDetailPage(item));
        }

        private async void Delete_Proposal(object sender, EventArgs e)
        {
            // The sender must be a StackLayout whose first gesture recognizer is a
            // TapGestureRecognizer carrying the model as its CommandParameter; otherwise one of
            // the casts throws.
            var stackLayout = (StackLayout)sender;
            // Disabling the layout stops further taps from starting a second delete of the same
            // proposal.
            stackLayout.IsEnabled = false;
            var detail = (ServiceProposalModel)((TapGestureRecognizer)stackLayout.GestureRecognizers[0]).CommandParameter;
            // The call is not awaited, so the handler returns before the server replies.
            DeleteProposal(detail);
        }
        private async void Proposal_Detail(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            stackLayout.IsEnabled = false;
            var detail = (ServiceProposalModel)((TapGestureRecognizer)stackLayout.GestureRecognizers[0]).CommandParameter;
            // Opens the service request attached to the proposal, not the proposal itself.
            await Application.Current.MainPage.Navigation.PushAsync(new Views.ServiceRequest.ServiceRequestDetailPage(detail.ServiceRequest));
            stackLayout.IsEnabled = true;
        }

        private async void DeleteProposal(ServiceProposalModel serviceProposal)
        {
            var response = await _serviceProposalManager.DeleteProposalById(serviceProposal.Id);
            if (response)
            {
                UserDialogs.Instance.Toast("Teklifiniz kaldırılmıştır.");
                // The item is removed locally only after the server returns true, so the list is
                // not reloaded.
                GivenServiceProposalList.Remove(serviceProposal);
            }
            else
            {
                UserDialogs.Instance.Toast("Teklifiniz kaldırılamadı.");
            }
        }

    }
}
