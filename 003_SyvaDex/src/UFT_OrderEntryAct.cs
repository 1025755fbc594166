namespace SyvaDex
{
    /// <summary>
    /// What an order form is opened for: a new buy or sell, or the modification of a buy or sell.
    /// </summary>
    public enum UFT_OrderEntryAct
    {
        OE_Buy,
        OE_Sell,
        OE_ModifyBuy,
        OE_ModifySell
    }
}
