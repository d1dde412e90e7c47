/*
 * Wrapper whose "pics" key holds the PictureBean list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Pictures
{
    public class PicturesBean
    {
        [JsonProperty("pics")]
        public List<PictureBean> Pics { get; set; }
    }
}
