namespace SyvaDex
{
    /// <summary>
    /// The order tab's default that a selection changes (TabOrderVModel.SetOrderVal); None only
    /// makes sure the entry of the exchange and level exists.
    /// </summary>
    public enum OrderTabItems
    {
        None,
        Products,
        OrderType,
        Duration,
        DiscQty
    }
}
