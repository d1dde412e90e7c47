/*
 * JSON model with two strings, keyed "ravi" and "sokhan".
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Quotations
    {
        [JsonProperty("ravi")]
        public string Ravi { get; set; }

        [JsonProperty("sokhan")]
        public string Sokhan { get; set; }
    }
}
