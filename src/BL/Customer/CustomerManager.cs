/*
 * Sends customer account calls. The password change posts JSON itself, using a client from
 * ServiceManager, while update and lookup go through ServiceManager's Put and Get, which turn
 * failures into null.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace NorraLix.BL.Customer
{
    public class CustomerManager
    {
        #region Private Fields

        private readonly ServiceManager _serviceManager;

        #endregion Private Fields

        #region Public Constructors

        public CustomerManager()
        {
            _serviceManager = new ServiceManager();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Only status 200 yields true and any other status gives false. Network or serialization
        /// exceptions reach the caller, since no try block wraps this post.
        /// </summary>
        public async Task<bool> ChangePassword(CustomerPasswordRequestModel customerPasswordRequestModel)
        {
            var client = _serviceManager.GetClient();
            var json = JsonConvert.SerializeObject(customerPasswordRequestModel);

            var response = await client.PostAsync(Constraints.BaseUrl + Constraints.PasswordChange, new StringContent(json, Encoding.UTF8, "application/json"));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;
        }

        public async Task<CustomerResponseModel> CustomerUpdate(RegisterCustomerRequestModel customerRequestModel)
        {
            // Customer must be non-null, since its id forms the path: id 15 gives
            // /api/customers/15. A 401 here also signs the user out inside ServiceManager.Put.
            var response = await _serviceManager.Put<RegisterCustomerRequestModel, CustomerResponseModel>(customerRequestModel, string.Format("{0}/{1}", Constraints.Customer, customerRequestModel.Customer.id));

            if (response == null)
            {
                return null;
            }

            return response;
        }

        public async Task<CustomerResponseModel> GetCustomerByUsername(string username)
        {
            var serviceManager = new ServiceManager();
            // The username is appended after a slash as given, so "demo" requests
            // /api/getcustomerbyusername/demo; null means the request failed.
            var response = await serviceManager.Get<CustomerResponseModel>(Constraints.GetCustomerByUsername + "/" + username);

            if (response == null)
            {
                return null;
            }

            return response;
        }

        #endregion Public Methods
    }
}
