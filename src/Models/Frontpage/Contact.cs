/*
 * Holds contact and map settings read from JSON, all kept as strings, including the coordinates.
 */
using System;
using Newtonsoft.Json;

namespace pridelia.Models.Frontpage
{
    public class Contact
    {
        [JsonProperty("googleMapKey")]
        public string GoogleMapKey { get; set; }

        [JsonProperty("googleVerify")]
        public string GoogleVerify { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("faddress")]
        public string Faddress { get; set; }

        [JsonProperty("sms")]
        public string Sms { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Returns the text before the first comma of Phone, or the whole string when there is no
        /// comma; Phone must be set, since Split is called on it.
        /// </summary>
        public string MainPhone { get { return Phone.Split(',')[0]; } }
    }
}
