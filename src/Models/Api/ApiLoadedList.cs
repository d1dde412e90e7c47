/*
 * Names the tracked sections: today, news and albums, messages, the principal kinds and each
 * report type.
 */
namespace pridelia.Models.Api
{
    public enum ApiLoadedList
    {
        TODAY,
        TODAYNEWS,
        TODAYALBUMS,
        NEWS,
        ALBUMS,
        MESSAGES,
        KARBARGS,
        NOEXERCISES,
        EXAMS,
        VOTES,
        ABSENCES,
        LATENESSES,
        DISORDERS,
        CLASSOUTESTS,
        APPLAUSES,
        YREPORTS,
        MREPORTS,
        MTREPORTS,
        PREPORTS,
        PTREPORTS,
        DREPORTS,
        PDREPORTS
    }
}
