/*
 * Fetches the districts of one city by filling the city id into the districts path and unwrapping
 * the returned list.
 */
using NorraLix.Helpers;
using NorraLix.Models;
using NorraLix.Models.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorraLix.BL.Common
{
    public class DistrictManager
    {
        #region Public Methods

        public async Task<List<DistrictModel>> GetDistricts(int cityId = 0)
        {
            var serviceManager = new ServiceManager();
            // With the default 0 the path becomes /api/districts/city/0; a null result means the
            // request failed.
            var response = await serviceManager.Get<DistrictResponseModel>(string.Format(Constraints.Districts, cityId));

            if (response == null)
            {
                return null;
            }

            return response.Districts;
        }

        #endregion Public Methods
    }
}
