/*
 * Static helper class grouping date-related queries.
 */
using Xamarin.Forms;

namespace pridelia.Utility
{
    public static class Date
    {
        public static bool OlderThanDays(string date, int days)
        {            
            return true;
        }
    }
}
