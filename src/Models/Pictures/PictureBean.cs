/*
 * One entry of a pictures reply, shaped like the sample comment: id, small and big image file
 * names, title and a flash integer.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Pictures
{
    //{"id":14,"simg":"226_s.jpg","img":"226_b.jpg","ftitle":"","flash":0}
    public class PictureBean
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Simg and Img are bare file names in the sample ("226_s.jpg", "226_b.jpg"), not full
        /// URLs.
        /// </summary>
        [JsonProperty("simg")]
        public string Simg { get; set; }

        [JsonProperty("img")]
        public string Img { get; set; }

        [JsonProperty("ftitle")]
        public string Ftitle { get; set; }

        [JsonProperty("flash")]
        public int Flash { get; set; }
    }
}
