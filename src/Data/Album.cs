/*
 * One SQLite row per school album, keyed by Id. Database lists these rows per SchoolId, newest
 * WriteTime first.
 */
using SQLite;

namespace pridelia.Data
{
    public class Album
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int SchoolId { get; set; }

        public string Content { get; set; }

        public string Icon { get; set; }

        public string Ftitle { get; set; }

        public int Year { get; set; }

        public int Setting { get; set; }

        public long WriteTime { get; set; }
    }
}
