namespace SyvaDex
{
    /// <summary>
    /// The kind of scrip basket edited: scrips allowed, scrips restricted, or scrips with their own margin.
    /// </summary>
    public enum ScripBaskType
    {
        AllowedBaskType,
        RestrictedBaskType,
        MarginBaskType
    }
}
