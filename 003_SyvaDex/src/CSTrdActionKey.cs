namespace SyvaDex
{
    /// <summary>
    /// Where a custom trade-file column takes its value from: nothing, the scrip, the line, the order update (SAF) or the book row.
    /// </summary>
    public enum CSTrdActionKey
    {
        None,
        Scrip,
        Line,
        Saf,
        Book
    }
}
