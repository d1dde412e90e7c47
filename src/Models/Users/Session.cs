/*
 * Keeps process-wide state for the current user: which content areas have been loaded in this run,
 * and the latest UserCounters. Setting one of the area flags also resets the matching counter in
 * Counters.Counters, so SetCounters must run before those setters, which reach through Counters.
 * Counters.TodayCounter reads the daily-content flags here, and Restart clears the flags when a
 * different user code arrives.
 */
using Newtonsoft.Json;
using pridelia.Models.Users;
using pridelia.Helper;

namespace pridelia.Models.Users
{
    public static class Session
    {
        /// <summary>
        /// Backing fields are set directly for the flags whose setters reset counters, because
        /// Counters is still null when this runs. The arrays start all false, sized 5 and 7 to
        /// match the indices their setters read.
        /// </summary>
        static Session()
        {
            SchoolId = 0;
            UserCode = "";
            AyehLoaded = false;
            HadithLoaded = false;
            VerboseLoaded = false;
            QuotationLoaded = false;
            SuccessQuoteLoaded = false;
            JokeLoaded = false;
            MainPageLoaded = false;
            messagesLoaded = false;
            examsLoaded = false;
            votesLoaded = false;
            noExerciseLoaded = false;
            karbargsLoaded = false;
            principalLoaded = new bool[5];
            reportLoaded = new bool[7];
        }

        public static int SchoolId { get; set; }

        public static string UserCode { get; set; }

        public static int ChangesSinceLastRun { get; set; }

        public static bool AyehLoaded { get; set; }

        public static bool HadithLoaded { get; set; }

        public static bool VerboseLoaded { get; set; }

        public static bool QuotationLoaded { get; set; }

        public static bool SuccessQuoteLoaded { get; set; }

        public static bool JokeLoaded { get; set; }

        public static bool MainPageLoaded { get; set; }

        static bool messagesLoaded;
        public static bool MessagesLoaded {
            get { return messagesLoaded; }
            set {
                messagesLoaded = value;
                // Assigning either true or false resets the messages counter, because the reset
                // does not depend on the value.
                Counters.Counters.Messages.Reset();
            }
        }

        static bool examsLoaded;
        public static bool ExamsLoaded
        {
            get { return examsLoaded; }
            set
            {
                examsLoaded = value;
                Counters.Counters.Exams.Reset();
            }
        }

        static bool votesLoaded;
        public static bool VotesLoaded
        {
            get { return votesLoaded; }
            set
            {
                votesLoaded = value;
                Counters.Counters.Votes.Reset();
            }
        }

        static bool noExerciseLoaded;
        public static bool NoExerciseLoaded
        {
            get { return noExerciseLoaded; }
            set
            {
                noExerciseLoaded = value;
                Counters.Counters.Noexercises.Reset();
            }
        }

        static bool karbargsLoaded;
        public static bool KarbargsLoaded
        {
            get { return karbargsLoaded; }
            set
            {
                karbargsLoaded = value;
                Counters.Counters.Karbargs.Reset();
            }
        }

        /// <summary>
        /// The array is also a public field, so writing one element, such as PrincipalLoaded[0] =
        /// true, changes the flag without running the setter; counters reset only when a whole
        /// array is assigned.
        /// </summary>
        public static bool[] principalLoaded;
        public static bool[] PrincipalLoaded
        {
            get { return principalLoaded; }
            set
            {
                // The indices map to Absences, Latenesses, Diciplinaris, Outests and Applauses, so
                // the array needs at least 5 elements. A counter resets only when its flag is true
                // and its Changes is non-zero, so a counter with only Refresh set keeps that
                // count.
                principalLoaded = value;
                if (principalLoaded[0])
                {
                    if (Counters.Counters.Absences.Changes != 0)
                        Counters.Counters.Absences.Reset();
                }
                if (principalLoaded[1])
                {
                    if (Counters.Counters.Latenesses.Changes != 0)
                        Counters.Counters.Latenesses.Reset();
                }
                if (principalLoaded[2])
                {
                    if (Counters.Counters.Diciplinaris.Changes != 0)
                        Counters.Counters.Diciplinaris.Reset();
                }
                if (principalLoaded[3])
                {
                    if (Counters.Counters.Outests.Changes != 0)
                        Counters.Counters.Outests.Reset();
                }
                if (principalLoaded[4])
                {
                    if (Counters.Counters.Applauses.Changes != 0)
                        Counters.Counters.Applauses.Reset();
                }
            }
        }

        public static bool[] reportLoaded;
        public static bool[] ReportLoaded
        {
            get { return reportLoaded; }
            set
            {
                // Needs at least 7 elements; each true index resets its counter unconditionally,
                // unlike PrincipalLoaded, so Refresh is cleared too.
                reportLoaded = value;
                if (reportLoaded[0]) //year
                    Counters.Counters.Yreports.Reset();
                if (reportLoaded[1]) //monthly
                    Counters.Counters.Mreports.Reset();
                if (reportLoaded[2]) //Mtest
                    Counters.Counters.Mtreports.Reset();
                if (reportLoaded[3]) //Presence
                    Counters.Counters.Preports.Reset();
                if (reportLoaded[4]) //Ptest
                    Counters.Counters.Ptreports.Reset();
                if (reportLoaded[5]) //Daily
                    Counters.Counters.Dreports.Reset();
                if (reportLoaded[6]) //PDaily
                    Counters.Counters.Pdreports.Reset();
            }
        }

        public static UserCounters Counters { get; set; }

        /// <summary>
        /// MainPageLoaded is always cleared. The other flags are cleared only when ucode differs
        /// from UserCode, through their backing fields, so no counter is reset.
        /// </summary>
        public static void Restart(string ucode)
        {
            MainPageLoaded = false;
            if (ucode != UserCode)
            {
                AyehLoaded = false;
                HadithLoaded = false;
                VerboseLoaded = false;
                QuotationLoaded = false;
                SuccessQuoteLoaded = false;
                JokeLoaded = false;
                MainPageLoaded = false;
                messagesLoaded = false;
                examsLoaded = false;
                votesLoaded = false;
                noExerciseLoaded = false;
                karbargsLoaded = false;
                principalLoaded = new bool[5];
                reportLoaded = new bool[7];
            }
        }

        public static void SetCounters(UserCounters counters)
        {
            // A null argument installs an empty UserCounters with a fresh Counters and User, so
            // the flag setters above still find counters to reset.
            if(counters == null)
            {
                Counters = new UserCounters();
                Counters.Counters = new Counters();
                Counters.User = new User();

            } else {

                Counters = counters;
                // The cache update runs when this sum is positive; for example, Changes 0 and
                // DailyChanges 3 give 3. When both are 0, the counters are stored without it.
                int changes = counters.Changes + counters.DailyChanges;
                if (changes > 0)
                {
                    DatabaseHelper.UpdateLoadedApiSettingCacheBasedonCounter(counters.Counters);
                }
            }

        }

    }
}
