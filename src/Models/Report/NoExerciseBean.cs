/*
 * JSON-mapped record of a date, a lesson and a comment, whose TextColor is always
 * StaticData.TEXT_DANGER_COLOR.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Report
{
    public class NoExerciseBean
    {
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("lesson")]
        public string Lesson { get; set; }
        [JsonProperty("comment")]
        public string Comment { get; set; }

        public string TextColor { get { return StaticData.TEXT_DANGER_COLOR; } }
    }
}
