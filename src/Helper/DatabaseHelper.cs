/*
 * Persists server data on the device and reads it back, using two kinds of storage through
 * Database. Keyed Setting records hold raw JSON strings by key, and typed tables hold messages,
 * albums and news. Alongside them, one ApiLoaded record under APIS_LOADED_KEY holds a flag per
 * API, and IsApiAlreadyLoaded reads that flag. List caches call UpdateLoadedApiSettingCache after
 * writing, and a server Counters object can change flags in bulk through
 * UpdateLoadedApiSettingCacheBasedonCounter. Load methods deserialize what the update methods
 * stored and return null when no record exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

using pridelia.Models;
using pridelia.Models.Api;
using pridelia.Models.Frontpage;
using pridelia.Models.Message;
using pridelia.Models.OnlineExam;
using pridelia.Models.Pictures;
using pridelia.Models.Principal;
using pridelia.Models.Report;
using pridelia.Models.Resaneh;
using pridelia.Models.Users;

using pridelia.Data;


namespace pridelia.Helper
{
    public static class DatabaseHelper
    {
        /************************ Caching Helpers *************************/
       
        //Authentication
        public static void UpdateUserAuth(SchoolUser suser)
        {
            // The whole user object is stored as JSON under one fixed key; LoadUserAuthData
            // reverses this.
            string suserJson = JsonConvert.SerializeObject(suser);
            UpdateSettingCache(StaticData.USER_AUTH_KEY, suserJson);
        }
        //Frontpage
        public static void UpdateFrontpageCache(string data)
        {
            // The frontpage JSON is stored without touching the loaded-API flags.
            UpdateSettingCache(API.FRONTPAGE.ToString(), data);
        }
        //No Exercises
        public static void UpdateNoExerciseCache(string data)
        {
            // Stores the raw JSON first, then calls ResetApiLoaded for NOEXERCISES in the
            // ApiLoaded record.
            UpdateSettingCache(API.NO_EXERCISE.ToString(), data);
            UpdateLoadedApiSettingCache(ApiLoadedList.NOEXERCISES);
        }
        //Karbargs
        public static void UpdateKarbargsCache(string data)
        {
            UpdateSettingCache(API.KARBARGS.ToString(), data);
            UpdateLoadedApiSettingCache(ApiLoadedList.KARBARGS);
        }
        public static void UpdateKarbargCache(KarbargBean karbarg, string data)
        {
            // Single-item entries store the item's WriteTime as the record's ModificationTime;
            // list entries keep the default of 0.
            UpdateSettingCache(DatabaseKeys.GetKarbargKey(karbarg), data, karbarg.WriteTime);
        }
        //Exams
        public static void UpdateOnlineExamsCache(string etype, string data)
        {
            UpdateSettingCache(DatabaseKeys.GetOnlineExamsKey(etype), data);
            // Any etype other than exactly "Exam" updates the VOTES entry.
            UpdateLoadedApiSettingCache(etype == "Exam" ? ApiLoadedList.EXAMS : ApiLoadedList.VOTES);
        }
        public static void UpdateOnlineExamCache(OnlineExamsBean exam, string data)
        {
            UpdateSettingCache(DatabaseKeys.GetOnlineExamKey(exam), data, exam.WriteTime);
        }
        //Principal
        public static void UpdatePrincipalCache(int ptype, string data)
        {
            UpdateSettingCache(DatabaseKeys.GetPrincipalKey(ptype), data);
            // ptype 1 to 4 select the matching entry; 0 and any other value fall back to ABSENCES.
            ApiLoadedList apiLoadedList = ApiLoadedList.ABSENCES;
            if (ptype == 1) apiLoadedList = ApiLoadedList.LATENESSES;
            else if (ptype == 2) apiLoadedList = ApiLoadedList.DISORDERS;
            else if (ptype == 3) apiLoadedList = ApiLoadedList.CLASSOUTESTS;
            else if (ptype == 4) apiLoadedList = ApiLoadedList.APPLAUSES;
            UpdateLoadedApiSettingCache(apiLoadedList);
        }
        //Reports
        public static void UpdateReportsCache(string rtype, string data)
        {
            UpdateSettingCache(DatabaseKeys.GetReportsKey(rtype), data);
            // An rtype matching none of the report type constants falls back to YREPORTS.
            ApiLoadedList apiLoadedList = ApiLoadedList.YREPORTS;
            if (rtype == StaticData.MREPORTS_TYPE) apiLoadedList = ApiLoadedList.MREPORTS;
            else if (rtype == StaticData.MTREPORTS_TYPE) apiLoadedList = ApiLoadedList.MTREPORTS;
            else if (rtype == StaticData.PREPORTS_TYPE) apiLoadedList = ApiLoadedList.PREPORTS;
            else if (rtype == StaticData.PTREPORTS_TYPE) apiLoadedList = ApiLoadedList.PTREPORTS;
            else if (rtype == StaticData.DREPORTS_TYPE) apiLoadedList = ApiLoadedList.DREPORTS;
            else if (rtype == StaticData.PDREPORTS_TYPE) apiLoadedList = ApiLoadedList.PDREPORTS;
            UpdateLoadedApiSettingCache(apiLoadedList);
        }
        public static void UpdateReportCache(ReportBean report, string data)
        {
            UpdateSettingCache(DatabaseKeys.GetReportKey(report), data, report.WriteTime);
        }
        //Messages
        public static void UpdateMessageCache(List<MessageBean> messages)
        {
            //add to cache
            foreach (MessageBean msg in messages)
            {
                // Each message is stamped with the current Session's school and user code;
                // SetMessageRecord is called once per message, keyed by the message Id.
                Database.SetMessageRecord(new Message
                { SchoolId = Session.SchoolId, UserCode = Session.UserCode, Id = msg.Id, Content = msg.Content, EDate = msg.Date, Sender = msg.Sender, Type = msg.Type, Operation = msg.Operation, Deletable = msg.Deletable });
            }
            // Called even for an empty list, so the MESSAGES entry is still updated.
            UpdateLoadedApiSettingCache(ApiLoadedList.MESSAGES);
        }
        public static void MessageVisited(long id)
        {
            Message record = Database.GetMessageRecord(id);
            // An id with no stored record is ignored.
            if (record != null)
            {
                record.Visited = true;
                Database.Update<Message>(record);
            }
        }
        //Albums
        public static async Task UpdateAlbumsCacheForTheFirstTime(SchoolUser suser)
        {
            // Only fetches while the ALBUMS entry is not marked loaded; once it is, later calls
            // return without any network request.
            if (!IsApiAlreadyLoaded(API.ALBUMS, ""))
            {
                try
                {
                    string url = suser.ApiUrl(API.ALBUMS, "", "");
                    //retreive albums
                    using HttpClient client = new HttpClient();
                    string apiResult = await client.GetStringAsync(url);
                    // The response is wrapped in ApiData, and only its Entity, the albums grouped
                    // by year, is used.
                    YearsAlbums yearsAlbum = JsonConvert.DeserializeObject<ApiData<YearsAlbums>>(apiResult).Entity;
                    //iterate over albums
                    foreach (YearAlbums yearAlbum in yearsAlbum.Years)
                    {
                        foreach (Category cat in yearAlbum.Categories)
                        {
                            // Each category becomes an album stamped with its year's Num; Content
                            // and Icon are not set here, so the merge in UpdateAlbumInDatabase can
                            // fill them later.
                            UpdateAlbumInDatabase(new AlbumBean { Id = cat.Id, Ftitle = cat.Title, Setting = cat.Setting, WriteTime = cat.WriteTime, Year = yearAlbum.Num });
                        }
                        // Lists are cleared once their albums are written.
                        yearAlbum.Categories.Clear();
                    }
                    yearsAlbum.Years.Clear();
                    // Reached only when the fetch and every write succeed; any exception is
                    // swallowed before this point, so the ALBUMS entry stays unset and the next
                    // call fetches again.
                    UpdateLoadedApiSettingCache(ApiLoadedList.ALBUMS);
                }
                catch { }
            }
        }
        public static void UpdateAlbumCache(SchoolUser suser, AlbumBean albumBean)
        {
            // suser is not used; the album goes straight to the merge in UpdateAlbumInDatabase.
            UpdateAlbumInDatabase(albumBean);
        }
        //News
        public static void UpdateNewsCache(SchoolUser suser, News news)
        {
            // suser is not used; the news item goes straight to the merge in UpdateNewsInDatabase.
            UpdateNewsInDatabase(news);
        }

        //Helpers
        public static SchoolUser LoadUserAuthData()
        {
            // Returns null when no user has been stored.
            Setting authRecord = Database.GetSettingRecordById(StaticData.USER_AUTH_KEY);
            if (authRecord != null)
            {
                string authJson = authRecord.Value;
                return JsonConvert.DeserializeObject<SchoolUser>(authJson);
            }

            return null;//Otherwise
        }
        public static FrontPage LoadFrontpageCache()
        {
            Setting settingCache = Database.GetSettingRecordById(API.FRONTPAGE.ToString());
            if (settingCache != null)
                return JsonConvert.DeserializeObject<FrontPage>(settingCache.Value);

            return null;//Otherwise
        }
        //No Exercises
        public static ApiData<List<NoExerciseBean>> LoadNoExerciseCache()
        {
            // This and the other list loaders deserialize into the same ApiData wrapper shape that
            // was saved as raw JSON.
            Setting settingCache = Database.GetSettingRecordById(API.NO_EXERCISE.ToString());
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiData<List<NoExerciseBean>>>(settingCache.Value);

            return null;//Otherwise
        }
        //Karbargs
        public static ApiData<List<KarbargBeans>> LoadKarbargsCache()
        {
            Setting settingCache = Database.GetSettingRecordById(API.KARBARGS.ToString());
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiData<List<KarbargBeans>>>(settingCache.Value);

            return null;//Otherwise
        }
        public static Setting LoadKarbargCache(KarbargBean karbarg)
        {
            // Returns the raw Setting, so callers get both the JSON Value and the ModificationTime
            // saved from the item's WriteTime.
            return LoadSettingCache(DatabaseKeys.GetKarbargKey(karbarg));
        }
        //OnlineExams
        public static ApiData<List<OnlineExamsBean>> LoadOnlineExamsCache(string etype)
        {
            Setting settingCache = LoadSettingCache(DatabaseKeys.GetOnlineExamsKey(etype));
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiData<List<OnlineExamsBean>>>(settingCache.Value);

            return null;//Otherwise
        }
        public static Setting LoadOnlineExamCache(OnlineExamsBean exam)
        {
            return LoadSettingCache(DatabaseKeys.GetOnlineExamKey(exam));
        }
        //Principal
        public static ApiData<List<PrincipalBean>> LoadPrincipalCache(int ptype)
        {
            Setting settingCache = Database.GetSettingRecordById(DatabaseKeys.GetPrincipalKey(ptype));
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiData<List<PrincipalBean>>>(settingCache.Value);

            return null;//Otherwise
        }
        //Reports
        public static ApiData<List<ReportBeans>> LoadReportsCache(string rtype)
        {
            Setting settingCache = Database.GetSettingRecordById(DatabaseKeys.GetReportsKey(rtype));
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiData<List<ReportBeans>>>(settingCache.Value);

            return null;//Otherwise
        }
        public static Setting LoadReportCache(ReportBean report)
        {
            return LoadSettingCache(DatabaseKeys.GetReportKey(report));
        }
        //Message
        public static bool LoadMessageCache(int page, ObservableCollection<MessageBean> messages)
        {
            // Offset paging: page 2 with a page size of 20 skips 40 records and takes up to 20.
            List<Message> databaseMessages = Database.GetMessageRecords(StaticData.MESSAGE_PAGE_SIZE, page * StaticData.MESSAGE_PAGE_SIZE);
            foreach (Message dm in databaseMessages)
            {
                MessageBean msg = new MessageBean
                {
                    Id = dm.Id,
                    Content = dm.Content,
                    Date = dm.EDate,
                    Sender = dm.Sender,
                    Type = dm.Type,
                    Operation = dm.Operation,
                    Deletable = dm.Deletable,
                    Visited = dm.Visited
                };
                messages.Add(msg);
            }
            // Returns true when the page came back full, meaning another page may exist; for
            // example 20 of 20 gives true and 7 of 20 gives false.
            return databaseMessages.Count == StaticData.MESSAGE_PAGE_SIZE;
        }
        //Album
        public static Album LoadAlbumCache(int id)
        {
            return Database.GetAlbumRecord(id);
        }
        public static bool LoadAlbumsCache(int page, ObservableCollection<AlbumBean> albums)
        {
            // Same offset paging as messages, using ALBUM_PAGE_SIZE; rows are converted to
            // AlbumBean and appended to the caller's collection.
            List<Album> databaseAlbums = Database.GetAlbumRecords(StaticData.ALBUM_PAGE_SIZE, page * StaticData.ALBUM_PAGE_SIZE);
            foreach (Album dalbum in databaseAlbums)
            {
                AlbumBean album = new AlbumBean
                {
                    Id = dalbum.Id,
                    Icon = dalbum.Icon,
                    Content = dalbum.Content,
                    Year = dalbum.Year,
                    Setting = dalbum.Setting,
                    Ftitle = dalbum.Ftitle
                };
                albums.Add(album);
            }
            // True only for a full page, so callers can stop requesting pages once a page comes
            // back short.
            return databaseAlbums.Count == StaticData.ALBUM_PAGE_SIZE;
        }
        //News
        public static NewsRecord LoadNewsCache(string id)
        {
            return Database.GetNewsRecord(id);
        }
        public static void DeleteFromMessageCache(long id)
        {
            // Removes the message row by its primary key.
            Database.Delete<Message>(id);
        }
        

        /*********************** Conditional chaching *************/
        public static bool IsApiAlreadyLoaded(API api, string param1)
        {
            Setting settingCache = Database.GetSettingRecordById(StaticData.APIS_LOADED_KEY);
            if (settingCache != null)
            {
                ApiLoaded apiLoaded = JsonConvert.DeserializeObject<ApiLoaded>(settingCache.Value);
                // An API counts as loaded when its entry does not require an update; param1 is
                // passed through to select the entry.
                return !apiLoaded.GetApiLoaded(api, param1).RequiresUpdate;
            }
            // Without an ApiLoaded record, every API is treated as not loaded.
            return false;
        }
        /// <summary>
        /// Copies only the counters flagged RequiresUpdate into the stored ApiLoaded entries;
        /// entries whose counter is not flagged keep their previous state.
        /// </summary>
        public static void UpdateLoadedApiSettingCacheBasedonCounter(Counters counters)
        {
            Setting settingCache = Database.GetSettingRecordById(StaticData.APIS_LOADED_KEY);
            if (settingCache != null)
            {
                // The whole ApiLoaded object is deserialized, changed in memory and written back
                // as one JSON value.
                ApiLoaded apiLoaded = JsonConvert.DeserializeObject<ApiLoaded>(settingCache.Value);
                //today
                if (counters.TodayCounter.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.TODAY, counters.TodayCounter);
                
                //todayNews
                if(counters.News.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.TODAYNEWS, counters.News);
                //todayAlbums
                if(counters.Album.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.TODAYALBUMS, counters.Album);
                //messages
                if(counters.Messages.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.MESSAGES, counters.Messages);
                //Absences
                if(counters.Absences.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.ABSENCES, counters.Absences);
                //applauses
                if(counters.Applauses.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.APPLAUSES, counters.Applauses);
                //Diciplinaris
                if(counters.Diciplinaris.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.DISORDERS, counters.Diciplinaris);
                //Latenesses
                if(counters.Latenesses.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.LATENESSES, counters.Latenesses);
                //Outests
                if(counters.Outests.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.CLASSOUTESTS, counters.Outests);
                //Karbargs
                if(counters.Karbargs.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.KARBARGS, counters.Karbargs);
                //exam
                if(counters.Exams.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.EXAMS, counters.Exams);
                //Vote
                if(counters.Votes.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.VOTES, counters.Votes);
                
                //Reports
                //YREPORTS
                if(counters.Yreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.YREPORTS, counters.Yreports);
                //MREPORTS
                if(counters.Mreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.MREPORTS, counters.Mreports);
                //MTREPORTS
                if(counters.Mtreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.MTREPORTS, counters.Mtreports);
                //PREPORTS
                if(counters.Preports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.PREPORTS, counters.Preports);
                //PTREPORTS
                if(counters.Ptreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.PTREPORTS, counters.Ptreports);
                //DREPORTS
                if(counters.Dreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.DREPORTS, counters.Dreports);
                //PDREPORTS
                if(counters.Pdreports.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.PDREPORTS, counters.Pdreports);

                //No exercises
                if(counters.Noexercises.RequiresUpdate)
                    apiLoaded.UpdateApiLoaded(ApiLoadedList.NOEXERCISES, counters.Noexercises);
                

                // Serialized once after all counters have been applied.
                settingCache.Value = JsonConvert.SerializeObject(apiLoaded);
            }
            Database.SetSettingRecord(settingCache);
        }
        /// <summary>
        /// Returns the deserialized ApiLoaded record, or null when none is stored.
        /// </summary>
        public static ApiLoaded GetApiLoaded()
        {
            Setting settingCache = Database.GetSettingRecordById(StaticData.APIS_LOADED_KEY);
            if (settingCache != null)
                return JsonConvert.DeserializeObject<ApiLoaded>(settingCache.Value);
            return null;
        }
        /// <summary>
        /// Reads, changes and rewrites the single ApiLoaded record, calling ResetApiLoaded on the
        /// one entry given.
        /// </summary>
        public static void UpdateLoadedApiSettingCache(ApiLoadedList apiLoadedList)
        {
            Setting settingCache = Database.GetSettingRecordById(StaticData.APIS_LOADED_KEY);
            if (settingCache != null)
            {
                ApiLoaded apiLoaded = JsonConvert.DeserializeObject<ApiLoaded>(settingCache.Value);
                apiLoaded.ResetApiLoaded(apiLoadedList);
                settingCache.Value = JsonConvert.SerializeObject(apiLoaded);
            }
            Database.SetSettingRecord(settingCache);
        }
        private static void UpdateSettingCache(string id, string val, long modificationTime = 0)
        {
            // Writes through SetSettingRecord with the given id, so each key keeps one record.
            Database.SetSettingRecord(new Setting { SettingId = id, Value = val ,ModificationTime=modificationTime});
        }
        private static Setting LoadSettingCache(string key)
        {
            // Returns the record as stored, or null when the key is absent.
            Setting settingCache = Database.GetSettingRecordById(key);
            if (settingCache != null)
                return settingCache;

            return null;//Otherwise
        }
        /// <summary>
        /// Inserts an album that is not yet stored, or otherwise merges the incoming data into the
        /// stored row.
        /// </summary>
        private static void UpdateAlbumInDatabase(AlbumBean albumBean)
        {
            Album dbAlbum = Database.GetAlbumRecord(albumBean.Id);
            if (dbAlbum == null)
            {
                // New rows are stamped with the current Session's school id.
                dbAlbum = new Album
                {
                    Id = albumBean.Id,
                    SchoolId = Session.SchoolId,
                    Content = albumBean.Content,
                    Icon = albumBean.Icon,
                    Ftitle = albumBean.Ftitle,
                    Year = albumBean.Year,
                    Setting = albumBean.Setting,
                    WriteTime = albumBean.WriteTime
                };
                Database.Insert(dbAlbum);
            }
            else
            {
                if (dbAlbum.Content == null)//if a content has been set, it must not be overwritten
                    dbAlbum.Content = albumBean.Content;

                if (dbAlbum.Icon == null)//if a icon has been set, it must not be overwritten
                    dbAlbum.Icon = albumBean.Icon;

                // Title, year and setting always take the incoming values, even when these are
                // null.
                dbAlbum.Ftitle = albumBean.Ftitle;
                dbAlbum.Year = albumBean.Year;
                dbAlbum.Setting = albumBean.Setting;

                // WriteTime only moves forward: stored 500 and incoming 300 keeps 500, while
                // incoming 700 replaces it.
                if (dbAlbum.WriteTime < albumBean.WriteTime)
                    dbAlbum.WriteTime = albumBean.WriteTime;

                Database.Update(dbAlbum);
            }
        }
        /// <summary>
        /// Same insert-or-merge rules as albums: Content and Img are kept once set, and WriteTime
        /// only increases.
        /// </summary>
        private static void UpdateNewsInDatabase(News news)
        {
            NewsRecord dbNews = Database.GetNewsRecord(news.Id);
            if (dbNews == null)
            {
                dbNews = new NewsRecord
                {
                    Id = news.Id,
                    SchoolId = Session.SchoolId,
                    Content = news.Content,
                    Img = news.Img,
                    Title = news.Title,
                    Abstract = news.Abstract,
                    Date = news.Date,
                    WriteTime = news.WriteTime
                };
                Database.Insert(dbNews);
            }
            else
            {
                if (dbNews.Content == null)//if a content has been set, it must not be overwritten
                    dbNews.Content = news.Content;

                if (dbNews.Img == null)//if a icon has been set, it must not be overwritten
                    dbNews.Img = news.Img;
                
                // Title, abstract and date always take the incoming values.
                dbNews.Title = news.Title;
                dbNews.Abstract = news.Abstract;
                dbNews.Date = news.Date;
                if (dbNews.WriteTime < news.WriteTime)
                    dbNews.WriteTime = news.WriteTime;
                
                Database.Update(dbNews);
            }
        }
    }
}
