/*
 * A key–value row. Database stores JSON here under keys such as APIS_LOADED_KEY.
 */
using SQLite;

namespace pridelia.Data
{
    public class Setting
    {
        [PrimaryKey]
        public string SettingId { get; set; }

        public string Value { get; set; }

        public long ModificationTime { get; set; }
    }
}
