namespace SyvaDex
{
    /// <summary>
    /// What an accept/reject concerns: a basket (BLU), its cancellation, a line or a sub-line.
    /// </summary>
    public enum OrderInfo
    {
        Blu,
        CancelBlu,
        Line,
        SubLine
    }
}
