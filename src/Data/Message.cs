/*
 * One SQLite row per message, keyed by Id. Database lists these rows per school and user code,
 * highest Id first, and keeps Visited when a message is saved again.
 */
using SQLite;

namespace pridelia.Data
{
    public class Message
    {
        [PrimaryKey]
        public long Id { get; set; }

        public int SchoolId { get; set; }

        public string UserCode { get; set; }

        public string Content { get; set; }

        public string EDate { get; set; }

        public string Sender { get; set; }

        public int Type { get; set; }

        public int Operation { get; set; }

        public bool Deletable { get; set; }

        public bool Visited { get; set; }
    }
}
