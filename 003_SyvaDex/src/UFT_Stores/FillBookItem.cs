/*
 * Holds one fill as a row of bindable properties, plus one static value that every row shares.
 * NormalizeFromVector folds each fill's time stamp and nanoseconds into LastFillPoint, which only
 * ever moves forward. The instance properties are plain backing fields with no logic between them,
 * so nothing here keeps related values in step. The one exception is ScripInfo, whose setter also
 * raises a change notice for the derived SymName.
 */
using System;
using System.Windows.Media;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one fill (trade) of the fill books. UFTClassParser and the trade stores fill it
    /// from the fill broadcasts: quantities as display quantities, prices in rupees, times as text.
    /// Every setter stores and notifies only on a real change.
    /// </summary>
    public sealed class FillBookItem : ObservableObject
    {
        /// <summary>
        /// The latest fill seen (Noren time stamp and its nanoseconds as one number), from which a
        /// trade recovery resumes.
        /// </summary>
        public static ulong LastFillPoint { get; private set; }

        /// <summary>
        /// Records the point of a fill in LastFillPoint when it is later than the one stored.
        /// </summary>
        public static void NormalizeFromVector(ulong norenTimeStamp, ulong norenNsecs)
        {
            // Scales the time stamp to nanoseconds and adds the nanosecond part, so points order
            // by time stamp first and nanoseconds second; for example, 100 and 5 give
            // 100000000005. That order holds only while norenNsecs is below 1,000,000,000 and the
            // product stays below the ulong limit, that is, for a time stamp under about 1.8e10.
            ulong point = norenTimeStamp * 1_000_000_000UL + norenNsecs;
            // The strict comparison leaves the stored point unchanged for an equal or earlier
            // fill, so a fill seen twice or out of order never moves it back. LastFillPoint starts
            // at 0, so the first nonzero point always replaces it.
            if (point > LastFillPoint)
            {
                // The setter is private, so this method is the only place LastFillPoint changes,
                // and it is shared by every row rather than kept per fill.
                LastFillPoint = point;
            }
        }

        // identity
        private string _FillId;
        /// <summary>
        /// Each property below is a bare field behind SetProperty; the class checks nothing about
        /// these ids and links no row to another.
        /// </summary>
        public string FillId { get => _FillId; set => SetProperty(ref _FillId, value); }
        private string _OrderNumber;
        public string OrderNumber { get => _OrderNumber; set => SetProperty(ref _OrderNumber, value); }
        private string _ExchOrderNumber;
        public string ExchOrderNumber { get => _ExchOrderNumber; set => SetProperty(ref _ExchOrderNumber, value); }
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
        private string _StreamId;
        public string StreamId { get => _StreamId; set => SetProperty(ref _StreamId, value); }

        // account
        private string _Account;
        public string Account { get => _Account; set => SetProperty(ref _Account, value); }
        private string _OrgAccount;
        public string OrgAccount { get => _OrgAccount; set => SetProperty(ref _OrgAccount, value); }
        private string _AccountName;
        public string AccountName { get => _AccountName; set => SetProperty(ref _AccountName, value); }
        private string _User;
        public string User { get => _User; set => SetProperty(ref _User, value); }
        private string _RegionId;
        public string RegionId { get => _RegionId; set => SetProperty(ref _RegionId, value); }
        private string _LocationId;
        public string LocationId { get => _LocationId; set => SetProperty(ref _LocationId, value); }
        private string _ExchAcId;
        public string ExchAcId { get => _ExchAcId; set => SetProperty(ref _ExchAcId, value); }
        private string _ExchUserInfo;
        public string ExchUserInfo { get => _ExchUserInfo; set => SetProperty(ref _ExchUserInfo, value); }
        private string _CustFirm;
        public string CustFirm { get => _CustFirm; set => SetProperty(ref _CustFirm, value); }
        private string _PCode;
        public string PCode { get => _PCode; set => SetProperty(ref _PCode, value); }
        private string _Giveup;
        public string Giveup { get => _Giveup; set => SetProperty(ref _Giveup, value); }

        // scrip
        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }
        private string _DSToken;
        public string DSToken { get => _DSToken; set => SetProperty(ref _DSToken, value); }
        private int _PreciPoints;
        /// <summary>
        /// Stored as given; the class itself never uses it to round or format Price or FillPrice.
        /// </summary>
        public int PreciPoints { get => _PreciPoints; set => SetProperty(ref _PreciPoints, value); }
        private string _auctionNum;
        public string auctionNum { get => _auctionNum; set => SetProperty(ref _auctionNum, value); }

        // order
        private string _TransactionType;
        public string TransactionType { get => _TransactionType; set => SetProperty(ref _TransactionType, value); }
        private int _TransTypeCode;
        /// <summary>
        /// The class does not tie this code to TransactionType; whoever fills the row must set both
        /// so they agree.
        /// </summary>
        public int TransTypeCode { get => _TransTypeCode; set => SetProperty(ref _TransTypeCode, value); }
        private string _PriceType;
        public string PriceType { get => _PriceType; set => SetProperty(ref _PriceType, value); }
        private string _Product;
        public string Product { get => _Product; set => SetProperty(ref _Product, value); }
        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }
        private string _Remarks;
        public string Remarks { get => _Remarks; set => SetProperty(ref _Remarks, value); }
        private string _FixRemarks;
        public string FixRemarks { get => _FixRemarks; set => SetProperty(ref _FixRemarks, value); }
        private string _ManualOrders;
        public string ManualOrders { get => _ManualOrders; set => SetProperty(ref _ManualOrders, value); }
        private string _ModBustInd;
        public string ModBustInd { get => _ModBustInd; set => SetProperty(ref _ModBustInd, value); }
        private bool _IsBasketOrder;
        public bool IsBasketOrder { get => _IsBasketOrder; set => SetProperty(ref _IsBasketOrder, value); }
        private bool _IsAggrBlu;
        public bool IsAggrBlu { get => _IsAggrBlu; set => SetProperty(ref _IsAggrBlu, value); }
        private string _AlgoName;
        public string AlgoName { get => _AlgoName; set => SetProperty(ref _AlgoName, value); }
        private string _AlgoId;
        public string AlgoId { get => _AlgoId; set => SetProperty(ref _AlgoId, value); }
        private string _AlgoCat;
        public string AlgoCat { get => _AlgoCat; set => SetProperty(ref _AlgoCat, value); }
        private long _Quantity;
        /// <summary>
        /// Quantity, QtyLots, TotalFillQty and FillQty are independent fields; none is worked out
        /// from another here, so a change to one leaves the rest as they were.
        /// </summary>
        public long Quantity { get => _Quantity; set => SetProperty(ref _Quantity, value); }
        private long _QtyLots;
        public long QtyLots { get => _QtyLots; set => SetProperty(ref _QtyLots, value); }
        private long _TotalFillQty;
        public long TotalFillQty { get => _TotalFillQty; set => SetProperty(ref _TotalFillQty, value); }
        private long _FillQty;
        public long FillQty { get => _FillQty; set => SetProperty(ref _FillQty, value); }
        private double _Price;
        public double Price { get => _Price; set => SetProperty(ref _Price, value); }
        private double _FillPrice;
        public double FillPrice { get => _FillPrice; set => SetProperty(ref _FillPrice, value); }

        // state
        private string _OrderStatus;
        public string OrderStatus { get => _OrderStatus; set => SetProperty(ref _OrderStatus, value); }
        private string _UIStatus;
        public string UIStatus { get => _UIStatus; set => SetProperty(ref _UIStatus, value); }
        private string _ReportType;
        public string ReportType { get => _ReportType; set => SetProperty(ref _ReportType, value); }
        private string _RejReason;
        public string RejReason { get => _RejReason; set => SetProperty(ref _RejReason, value); }
        private string _CurRejReason;
        public string CurRejReason { get => _CurRejReason; set => SetProperty(ref _CurRejReason, value); }
        private bool _CheckState;
        /// <summary>
        /// Setting it raises a change notice like any other property, and the row itself does
        /// nothing else with it.
        /// </summary>
        public bool CheckState { get => _CheckState; set => SetProperty(ref _CheckState, value); }
        private Brush _ForeGround;
        /// <summary>
        /// Whatever sets the brush decides the colour; changing it notifies bindings, but nothing
        /// in the row picks a colour from its status.
        /// </summary>
        public Brush ForeGround { get => _ForeGround; set => SetProperty(ref _ForeGround, value); }

        // times
        private string _TimeStamp;
        /// <summary>
        /// The times are kept as text exactly as received and are never parsed here; the resume
        /// point comes from LastFillPoint, not from these strings.
        /// </summary>
        public string TimeStamp { get => _TimeStamp; set => SetProperty(ref _TimeStamp, value); }
        private string _lTimeStamp;
        public string lTimeStamp { get => _lTimeStamp; set => SetProperty(ref _lTimeStamp, value); }
        private string _TradeTime;
        public string TradeTime { get => _TradeTime; set => SetProperty(ref _TradeTime, value); }
        private string _lTradeTime;
        public string lTradeTime { get => _lTradeTime; set => SetProperty(ref _lTradeTime, value); }

        /// <summary>
        /// The row refers to the market watch row rather than copying its symbol, so SymName
        /// follows whichever row is assigned.
        /// </summary>
        private MarketWatchItem _ScripInfo;
        /// <summary>The market watch row of the fill's scrip; SymName reads through it.</summary>
        public MarketWatchItem ScripInfo
        {
            get => _ScripInfo;
            set
            {
                // SetProperty returning false means the same row was assigned again, so the return
                // skips the extra SymName notice when nothing changed.
                if (!SetProperty(ref _ScripInfo, value)) return;
                // SymName has no field or setter of its own, so this notice is how bindings learn
                // of a new symbol. A change to SymbolName inside the same market watch row is not
                // relayed from here.
                OnPropertyChanged(nameof(SymName));
            }
        }

        /// <summary>
        /// A row with no ScripInfo yields a null SymName rather than throwing.
        /// </summary>
        public string SymName => ScripInfo?.SymbolName;
    }
}
