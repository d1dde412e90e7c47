/*
 * Tracks change counts per content area, read from JSON. Counters holds one OperationCounter per
 * area, and OperationCounter sums its add, edit and delete counts into Changes and adds refresh
 * for RequiresUpdate. TodayCounter combines five daily-content counters, reading the static
 * Session flags so that it includes only the areas already loaded; its setter clears those same
 * counters.
 */
using Newtonsoft.Json;

namespace pridelia.Models.Users
{
    public class Counters
    {
        /// <summary>
        /// Every counter is created here, so code that calls Reset or reads Changes on them, such
        /// as the Session setters, finds an object even when the JSON omits that key.
        /// </summary>
        public Counters()
        {
            Messages = new OperationCounter();
            Ayeh = new OperationCounter();
            Hadis = new OperationCounter();
            Quote = new OperationCounter();
            Verbose = new OperationCounter();
            Joke = new OperationCounter();
            News = new OperationCounter();
            Album = new OperationCounter();
            Exams = new OperationCounter();
            Votes = new OperationCounter();
            Yreports = new OperationCounter();
            Mreports = new OperationCounter();
            Preports = new OperationCounter();
            Dreports = new OperationCounter();
            Pdreports = new OperationCounter();
            Mtreports = new OperationCounter();
            Ptreports = new OperationCounter();
            Karbargs = new OperationCounter();
            Noexercises = new OperationCounter();
            Absences = new OperationCounter();
            Latenesses = new OperationCounter();
            Applauses = new OperationCounter();
            Diciplinaris = new OperationCounter();
            Outests = new OperationCounter();
        }

        [JsonProperty("slogin")]
        public int Slogin { get; set; }

        [JsonProperty("plogin")]
        public int Plogin { get; set; }

        [JsonProperty("flogin")]
        public int Flogin { get; set; }

        [JsonProperty("messages")]
        public OperationCounter Messages { get; set; }

        [JsonProperty("ayeh")]
        public OperationCounter Ayeh { get; set; }

        [JsonProperty("hadis")]
        public OperationCounter Hadis { get; set; }

        [JsonProperty("quote")]
        public OperationCounter Quote { get; set; }

        [JsonProperty("verbose")]
        public OperationCounter Verbose { get; set; }

        [JsonProperty("joke")]
        public OperationCounter Joke { get; set; }

        [JsonProperty("news")]
        public OperationCounter News { get; set; }

        [JsonProperty("album")]
        public OperationCounter Album { get; set; }

        [JsonProperty("exams")]
        public OperationCounter Exams { get; set; }

        [JsonProperty("votes")]
        public OperationCounter Votes { get; set; }
        
        [JsonProperty("yreports")]
        public OperationCounter Yreports { get; set; }
        
        [JsonProperty("mreports")]
        public OperationCounter Mreports { get; set; }
        
        [JsonProperty("preports")]
        public OperationCounter Preports { get; set; }

        [JsonProperty("dreports")]
        public OperationCounter Dreports { get; set; }

        [JsonProperty("pdreports")]
        public OperationCounter Pdreports { get; set; }

        [JsonProperty("mtreports")]
        public OperationCounter Mtreports { get; set; }

        [JsonProperty("ptreports")]
        public OperationCounter Ptreports { get; set; }

        [JsonProperty("karbargs")]
        public OperationCounter Karbargs { get; set; }

        [JsonProperty("noexercises")]
        public OperationCounter Noexercises { get; set; }

        [JsonProperty("absences")]
        public OperationCounter Absences { get; set; }

        [JsonProperty("latenesses")]
        public OperationCounter Latenesses { get; set; }

        [JsonProperty("applauses")]
        public OperationCounter Applauses { get; set; }

        [JsonProperty("diciplinaris")]
        public OperationCounter Diciplinaris { get; set; }

        [JsonProperty("outests")]
        public OperationCounter Outests { get; set; }

        [JsonProperty("pwdchange")]
        public bool Pwdchange { get; set; }
        
        private OperationCounter todayCounter;

        public OperationCounter TodayCounter {
            // Each read builds a fresh counter whose Add is the sum of Changes for the loaded
            // areas, while Edit, Del and Refresh stay 0. Example: AyehLoaded true with
            // Ayeh.Changes 2, HadithLoaded false with Hadis.Changes 5, and QuotationLoaded true
            // with Quote.Changes 1 give Add = 3.
            get {
                todayCounter = new OperationCounter();

                if (Session.AyehLoaded) todayCounter.Add += Ayeh == null ? 0 : Ayeh.Changes;
                if (Session.HadithLoaded) todayCounter.Add += Hadis == null ? 0 : Hadis.Changes;
                // Quote counts when either quotation flag is set; a counter that the JSON sets to
                // null adds 0.
                if (Session.QuotationLoaded || Session.SuccessQuoteLoaded) todayCounter.Add += Quote == null ? 0 : Quote.Changes;
                if (Session.VerboseLoaded) todayCounter.Add += Verbose == null ? 0 : Verbose.Changes;
                if (Session.JokeLoaded) todayCounter.Add += Joke == null ? 0 : Joke.Changes;

                return todayCounter; 
            }
            // The assigned value is ignored: any assignment zeroes the five daily counters, so
            // later reads return 0 until those counters change again.
            set {
                Ayeh.Reset();
                Hadis.Reset();
                Quote.Reset();
                Verbose.Reset();
                Joke.Reset();
                todayCounter = new OperationCounter();
            }
        }
    }

    /// <summary>
    /// Four counts for one area, read from JSON: added, edited and deleted items, plus a refresh
    /// count.
    /// </summary>
    public class OperationCounter
    {
        [JsonProperty("add")]
        public int Add { get; set; }

        [JsonProperty("edit")]
        public int Edit { get; set; }

        [JsonProperty("del")]
        public int Del { get; set; }


        [JsonProperty("refresh")]
        public int Refresh { get; set; }

        /// <summary>
        /// Refresh is left out here but counted by RequiresUpdate: Add 0, Edit 0, Del 0 and Refresh
        /// 1 give Changes 0, yet RequiresUpdate is true.
        /// </summary>
        public int Changes { get { return Add + Edit + Del; } }

        public bool RequiresUpdate {
            get
            {
                int counter = Add + Edit + Del + Refresh;
                return counter > 0;
            }
        }

        /// <summary>
        /// Zeroes all four counts, so afterwards Changes is 0 and RequiresUpdate is false.
        /// </summary>
        public void Reset()
        {
            Add = 0;
            Edit = 0;
            Del = 0;
            Refresh = 0;
        }
    }
}
