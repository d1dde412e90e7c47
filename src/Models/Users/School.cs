/*
 * Holds a school's identity, location and site address read from JSON, and derives a base address
 * from Url.
 */
using Newtonsoft.Json;
namespace pridelia.Models.Users
{
    public class School
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("sid")]
        public int Sid { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("gender")]
        public bool Gender { get; set; }

        [JsonProperty("tprefix")]
        public string Tprefix { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("area")]
        public int Area { get; set; }

        public string BaseUrl {
            get {
                // Keeps everything before the last slash, so "a/b/c" becomes "a/b"; Url must
                // contain a slash, since an index of -1 would make Substring throw.
                int index = Url.LastIndexOf('/');
                return Url.Substring(0, index);
            }
        }
    }
}
