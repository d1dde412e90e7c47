/*
 * Sign-in state. UNKNOWN is the first member and so the default value.
 */
namespace pridelia.Models.UserInterface
{
    public enum AutheticationType
    {
        UNKNOWN,
        AUTHENTICATED,
        NOT_AUTHENTICATED
    }
}
