/*
 * One entry of the exam-detail reply, read from objects shaped like the sample above. It holds the
 * exam id, type code, title, question and option counts, optional question file, status, answer
 * time, submit date and answers. It also has single-letter numeric fields, three item strings and
 * Tlist and Ttime. In the sample two entries share examId "152" and differ only in type ("01" and
 * "00"), so ExamId alone does not tell them apart.
 */
using Newtonsoft.Json;
using System;

namespace pridelia.Models.OnlineExam
{
    /*
     * {"count":2,"exams":[{"tlist":0,"ttime":0,"examId":"152","type":"01","title":"تعیین اسامی زن هفتم فروردین ماه جاری از سوی امام هفتم","questions":5,"options":4,"qustionFileType":"","questionFile":"","status":"0","answerTime":0,"submitDate":"","sanswers":"","t":-1,"f":-1,"n":0,"g":0.0,"titems":"none","fitems":"none","nitems":"none"},{"tlist":0,"ttime":0,"examId":"152","type":"00","title":"تعیین اسامی زن هفتم فروردین ماه جاری از سوی امام هفتم","questions":5,"options":4,"qustionFileType":"","questionFile":"","status":"0","answerTime":0,"submitDate":"","sanswers":"","t":-1,"f":-1,"n":0,"g":0.0,"titems":"none","fitems":"none","nitems":"none"}]}
     * 
     */
    public class OnlineExamBean
    {
        /// <summary>
        /// A string, as in the sample, so ids compare as text.
        /// </summary>
        [JsonProperty("examId")]
        public string ExamId { get; set; }

        /// <summary>
        /// A two-character code such as "00"; as a string it keeps the leading zero that a number
        /// would lose.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("questions")]
        public int Questions { get; set; }

        [JsonProperty("options")]
        public int Options { get; set; }

        /// <summary>
        /// The key is spelled "qustionFileType", and the attribute must keep that spelling to match
        /// the reply.
        /// </summary>
        [JsonProperty("qustionFileType")]
        public string QustionFileType { get; set; }

        /// <summary>
        /// Empty in the sample when there is no question file.
        /// </summary>
        [JsonProperty("questionFile")]
        public string QuestionFile { get; set; }

        /// <summary>
        /// Status arrives as a string ("0"), not a number.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("answerTime")]
        public int AnswerTime { get; set; }

        [JsonProperty("submitDate")]
        public string SubmitDate { get; set; }

        /// <summary>
        /// Sanswers, like SubmitDate, is an empty string in the sample.
        /// </summary>
        [JsonProperty("sanswers")]
        public string Sanswers { get; set; }

        [JsonProperty("t")]
        public int T { get; set; }

        [JsonProperty("f")]
        public int F { get; set; }

        [JsonProperty("n")]
        public int N { get; set; }

        /// <summary>
        /// The only float field.
        /// </summary>
        [JsonProperty("g")]
        public float G { get; set; }

        /// <summary>
        /// Titems, Fitems and Nitems are strings; the sample sends "none" for each.
        /// </summary>
        [JsonProperty("titems")]
        public string Titems { get; set; }

        [JsonProperty("fitems")]
        public string Fitems { get; set; }

        [JsonProperty("nitems")]
        public string Nitems { get; set; }
        
        /// <summary>
        /// Tlist is declared string, while Ttime below is an int.
        /// </summary>
        [JsonProperty("tlist")]
        public string Tlist { get; set; }

        [JsonProperty("ttime")]
        public int Ttime { get; set; }
    }
}
