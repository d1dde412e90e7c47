/*
 * Maps a JSON object with a title, integer width and height, type and setting strings, and a list
 * of OccasionSlide entries under the key "pics".
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Frontpage
{
    public class OccasionItem
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("setting")]
        public string Setting { get; set; }

        [JsonProperty("pics")]
        public List<OccasionSlide> Pics { get; set; }
    }
}
