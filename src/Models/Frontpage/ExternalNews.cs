/*
 * Maps a JSON object holding a title and a link string.
 */
using Newtonsoft.Json;
namespace pridelia.Models.Frontpage
{
    public class ExternalNews
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }
    }
}
