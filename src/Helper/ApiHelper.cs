/*
 * A server call is needed only when the page isn't loaded and the database has no loaded copy for
 * this API and parameter; offline, CheckConnectivity then throws.
 */
using pridelia.Exception;
using pridelia.Models;
using pridelia.Models.Api;

namespace pridelia.Helper
{
    public static class ApiHelper
    {
        public static bool NeedsServerCall(bool isPageLoaded, API api,string apiParam = "")
        {
            bool apiLoaded = DatabaseHelper.IsApiAlreadyLoaded(api, apiParam);

            if (!isPageLoaded && !apiLoaded && ErrorHandling.CheckConnectivity(!apiLoaded))
                return true;

            return false;
        }
    }
}
