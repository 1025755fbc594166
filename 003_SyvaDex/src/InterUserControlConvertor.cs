/*
 * Declares enums for a field's value source and the conversion to apply, plus the
 * colour-customisation categories.
 */
namespace SyvaDex
{
    public enum FieldSrc { Proto, ScripData, MarketFeed, Derived, Unknwn }
    public enum ConvType { INPAI, INRUP, INLOT, INWTS, INUNIX, None }
}

namespace SyvaDex.UFT_Stores
{
    public enum ColorCustomize { BluTT, BuyBlu, SellBlu, FixBuy, FixSell, LineBuy, LineSell, UnderLineBuy, UnderLineSell, FixBuyPending, FixSellPending, SuspendedLine, SuspendedUnderline, BuyOrder, SellOrder, BuyTrade, SellTrade, TradeModifyBuy, TradeModifySell, CancelOrder, Rejectedrder, BluAlert, BluHold, Default }
}
