/*
 * Collects a vendor's proposal for the service request held in App.CurrentServiceRequest and posts
 * it through ServiceProposalManager. The request is captured once in the constructor, so the page
 * works on whatever request was current when it was built. SaveProposalAsync checks the comment,
 * and checks the min and max amounts only when the price fields are visible. It then sends the
 * proposal with the current customer and vendor ids and closes the modal on success.
 */
using Acr.UserDialogs;
using NorraLix.BL.ServiceProposal;
using NorraLix.Models.Services;
using NorraLix.Models.Services.Request;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.ViewModels.ServiceProposal
{
    public class CreateServiceProposalPageViewModel:ServiceProposalViewModel
    {
        #region Fields
        private Models.Services.ServiceRequestModel _serviceRequestModel;
        private ServiceProposalManager _serviceProposalManager;
        private string _comment;
        private bool _isPriceVisible;
        private decimal _minAmount;
        private decimal _maxAmount;
        #endregion

        #region Properties

        public Models.Services.ServiceRequestModel ServiceRequestModel
        {
            get { return _serviceRequestModel; }
            set
            {
                _serviceRequestModel = value;
                NotifyPropertyChanged(nameof(ServiceRequestModel));
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                NotifyPropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// This property raises its change through OnPropertyChanged with a literal name, unlike
        /// the other properties.
        /// </summary>
        public bool IsPriceVisible
        {
            get { return _isPriceVisible; }
            set
            {
                _isPriceVisible = value;
                OnPropertyChanged("IsPriceVisible");
            }
        }

        public decimal MinAmount
        {
            get { return _minAmount; }
            set
            {
                _minAmount = value;
                NotifyPropertyChanged(nameof(MinAmount));
            }
        }

        public decimal MaxAmount
        {
            get { return _maxAmount; }
            set
            {
                _maxAmount = value;
                NotifyPropertyChanged(nameof(MaxAmount));
            }
        }

        #endregion
        /// <summary>
        /// App.CurrentServiceRequest is read only here, so later changes to that static are not
        /// picked up by this instance.
        /// </summary>
        public CreateServiceProposalPageViewModel()
        {
            ServiceRequestModel = App.CurrentServiceRequest;
            _serviceProposalManager = new ServiceProposalManager();
        }

        /// <summary>
        /// Each failed check shows an alert and returns before anything is sent. When
        /// IsPriceVisible is false, the amounts are not checked and are sent as they stand, which
        /// is 0 if they were never set.
        /// </summary>
        public async Task SaveProposalAsync()
        {
            if(string.IsNullOrEmpty(Comment))
            {
                UserDialogs.Instance.Alert("Lütfen yorum kısmını boş geçmeyiniz...");
                return;
            }
            if(IsPriceVisible)
            {
                if(MinAmount == 0)
                {
                    UserDialogs.Instance.Alert("Lütfen minimum teklif tutarınızı belirtiniz.");
                    return;
                }
                if (MaxAmount == 0)
                {
                    UserDialogs.Instance.Alert("Lütfen maximum teklif tutarınızı belirtiniz.");
                    return;
                }
            }
            var request = new ServiceProposalRequestModel();
            request.ServiceProposalModel = new Models.Services.Request.ServiceProposalModel();
            // ServiceRequestModel, App.CurrentCustomer and App.CurrentVendor must all be set by
            // now. Their ids tie the proposal to the request, the customer and the vendor.
            request.ServiceProposalModel.ServiceRequestId = ServiceRequestModel.Id;
            request.ServiceProposalModel.MinAmount = MinAmount;
            request.ServiceProposalModel.MaxAmount = MaxAmount;
            request.ServiceProposalModel.Comment = Comment;
            request.ServiceProposalModel.CustomerId = App.CurrentCustomer.id;
            request.ServiceProposalModel.VendorId = App.CurrentVendor.Id;
            // The success alert and page close follow once CreateProposal has succeeded; a failed
            // post shows the problem message and leaves the page open.
            if (await _serviceProposalManager.CreateProposal(request) == null)
            {
                HasProblem();
                return;
            }
            // Alert is not awaited, so the modal is popped right after the alert is shown.
            UserDialogs.Instance.Alert("Teklifiniz ulaşmıştır.");
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
