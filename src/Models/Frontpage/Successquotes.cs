/*
 * JSON model with a quote string and its owner string.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Successquotes
    {
        [JsonProperty("quote")]
        public string Quote { get; set; }

        [JsonProperty("owner")]
        public string Owner { get; set; }
    }
}
