/*
 * One row of the exam-list reply, read from objects shaped like the sample. Id, title, status,
 * date, answers, start, end and penalty are strings, and writeTime is a long. Type, Command,
 * CommandClick and CommandColor have no matching key in the sample, so deserialization leaves them
 * at their defaults.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace pridelia.Models.OnlineExam
{
    /*
     * "exams":[
     *      {
     *         "id":"157",
     *         "title":"آزمون شماره 3",
     *         "status":"0",
     *         "date":"1397/11/08",
     *         "answers":"",
     *         "start":"",
     *         "end":"",
     *         "penalty":"0",
     *         "writeTime":1548225747
     *      },
     *      {
     *         "id":"152",
     *         "title":"مانتای غیرعادی زن هفتم",
     *         "status":"0",
     *         "date":"1397/12/05",
     *         "answers":"",
     *         "start":"",
     *         "end":"",
     *         "penalty":"0",
     *         "writeTime":1551502620
     *      }
     * ]
     */
    public class OnlineExamsBean
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// The date is kept as text with slashes, as in the sample, and is not parsed.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("answers")]
        public string Answers { get; set; }

        [JsonProperty("start")]
        public string Start { get; set; }

        [JsonProperty("end")]
        public string End { get; set; }

        /// <summary>
        /// Penalty is a string ("0" in the sample), not a number.
        /// </summary>
        [JsonProperty("penalty")]
        public string Penalty { get; set; }

        /// <summary>
        /// A ten-digit integer in the sample, held as a long.
        /// </summary>
        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }

        public string Type { get; set; }

        public string Command { get; set; }

        /// <summary>
        /// A Xamarin.Forms Command, which a JSON reply can't supply.
        /// </summary>
        public Command CommandClick { get; set; }

        public string CommandColor { get; set; }
    }
}
