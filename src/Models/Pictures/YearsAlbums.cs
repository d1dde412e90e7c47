/*
 * Root of the years reply: a YearAlbums list under "years".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Pictures
{
    public class YearsAlbums
    {
        [JsonProperty("years")]
        public List<YearAlbums> Years { get; set; }
    }
}
