/*
 * JSON model with three strings read from the keys "ravi", "hadis" and "manba".
 */
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Hadises
    {
        [JsonProperty("ravi")]
        public string Ravi { get; set; }

        [JsonProperty("hadis")]
        public string Hadis { get; set; }

        [JsonProperty("manba")]
        public string Manba { get; set; }
    }
}
