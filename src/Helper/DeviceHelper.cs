/*
 * Thin wrappers over Xamarin.Forms platform and application calls, plus a builder for geo: map
 * URIs.
 */
using System;
using pridelia.Models.Frontpage;
using Xamarin.Forms;

namespace pridelia.Helper
{
    public static class DeviceHelper
    {
        public static string GetPlatform()
        {
            return Device.RuntimePlatform;
        }

        public static void CloseApp()
        {
            Application.Current.Quit();
        }

        public static string MapUri(Contact contact, string name)
        {
            // The coordinates are used both as the map position and as the query point, followed
            // by the escaped name: latitude 35.7, longitude 51.4 and name "A B" give
            // geo:35.7,51.4?q=35.7,51.4(A%20B).
            return $"geo:{contact.Latitude},{contact.Longitude}?q={contact.Latitude},{contact.Longitude}({Uri.EscapeDataString(name)})";
        }
    }
}
