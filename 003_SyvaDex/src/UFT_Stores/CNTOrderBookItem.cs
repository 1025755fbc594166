namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// A row of the CNT (cover/bracket and trigger) order books: an order row that the order
    /// forms take separately from a regular order row (they overload on both).
    /// </summary>
    public sealed class CNTOrderBookItem : OrderBookItem
    {
    }
}
