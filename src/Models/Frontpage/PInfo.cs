/*
 * The property is spelled Extarnaldata but reads the "externaldata" key; only the attribute string
 * must match the server.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class PInfo
    {
        [JsonProperty("pagedata")]
        public PageData Pagedata { get; set; }

        [JsonProperty("externaldata")]
        public ExternalData Extarnaldata { get; set; }
    }
}
