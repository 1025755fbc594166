/*
 * Holds one algo order book row as a flat set of bindable properties with no logic of its own:
 * each property keeps a private backing field, and its setter passes that field by ref to the
 * inherited SetProperty, so listeners learn of every change through that one path. Nothing here
 * derives one value from another, checks ranges or keeps related fields in step, so whoever fills
 * the row must set every related value itself. A new row has null strings and lists, zero numbers,
 * false flags, DateTime.MinValue dates and zero time spans until each is set.
 */
using System;
using System.Collections.Generic;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one algo order (algo quick orders) of the algo order book. AlgoQuickStore fills
    /// it from the algo order updates: quantities as display quantities, prices in rupees. Every
    /// setter stores and notifies only on a real change.
    /// </summary>
    public sealed class AlgoOrderBookItem : ObservableObject
    {
        /// <summary>
        /// The order number is kept as text, so it is stored exactly as received, with no numeric
        /// parsing or formatting.
        /// </summary>
        private string _OrderNum;
        public string OrderNum { get => _OrderNum; set => SetProperty(ref _OrderNum, value); }
        private MarketWatchItem _mwItem;
        /// <summary>
        /// The setter sees only a new MarketWatchItem reference; a change inside the same scrip
        /// object goes through no setter of this row.
        /// </summary>
        public MarketWatchItem mwItem { get => _mwItem; set => SetProperty(ref _mwItem, value); }
        private string _Account;
        public string Account { get => _Account; set => SetProperty(ref _Account, value); }
        private string _User;
        public string User { get => _User; set => SetProperty(ref _User, value); }
        private string _CustFirm;
        public string CustFirm { get => _CustFirm; set => SetProperty(ref _CustFirm, value); }
        private string _PCode;
        public string PCode { get => _PCode; set => SetProperty(ref _PCode, value); }
        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }
        private string _TradingSymbolLeg2;
        /// <summary>
        /// The second leg's symbol is null on a row that was never given one, so a view showing it
        /// must allow for null.
        /// </summary>
        public string TradingSymbolLeg2 { get => _TradingSymbolLeg2; set => SetProperty(ref _TradingSymbolLeg2, value); }
        private int _PreciPoints;
        /// <summary>
        /// The precision is stored as a count only; the double prices below are not rounded to it
        /// here.
        /// </summary>
        public int PreciPoints { get => _PreciPoints; set => SetProperty(ref _PreciPoints, value); }
        private string _AlgoName;
        public string AlgoName { get => _AlgoName; set => SetProperty(ref _AlgoName, value); }
        private string _TransactionType;
        public string TransactionType { get => _TransactionType; set => SetProperty(ref _TransactionType, value); }
        private int _TransTypeCode;
        /// <summary>
        /// The code is stored apart from the TransactionType text, and nothing here keeps the two
        /// in agreement, so both must be set together.
        /// </summary>
        public int TransTypeCode { get => _TransTypeCode; set => SetProperty(ref _TransTypeCode, value); }
        private string _sDirection;
        public string sDirection { get => _sDirection; set => SetProperty(ref _sDirection, value); }
        private string _PriceType;
        public string PriceType { get => _PriceType; set => SetProperty(ref _PriceType, value); }
        private string _Product;
        public string Product { get => _Product; set => SetProperty(ref _Product, value); }
        private string _OrdDuration;
        public string OrdDuration { get => _OrdDuration; set => SetProperty(ref _OrdDuration, value); }
        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }
        private string _OrdRemarks;
        public string OrdRemarks { get => _OrdRemarks; set => SetProperty(ref _OrdRemarks, value); }
        private string _OpenClose;
        public string OpenClose { get => _OpenClose; set => SetProperty(ref _OpenClose, value); }
        private long _Quantity;
        /// <summary>
        /// Quantity, PendingQty and the legs' fill quantities are separate longs; pending is not
        /// worked out from the others here.
        /// </summary>
        public long Quantity { get => _Quantity; set => SetProperty(ref _Quantity, value); }
        private long _DiscQty;
        public long DiscQty { get => _DiscQty; set => SetProperty(ref _DiscQty, value); }
        private long _SliceQty;
        public long SliceQty { get => _SliceQty; set => SetProperty(ref _SliceQty, value); }
        private long _PendingQty;
        public long PendingQty { get => _PendingQty; set => SetProperty(ref _PendingQty, value); }
        private long _NoOfLegs;
        /// <summary>
        /// NoOfLegs and PendingLegs are set independently, and no check here keeps PendingLegs at
        /// or below NoOfLegs.
        /// </summary>
        public long NoOfLegs { get => _NoOfLegs; set => SetProperty(ref _NoOfLegs, value); }
        private long _PendingLegs;
        public long PendingLegs { get => _PendingLegs; set => SetProperty(ref _PendingLegs, value); }
        private long _Interval;
        public long Interval { get => _Interval; set => SetProperty(ref _Interval, value); }
        private int _MultiOrdCount;
        /// <summary>
        /// The count is stored on its own and is not read from AQMultiOrders.Count, so it can
        /// differ from the list if only one of them is set.
        /// </summary>
        public int MultiOrdCount { get => _MultiOrdCount; set => SetProperty(ref _MultiOrdCount, value); }
        private List<AlgoQuicksMulti> _AQMultiOrders;
        /// <summary>
        /// Only assigning a different list goes through this setter; adding or removing items in
        /// the list already held goes through no setter of this row.
        /// </summary>
        public List<AlgoQuicksMulti> AQMultiOrders { get => _AQMultiOrders; set => SetProperty(ref _AQMultiOrders, value); }
        private double _Price;
        public double Price { get => _Price; set => SetProperty(ref _Price, value); }
        private double _TriggerPrice;
        public double TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }
        private double _StopLossPrice;
        public double StopLossPrice { get => _StopLossPrice; set => SetProperty(ref _StopLossPrice, value); }
        private double _TrailingPrice;
        public double TrailingPrice { get => _TrailingPrice; set => SetProperty(ref _TrailingPrice, value); }
        private double _BookProfit;
        public double BookProfit { get => _BookProfit; set => SetProperty(ref _BookProfit, value); }
        private double _MktProtPerc;
        public double MktProtPerc { get => _MktProtPerc; set => SetProperty(ref _MktProtPerc, value); }
        private double _AlgoMktProtPerc;
        public double AlgoMktProtPerc { get => _AlgoMktProtPerc; set => SetProperty(ref _AlgoMktProtPerc, value); }
        private double _AvgStartPrice;
        public double AvgStartPrice { get => _AvgStartPrice; set => SetProperty(ref _AvgStartPrice, value); }
        private double _AvgEntryDiff;
        public double AvgEntryDiff { get => _AvgEntryDiff; set => SetProperty(ref _AvgEntryDiff, value); }
        private double _dHighPrice;
        public double dHighPrice { get => _dHighPrice; set => SetProperty(ref _dHighPrice, value); }
        private double _dLowPrice;
        public double dLowPrice { get => _dLowPrice; set => SetProperty(ref _dLowPrice, value); }
        /// <summary>
        /// The three price and percent pairs are fixed slots rather than a list, so any fourth
        /// level would need new fields here.
        /// </summary>
        private double _PovPrice1;
        public double PovPrice1 { get => _PovPrice1; set => SetProperty(ref _PovPrice1, value); }
        private double _PovPrice2;
        public double PovPrice2 { get => _PovPrice2; set => SetProperty(ref _PovPrice2, value); }
        private double _PovPrice3;
        public double PovPrice3 { get => _PovPrice3; set => SetProperty(ref _PovPrice3, value); }
        private double _PovPerct1;
        public double PovPerct1 { get => _PovPerct1; set => SetProperty(ref _PovPerct1, value); }
        private double _PovPerct2;
        public double PovPerct2 { get => _PovPerct2; set => SetProperty(ref _PovPerct2, value); }
        private double _PovPerct3;
        public double PovPerct3 { get => _PovPerct3; set => SetProperty(ref _PovPerct3, value); }
        private bool _bStopTrigg;
        /// <summary>
        /// The flag starts false and changes only when it is assigned.
        /// </summary>
        public bool bStopTrigg { get => _bStopTrigg; set => SetProperty(ref _bStopTrigg, value); }
        private long _Leg1FillQty;
        /// <summary>
        /// The per-leg fill quantities, values and Mtom figures are stored as given; no average
        /// price is computed from quantity and value here.
        /// </summary>
        public long Leg1FillQty { get => _Leg1FillQty; set => SetProperty(ref _Leg1FillQty, value); }
        private long _Leg2FillQty;
        public long Leg2FillQty { get => _Leg2FillQty; set => SetProperty(ref _Leg2FillQty, value); }
        private double _Leg1FillValue;
        public double Leg1FillValue { get => _Leg1FillValue; set => SetProperty(ref _Leg1FillValue, value); }
        private double _Leg2FillValue;
        public double Leg2FillValue { get => _Leg2FillValue; set => SetProperty(ref _Leg2FillValue, value); }
        private double _Leg1Mtom;
        public double Leg1Mtom { get => _Leg1Mtom; set => SetProperty(ref _Leg1Mtom, value); }
        private double _Leg2Mtom;
        public double Leg2Mtom { get => _Leg2Mtom; set => SetProperty(ref _Leg2Mtom, value); }
        private double _TotalMtom;
        /// <summary>
        /// TotalMtom is stored on its own and is not summed here from Leg1Mtom and Leg2Mtom, so the
        /// total must be set along with the legs.
        /// </summary>
        public double TotalMtom { get => _TotalMtom; set => SetProperty(ref _TotalMtom, value); }
        private double _PercComplete;
        /// <summary>
        /// The percentage is stored as given; it is not worked out here from the pending and total
        /// quantities.
        /// </summary>
        public double PercComplete { get => _PercComplete; set => SetProperty(ref _PercComplete, value); }
        private string _UIStatus;
        public string UIStatus { get => _UIStatus; set => SetProperty(ref _UIStatus, value); }
        private string _RejReason;
        public string RejReason { get => _RejReason; set => SetProperty(ref _RejReason, value); }
        private int _RowColor;
        /// <summary>
        /// The color is held as a plain int, and no color is derived from the status in this class.
        /// </summary>
        public int RowColor { get => _RowColor; set => SetProperty(ref _RowColor, value); }
        private DateTime _StartDateTime;
        /// <summary>
        /// An unset start or end time stays DateTime.MinValue, which a view must tell apart from a
        /// real time.
        /// </summary>
        public DateTime StartDateTime { get => _StartDateTime; set => SetProperty(ref _StartDateTime, value); }
        private DateTime _EndDateTime;
        public DateTime EndDateTime { get => _EndDateTime; set => SetProperty(ref _EndDateTime, value); }
        private TimeSpan _StartTimer;
        /// <summary>
        /// The two TimeSpan values are kept apart from the DateTime values above, and nothing here
        /// keeps them in agreement.
        /// </summary>
        public TimeSpan StartTimer { get => _StartTimer; set => SetProperty(ref _StartTimer, value); }
        private TimeSpan _EndTimer;
        public TimeSpan EndTimer { get => _EndTimer; set => SetProperty(ref _EndTimer, value); }
        private string _lNorenTimeStamp;
        /// <summary>
        /// The time stamp is kept as text and is neither parsed nor compared here.
        /// </summary>
        public string lNorenTimeStamp { get => _lNorenTimeStamp; set => SetProperty(ref _lNorenTimeStamp, value); }

    }
}
