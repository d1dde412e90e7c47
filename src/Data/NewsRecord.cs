/*
 * One SQLite row per news item, keyed by a string Id; Database.GetNewsRecord looks rows up by that
 * Id.
 */
using SQLite;

namespace pridelia.Data
{
    public class NewsRecord
    {
        [PrimaryKey]
        public string Id { get; set; }

        public int SchoolId { get; set; }

        public string Content { get; set; }

        public string Img { get; set; }

        public string Title { get; set; }

        public string Abstract { get; set; }

        public string Date { get; set; }

        public long WriteTime { get; set; }
    }
}
