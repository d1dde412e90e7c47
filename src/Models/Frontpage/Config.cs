/*
 * Holds display settings read from JSON and turns two integer bitmasks into menu visibility flags.
 * Menu and Smenu are read as bit sets, and each Show property tests one bit with (mask & bit) ==
 * bit, so the flags do not depend on each other. For example, Smenu = 6 (binary 110) makes
 * ShowMReportCard and ShowPReportCard true and every other Smenu flag false.
 */
using System;

using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Config
    {

        [JsonProperty("menu")]
        public int Menu { get; set; }

        /// <summary>
        /// The Smenu bits tested here are 1, 2, 4, 8, 16, 32, 128, 256, 2048, 4096 and 16384; this
        /// class ignores all other bits.
        /// </summary>
        [JsonProperty("smenu")]
        public int Smenu { get; set; }

        [JsonProperty("gender")]
        public int Gender { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        public bool ShowAlbumMenu {
            get { return (Menu & 4096) == 4096; }
        }

        public bool ShowContactMenu
        {
            get { return (Menu & 32768) == 32768; }
        }

        public bool ShowReportCard
        {
            get { return (Smenu & 1) == 1; }
        }

        public bool ShowMReportCard
        {
            get { return (Smenu & 2) == 2; }
        }

        public bool ShowPReportCard
        {
            get { return (Smenu & 4) == 4; }
        }

        public bool ShowDReportCard
        {
            get { return (Smenu & 8) == 8; }
        }

        public bool ShowPDReportCard
        {
            get { return (Smenu & 16) == 16; }
        }

        public bool ShowPrincipalMenu
        {
            get { return (Smenu & 32) == 32; }
        }

        public bool ShowOnlineExamMenu
        {
            get { return (Smenu & 128) == 128; }
        }

        public bool ShowCourseReportsMenu
        {
            get { return (Smenu & 2048) == 2048; }
        }

        public bool ShowKarbargMenu
        {
            get { return (Smenu & 4096) == 4096; }
        }

        public bool ShowVotingMenu
        {
            get { return (Smenu & 16384) == 16384; }
        }

        public bool ShowPassChangeMenu
        {
            get { return (Smenu & 256) == 256; }
        }
    }
}
