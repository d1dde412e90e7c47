/*
 * Two menu kinds, RECENT_MENU and NEWS_MENU; RECENT_MENU is the default.
 */
namespace pridelia.Models.UserInterface
{
    public enum MenuType
    {
        RECENT_MENU,
        NEWS_MENU
    }
}
