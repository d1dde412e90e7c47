/*
 * Maps a JSON object with a chapter name and number, an item number and three text fields; the
 * JSON key "ayeh" binds to Ayehnum, not to a property of the same name.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Ayeh
    {
        [JsonProperty("sooreh")]
        public string Sooreh { get; set; }

        [JsonProperty("soorehnum")]
        public int Soorehnum { get; set; }

        [JsonProperty("ayeh")]
        public int Ayehnum { get; set; }

        [JsonProperty("arabi")]
        public string Arabi { get; set; }

        [JsonProperty("farsi")]
        public string Farsi { get; set; }

        [JsonProperty("tafsir")]
        public string Tafsir { get; set; }
  
    
}
}
