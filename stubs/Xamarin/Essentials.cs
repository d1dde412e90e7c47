// Stand-in for Xamarin.Essentials: device services that report what they were asked to open
// (stubs/Droid prints it), the machine's network state and the app's version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }
    public enum BrowserLaunchMode { SystemPreferred, External }
    public enum DeviceType { Unknown, Physical, Virtual }

    public static class Connectivity
    {
        /// <summary>The phone's airplane mode: stubs/Droid's "airplane on|off" switches it.</summary>
        public static bool AirplaneMode { get; set; }

        /// <summary>
        /// Only Internet or None here, from the AirplaneMode flag and the machine's network;
        /// Xamarin.Essentials reads the device's own state.
        /// </summary>
        public static NetworkAccess NetworkAccess => !AirplaneMode && NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Always Physical here, unlike Xamarin.Essentials, which reports Virtual on an emulator.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Application.Current.GetType().Assembly.GetName().Version.ToString(3);
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            // Only logged here; no browser opens.
            Host.Report("browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Host.Report("dialer: " + number);
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients) { Body = body; Recipients = recipients.ToList(); }

        public string Body { get; }
        public List<string> Recipients { get; }
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            Host.Report($"sms: {string.Join(",", message.Recipients)} {message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Host.Report($"email: {string.Join(",", to)} {subject} {body}");
            return Task.CompletedTask;
        }
    }
}
