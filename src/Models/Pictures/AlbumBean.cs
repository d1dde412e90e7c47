using Newtonsoft.Json;
using Xamarin.Forms;

namespace pridelia.Models.Pictures
{
    /*
     * "albums":[
     *      {
     *         "id":32,
     *         "year":1396,
     *         "ftitle":"آزمون یکنواخت سراسری دانش آموزان آوای مدردس",
     *         "setting":0,
     *         "writeTime":1567408325
     *      },
     *      {
     *         "id":31,
     *         "year":1396,
     *         "ftitle":"آزمون یکنواخت سراسری دانش آموزان آوای مدردس",
     *         "setting":0,
     *         "writeTime":1567406528
     *      }
     * ]
     * 
     */
    public class AlbumBean
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("year")]
        public int Year { get; set; }

        [JsonProperty("ftitle")]
        public string Ftitle { get; set; }

        [JsonProperty("setting")]
        public int Setting { get; set; }

        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }
        
        /// <summary>
        /// Icon and Content have no JsonProperty and are not in the sample JSON, so code must fill
        /// them.
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Read-only, so deserialization never sets it; every album shows StaticData.ALBUM_ICON
        /// regardless of Icon.
        /// </summary>
        public ImageSource Thumbnail {
            get { return StaticData.ALBUM_ICON; }
        }

        public string Content { get; set; }
    }
}
