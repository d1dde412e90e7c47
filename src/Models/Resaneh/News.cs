/*
 * Holds one news item from JSON, plus two properties with no JSON key attribute: a Xamarin.Forms
 * ImageSource for the thumbnail and a Content string.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
namespace pridelia.Models.Resaneh
{
    public class News
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("abstract")]
        public string Abstract { get; set; }

        [JsonProperty("img")]
        public string Img { get; set; }

        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }

        public ImageSource Thumbnail { get; set; }

        public string Content { get; set; }

    }
}
