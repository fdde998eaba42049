/*
 * Creates, lists and deletes service proposals. Create and the two list calls go through
 * ServiceManager, so failures come back as null, while delete sends the HTTP DELETE itself and
 * reports success as a bool. List URLs are built by appending query parameters, with "?" before
 * the first and "&" before the rest.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace NorraLix.BL.ServiceProposal
{
    public class ServiceProposalManager
    {
        #region Private Fields

        private readonly ServiceManager _serviceManager;

        #endregion Private Fields

        #region Public Constructors

        public ServiceProposalManager()
        {
            _serviceManager = new ServiceManager();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A non-200 status or any exception yields null from ServiceManager.Post.
        /// </summary>
        public async Task<ServiceProposalResponseModel> CreateProposal(ServiceProposalRequestModel serviceProposalModel)
        {
            return await _serviceManager.Post<ServiceProposalRequestModel, ServiceProposalResponseModel>(serviceProposalModel, Constraints.CreateServiceProposal);
        }

        /// <summary>
        /// Each id is added only when greater than zero, and a null int? compares false, so null is
        /// skipped like 0. Example: (5, 0, 7) gives
        /// /api/serviceproposals?serviceRequestId=5&amp;customerId=7, and all defaults give the
        /// bare list path.
        /// </summary>
        public async Task<ServiceProposalResponseModel> GetProposals(int? serviceRequestId = 0, int? vendorId = 0, int? customerId = 0)
        {
            var url = Constraints.ServiceProposalList;
            if (serviceRequestId > 0)
            {
                url += url.Contains("?") ? string.Format("&serviceRequestId={0}", serviceRequestId) : string.Format("?serviceRequestId={0}", serviceRequestId);
            }

            if (vendorId > 0)
            {
                url += url.Contains("?") ? string.Format("&vendorId={0}", vendorId) : string.Format("?vendorId={0}", vendorId);
            }

            if (customerId > 0)
            {
                url += url.Contains("?") ? string.Format("&customerId={0}", customerId) : string.Format("?customerId={0}", customerId);
            }

            var serviceManager = new ServiceManager();
            return await serviceManager.Get<ServiceProposalResponseModel>(url);
        }

        public async Task<ServiceProposalResponseModel> GetMyProposals(int customerId = 0, int direction = 0)
        {
            // Both parameters are always added, even when zero: (3, 0) gives
            // /api/serviceproposals/me?customerId=3&direction=0.
            var url = Constraints.MyServiceProposalList;
            url += url.Contains("?") ? string.Format("&customerId={0}", customerId) : string.Format("?customerId={0}", customerId);
            url += url.Contains("?") ? string.Format("&direction={0}", direction) : string.Format("?direction={0}", direction);

            var serviceManager = new ServiceManager();
            return await serviceManager.Get<ServiceProposalResponseModel>(url);
        }

        public async Task<bool> DeleteProposalById(int id)
        {
            var serviceManager = new ServiceManager();
            var client = serviceManager.GetClient();
            // Builds the full URL here, so id 8 gives the base URL plus /api/serviceproposals/8.
            // Only 200 counts as deleted, and exceptions are not caught.
            var response = await client.DeleteAsync(string.Format("{0}{1}/{2}", Constraints.BaseUrl, Constraints.DeleteServiceProposal, id));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;
        }

        #endregion Public Methods
    }
}
