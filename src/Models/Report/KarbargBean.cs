/*
 * Report listings deserialized with Newtonsoft.Json. KarbargBeans holds a month's name, its number
 * and a list of KarbargBean items, and each item builds a display label and a download URL on the
 * user's school server.
 */
using Newtonsoft.Json;
using pridelia.Helper;
using System.Collections.Generic;

namespace pridelia.Models.Report
{
    public class KarbargBean
    {
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("day")]
        public string Day { get; set; }
        [JsonProperty("dayNum")]
        public int DayNum { get; set; }
        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }
        [JsonProperty("file")]
        public string File { get; set; }
        [JsonProperty("all")]
        public string All { get; set; }

        public string Month { get; set; }

        public string Text
        {
            get
            {
                // Day, DayNum and Month are joined by spaces; for example Day "Sat", DayNum 3 and
                // Month "M1" give "Sat 3 M1".
                return string.Format("{0} {1} {2}", Day, DayNum, Month);
            }
        }

        public string ReportUrl(Models.Users.SchoolUser user)
        {
            // user.School must be non-null. File and All follow the Karbarg prefix, separated by
            // triple underscores; for example File "f" and All "a" give RID=Karbarg___f___a.
            return string.Format("{0}/Ajax.aspx?Function=GetReportFile&app={1}&RID=Karbarg___{2}___{3}",
                user.School.Url, DeviceHelper.GetPlatform(), File, All);
        }
    }

    public class KarbargBeans
    {
        [JsonProperty("month")]
        public string Month { get; set; }
        [JsonProperty("monthNum")]
        public int MonthNum { get; set; }
        [JsonProperty("reports")]
        public List<KarbargBean> Reports { get; set; }
    }
}
