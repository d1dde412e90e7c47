/*
 * Holds one report entry from JSON and builds the address used to fetch its file from the school
 * site.
 */
using pridelia.Helper;
using pridelia.Models.Api;
using pridelia.Models.Users;
using Newtonsoft.Json;
using System;

namespace pridelia.Models.Report
{
    public class ReportBean
    {
        [JsonProperty("title")]
        public String Title { get; set; }

        [JsonProperty("duration")]
        public String Duration { get; set; }

        [JsonProperty("type")]
        public String Type { get; set; }

        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }

        [JsonProperty("file")]
        public String File { get; set; }

        [JsonProperty("all")]
        public String All { get; set; }

        public int Year { get; set; }

        public string ReportUrl(SchoolUser user)
        {
            // RID joins Type, File and All with triple underscores; for example, Type "M", File
            // "a1" and All "0" give RID=M___a1___0. The values are inserted exactly as they are.
            string url = $"{user.School.Url}/Ajax.aspx?Function=GetReportFile&app={DeviceHelper.GetPlatform()}&RID={Type}___{File}___{All}";
            return url;
        }
    }
}
