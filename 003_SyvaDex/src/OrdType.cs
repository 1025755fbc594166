namespace SyvaDex
{
    /// <summary>
    /// Kind of order an order-book log line is written for.
    /// </summary>
    public enum OrdType
    {
        LMT,
        MKT,
        Spread
    }
}
