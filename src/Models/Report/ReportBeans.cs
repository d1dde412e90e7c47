/*
 * Maps a JSON object with a count and a list of ReportBean entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace pridelia.Models.Report
{
    public class ReportBeans
    {
        [JsonProperty("num")]
        public int Num { get; set; }

        [JsonProperty("reports")]
        public List<ReportBean> Reports { get; set; }

    }
}
