/*
 * Six prayer-time values, one string per JSON key. They are kept as the server sends them and are
 * not parsed into times here, so any comparison or formatting needs its own parsing.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class PrayTime
    {
        [JsonProperty("azansobh")]
        public string Azansobh { get; set; }

        [JsonProperty("tolou")]
        public string Tolou { get; set; }

        [JsonProperty("azanzohr")]
        public string Azanzohr { get; set; }

        [JsonProperty("ghoroob")]
        public string Ghoroob { get; set; }

        [JsonProperty("azanmaghreb")]
        public string Azanmaghreb { get; set; }

        [JsonProperty("nimeshab")]
        public string Nimeshab { get; set; }
    }
}
