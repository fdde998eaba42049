/*
 * Fetches news with a GET to the news path. A null path falls back to the bare base URL, and
 * failures yield null.
 */
using NorraLix.Helpers;
using NorraLix.Models.Response;
using System.Threading.Tasks;

namespace NorraLix.BL
{
    public class NewsManager
    {
        #region Public Constructors

        public NewsManager()
        {
        }

        #endregion Public Constructors

        public async Task<NewsResponseModel> GetNews()
        {
            var serviceManager = new ServiceManager();
            return await serviceManager.Get<NewsResponseModel>(Constraints.News ?? "");
        }
    }
}
