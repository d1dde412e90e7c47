/*
 * JSON model with one string under the "joke" key.
 */
using Newtonsoft.Json;
using System;

namespace pridelia.Models.Frontpage
{
    public class Jokes
    {
        [JsonProperty("joke")]
        public String Joke { get; set; }
    }
}
