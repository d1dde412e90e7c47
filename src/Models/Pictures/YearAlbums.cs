/*
 * One year's album group: a number under "num" and its Category list under "categories".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Pictures
{
    public class YearAlbums
    {
        [JsonProperty("num")]
        public int Num { get; set; }

        [JsonProperty("categories")]
        public List<Category> Categories { get; set; }

    }
}
