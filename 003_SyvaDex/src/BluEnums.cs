/// <summary>
/// Integer-coded enums for order levels and row categories; each member has an explicit value, so
/// casts between these enums and int stay fixed even if members are reordered.
/// </summary>
public enum BluOrderLevel : int
{
    Blu = 0,
    Line = 1,
    SubLine = 2,
    CancelBlu = 3,
}

namespace SyvaDex
{
    /// <summary>
    /// Values run without gaps from 0 to 23, with Default last.
    /// </summary>
    public enum BluRowCategory : int
    {
        BluTT = 0,
        BuyBlu = 1,
        SellBlu = 2,
        FixBuy = 3,
        FixSell = 4,
        LineBuy = 5,
        LineSell = 6,
        UnderLineBuy = 7,
        UnderLineSell = 8,
        FixBuyPending = 9,
        FixSellPending = 10,
        SuspendedLine = 11,
        SuspendedUnderline = 12,
        BuyOrder = 13,
        SellOrder = 14,
        BuyTrade = 15,
        SellTrade = 16,
        TradeModifyBuy = 17,
        TradeModifySell = 18,
        CancelOrder = 19,
        Rejectedrder = 20,
        BluAlert = 21,
        BluHold = 22,
        Default = 23,
    }
}
