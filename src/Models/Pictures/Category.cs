/*
 * One album category in a year's list, read from objects shaped like the sample: an integer id and
 * setting, a title and a long writeTime. Unlike the exam-list ids, this id is a number.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Pictures
{
    /*
     * "categories":[
     *      {
     *         "id":24,
     *         "title":"از برنامه جشنواره",
     *         "setting":0,
     *         "writeTime":1547741479
     *      },
     *      {
     *         "id":23,
     *         "title":"هفته حقوق شهروندی",
     *         "setting":0,
     *         "writeTime":1547737734
     *      }
     * ]
     * 
     */
    public class Category
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("setting")]
        public int Setting { get; set; }

        /// <summary>
        /// The sample values are ten-digit integers, held as a long.
        /// </summary>
        [JsonProperty("writeTime")]
        public long WriteTime { get; set; }
        
    }
}
