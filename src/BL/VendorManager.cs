/*
 * Loads vendors. A single vendor comes through the ServiceManager inherited from BaseManager, and
 * a filtered list through a freshly created one.
 */
using NorraLix.Helpers;
using NorraLix.Models.Services.Response;
using System.Threading.Tasks;

namespace NorraLix.BL
{
    public class VendorManager : BaseManager
    {
        #region Internal Methods

        internal async Task<VendorResponseModel> GetVendorById(int id)
        {
            // The id fills the Vendors template, so 12 requests /api/vendors/12; a failed call
            // yields null.
            return await _serviceManager.Get<VendorResponseModel>(string.Format(Constraints.Vendors, id));
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Filters are appended in the fixed order CityId, DistrictId, CategoryId, whatever the
        /// argument order, and only values above zero count. Example: categoryId 4 and districtId 9
        /// give /api/vendors?DistrictId=9&amp;CategoryId=4.
        /// </summary>
        public async Task<VendorResponseModel> GetVendors(int? categoryId = 0, int? cityId = 0, int? districtId = 0)
        {
            var url = Constraints.VendorsAll;

            if (cityId > 0)
            {
                url += url.Contains("?") ? string.Format("&CityId={0}", cityId) : string.Format("?CityId={0}", cityId);
            }

            if (districtId > 0)
            {
                url += url.Contains("?") ? string.Format("&DistrictId={0}", districtId) : string.Format("?DistrictId={0}", districtId);
            }

            if (categoryId > 0)
            {
                url += url.Contains("?") ? string.Format("&CategoryId={0}", categoryId) : string.Format("?CategoryId={0}", categoryId);
            }

            var serviceManager = new ServiceManager();
            return await serviceManager.Get<VendorResponseModel>(url);
        }

        #endregion Public Methods
    }
}
