/*
 * Groups data read from one JSON object: a single Ayeh item and five separate lists of
 * title-and-link entries, each bound to its own JSON key. A list missing from the JSON stays null,
 * since none is created here.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
namespace pridelia.Models.Frontpage
{
    public class ExternalData
    {
        [JsonProperty("ayeh")]
        public Ayeh Ayeh { get; set; }

        [JsonProperty("qurannews")]
        public List<ExternalNews> Qurannews { get; set; }

        [JsonProperty("edunews")]
        public List<ExternalNews> Edunews { get; set; }

        [JsonProperty("sportnews")]
        public List<ExternalNews> Sportnews { get; set; }

        [JsonProperty("tebyankidnews")]
        public List<ExternalNews> Tebyankidnews { get; set; }

        [JsonProperty("itnews")]
        public List<ExternalNews> Itnews { get; set; }

    }
}
