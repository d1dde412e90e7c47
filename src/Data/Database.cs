/*
 * Static access to the app's SQLite store. Every method goes through the Connection property,
 * which opens the file under the local application data folder on first use and creates the
 * Setting, Message, Album and NewsRecord tables before returning it. Settings hold JSON text under
 * string keys. List queries keep only rows of the current Session's school, and for messages also
 * its user code, and page through them with limit and offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Users;

namespace pridelia.Data
{
    public static class Database
    {
        private static SQLiteConnection connection;

        private static SQLiteConnection Connection
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StaticData.DATABASE_NAME);
                // The connection is reopened whenever the resolved path differs from the open
                // one's. CreateTable on a table that already exists keeps its rows, so running it
                // again on reopen is harmless.
                if (connection == null || connection.DatabasePath != path)
                {
                    // SQLite cannot create a file in a missing folder; CreateDirectory does
                    // nothing if the folder already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    connection = new SQLiteConnection(path);
                    connection.CreateTable<Setting>();
                    connection.CreateTable<Message>();
                    connection.CreateTable<Album>();
                    connection.CreateTable<NewsRecord>();
                }
                return connection;
            }
        }

        public static void InitializeDatabase()
        {
            // Seeding happens only on first run: with no APIS_LOADED_KEY row yet, an ApiLoaded is
            // given an OperationCounter with Refresh 1 through InitilizeCounters and stored as
            // JSON. An existing row is left as it is.
            if (GetSettingRecordById(StaticData.APIS_LOADED_KEY) == null)
            {
                ApiLoaded apiLoaded = new ApiLoaded();
                apiLoaded.InitilizeCounters(new OperationCounter { Refresh = 1 });
                SetSettingRecord(new Setting { SettingId = StaticData.APIS_LOADED_KEY, Value = JsonConvert.SerializeObject(apiLoaded) });
            }
        }

        public static Setting GetSettingRecordById(string id)
        {
            // Find returns null when no row has that key, which is how InitializeDatabase detects
            // first run.
            return Connection.Find<Setting>(id);
        }

        public static void SetSettingRecord(Setting setting)
        {
            // InsertOrReplace overwrites a row with the same SettingId, so writing a key twice
            // keeps a single row.
            Connection.InsertOrReplace(setting);
        }

        public static Message GetMessageRecord(long id)
        {
            return Connection.Find<Message>(id);
        }

        public static void SetMessageRecord(Message message)
        {
            // When the message is already stored, its Visited flag is copied over, so saving a
            // message fetched again does not reset that flag.
            Message stored = GetMessageRecord(message.Id);
            if (stored != null)
                message.Visited = stored.Visited;
            Connection.InsertOrReplace(message);
        }

        public static List<Message> GetMessageRecords(int limit, int offset)
        {
            // Results depend on the current Session, so reading before sign-in, or after a user
            // switch, gives another user's or no rows.
            int schoolId = Session.SchoolId;
            string userCode = Session.UserCode;
            // Rows are sorted by Id, highest first, before paging: limit 10 and offset 20 give the
            // 21st to 30th newest messages.
            return Connection.Table<Message>().Where(m => m.SchoolId == schoolId && m.UserCode == userCode)
                .OrderByDescending(m => m.Id).Skip(offset).Take(limit).ToList();
        }

        public static Album GetAlbumRecord(int id)
        {
            return Connection.Find<Album>(id);
        }

        public static List<Album> GetAlbumRecords(int limit, int offset)
        {
            int schoolId = Session.SchoolId;
            // Albums are filtered by school only, not by user, and ordered by WriteTime, newest
            // first.
            return Connection.Table<Album>().Where(a => a.SchoolId == schoolId)
                .OrderByDescending(a => a.WriteTime).Skip(offset).Take(limit).ToList();
        }

        public static NewsRecord GetNewsRecord(string id)
        {
            return Connection.Find<NewsRecord>(id);
        }

        /// <summary>
        /// Unlike SetSettingRecord, Insert fails with a constraint error when a row with the same
        /// primary key already exists.
        /// </summary>
        public static void Insert(object record)
        {
            Connection.Insert(record);
        }

        public static void Update<T>(T record)
        {
            Connection.Update(record);
        }

        /// <summary>
        /// The id is matched against T's primary key, so its value must fit that key's type.
        /// </summary>
        public static void Delete<T>(object id)
        {
            Connection.Delete<T>(id);
        }
    }
}
