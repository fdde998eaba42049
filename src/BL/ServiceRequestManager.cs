/*
 * Declares a manager with only an empty constructor; it holds no state and sends no requests.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services.Request;
using NorraLix.Models.Services.Response;
using Newtonsoft.Json;
using System.Net.Http;

namespace NorraLix.BL
{
    public class ServiceRequestManager
    {
        #region Public Constructors

        public ServiceRequestManager()
        {
        }

        #endregion Public Constructors
    }
}
