/*
 * Keeps one OperationCounter for each of the 22 lists the app loads. Updates and resets select a
 * counter through the ApiLoadedList enum, while GetApiLoaded selects one through the API enum plus
 * a string parameter, so both mappings must be extended together when a list is added.
 * InitilizeCounters overwrites every counter with one set of counts, UpdateApiLoaded adds counts
 * to one counter, and ResetApiLoaded clears one.
 */
using pridelia.Models.Users;

namespace pridelia.Models.Api
{
    public class ApiLoaded
    {
        /// <summary>
        /// Every counter is created here, because UpdateCounter, SetCounter and Reset dereference
        /// them without null checks; a new property needs its line here too.
        /// </summary>
        public ApiLoaded()
        {
            LoadedToday = new OperationCounter();            
            LoadedTodayNews = new OperationCounter();
            LoadedTodayAlbums = new OperationCounter();
            LoadedNews = new OperationCounter();
            LoadedAlbums = new OperationCounter();
            LoadedMessages = new OperationCounter();
            LoadedKarbargs = new OperationCounter();
            LoadedNoExercises = new OperationCounter();
            LoadedExams = new OperationCounter();
            LoadedVotes = new OperationCounter();
            LoadedAbsences = new OperationCounter();
            LoadedLateness = new OperationCounter();
            LoadedDisorders = new OperationCounter();
            LoadedClassOutests = new OperationCounter();
            LoadedApplauses = new OperationCounter();
            LoadedYreports = new OperationCounter();
            LoadedMreports = new OperationCounter();
            LoadedMtreports = new OperationCounter();
            LoadedPreports = new OperationCounter();
            LoadedPtreports = new OperationCounter();
            LoadedDreports = new OperationCounter();
            LoadedPdreports = new OperationCounter();
        }

        /// <summary>
        /// Adds the four counts of the argument onto the stored counter for that list. Example: a
        /// stored Add of 2 plus an argument Add of 3 gives 5. A value with no case changes nothing.
        /// </summary>
        public void UpdateApiLoaded(ApiLoadedList apiLoadedList, OperationCounter counter)
        {
            switch (apiLoadedList)
            {
                case ApiLoadedList.TODAY:
                    UpdateCounter(LoadedToday, counter);
                    break;
                case ApiLoadedList.TODAYNEWS:
                    UpdateCounter(LoadedTodayNews, counter);
                    break;
                case ApiLoadedList.TODAYALBUMS:
                    UpdateCounter(LoadedTodayAlbums, counter);
                    break;
                case ApiLoadedList.NEWS:
                    UpdateCounter(LoadedNews, counter);
                    break;
                case ApiLoadedList.ALBUMS:
                    UpdateCounter(LoadedAlbums, counter);
                    break;
                case ApiLoadedList.MESSAGES:
                    UpdateCounter(LoadedMessages, counter);
                    break;
                case ApiLoadedList.KARBARGS:
                    UpdateCounter(LoadedKarbargs, counter);
                    break;
                case ApiLoadedList.NOEXERCISES:
                    UpdateCounter(LoadedNoExercises, counter);
                    break;
                case ApiLoadedList.EXAMS:
                    UpdateCounter(LoadedExams, counter);
                    break;
                case ApiLoadedList.VOTES:
                    UpdateCounter(LoadedVotes, counter);
                    break;
                case ApiLoadedList.ABSENCES:
                    UpdateCounter(LoadedAbsences, counter);
                    break;
                case ApiLoadedList.LATENESSES:
                    UpdateCounter(LoadedLateness, counter);
                    break;
                case ApiLoadedList.DISORDERS:
                    UpdateCounter(LoadedDisorders, counter);
                    break;
                case ApiLoadedList.CLASSOUTESTS:
                    UpdateCounter(LoadedClassOutests, counter);
                    break;
                case ApiLoadedList.APPLAUSES:
                    UpdateCounter(LoadedApplauses, counter);
                    break;
                case ApiLoadedList.YREPORTS:
                    UpdateCounter(LoadedYreports, counter);
                    break;
                case ApiLoadedList.MREPORTS:
                    UpdateCounter(LoadedMreports, counter);
                    break;
                case ApiLoadedList.MTREPORTS:
                    UpdateCounter(LoadedMtreports, counter);
                    break;
                case ApiLoadedList.PREPORTS:
                    UpdateCounter(LoadedPreports, counter);
                    break;
                case ApiLoadedList.PTREPORTS:
                    UpdateCounter(LoadedPtreports, counter);
                    break;
                case ApiLoadedList.DREPORTS:
                    UpdateCounter(LoadedDreports, counter);
                    break;
                case ApiLoadedList.PDREPORTS:
                    UpdateCounter(LoadedPdreports, counter);
                    break;
            }
        }

        /// <summary>
        /// Uses the same enum-to-property mapping as UpdateApiLoaded; a value with no case resets
        /// nothing.
        /// </summary>
        public void ResetApiLoaded(ApiLoadedList apiLoadedList)
        {
            switch (apiLoadedList)
            {
                case ApiLoadedList.TODAY:
                    LoadedToday.Reset();
                    break;
                case ApiLoadedList.TODAYNEWS:
                    LoadedTodayNews.Reset();
                    break;
                case ApiLoadedList.TODAYALBUMS:
                    LoadedTodayAlbums.Reset();
                    break;
                case ApiLoadedList.NEWS:
                    LoadedNews.Reset();
                    break;
                case ApiLoadedList.ALBUMS:
                    LoadedAlbums.Reset();
                    break;
                case ApiLoadedList.MESSAGES:
                    LoadedMessages.Reset();
                    break;
                case ApiLoadedList.KARBARGS:
                    LoadedKarbargs.Reset();
                    break;
                case ApiLoadedList.NOEXERCISES:
                    LoadedNoExercises.Reset();
                    break;
                case ApiLoadedList.EXAMS:
                    LoadedExams.Reset();
                    break;
                case ApiLoadedList.VOTES:
                    LoadedVotes.Reset();
                    break;
                case ApiLoadedList.ABSENCES:
                    LoadedAbsences.Reset();
                    break;
                case ApiLoadedList.LATENESSES:
                    LoadedLateness.Reset();
                    break;
                case ApiLoadedList.DISORDERS:
                    LoadedDisorders.Reset();
                    break;
                case ApiLoadedList.CLASSOUTESTS:
                    LoadedClassOutests.Reset();
                    break;
                case ApiLoadedList.APPLAUSES:
                    LoadedApplauses.Reset();
                    break;
                case ApiLoadedList.YREPORTS:
                    LoadedYreports.Reset();
                    break;
                case ApiLoadedList.MREPORTS:
                    LoadedMreports.Reset();
                    break;
                case ApiLoadedList.MTREPORTS:
                    LoadedMtreports.Reset();
                    break;
                case ApiLoadedList.PREPORTS:
                    LoadedPreports.Reset();
                    break;
                case ApiLoadedList.PTREPORTS:
                    LoadedPtreports.Reset();
                    break;
                case ApiLoadedList.DREPORTS:
                    LoadedDreports.Reset();
                    break;
                case ApiLoadedList.PDREPORTS:
                    LoadedPdreports.Reset();
                    break;
            }
        }

        /// <summary>
        /// Only news, albums, messages, karbargs, no-exercise, online exams, principals and reports
        /// are mapped. Any other API value, or a param1 that matches nothing, returns null, and the
        /// three Today counters can't be reached here.
        /// </summary>
        public OperationCounter GetApiLoaded(API api, string param1 = "")
        {
            OperationCounter operationCounter = null;
            if (api == API.NEWS)
            {
                operationCounter = LoadedNews;
            }
            else if (api == API.ALBUMS)
            {
                operationCounter = LoadedAlbums;
            }
            else if (api == API.MESSAGES)
            {
                operationCounter = LoadedMessages;
            }
            else if (api == API.KARBARGS)
            {
                operationCounter = LoadedKarbargs;
            }
            else if (api == API.NO_EXERCISE)
            {
                operationCounter = LoadedNoExercises;
            }
            else if (api == API.ONLINE_EXAMS)
            {
                // Any param1 other than "Exam", the default empty string included, selects the
                // votes counter.
                operationCounter = param1 == "Exam" ? LoadedExams : LoadedVotes;
            }
            else if (api == API.PRINCIPALS)
            {
                // For principals, param1 is a digit string: "0" Absences, "1" Lateness, "2"
                // Disorders, "3" ClassOutests, "4" Applauses.
                if (param1 == "0")
                {
                    operationCounter = LoadedAbsences;
                }
                // A plain if rather than else if: for "0" this test is false, its else-if chain
                // matches nothing, and Absences stays selected.
                if (param1 == "1")
                {
                    operationCounter = LoadedLateness;
                }
                else if (param1 == "2")
                {
                    operationCounter = LoadedDisorders;
                }
                else if (param1 == "3")
                {
                    operationCounter = LoadedClassOutests;
                }
                else if (param1 == "4")
                {
                    operationCounter = LoadedApplauses;
                }
            }
            else if (api == API.REPORTS)
            {
                // Report kinds are compared with the StaticData report-type strings.
                if (param1 == StaticData.YREPORTS_TYPE)
                {
                    operationCounter = LoadedYreports;
                }
                // As with principals, a separate if: a YREPORTS match falls through this chain
                // unchanged, provided the constants differ.
                if (param1 == StaticData.MREPORTS_TYPE)
                {
                    operationCounter = LoadedMreports;
                }
                else if (param1 == StaticData.MTREPORTS_TYPE)
                {
                    operationCounter = LoadedMtreports;
                }
                else if (param1 == StaticData.PREPORTS_TYPE)
                {
                    operationCounter = LoadedPreports;
                }
                else if (param1 == StaticData.PTREPORTS_TYPE)
                {
                    operationCounter = LoadedPtreports;
                }
                else if (param1 == StaticData.DREPORTS_TYPE)
                {
                    operationCounter = LoadedDreports;
                }
                else if (param1 == StaticData.PDREPORTS_TYPE)
                {
                    operationCounter = LoadedPdreports;
                }
            }
            // null when no branch matched, so callers must check before use.
            return operationCounter;
        }

        /// <summary>
        /// Replaces the counts rather than adding them. Example: a stored Add of 5 with an
        /// opcounter Add of 1 gives 1, where UpdateApiLoaded would give 6.
        /// </summary>
        public void InitilizeCounters(OperationCounter opcounter)
        {
            SetCounter(LoadedToday, opcounter);
            SetCounter(LoadedTodayNews, opcounter);
            SetCounter(LoadedTodayAlbums, opcounter);
            SetCounter(LoadedNews, opcounter);
            SetCounter(LoadedAlbums, opcounter);
            SetCounter(LoadedMessages, opcounter);
            SetCounter(LoadedKarbargs, opcounter);
            SetCounter(LoadedNoExercises, opcounter);
            SetCounter(LoadedExams, opcounter);
            SetCounter(LoadedVotes, opcounter);
            SetCounter(LoadedAbsences, opcounter);
            SetCounter(LoadedLateness, opcounter);
            SetCounter(LoadedDisorders, opcounter);
            SetCounter(LoadedClassOutests, opcounter);
            SetCounter(LoadedApplauses, opcounter);
            SetCounter(LoadedYreports, opcounter);
            SetCounter(LoadedMreports, opcounter);
            SetCounter(LoadedMtreports, opcounter);
            SetCounter(LoadedPreports, opcounter);
            SetCounter(LoadedPtreports, opcounter);
            SetCounter(LoadedDreports, opcounter);
            SetCounter(LoadedPdreports, opcounter);
        }

        /// <summary>
        /// Field-by-field sum into dest; source is only read.
        /// </summary>
        private void UpdateCounter(OperationCounter dest, OperationCounter source)
        {
            dest.Add += source.Add;
            dest.Edit += source.Edit;
            dest.Del += source.Del;
            dest.Refresh += source.Refresh;
        }

        /// <summary>
        /// Field-by-field copy of the four counts into dest.
        /// </summary>
        private void SetCounter(OperationCounter dest, OperationCounter source)
        {
            dest.Add = source.Add;
            dest.Edit = source.Edit;
            dest.Del = source.Del;
            dest.Refresh = source.Refresh;
        }

        /// <summary>
        /// Public setters allow a counter to be replaced or set to null; the methods above assume
        /// each property holds one. LoadedToday, LoadedTodayNews and LoadedTodayAlbums are reached
        /// through ApiLoadedList, InitilizeCounters or these properties.
        /// </summary>
        public OperationCounter LoadedToday { get; set; }

        public OperationCounter LoadedTodayNews { get; set; }

        public OperationCounter LoadedTodayAlbums { get; set; }

        public OperationCounter LoadedNews { get; set; }

        public OperationCounter LoadedAlbums { get; set; }

        public OperationCounter LoadedMessages { get; set; }

        public OperationCounter LoadedKarbargs { get; set; }

        public OperationCounter LoadedNoExercises { get; set; }

        /// <summary>
        /// LoadedExams and LoadedVotes both serve API.ONLINE_EXAMS and are told apart by param1.
        /// </summary>
        public OperationCounter LoadedExams { get; set; }

        public OperationCounter LoadedVotes { get; set; }

        /// <summary>
        /// The five counters from LoadedAbsences to LoadedApplauses share API.PRINCIPALS and are
        /// chosen by param1 "0" to "4".
        /// </summary>
        public OperationCounter LoadedAbsences { get; set; }

        public OperationCounter LoadedLateness { get; set; }

        public OperationCounter LoadedDisorders { get; set; }

        public OperationCounter LoadedClassOutests { get; set; }

        public OperationCounter LoadedApplauses { get; set; }

        /// <summary>
        /// The seven report counters share API.REPORTS and are chosen by the StaticData report-type
        /// strings.
        /// </summary>
        public OperationCounter LoadedYreports { get; set; }

        public OperationCounter LoadedMreports { get; set; }

        public OperationCounter LoadedMtreports { get; set; }

        public OperationCounter LoadedPreports { get; set; }

        public OperationCounter LoadedPtreports { get; set; }

        public OperationCounter LoadedDreports { get; set; }

        public OperationCounter LoadedPdreports { get; set; }

    }
}
