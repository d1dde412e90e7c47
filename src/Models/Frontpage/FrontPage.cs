/*
 * Top-level front-page reply: page content under "pinfo", user counters under "uinfo", an AppInfo
 * under "ainfo", and date and user-type strings.
 */
using Newtonsoft.Json;
using pridelia.Models.Users;

namespace pridelia.Models.Frontpage
{
    public class FrontPage
    {
        [JsonProperty("pinfo")]
        public PInfo Pinfo { get; set; }

        [JsonProperty("uinfo")]
        public UserCounters Uinfo { get; set; }

        [JsonProperty("ainfo")]
        public AppInfo Ainfo { get; set; }

        [JsonProperty("todaydate")]
        public string Todaydate { get; set; }

        [JsonProperty("utype")]
        public string Utype { get; set; }
    }
}
