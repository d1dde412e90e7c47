/*
 * Selects which outside news list NewsHelper.LoadExternalNews shows.
 */
namespace pridelia.Models.UserInterface
{
    public enum ExternalNewsType
    {
        QURAN_NEWS,
        SPORT_NEWS,
        KID_NEWS,
        IT_NEWS,
        EDU_NEWS
    }
}
