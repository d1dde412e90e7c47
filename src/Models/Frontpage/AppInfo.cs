/*
 * Holds the minimum and recommended app version strings read from JSON.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class AppInfo
    {
        [JsonProperty("minimumVersion")]
        public string MinimumVersion { get; set; }

        [JsonProperty("recommendedVersion")]
        public string RecommendedVersion { get; set; }

    }
}
