/*
 * JSON model with a verbose string and its meaning string.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Verboses
    {
        [JsonProperty("verbose")]
        public string Verbose { get; set; }

        [JsonProperty("meaning")]
        public string Meaning { get; set; }
    }
}
