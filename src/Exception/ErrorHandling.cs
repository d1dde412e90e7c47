using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.UserInterface;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pridelia.Exception
{
    public static class ErrorHandling
    {
        public static async Task HandleException(Page page, System.Exception ex, PagePopMode returnMode = PagePopMode.NONE)
        {
            if (ex is PelnerelCommonException)
            {
                await page.DisplayAlert("", ex.Message, "OK");
            }
            else
            {                
                await page.DisplayAlert("", StaticData.GENERAL_ERROR, "OK");
            }

            if (returnMode == PagePopMode.NORMAL)
            {
                await page.Navigation.PopAsync();
            }
            else if (returnMode == PagePopMode.MODAL)
            {
                await page.Navigation.PopModalAsync();
            }
        }
        
        
        public static void CheckDevice(bool closeApp)
        {
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                if (closeApp)
                    DeviceHelper.CloseApp();
            }
        }

        public static bool CheckConnectivity(bool throwException = true)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (throwException)
                    throw new PelnerelCommonException(StaticData.INTERNET_CONNECTION_ERROR);
                return false;
            }
            return true;
        }

        public static async Task CheckVersion(Page page, AppInfo appInfo, bool showWarning, bool closeApp)
        {
            if (String.IsNullOrEmpty(appInfo.MinimumVersion))
                return;

            int currentVersion = Convert.ToInt32(VersionTracking.CurrentVersion.Replace(".", ""));
            int minVersion = Convert.ToInt32(appInfo.MinimumVersion.Replace(".", ""));
            int recVersion = Convert.ToInt32(appInfo.RecommendedVersion.Replace(".", ""));

            if (currentVersion < minVersion)
            {
                if (showWarning)
                {
                    await page.DisplayAlert("", StaticData.UPDATE_REQUIRED, "OK");
                }

                if (closeApp)
                    DeviceHelper.CloseApp();
            }
            else if (currentVersion < recVersion && showWarning)
            {
                await page.DisplayAlert("", StaticData.UPDATE_RECOMMENDED, "OK");
            }
        }
    }
}
