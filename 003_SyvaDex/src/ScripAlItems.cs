/*
 * A bindable row with no logic of its own: every field has a property whose setter passes the new
 * value to SetProperty of the ObservableObject base, so grid columns bound to it can follow
 * changes made after the row is built. The class only holds the values that other code writes in.
 * Quantities, volume and open interest are long, prices are double, and most other values,
 * including the timestamps, are kept as text. The second-leg fields sit beside the first-leg ones,
 * and nothing here checks that the two legs agree.
 */
using System;

namespace SyvaDex
{
    /// <summary>
    /// One row of the scrip alert and trigger order books: the alert (OI) with its condition,
    /// validity and notification flags, the order it places (one or two legs), and market values of
    /// its scrip copied in on each refresh.
    /// </summary>
    public sealed class ScripAlItems : SyreVex.ObservableObject
    {
        /// <summary>
        /// Text id of the alert; this class never parses or compares it.
        /// </summary>
        private string _OiId;
        public string OiId { get => _OiId; set => SetProperty(ref _OiId, value); }

        private string _AlertName;
        public string AlertName { get => _AlertName; set => SetProperty(ref _AlertName, value); }

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }

        private string _TradSym;
        public string TradSym { get => _TradSym; set => SetProperty(ref _TradSym, value); }

        private string _AccId;
        public string AccId { get => _AccId; set => SetProperty(ref _AccId, value); }

        private string _UserId;
        public string UserId { get => _UserId; set => SetProperty(ref _UserId, value); }

        /// <summary>
        /// Condition, Condition1 and Condition2 are three separate strings; nothing here derives
        /// one from another or keeps them consistent.
        /// </summary>
        private string _Condition;
        public string Condition { get => _Condition; set => SetProperty(ref _Condition, value); }

        private string _Condition1;
        public string Condition1 { get => _Condition1; set => SetProperty(ref _Condition1, value); }

        private string _Condition2;
        public string Condition2 { get => _Condition2; set => SetProperty(ref _Condition2, value); }

        /// <summary>
        /// The trigger values stay as text, unlike the double TriggerPrice fields of the order
        /// below; no conversion between them happens in this class.
        /// </summary>
        private string _TriggerValue;
        public string TriggerValue { get => _TriggerValue; set => SetProperty(ref _TriggerValue, value); }

        private string _TriggerValueLeg2;
        public string TriggerValueLeg2 { get => _TriggerValueLeg2; set => SetProperty(ref _TriggerValueLeg2, value); }

        private string _Validity;
        public string Validity { get => _Validity; set => SetProperty(ref _Validity, value); }

        /// <summary>
        /// Nullable, so a row can carry a Validity string with no time; null is also what a new row
        /// starts with.
        /// </summary>
        private DateTime? _ValidityTime;
        public DateTime? ValidityTime { get => _ValidityTime; set => SetProperty(ref _ValidityTime, value); }

        private string _Remarks;
        public string Remarks { get => _Remarks; set => SetProperty(ref _Remarks, value); }

        /// <summary>
        /// The notification flags start false and change only when set from outside.
        /// </summary>
        private bool _IsSMS;
        public bool IsSMS { get => _IsSMS; set => SetProperty(ref _IsSMS, value); }

        private bool _IsEmail;
        public bool IsEmail { get => _IsEmail; set => SetProperty(ref _IsEmail, value); }

        private bool _IsOCOOrder;
        public bool IsOCOOrder { get => _IsOCOOrder; set => SetProperty(ref _IsOCOOrder, value); }

        private string _Status;
        public string Status { get => _Status; set => SetProperty(ref _Status, value); }

        private string _MarginStatus;
        public string MarginStatus { get => _MarginStatus; set => SetProperty(ref _MarginStatus, value); }

        /// <summary>
        /// Ticked in the close-trigger report.
        /// </summary>
        private bool _CheckState;
        /// <summary>
        /// A new row starts unticked (false) until something sets it.
        /// </summary>
        public bool CheckState { get => _CheckState; set => SetProperty(ref _CheckState, value); }

        /// <summary>
        /// The four timestamp fields are plain strings; no parsing or ordering of them happens
        /// here.
        /// </summary>
        private string _NorenTimeStamp;
        public string NorenTimeStamp { get => _NorenTimeStamp; set => SetProperty(ref _NorenTimeStamp, value); }

        private string _NorenUpdateTime;
        public string NorenUpdateTime { get => _NorenUpdateTime; set => SetProperty(ref _NorenUpdateTime, value); }

        private string _EvleriaTimeStamp;
        public string EvleriaTimeStamp { get => _EvleriaTimeStamp; set => SetProperty(ref _EvleriaTimeStamp, value); }

        private string _EvleriaUpdateTime;
        public string EvleriaUpdateTime { get => _EvleriaUpdateTime; set => SetProperty(ref _EvleriaUpdateTime, value); }

        private string _PlaceSymbol;
        public string PlaceSymbol { get => _PlaceSymbol; set => SetProperty(ref _PlaceSymbol, value); }

        private string _PlaceExchange;
        public string PlaceExchange { get => _PlaceExchange; set => SetProperty(ref _PlaceExchange, value); }

        private string _TransType;
        public string TransType { get => _TransType; set => SetProperty(ref _TransType, value); }

        private string _PriceType;
        public string PriceType { get => _PriceType; set => SetProperty(ref _PriceType, value); }

        private string _Product;
        public string Product { get => _Product; set => SetProperty(ref _Product, value); }

        private string _OrdDuration;
        public string OrdDuration { get => _OrdDuration; set => SetProperty(ref _OrdDuration, value); }

        /// <summary>
        /// Starts at 0; with long, quantities well past the int range still fit.
        /// </summary>
        private long _Qty;
        public long Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        private long _DiscQty;
        public long DiscQty { get => _DiscQty; set => SetProperty(ref _DiscQty, value); }

        private double _Price;
        public double Price { get => _Price; set => SetProperty(ref _Price, value); }

        private double _TriggerPrice;
        public double TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }

        /// <summary>
        /// Second-leg fields: a row that never sets them keeps null strings and zeros, so a zero
        /// here does not by itself mark the leg as missing.
        /// </summary>
        private string _TransType2;
        public string TransType2 { get => _TransType2; set => SetProperty(ref _TransType2, value); }

        private string _PriceType2;
        public string PriceType2 { get => _PriceType2; set => SetProperty(ref _PriceType2, value); }

        private long _Qty2;
        public long Qty2 { get => _Qty2; set => SetProperty(ref _Qty2, value); }

        private long _DiscQty2;
        public long DiscQty2 { get => _DiscQty2; set => SetProperty(ref _DiscQty2, value); }

        private double _Price2;
        public double Price2 { get => _Price2; set => SetProperty(ref _Price2, value); }

        private double _TriggerPrice2;
        public double TriggerPrice2 { get => _TriggerPrice2; set => SetProperty(ref _TriggerPrice2, value); }

        private string _CustFirm;
        public string CustFirm { get => _CustFirm; set => SetProperty(ref _CustFirm, value); }

        private string _PatricId;
        public string PatricId { get => _PatricId; set => SetProperty(ref _PatricId, value); }

        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }

        /// <summary>
        /// Scrip of the alert (first leg).
        /// </summary>
        private SyvaDex.UFT_Stores.MarketWatchItem _mwitem1;
        /// <summary>
        /// Notification fires only when a different MarketWatchItem reference is assigned; changes
        /// made inside the item itself never pass through this setter.
        /// </summary>
        public SyvaDex.UFT_Stores.MarketWatchItem mwitem1 { get => _mwitem1; set => SetProperty(ref _mwitem1, value); }

        /// <summary>
        /// Scrip of the second leg.
        /// </summary>
        private SyvaDex.UFT_Stores.MarketWatchItem _mwitem2;
        public SyvaDex.UFT_Stores.MarketWatchItem mwitem2 { get => _mwitem2; set => SetProperty(ref _mwitem2, value); }

        /// <summary>
        /// Copies of market values, not bindings to mwitem1; between refreshes they can lag the
        /// live scrip.
        /// </summary>
        private double _LTP;
        public double LTP { get => _LTP; set => SetProperty(ref _LTP, value); }

        private double _ATP;
        public double ATP { get => _ATP; set => SetProperty(ref _ATP, value); }

        private double _PercChange;
        public double PercChange { get => _PercChange; set => SetProperty(ref _PercChange, value); }

        private long _Volume;
        public long Volume { get => _Volume; set => SetProperty(ref _Volume, value); }

        /// <summary>
        /// OI here is open interest held as a long, separate from the OiId text at the top of the
        /// class.
        /// </summary>
        private long _OI;
        public long OI { get => _OI; set => SetProperty(ref _OI, value); }

        private long _TotalOI;
        public long TotalOI { get => _TotalOI; set => SetProperty(ref _TotalOI, value); }

        /// <summary>
        /// The 52-week extremes are copied in the same way as LTP; nothing checks that the low
        /// stays at or below the high.
        /// </summary>
        private double _WkHigh52;
        public double WkHigh52 { get => _WkHigh52; set => SetProperty(ref _WkHigh52, value); }

        private double _WkLow52;
        public double WkLow52 { get => _WkLow52; set => SetProperty(ref _WkLow52, value); }
    }
}
