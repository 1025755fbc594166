// Other builds' key and pattern tables that the order-book, basket and report files of this build
// name (each class only with the members its callers use), in the manner of StringTables.cs: a
// member the code compares, splits on, matches or raises as a property name holds its working value.
namespace SyvaDex
{
    // Named by CustBsktGrpItem.cs: the names of the properties whose setters raise them.
    internal static class vl
    {
        public const string lineItem = nameof(lineItem);
        public const string bluId = nameof(bluId);
        public const string lQtyToPlace = nameof(lQtyToPlace);
    }

    // Named by MarketWatchValidators.cs: every match is masked with '*'.
    internal static class RegexPatterns
    {
        /// <summary>The name of an e-mail id after its first character (the domain stays).</summary>
        public const string strMaskEmailNam = @"(?<=^[^@]+)[^@](?=[^@]*@)";
        /// <summary>Every digit of a mobile number but the last four.</summary>
        public const string strMskMval = @"\d(?=\d{4})";
        /// <summary>A PAN between its first two and last two characters.</summary>
        public const string strMskPan = @"(?<=^.{2,}).(?=.{2,}$)";
    }

    // Named by OrderReportWindow.cs: which step of the order-to-trade report a reply belongs to
    // (compared with each other only).
    internal static class UFT_Keys
    {
        public const string TK_SYMBOL_NAME = nameof(TK_SYMBOL_NAME);
        public const string TK_USER_ID = nameof(TK_USER_ID);
        public const string TK_ALGO_ID = nameof(TK_ALGO_ID);
        public const string TK_ORDER_ALGO_ID = nameof(TK_ORDER_ALGO_ID);
    }

    // Named by CNTLegOrdBookViewModel.cs: its messages (not in the code) and the screen text of a buy.
    internal static class UFT_Display
    {
        public const string BUY = "BUY";
        public const string msg_251001 = "#UFT_Display.msg_251001";
        public const string msg_251002 = "#UFT_Display.msg_251002";
        public const string msg_251003 = "#UFT_Display.msg_251003";
        public const string msg_251004 = "#UFT_Display.msg_251004";
        public const string msg_251005 = "#UFT_Display.msg_251005";
    }

    // Named by ImmediateSliceOrder.xaml.cs: the market policies of its list (compared with the
    // list's items, which ImmediateSliceOrdViewModel.LoadDefaults fills from these).
    internal static class WindowText
    {
        public const string New_OPEN = "Open";
        public const string New_MP_No_Protect = "MP - No Protection";
        public const string New_MP_Protect = "MP - Protection";
    }

    // Named by CustomBasketGrpWinVm.cs (the custom basket group window): its captions and messages
    // (not in the code) and the default it puts in a price or bps box (a value it sends).
    internal static class DValues
    {
        public const string sDefaultInRt = "0";
        public const string sMsgBoxTitleErr = "#DValues.sMsgBoxTitleErr";
        public const string sMsgBoxTitleQuery = "#DValues.sMsgBoxTitleQuery";
        public const string sCsbWinTitleCreateDefaultIn = "#DValues.sCsbWinTitleCreateDefaultIn";
        public const string sCsbBtnContentCreate = "#DValues.sCsbBtnContentCreate";
        public const string sCsbBtnContentOfEdit = "#DValues.sCsbBtnContentOfEdit";
        public const string sCsbBtnTtCreateDefaultIn = "#DValues.sCsbBtnTtCreateDefaultIn";
        public const string INF002 = "#DValues.INF002";
        public const string INF003 = "#DValues.INF003";
        public const string INF014 = "#DValues.INF014";
        public const string INF019 = "#DValues.INF019";
        public const string QTY003 = "#DValues.QTY003";
        public const string QTY004 = "#DValues.QTY004";
    }

    // Named by CustomBasketGrpWinVm.cs: the price types of a custom basket (limit, market), as
    // sent in its orders.
    internal static class EnumSetPrice
    {
        public const string Lp = "LMT";
        public const string Mp = "MKT";
    }

    // Named by CustomBasketGrpWinVm.cs: the sides as the line book shows them.
    internal static class TrnType
    {
        public const string BUY = "BUY";
        public const string SEL = "SELL";
    }

    // Named by CustomBasketGrpWinVm.cs: the basket logic of a stand-alone line and of a line added
    // to a custom basket (compared with the lines' basket logic, which the basket screens send).
    internal static class OMSConstants
    {
        public const string s_NoBsktLogic = "NONE";
        public const string s_CustBsktLogic = "CSB";
    }

    // Named by CustomBasketGrpWinVm.cs: the start of a futures instrument name (only futures may
    // form a custom basket).
    internal static class EnumParseInstru
    {
        public const string SFX = "FUT";
    }

    // Named by CustomBasketGrpWinVm.cs: the role that allows market price baskets.
    internal static class ConstantsBnbTags
    {
        public const string ALLOW_PRICE_OP = nameof(ALLOW_PRICE_OP);
    }

    // Named by Orders_ModifyPopup.cs: the mode mark a custom basket entry shows.
    internal static class Symbol
    {
        public const string _ARROW = "#Symbol._ARROW";
    }
    // Named by SliceOrderWindow.xaml.cs: the screen text of a key. The screen shows order types and
    // keys as they are and an order side as the books do (BUY, SELL), so F1/F2 find the side lists'
    // entries.
    internal static class UTFTrans
    {
        public static string UT(string key) => MilaBex.UFT_Convertor.GetUITransType(key);
    }

    // Named by SliceOrderViewModel.cs: the participant codes of a pro and a broker order (sent as
    // ParticId) and the pcode list's entry for the broker code.
    internal static class ParticType
    {
        public const string _PRO_ = "PRO";
        public const string _BRK_ = "BRK";
        public const string _BROKER_ = "BROKER";
    }

    // Named by SliceOrderViewModel.cs: the window whose being open takes the market types out of
    // the slice order types (the chart's key).
    internal static class UFTWindowName
    {
        public const string ChartViewer = MilaBex.NorenConstants.ChartKey;
    }

    // Named by SliceOrderViewModel.cs: the field separator of its basket files (split on ',' when read).
    internal static class GeneralDelimiter
    {
        public const string FieldDelim = ",";
    }

    // Named by SliceOrderViewModel.cs: the header of its basket files, the names of the fields each
    // column holds (the reader skips the line that starts with "Exchange").
    internal static class ExchPrdctPropsNames
    {
        public const string Exch = nameof(UFT_Stores.MarketWatchItem.Exchange);
        public const string Product = nameof(BasketItemData.Product);
    }

    internal static class ScripPropsNames
    {
        public const string InstrmentNm = nameof(SyreVex.ScripData.InstrumentName);
        public const string SymbolName = nameof(SyreVex.ScripData.SymbolName);
        public const string OptionType = nameof(SyreVex.ScripData.OptionType);
        public const string StrkPrc = nameof(SyreVex.ScripData.StrikePrice);
        public const string Expiry = nameof(SyreVex.ScripData.ExpiryDate);
    }

    internal static class OrdPropsNames
    {
        public const string PriceType = nameof(BasketItemData.PriceType);
        public const string OrderDuration = nameof(BasketItemData.OrdDuration);
    }

    internal static class BasketItemPropsNames
    {
        public const string AcntID = nameof(BasketItemData.AccountId);
        public const string TransType = nameof(BasketItemData.TransType);
        public const string CustFirm = nameof(BasketItemData.CustFirm);
        public const string PriceToFill = nameof(BasketItemData.PriceToFill);
        public const string QtyToFill = nameof(BasketItemData.QtyToFill);
        public const string TriggerPrice = nameof(BasketItemData.TriggerPrice);
        public const string DiscQty = nameof(BasketItemData.DiscQty);
        public const string Remarks = nameof(BasketItemData.Remarks);
        public const string MktProtPerc = nameof(BasketItemData.MktProtPerc);
    }
}
