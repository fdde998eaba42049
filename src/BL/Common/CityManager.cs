/*
 * Fetches the city list with one GET to the cities path and unwraps it from the response envelope.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorraLix.BL.Common
{
    public class CityManager
    {
        #region Public Methods

        public async Task<List<CityModel>> GetCities()
        {
            var serviceManager = new ServiceManager();
            var response = await serviceManager.Get<CityResponseModel>(Constraints.Cities);

            // Get yields null on any failed status or exception, so callers receive null rather
            // than an empty list.
            if (response == null)
            {
                return null;
            }

            return response.Cities;
        }

        #endregion Public Methods
    }
}
