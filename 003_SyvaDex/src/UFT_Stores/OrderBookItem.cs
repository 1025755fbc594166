/*
 * Holds one order's display values as change-notifying properties, grouped by identity, account,
 * scrip, order, state and times, plus one static update point shared by every row. A few values
 * are derived rather than stored: the scrip columns read through mwItem, LegCount through legCount
 * and PlacedBy through User. Their owning setters raise the extra notifications by hand, after
 * SetProperty reports a change. The row's checks (accept, exit, expiry) read only its own
 * OrderState, UnfilledSize and TradingSymbol, together with the market watch row the caller passes
 * in.
 */
using System;
using System.Globalization;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one order of the order books. UFTClassParser fills it from the order
    /// broadcasts (SafBroadcastParams): quantities as display quantities, prices in rupees, times as
    /// text. A multi-leg order keeps its legs in Leg1Info..Leg4Info and shows them as child rows
    /// (ID/ParentID). Every setter stores and notifies only on a real change. Not sealed: the CNT
    /// book's rows (CNTOrderBookItem) are order rows too.
    /// </summary>
    public class OrderBookItem : ObservableObject
    {
        /// <summary>
        /// The latest order update seen (Noren time stamp and its nanoseconds as one number), from
        /// which an order recovery resumes.
        /// </summary>
        public static ulong LastOrderUpdatePoint { get; private set; }

        /// <summary>
        /// Records the point of an order update in LastOrderUpdatePoint when it is later than the one stored.
        /// </summary>
        public static void NormalizeFromVector(ulong norenTimeStamp, ulong norenNsecs)
        {
            // Seconds are scaled to nanoseconds before the nanosecond part is added, so one number
            // orders updates by both parts. For example, time stamp 100 and nanoseconds 250 give
            // 100,000,000,250. This ordering holds only while norenNsecs stays below
            // 1,000,000,000. A larger value spills into the seconds and can rank an update above a
            // later one.
            ulong point = norenTimeStamp * 1_000_000_000UL + norenNsecs;
            // Only a strictly later point is kept, so an older or repeated update (as an order
            // recovery replays) never moves the mark back. Since the mark starts at 0, the first
            // update with a non-zero point is always recorded.
            if (point > LastOrderUpdatePoint)
            {
                LastOrderUpdatePoint = point;
            }
        }

        // identity
        private string _OrderNum;
        public string OrderNum { get => _OrderNum; set => SetProperty(ref _OrderNum, value); }
        private string _ExchOrderNumber;
        public string ExchOrderNumber { get => _ExchOrderNumber; set => SetProperty(ref _ExchOrderNumber, value); }
        private string _SnoNorenOrdNum;
        public string SnoNorenOrdNum { get => _SnoNorenOrdNum; set => SetProperty(ref _SnoNorenOrdNum, value); }
        private string _SnoOrderType;
        public string SnoOrderType { get => _SnoOrderType; set => SetProperty(ref _SnoOrderType, value); }
        private string _GuiID;
        public string GuiID { get => _GuiID; set => SetProperty(ref _GuiID, value); }
        private string _OrgGuiID;
        public string OrgGuiID { get => _OrgGuiID; set => SetProperty(ref _OrgGuiID, value); }
        private string _GTTOrdId;
        public string GTTOrdId { get => _GTTOrdId; set => SetProperty(ref _GTTOrdId, value); }
        private string _BasketOrdId;
        public string BasketOrdId { get => _BasketOrdId; set => SetProperty(ref _BasketOrdId, value); }
        private string _LineOrdId;
        public string LineOrdId { get => _LineOrdId; set => SetProperty(ref _LineOrdId, value); }
        private string _SubLineOrdId;
        public string SubLineOrdId { get => _SubLineOrdId; set => SetProperty(ref _SubLineOrdId, value); }
        private string _PId;
        public string PId { get => _PId; set => SetProperty(ref _PId, value); }
        private long _ID;
        /// <summary>
        /// ID and ParentID are the link the order books use between a multi-leg parent row and its
        /// child rows. A child carries its parent's ID in ParentID.
        /// </summary>
        public long ID { get => _ID; set => SetProperty(ref _ID, value); }
        private long _ParentID;
        public long ParentID { get => _ParentID; set => SetProperty(ref _ParentID, value); }
        private uint _KidId;
        public uint KidId { get => _KidId; set => SetProperty(ref _KidId, value); }
        private int _index;
        public int index { get => _index; set => SetProperty(ref _index, value); }
        private bool _bHasChildren;
        public bool bHasChildren { get => _bHasChildren; set => SetProperty(ref _bHasChildren, value); }
        private string _LegName;
        public string LegName { get => _LegName; set => SetProperty(ref _LegName, value); }
        private OrderBookItem _Leg1Info;
        /// <summary>
        /// Each leg is itself an OrderBookItem, so a leg row has the same columns and checks as a
        /// plain order row.
        /// </summary>
        public OrderBookItem Leg1Info { get => _Leg1Info; set => SetProperty(ref _Leg1Info, value); }
        private OrderBookItem _Leg2Info;
        public OrderBookItem Leg2Info { get => _Leg2Info; set => SetProperty(ref _Leg2Info, value); }
        private OrderBookItem _Leg3Info;
        public OrderBookItem Leg3Info { get => _Leg3Info; set => SetProperty(ref _Leg3Info, value); }
        private OrderBookItem _Leg4Info;
        public OrderBookItem Leg4Info { get => _Leg4Info; set => SetProperty(ref _Leg4Info, value); }

        // account
        private string _Account;
        public string Account { get => _Account; set => SetProperty(ref _Account, value); }
        private string _AccountName;
        public string AccountName { get => _AccountName; set => SetProperty(ref _AccountName, value); }
        private string _CreatedBy;
        public string CreatedBy { get => _CreatedBy; set => SetProperty(ref _CreatedBy, value); }
        private string _ModifiedBy;
        public string ModifiedBy { get => _ModifiedBy; set => SetProperty(ref _ModifiedBy, value); }
        private string _BrokerId;
        public string BrokerId { get => _BrokerId; set => SetProperty(ref _BrokerId, value); }
        private string _RegionId;
        public string RegionId { get => _RegionId; set => SetProperty(ref _RegionId, value); }
        private string _LocationId;
        public string LocationId { get => _LocationId; set => SetProperty(ref _LocationId, value); }
        private string _ExchAcId;
        public string ExchAcId { get => _ExchAcId; set => SetProperty(ref _ExchAcId, value); }
        private string _ExchUserId;
        public string ExchUserId { get => _ExchUserId; set => SetProperty(ref _ExchUserId, value); }
        private string _ExchUserInfo;
        public string ExchUserInfo { get => _ExchUserInfo; set => SetProperty(ref _ExchUserInfo, value); }
        private string _CustFirm;
        public string CustFirm { get => _CustFirm; set => SetProperty(ref _CustFirm, value); }
        private string _PCode;
        public string PCode { get => _PCode; set => SetProperty(ref _PCode, value); }
        private string _PanNum;
        public string PanNum { get => _PanNum; set => SetProperty(ref _PanNum, value); }

        // scrip
        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }
        private string _SpreadTrdSymbol;
        public string SpreadTrdSymbol { get => _SpreadTrdSymbol; set => SetProperty(ref _SpreadTrdSymbol, value); }
        private string _DSToken;
        public string DSToken { get => _DSToken; set => SetProperty(ref _DSToken, value); }
        private string _InteropExchSeg;
        public string InteropExchSeg { get => _InteropExchSeg; set => SetProperty(ref _InteropExchSeg, value); }
        private int _PreciPoints;
        public int PreciPoints { get => _PreciPoints; set => SetProperty(ref _PreciPoints, value); }
        private string _auctionNum;
        public string auctionNum { get => _auctionNum; set => SetProperty(ref _auctionNum, value); }

        // order
        private string _TransactionType;
        public string TransactionType { get => _TransactionType; set => SetProperty(ref _TransactionType, value); }
        private int _TransTypeCode;
        public int TransTypeCode { get => _TransTypeCode; set => SetProperty(ref _TransTypeCode, value); }
        private string _PriceType;
        public string PriceType { get => _PriceType; set => SetProperty(ref _PriceType, value); }
        private string _Product;
        public string Product { get => _Product; set => SetProperty(ref _Product, value); }
        private string _OrdDuration;
        public string OrdDuration { get => _OrdDuration; set => SetProperty(ref _OrdDuration, value); }
        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }
        private string _OrgOrdSrc;
        public string OrgOrdSrc { get => _OrgOrdSrc; set => SetProperty(ref _OrgOrdSrc, value); }
        private string _OrdRemarks;
        public string OrdRemarks { get => _OrdRemarks; set => SetProperty(ref _OrdRemarks, value); }
        private string _FixRemarks;
        public string FixRemarks { get => _FixRemarks; set => SetProperty(ref _FixRemarks, value); }
        private string _uiDevcode;
        public string uiDevcode { get => _uiDevcode; set => SetProperty(ref _uiDevcode, value); }
        private string _IsAmoOrder;
        public string IsAmoOrder { get => _IsAmoOrder; set => SetProperty(ref _IsAmoOrder, value); }
        private bool _IsBlockDeal;
        public bool IsBlockDeal { get => _IsBlockDeal; set => SetProperty(ref _IsBlockDeal, value); }
        private bool _IsBasketOrder;
        public bool IsBasketOrder { get => _IsBasketOrder; set => SetProperty(ref _IsBasketOrder, value); }
        private bool _IsAggrBlu;
        public bool IsAggrBlu { get => _IsAggrBlu; set => SetProperty(ref _IsAggrBlu, value); }
        private string _NoOfinst;
        public string NoOfinst { get => _NoOfinst; set => SetProperty(ref _NoOfinst, value); }
        private string _AlgoName;
        public string AlgoName { get => _AlgoName; set => SetProperty(ref _AlgoName, value); }
        private string _AlgoId;
        public string AlgoId { get => _AlgoId; set => SetProperty(ref _AlgoId, value); }
        private string _AlgoCat;
        public string AlgoCat { get => _AlgoCat; set => SetProperty(ref _AlgoCat, value); }
        private long _Quantity;
        /// <summary>
        /// Quantities here are display quantities as the parser fills them. None of these setters
        /// relates them to each other; for example, UnfilledSize is not recomputed from Quantity
        /// and TotalFillQty.
        /// </summary>
        public long Quantity { get => _Quantity; set => SetProperty(ref _Quantity, value); }
        private long _DiscQty;
        public long DiscQty { get => _DiscQty; set => SetProperty(ref _DiscQty, value); }
        private long _UnfilledSize;
        /// <summary>
        /// AllowExitOrder reads UnfilledSize, so an open order whose unfilled size is 0 cannot be
        /// exited.
        /// </summary>
        public long UnfilledSize { get => _UnfilledSize; set => SetProperty(ref _UnfilledSize, value); }
        private long _TotalFillQty;
        public long TotalFillQty { get => _TotalFillQty; set => SetProperty(ref _TotalFillQty, value); }
        private long _CancelQty;
        public long CancelQty { get => _CancelQty; set => SetProperty(ref _CancelQty, value); }
        private long _FillQty;
        public long FillQty { get => _FillQty; set => SetProperty(ref _FillQty, value); }
        private double _Price;
        public double Price { get => _Price; set => SetProperty(ref _Price, value); }
        private double _TriggerPrice;
        public double TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }
        private double _StopPrice;
        public double StopPrice { get => _StopPrice; set => SetProperty(ref _StopPrice, value); }
        private double _ProfitPrice;
        public double ProfitPrice { get => _ProfitPrice; set => SetProperty(ref _ProfitPrice, value); }
        private double _TrailingPrice;
        public double TrailingPrice { get => _TrailingPrice; set => SetProperty(ref _TrailingPrice, value); }
        private double _MktProtPerc;
        public double MktProtPerc { get => _MktProtPerc; set => SetProperty(ref _MktProtPerc, value); }
        private double _FillPrice;
        public double FillPrice { get => _FillPrice; set => SetProperty(ref _FillPrice, value); }
        private double _FillAvgPrice;
        public double FillAvgPrice { get => _FillAvgPrice; set => SetProperty(ref _FillAvgPrice, value); }
        private string _FillTime;
        public string FillTime { get => _FillTime; set => SetProperty(ref _FillTime, value); }

        // the price of a basket line order that the order was placed at
        private double _afpn;
        public double afpn { get => _afpn; set => SetProperty(ref _afpn, value); }

        // state
        private string _OrderStatus;
        public string OrderStatus { get => _OrderStatus; set => SetProperty(ref _OrderStatus, value); }
        private string _UIStatus;
        public string UIStatus { get => _UIStatus; set => SetProperty(ref _UIStatus, value); }
        private string _OrderState;
        /// <summary>
        /// IsOpen compares OrderState to UFTConstants.UFT_ORDERSTATUSTYPE_OPEN, and OFSOrdersStore
        /// uses the same value to place a new row in the open book or the completed book. A row
        /// whose state is anything else, including null, counts as not open.
        /// </summary>
        public string OrderState { get => _OrderState; set => SetProperty(ref _OrderState, value); }
        private string _ReportType;
        public string ReportType { get => _ReportType; set => SetProperty(ref _ReportType, value); }
        private string _OrderText;
        public string OrderText { get => _OrderText; set => SetProperty(ref _OrderText, value); }
        private string _curOrderText;
        public string curOrderText { get => _curOrderText; set => SetProperty(ref _curOrderText, value); }
        private bool _IsRejected;
        public bool IsRejected { get => _IsRejected; set => SetProperty(ref _IsRejected, value); }
        private string _RejBy;
        public string RejBy { get => _RejBy; set => SetProperty(ref _RejBy, value); }

        // times
        private string _NorenTimeStamp;
        /// <summary>
        /// The time stamps are kept as text for display; LastOrderUpdatePoint is fed separately
        /// through NormalizeFromVector with numeric values, not parsed from these strings.
        /// </summary>
        public string NorenTimeStamp { get => _NorenTimeStamp; set => SetProperty(ref _NorenTimeStamp, value); }
        private string _lNorenTimeStamp;
        public string lNorenTimeStamp { get => _lNorenTimeStamp; set => SetProperty(ref _lNorenTimeStamp, value); }
        private string _MLNorenTimeStamp;
        public string MLNorenTimeStamp { get => _MLNorenTimeStamp; set => SetProperty(ref _MLNorenTimeStamp, value); }
        private string _NorenOrgTimeStamp;
        public string NorenOrgTimeStamp { get => _NorenOrgTimeStamp; set => SetProperty(ref _NorenOrgTimeStamp, value); }
        private string _NorenNSec;
        public string NorenNSec { get => _NorenNSec; set => SetProperty(ref _NorenNSec, value); }
        private string _ExchTimeStamp;
        public string ExchTimeStamp { get => _ExchTimeStamp; set => SetProperty(ref _ExchTimeStamp, value); }
        private string _lExchTimeStamp;
        public string lExchTimeStamp { get => _lExchTimeStamp; set => SetProperty(ref _lExchTimeStamp, value); }
        private string _NorenExchNSec;
        public string NorenExchNSec { get => _NorenExchNSec; set => SetProperty(ref _NorenExchNSec, value); }

        private MarketWatchItem _mwItem;
        /// <summary>
        /// The market watch row of the order's scrip. The scrip values Instr, SymName, OpType,
        /// StrikePrice and ExpDate read through it, so replacing it notifies them too.
        /// </summary>
        public MarketWatchItem mwItem
        {
            get => _mwItem;
            set
            {
                // SetProperty returns false when the new row equals the stored one, so the
                // dependent notifications fire only on a real change. Instr, SymName, OpType,
                // StrikePrice and ExpDate have no setters of their own. Without these calls, a
                // grid bound to them would keep showing the old scrip's values after mwItem is
                // replaced.
                if (!SetProperty(ref _mwItem, value)) return;
                OnPropertyChanged(nameof(Instr));
                OnPropertyChanged(nameof(SymName));
                OnPropertyChanged(nameof(OpType));
                OnPropertyChanged(nameof(StrikePrice));
                OnPropertyChanged(nameof(ExpDate));
            }
        }

        /// <summary>
        /// With no market watch row, the text values are null and StrikePrice is 0. A row without a
        /// scrip therefore shows empty cells and a zero strike instead of failing.
        /// </summary>
        public string Instr => mwItem?.InstrumentName;
        public string SymName => mwItem?.SymbolName;
        public string OpType => mwItem?.OptionType;
        public double StrikePrice => mwItem?.StrikePrice ?? 0;
        public string ExpDate => mwItem?.ExpiryDate;

        private int _legCount;
        /// <summary>The number of legs of the order (1 for a plain order); LegCount reads it too.</summary>
        public int legCount
        {
            get => _legCount;
            set
            {
                // LegCount has no backing field of its own, so its change notice must be raised
                // here whenever legCount really changes.
                if (!SetProperty(ref _legCount, value)) return;
                OnPropertyChanged(nameof(LegCount));
            }
        }

        /// <summary>
        /// Returns the same stored value as legCount; the two names exist so that bindings to
        /// either one see the same number.
        /// </summary>
        public int LegCount => _legCount;

        private string _User;
        /// <summary>The user the order belongs to; PlacedBy reads it too.</summary>
        public string User
        {
            get => _User;
            set
            {
                // PlacedBy reads _User directly, so this is the only place where a change to it is
                // announced.
                if (!SetProperty(ref _User, value)) return;
                OnPropertyChanged(nameof(PlacedBy));
            }
        }

        public string PlacedBy => _User;

        /// <summary>
        /// An order pending acceptance (a request of another user or an OFS bid) can be accepted
        /// while it is open.
        /// </summary>
        public bool AllowAcceptOrder()
        {
            // Accepting needs nothing beyond the open state: no quantity or leg check applies
            // here, unlike AllowExitOrder.
            return IsOpen();
        }

        /// <summary>
        /// Only an order that is still open (not filled, cancelled or rejected) can be exited.
        /// </summary>
        public bool AllowExitOrder()
        {
            // Both conditions must hold. An open order with UnfilledSize 0 returns false, and so
            // does a filled, cancelled or rejected order whatever its unfilled size.
            return IsOpen() && UnfilledSize > 0;
        }

        private bool IsOpen()
        {
            // This is an exact string comparison, so a differently cased state or a null
            // OrderState is treated as not open.
            return OrderState == UFTConstants.UFT_ORDERSTATUSTYPE_OPEN;
        }

        /// <summary>
        /// The order can be worked on: its scrip is known and not past its expiry date. For a
        /// single order (bSingle) the reason is shown to the user; in a multi-selection a failing
        /// row is just left out.
        /// </summary>
        public bool DataIsValid_Expiry(MarketWatchItem mw, bool bSingle)
        {
            // The reason stays null while every check passes; a null reason at the end is what
            // makes the method return true.
            string reason = null;
            // A missing row and a row without ScripInfo are treated the same way. The message
            // names this order's TradingSymbol, not anything from mw, since mw may be null here.
            if (mw?.ScripInfo == null)
            {
                reason = $"Scrip {TradingSymbol} not found";
            }
            else if (!string.IsNullOrEmpty(mw.ExpiryDate)
                && DateTime.TryParse(mw.ExpiryDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry)
                && expiry.Date < DateTime.Today)
            {
                // The expiry is parsed with the invariant culture and compared by date only. A
                // scrip that expires today is still valid; only a strictly earlier date fails. An
                // empty or unparsable ExpiryDate skips this check, so such a scrip passes.
                reason = $"Scrip {TradingSymbol} has expired";
            }

            if (reason == null)
            {
                return true;
            }
            // A failing row always returns false, but only a single-order action shows the reason.
            // In a multi-selection the row is dropped silently, so the user is not shown one
            // message box per row.
            if (bSingle)
            {
                // The message box is owned by the main window and uses the info icon; the method
                // returns false only after the user has dismissed it.
                UFT_Helper.ShowMessageBox(App.MainWindow, "Order Book", reason, MilaBex.NorenConstants.IconType.Info);
            }
            return false;
        }
    }
}
