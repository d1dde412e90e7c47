/*
 * Names the server calls the app can make, from the front page through password change and message
 * posting.
 */
namespace pridelia.Models.Api
{
    public enum API
    {
        FRONTPAGE,
        ALBUMS,
        ALBUM,
        MESSAGES,
        DELETE_MESSAGES,
        NEWS,
        ONLINE_EXAMS,
        ONLINE_EXAM,
        PRINCIPALS,
        NO_EXERCISE,
        KARBARGS,
        REPORTS,
        PASSWORD_CHANGE,
        POST_MESSAGE
    }
}
