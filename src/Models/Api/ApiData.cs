/*
 * Generic reply envelope: the payload of type T under "entity", plus message and time strings.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Api
{
    public class ApiData<T>
    {
        [JsonProperty("entity")]
        public T Entity { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }
    }
}
