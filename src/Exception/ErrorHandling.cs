/*
 * Turns exceptions into user alerts and runs startup checks: emulator detection, network access,
 * and the installed version against the server's minimum and recommended versions. HandleException
 * shows the message of a PelnerelCommonException as is and a general error text for any other
 * exception. CheckConnectivity throws that same type, so a caller that passes the caught exception
 * to HandleException shows the connection error.
 */
using pridelia.Helper;
using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.UserInterface;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace pridelia.Exception
{
    public static class ErrorHandling
    {
        /// <summary>
        /// The alert is awaited before popping, so the page leaves only after the user dismisses
        /// it; NONE, the default, leaves navigation alone.
        /// </summary>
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
        
        
        /// <summary>
        /// Does nothing on a physical device; on an emulator it closes the app only when closeApp
        /// is true, with no message.
        /// </summary>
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
            // Any state short of full internet access counts as offline.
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
            // An empty minimum skips the whole check, the recommended-version warning included.
            if (String.IsNullOrEmpty(appInfo.MinimumVersion))
                return;

            Version currentVersion = ToVersion(VersionTracking.CurrentVersion);
            Version minVersion = ToVersion(appInfo.MinimumVersion);
            Version recVersion = ToVersion(appInfo.RecommendedVersion);

            // Version compares part by part: installed 1.4 is below minimum 1.5, while 1.10 is
            // above 1.9 because 10 > 9.
            if (currentVersion < minVersion)
            {
                if (showWarning)
                {
                    await page.DisplayAlert("", StaticData.UPDATE_REQUIRED, "OK");
                }

                // Below the minimum with closeApp false, the app keeps running after any warning.
                if (closeApp)
                    DeviceHelper.CloseApp();
            }
            else if (currentVersion < recVersion && showWarning)
            {
                await page.DisplayAlert("", StaticData.UPDATE_RECOMMENDED, "OK");
            }
        }

        // each part a number of its own, missing parts 0
        private static Version ToVersion(string version)
        {
            int[] parts = (version + ".0.0.0").Split('.').Take(4).Select(part => Convert.ToInt32(part)).ToArray();
            return new Version(parts[0], parts[1], parts[2], parts[3]);
        }
    }
}
