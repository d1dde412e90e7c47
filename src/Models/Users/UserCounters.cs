/*
 * Maps a JSON object carrying user info, per-area counters and two change totals, which
 * Session.SetCounters adds together.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Users
{
    public class UserCounters
    {
        [JsonProperty("info")]
        public User User { get; set; }

        [JsonProperty("counters")]
        public Counters Counters { get; set; }

        [JsonProperty("changes")]
        public int Changes { get; set; }

        [JsonProperty("dailyChanges")]
        public int DailyChanges { get; set; }
    }
}
