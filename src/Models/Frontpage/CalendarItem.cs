/*
 * Maps a JSON object with a single title string.
 */
using Newtonsoft.Json;
namespace pridelia.Models.Frontpage
{
    public class CalendarItem
    {
        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
