namespace pridelia.Models.UserInterface
{
    /// <summary>
    /// Three pop modes; NONE is the first member and so the default value.
    /// </summary>
    public enum PagePopMode
    {
        NONE,
        NORMAL,
        MODAL
    }
}
