/*
 * JSON model pairing a URL string with a title.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class OccasionSlide
    {
        [JsonProperty("url")]
        public string Url { get; set; }
        
        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
