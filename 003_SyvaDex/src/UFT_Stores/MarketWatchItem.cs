/*
 * Keeps one scrip's identity, master data and live market values as bindable properties. Master
 * values are read through the current ScripData record, whose setter re-announces every
 * pass-through property. Live values arrive through UpdateFromFeed, which converts paisa to
 * rupees, can turn quantities into lots and writes only the fields a message carries. Several
 * setters chain to derived values: LTP and Previous_Close recompute the change figures, OI and
 * PrevOI announce PercChangeOI, and the day and 52-week highs and lows announce the two 52-week
 * flags. The underlying's row is looked up lazily, and LinkFeedWatch lets auto-created rows share
 * a parent's depth watch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MilaBex;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one scrip of the market watch (and the scrip record the order screens, books
    /// and positions look up). The scrip master values read through ScripInfo; the feed values are
    /// written by the stores (ScripsStore, FeedScripWatcher) from the touchline and depth feeds, in
    /// rupees as PriceConvertor gives them. Every setter stores and notifies only on a real change.
    /// </summary>
    public sealed partial class MarketWatchItem : ObservableObject
    {
        /// <summary>
        /// Divider of the implied volatilities and greeks the feed sends as integers (a setting,
        /// 6 when it is absent).
        /// </summary>
        public static int DefaultIVDivider { get; set; } = 6;

        /// <summary>
        /// A market watch setting that SettingsStore hands over at start-up (1 when it is absent);
        /// kept here for the rows.
        /// </summary>
        private static int _aesySetting = 1;

        /// <summary>
        /// The field is static, so this replaces the value for every row at once; any int is
        /// accepted as given.
        /// </summary>
        public static void aesy(int value)
        {
            _aesySetting = value;
        }

        /// <summary>
        /// A row for the scrip: identity fields are taken from the scrip record once.
        /// </summary>
        public MarketWatchItem(ScripData scrip)
        {
            // On a new row with a null scrip, the setter sees null equal to null and returns at
            // once, so nothing is raised.
            ScripInfo = scrip;
            if (scrip != null)
            {
                // These three are copied once, straight into their fields, so no notification is
                // raised for them; with a null scrip they stay null.
                _Exchange = scrip.Exchange;
                _Token = scrip.Token;
                _Trading_Symbol = scrip.TradingSymbol;
            }
        }

        private ScripData _scripInfo;
        /// <summary>
        /// The pass-through properties (SymbolName ... IsOrderMsg) have no field of their own,
        /// so replacing the record notifies each of them too.
        /// </summary>
        public ScripData ScripInfo
        {
            get => _scripInfo;
            set
            {
                // Equals(object, object) treats two nulls as equal and otherwise uses ScripData's
                // own Equals, which is reference identity unless that type overrides it. An equal
                // record therefore raises no notification at all.
                if (Equals(_scripInfo, value)) return;
                // Replacing the record does not reset Exchange, Token, Trading_Symbol, the cached
                // UndScrip or the lot decision in aerd; those keep values taken from the earlier
                // record.
                _scripInfo = value;
                OnPropertyChanged(nameof(ScripInfo));
                // The eleven names below match the eleven pass-through properties. A new
                // pass-through property needs its own line here, or bound views keep showing the
                // old record's value.
                OnPropertyChanged(nameof(SymbolName));
                OnPropertyChanged(nameof(InstrumentName));
                OnPropertyChanged(nameof(OptionType));
                OnPropertyChanged(nameof(ExpiryDate));
                OnPropertyChanged(nameof(StrikePrice));
                OnPropertyChanged(nameof(Isin));
                OnPropertyChanged(nameof(CompanyName));
                OnPropertyChanged(nameof(LotSize));
                OnPropertyChanged(nameof(PreciPoints));
                OnPropertyChanged(nameof(OrderMessage));
                OnPropertyChanged(nameof(IsOrderMsg));
            }
        }

        /// <summary>
        /// Each property reads the current record on every get, so nothing is cached; with no
        /// record the strings give null.
        /// </summary>
        public string SymbolName => ScripInfo?.SymbolName;
        public string InstrumentName => ScripInfo?.InstrumentName;
        public string OptionType => ScripInfo?.OptionType;
        public string ExpiryDate => ScripInfo?.ExpiryDate;
        /// <summary>
        /// A missing record gives 0. LotSize 0 makes ToLots return quantities unchanged, and
        /// PreciPoints 0 makes UpdateChange round NetChange to two decimals.
        /// </summary>
        public double StrikePrice => ScripInfo?.StrikePrice ?? 0;
        public string Isin => ScripInfo?.Isin;
        public string CompanyName => ScripInfo?.CompanyName;
        public int LotSize => ScripInfo?.LotSize ?? 0;
        public int PreciPoints => ScripInfo?.PreciPoints ?? 0;
        public string OrderMessage => ScripInfo?.OrderMessage;
        public bool IsOrderMsg => ScripInfo != null && ScripInfo.IsOrderMsg;

        /// <summary>
        /// Set once by the constructor, but still settable later, and a later write notifies.
        /// </summary>
        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _Trading_Symbol;
        public string Trading_Symbol { get => _Trading_Symbol; set => SetProperty(ref _Trading_Symbol, value); }

        // feed values (rupees)
        private long _LTQ;
        /// <summary>
        /// UpdateFromFeed writes this through ToLots, so it holds whole lots when aerd is true and
        /// the lot size is positive, and the raw quantity otherwise.
        /// </summary>
        public long LTQ { get => _LTQ; set => SetProperty(ref _LTQ, value); }
        private string _LTT;
        /// <summary>
        /// Both times are strings that UFT_Convertor formats from unix time, using the exchange
        /// segment of the message that carried them.
        /// </summary>
        public string LTT { get => _LTT; set => SetProperty(ref _LTT, value); }
        private string _LUT;
        public string LUT { get => _LUT; set => SetProperty(ref _LUT, value); }
        private long _Volume;
        /// <summary>
        /// Volume stays in raw units even when the row shows lots, and Value multiplies it by ATP.
        /// </summary>
        public long Volume { get => _Volume; set => SetProperty(ref _Volume, value); }
        private double _ATP;
        public double ATP { get => _ATP; set => SetProperty(ref _ATP, value); }
        private double _Value;
        /// <summary>
        /// Example: ATP 250.5 with Volume 1000 gives Value 250500.
        /// </summary>
        public double Value { get => _Value; set => SetProperty(ref _Value, value); }
        private double _Open;
        public double Open { get => _Open; set => SetProperty(ref _Open, value); }
        private double _ClosePrice;
        /// <summary>
        /// Only Previous_Close drives NetChange and PercChange; ClosePrice, IndClosePrice and
        /// CloseRefPrice affect no derived value here.
        /// </summary>
        public double ClosePrice { get => _ClosePrice; set => SetProperty(ref _ClosePrice, value); }
        private double _IndClosePrice;
        public double IndClosePrice { get => _IndClosePrice; set => SetProperty(ref _IndClosePrice, value); }
        private double _CloseRefPrice;
        public double CloseRefPrice { get => _CloseRefPrice; set => SetProperty(ref _CloseRefPrice, value); }
        private double _SetmntPrice;
        public double SetmntPrice { get => _SetmntPrice; set => SetProperty(ref _SetmntPrice, value); }
        private long _TotalOI;
        /// <summary>
        /// TotalOI, OI and PrevOI are written as raw counts; UpdateFromFeed does not pass them
        /// through ToLots.
        /// </summary>
        public long TotalOI { get => _TotalOI; set => SetProperty(ref _TotalOI, value); }
        private long _TBQty;
        /// <summary>
        /// Total buy and sell quantities pass through ToLots, so they are in lots under the same
        /// rule as LTQ.
        /// </summary>
        public long TBQty { get => _TBQty; set => SetProperty(ref _TBQty, value); }
        private long _TSQty;
        public long TSQty { get => _TSQty; set => SetProperty(ref _TSQty, value); }
        private double _BidPrice1;
        /// <summary>
        /// Five depth levels per side; each numbered property is written only from the feed field
        /// with the same number.
        /// </summary>
        public double BidPrice1 { get => _BidPrice1; set => SetProperty(ref _BidPrice1, value); }
        private double _BidPrice2;
        public double BidPrice2 { get => _BidPrice2; set => SetProperty(ref _BidPrice2, value); }
        private double _BidPrice3;
        public double BidPrice3 { get => _BidPrice3; set => SetProperty(ref _BidPrice3, value); }
        private double _BidPrice4;
        public double BidPrice4 { get => _BidPrice4; set => SetProperty(ref _BidPrice4, value); }
        private double _BidPrice5;
        public double BidPrice5 { get => _BidPrice5; set => SetProperty(ref _BidPrice5, value); }
        private long _BidQty1;
        /// <summary>
        /// Depth quantities pass through ToLots, unlike the order counts below.
        /// </summary>
        public long BidQty1 { get => _BidQty1; set => SetProperty(ref _BidQty1, value); }
        private long _BidQty2;
        public long BidQty2 { get => _BidQty2; set => SetProperty(ref _BidQty2, value); }
        private long _BidQty3;
        public long BidQty3 { get => _BidQty3; set => SetProperty(ref _BidQty3, value); }
        private long _BidQty4;
        public long BidQty4 { get => _BidQty4; set => SetProperty(ref _BidQty4, value); }
        private long _BidQty5;
        public long BidQty5 { get => _BidQty5; set => SetProperty(ref _BidQty5, value); }
        private long _BidOrders1;
        /// <summary>
        /// Order counts are copied as they come and are never turned into lots.
        /// </summary>
        public long BidOrders1 { get => _BidOrders1; set => SetProperty(ref _BidOrders1, value); }
        private long _BidOrders2;
        public long BidOrders2 { get => _BidOrders2; set => SetProperty(ref _BidOrders2, value); }
        private long _BidOrders3;
        public long BidOrders3 { get => _BidOrders3; set => SetProperty(ref _BidOrders3, value); }
        private long _BidOrders4;
        public long BidOrders4 { get => _BidOrders4; set => SetProperty(ref _BidOrders4, value); }
        private long _BidOrders5;
        public long BidOrders5 { get => _BidOrders5; set => SetProperty(ref _BidOrders5, value); }
        private double _AskPrice1;
        public double AskPrice1 { get => _AskPrice1; set => SetProperty(ref _AskPrice1, value); }
        private double _AskPrice2;
        public double AskPrice2 { get => _AskPrice2; set => SetProperty(ref _AskPrice2, value); }
        private double _AskPrice3;
        public double AskPrice3 { get => _AskPrice3; set => SetProperty(ref _AskPrice3, value); }
        private double _AskPrice4;
        public double AskPrice4 { get => _AskPrice4; set => SetProperty(ref _AskPrice4, value); }
        private double _AskPrice5;
        public double AskPrice5 { get => _AskPrice5; set => SetProperty(ref _AskPrice5, value); }
        private long _AskQty1;
        public long AskQty1 { get => _AskQty1; set => SetProperty(ref _AskQty1, value); }
        private long _AskQty2;
        public long AskQty2 { get => _AskQty2; set => SetProperty(ref _AskQty2, value); }
        private long _AskQty3;
        public long AskQty3 { get => _AskQty3; set => SetProperty(ref _AskQty3, value); }
        private long _AskQty4;
        public long AskQty4 { get => _AskQty4; set => SetProperty(ref _AskQty4, value); }
        private long _AskQty5;
        public long AskQty5 { get => _AskQty5; set => SetProperty(ref _AskQty5, value); }
        private long _AskOrders1;
        public long AskOrders1 { get => _AskOrders1; set => SetProperty(ref _AskOrders1, value); }
        private long _AskOrders2;
        public long AskOrders2 { get => _AskOrders2; set => SetProperty(ref _AskOrders2, value); }
        private long _AskOrders3;
        public long AskOrders3 { get => _AskOrders3; set => SetProperty(ref _AskOrders3, value); }
        private long _AskOrders4;
        public long AskOrders4 { get => _AskOrders4; set => SetProperty(ref _AskOrders4, value); }
        private long _AskOrders5;
        public long AskOrders5 { get => _AskOrders5; set => SetProperty(ref _AskOrders5, value); }
        private double _Upper_Circuit;
        /// <summary>
        /// Circuit limits and exchange ranges are converted from paisa the same way as the traded
        /// prices.
        /// </summary>
        public double Upper_Circuit { get => _Upper_Circuit; set => SetProperty(ref _Upper_Circuit, value); }
        private double _Lower_Circuit;
        public double Lower_Circuit { get => _Lower_Circuit; set => SetProperty(ref _Lower_Circuit, value); }
        private double _ExcHighRange;
        public double ExcHighRange { get => _ExcHighRange; set => SetProperty(ref _ExcHighRange, value); }
        private double _ExcLowRange;
        public double ExcLowRange { get => _ExcLowRange; set => SetProperty(ref _ExcLowRange, value); }
        private double _ScripBasePrice;
        public double ScripBasePrice { get => _ScripBasePrice; set => SetProperty(ref _ScripBasePrice, value); }
        private double _FaceValue;
        public double FaceValue { get => _FaceValue; set => SetProperty(ref _FaceValue, value); }
        private string _MktInd;
        /// <summary>
        /// From here to SedolCode, UpdateFromFeed writes only CorpAction; the other fields keep
        /// what other writers set, or their defaults.
        /// </summary>
        public string MktInd { get => _MktInd; set => SetProperty(ref _MktInd, value); }
        private double _MktProtPerc;
        public double MktProtPerc { get => _MktProtPerc; set => SetProperty(ref _MktProtPerc, value); }
        private long _FreezQty;
        public long FreezQty { get => _FreezQty; set => SetProperty(ref _FreezQty, value); }
        private long _ReportingQty;
        public long ReportingQty { get => _ReportingQty; set => SetProperty(ref _ReportingQty, value); }
        private string _AuctionNum;
        public string AuctionNum { get => _AuctionNum; set => SetProperty(ref _AuctionNum, value); }
        private string _UnitText;
        public string UnitText { get => _UnitText; set => SetProperty(ref _UnitText, value); }
        private string _Remarks;
        public string Remarks { get => _Remarks; set => SetProperty(ref _Remarks, value); }
        private string _CorpAction;
        public string CorpAction { get => _CorpAction; set => SetProperty(ref _CorpAction, value); }
        private string _BloombergCode;
        public string BloombergCode { get => _BloombergCode; set => SetProperty(ref _BloombergCode, value); }
        private string _RicCode;
        public string RicCode { get => _RicCode; set => SetProperty(ref _RicCode, value); }
        private string _SedolCode;
        public string SedolCode { get => _SedolCode; set => SetProperty(ref _SedolCode, value); }

        // implied volatilities and greeks
        private double _Ltp_IvFut;
        /// <summary>
        /// UpdateFromFeed writes none of the volatility or greek fields, and nothing in this class
        /// divides them by DefaultIVDivider.
        /// </summary>
        public double Ltp_IvFut { get => _Ltp_IvFut; set => SetProperty(ref _Ltp_IvFut, value); }
        private double _Bid_IvFut;
        public double Bid_IvFut { get => _Bid_IvFut; set => SetProperty(ref _Bid_IvFut, value); }
        private double _Ask_IvFut;
        public double Ask_IvFut { get => _Ask_IvFut; set => SetProperty(ref _Ask_IvFut, value); }
        private double _Ltp_IvCash;
        public double Ltp_IvCash { get => _Ltp_IvCash; set => SetProperty(ref _Ltp_IvCash, value); }
        private double _Bid_IvCash;
        public double Bid_IvCash { get => _Bid_IvCash; set => SetProperty(ref _Bid_IvCash, value); }
        private double _Ask_IvCash;
        public double Ask_IvCash { get => _Ask_IvCash; set => SetProperty(ref _Ask_IvCash, value); }
        private double _Delta;
        public double Delta { get => _Delta; set => SetProperty(ref _Delta, value); }
        private double _Gamma;
        public double Gamma { get => _Gamma; set => SetProperty(ref _Gamma, value); }
        private double _Vega;
        public double Vega { get => _Vega; set => SetProperty(ref _Vega, value); }
        private double _Theta;
        public double Theta { get => _Theta; set => SetProperty(ref _Theta, value); }
        private double _Rho;
        public double Rho { get => _Rho; set => SetProperty(ref _Rho, value); }

        // company data the scrip info requests fill
        private CompanyData _Exchg_Extnsn;
        /// <summary>
        /// Company data objects are held by reference; replacing one notifies, but changes inside
        /// it do not go through this row.
        /// </summary>
        public CompanyData Exchg_Extnsn { get => _Exchg_Extnsn; set => SetProperty(ref _Exchg_Extnsn, value); }
        private CompanyDataReport _Exchg_Cons_Extnsn;
        public CompanyDataReport Exchg_Cons_Extnsn { get => _Exchg_Cons_Extnsn; set => SetProperty(ref _Exchg_Cons_Extnsn, value); }
        private feedInfo _feedInfo;
        public feedInfo feedInfo { get => _feedInfo; set => SetProperty(ref _feedInfo, value); }

        // holdings of the scrip
        private double _HoldingQty;
        /// <summary>
        /// The holding quantity is a double and is never turned into lots here.
        /// </summary>
        public double HoldingQty { get => _HoldingQty; set => SetProperty(ref _HoldingQty, value); }
        private bool _IsHolding;
        public bool IsHolding { get => _IsHolding; set => SetProperty(ref _IsHolding, value); }

        // row state
        private bool _IsBlankRow;
        public bool IsBlankRow { get => _IsBlankRow; set => SetProperty(ref _IsBlankRow, value); }
        private int _sIndex;
        public int sIndex { get => _sIndex; set => SetProperty(ref _sIndex, value); }
        private bool _bIsAuScrip;
        public bool bIsAuScrip { get => _bIsAuScrip; set => SetProperty(ref _bIsAuScrip, value); }
        private bool _bIsSubbed;
        public bool bIsSubbed { get => _bIsSubbed; set => SetProperty(ref _bIsSubbed, value); }
        private bool _bIsThAlertAvail;
        public bool bIsThAlertAvail { get => _bIsThAlertAvail; set => SetProperty(ref _bIsThAlertAvail, value); }
        private bool _bIsPlaceAllowed = true;
        /// <summary>
        /// Placing, modifying and cancelling start allowed on a fresh row, while bCutOffAllowed
        /// starts false.
        /// </summary>
        public bool bIsPlaceAllowed { get => _bIsPlaceAllowed; set => SetProperty(ref _bIsPlaceAllowed, value); }
        private bool _bIsModifyAllowed = true;
        public bool bIsModifyAllowed { get => _bIsModifyAllowed; set => SetProperty(ref _bIsModifyAllowed, value); }
        private bool _bIsCancelAllowed = true;
        public bool bIsCancelAllowed { get => _bIsCancelAllowed; set => SetProperty(ref _bIsCancelAllowed, value); }
        private bool _bCutOffAllowed;
        public bool bCutOffAllowed { get => _bCutOffAllowed; set => SetProperty(ref _bCutOffAllowed, value); }
        private MarketWatchItem _auParentItem;
        /// <summary>
        /// LinkFeedWatch sets this, and it can be cleared back to null by linking with no parent.
        /// </summary>
        public MarketWatchItem auParentItem { get => _auParentItem; set => SetProperty(ref _auParentItem, value); }

        // the feed (depth) watch of this row, shared by the windows that watch it
        public FeedWatchItem FeedWatch { get; set; }

        // callbacks of the plug-ins that watch this row (IUFTActions.AddWatchFromPlugin)
        public List<Action<MwItem>> SelMarketWatchItemClbk { get; set; }

        // the raw previous close (paisa) kept beside Previous_Close, for changes in raw units
        public long aeoe { get; set; }

        // quantities shown in lots (resolved once per row; null until then)
        public bool? aerd { get; set; }

        private MarketWatchItem _UndScrip;
        /// <summary>
        /// The row of a derivative's underlying: looked up in ScripsStore on first use unless the
        /// store has set it; null for scrips without an underlying.
        /// </summary>
        public MarketWatchItem UndScrip
        {
            get
            {
                // A lookup runs only while nothing is cached and the record names both an
                // underlying segment and token. A row without a record, or whose underlying fields
                // are empty, returns whatever is already cached, which is null unless a store has
                // set it.
                if (_UndScrip == null && !string.IsNullOrEmpty(ScripInfo?.UndExchSeg) && !string.IsNullOrEmpty(ScripInfo.UndToken))
                {
                    // A found row is kept without a change notification because the getter writes
                    // the field directly. If the store returns null, the field stays null and the
                    // lookup runs again on the next read.
                    _UndScrip = ScripsStore.GetUnderlying(ScripInfo);
                }
                return _UndScrip;
            }
            // A store can set the underlying ahead of time through this setter, and it notifies on
            // a change.
            set => SetProperty(ref _UndScrip, value);
        }

        private double _LTP;
        /// <summary>
        /// The last traded price. A new price recomputes the change figures against the previous
        /// close.
        /// </summary>
        public double LTP
        {
            get => _LTP;
            set
            {
                // SetProperty returns false for an unchanged value, so repeated equal prices skip
                // the recalculation.
                if (!SetProperty(ref _LTP, value)) return;
                UpdateChange();
            }
        }

        private double _Previous_Close;
        public double Previous_Close
        {
            get => _Previous_Close;
            set
            {
                // Same rule as LTP. UpdateChange reads both fields, so it always uses the latest
                // pair whichever of the two changed.
                if (!SetProperty(ref _Previous_Close, value)) return;
                UpdateChange();
            }
        }

        private double _NetChange;
        /// <summary>LTP minus the previous close (0 while either is missing).</summary>
        public double NetChange { get => _NetChange; set => SetProperty(ref _NetChange, value); }

        private int _NetChange_color;
        /// <summary>0 no change, 1 up, 2 down (against the previous close).</summary>
        public int NetChange_color { get => _NetChange_color; set => SetProperty(ref _NetChange_color, value); }

        private double _PercChange;
        /// <summary>NetChange in percent of the previous close, two decimals.</summary>
        public double PercChange { get => _PercChange; set => SetProperty(ref _PercChange, value); }

        /// <summary>
        /// Writes the three change properties through their setters, so each one notifies only when
        /// its value actually moves.
        /// </summary>
        private void UpdateChange()
        {
            // A zero on either side, such as before the first trade or before a previous close
            // arrives, resets all three values to 0. Negative prices get no special handling.
            if (_LTP == 0 || _Previous_Close == 0)
            {
                NetChange = 0;
                PercChange = 0;
                NetChange_color = 0;
                return;
            }
            // Example: LTP 105.5 against a previous close of 100 gives a change of 5.5, a
            // PercChange of 5.5 and a color of 1.
            double change = _LTP - _Previous_Close;
            // Rounds to at least two decimals: PreciPoints 4 keeps four, while PreciPoints 0 or 1
            // gives two. Math.Round rounds midpoints to even by default.
            NetChange = Math.Round(change, Math.Max(PreciPoints, 2));
            // Example: a change of -2 on a previous close of 80 gives -2.5, and the color becomes
            // 2.
            PercChange = Math.Round(change / _Previous_Close * 100.0, 2);
            NetChange_color = change > 0 ? 1 : change < 0 ? 2 : 0;
        }

        private long _OI;
        /// <summary>Open interest; a new value recomputes PercChangeOI against PrevOI.</summary>
        public long OI
        {
            get => _OI;
            set
            {
                if (!SetProperty(ref _OI, value)) return;
                // PercChangeOI is computed each time it is read, so a notification is all that is
                // needed to refresh it.
                OnPropertyChanged(nameof(PercChangeOI));
            }
        }

        /// <summary>
        /// Example: OI 1200 with PrevOI 1000 gives a PercChangeOI of 20. PrevOI 0 gives 0 instead
        /// of dividing by zero. The subtraction happens in long before the cast to double, so no
        /// integer division occurs.
        /// </summary>
        private long _PrevOI;
        public long PrevOI
        {
            get => _PrevOI;
            set
            {
                if (!SetProperty(ref _PrevOI, value)) return;
                OnPropertyChanged(nameof(PercChangeOI));
            }
        }

        /// <summary>The change of the open interest in percent of the previous one, two decimals.</summary>
        public double PercChangeOI => _PrevOI == 0 ? 0 : Math.Round((double)(_OI - _PrevOI) / _PrevOI * 100.0, 2);

        private double _WkHigh52;
        public double WkHigh52
        {
            get => _WkHigh52;
            set
            {
                // WkHigh52 and High both announce Is52wkHigh, because the flag reads both fields.
                if (!SetProperty(ref _WkHigh52, value)) return;
                OnPropertyChanged(nameof(Is52wkHigh));
            }
        }

        private double _WkLow52;
        public double WkLow52
        {
            get => _WkLow52;
            set
            {
                if (!SetProperty(ref _WkLow52, value)) return;
                OnPropertyChanged(nameof(Is52wkLow));
            }
        }

        /// <summary>
        /// Example: High 505 against a WkHigh52 of 500 makes Is52wkHigh true; an equal value does
        /// not, since the test is strict, and a WkHigh52 of 0 always gives false.
        /// </summary>
        private double _High;
        public double High
        {
            get => _High;
            set
            {
                if (!SetProperty(ref _High, value)) return;
                OnPropertyChanged(nameof(Is52wkHigh));
            }
        }

        /// <summary>
        /// Example: Low 95 against a WkLow52 of 100 makes Is52wkLow true; a WkLow52 of 0 always
        /// gives false.
        /// </summary>
        private double _Low;
        public double Low
        {
            get => _Low;
            set
            {
                if (!SetProperty(ref _Low, value)) return;
                OnPropertyChanged(nameof(Is52wkLow));
            }
        }

        /// <summary>
        /// The day high is above the (nonzero) 52-week high, the rule of the snap quote's marker.
        /// </summary>
        public bool Is52wkHigh => _WkHigh52 != 0 && _High > _WkHigh52;

        /// <summary>The day low is under the (nonzero) 52-week low.</summary>
        public bool Is52wkLow => _WkLow52 != 0 && _Low < _WkLow52;

        /// <summary>
        /// Links an auto-created row to the market watch row of the same scrip (null when there is
        /// none): that row is the one added to a watch for it, and its feed watch is shared.
        /// </summary>
        public void LinkFeedWatch(MarketWatchItem parent)
        {
            // Assigned even when the parent is null, which clears the link.
            auParentItem = parent;
            // A FeedWatch is only ever taken here, never cleared, so a null parent or a parent
            // without a watch leaves this row's own FeedWatch in place.
            if (parent?.FeedWatch != null)
            {
                // Shares the reference. If the parent is given a different FeedWatch later, this
                // row keeps the old one unless this method runs again.
                FeedWatch = parent.FeedWatch;
            }
        }

        /// <summary>
        /// Merges a touchline/feed message into the row (the stores' feed update of a market
        /// watch row): only the fields present in the message are written, prices in rupees of
        /// the scrip, quantities in lots where the exchange is logged in lots (decided once per
        /// row, as ScripsStore.UpdateDepth does for the depth rows). NetChange, PercChange and the
        /// 52-week flags follow from the prices. Returns false for a message without a feed.
        /// </summary>
        internal bool UpdateFromFeed(Scripdetails updates)
        {
            // A null message or one without Marketfeed touches no field and leaves aerd undecided.
            Marketfeed feed = updates?.Marketfeed;
            if (feed == null)
            {
                return false;
            }
            ScripData scrip = ScripInfo;
            // The lot decision is made on the first feed and then kept for the row's lifetime.
            if (!aerd.HasValue)
            {
                // Worked through: a LotSize of 1 or the INDICES exchange gives false. With no
                // record, null == 1 is false, so ExchangePref decides unless the exchange is
                // INDICES. A LotSize of 50 on an exchange that ExchangePref reports as logged in
                // lots gives true.
                aerd = scrip?.LotSize == 1 || Exchange == "INDICES" ? false : ExchangePref.IsExchLoggedInLots(Exchange);
            }

            // Each ShouldSerialize check guards its own write, so a message carrying only Ltp
            // changes LTP and, through its setter, the change figures, and nothing else.
            if (feed.ShouldSerializePrevClose())
            {
                // aeoe keeps the raw paisa value, set before the conversion. The previous close is
                // written before LTP, so when a message carries both, UpdateChange runs twice and
                // the second run sees both new values.
                aeoe = feed.PrevClose;
                Previous_Close = PriceConvertor.ConvertPaisaToRupees(feed.PrevClose, scrip);
            }
            if (feed.ShouldSerializeLtp()) LTP = PriceConvertor.ConvertPaisaToRupees(feed.Ltp, scrip);
            if (feed.ShouldSerializeLtq()) LTQ = ToLots(feed.Ltq);
            // The value is cast to ulong and formatted with the message's exchange segment rather
            // than the row's Exchange.
            if (feed.ShouldSerializeLtt()) LTT = UFT_Convertor.GetTimeFromUnixTime((ulong)feed.Ltt, updates.ExchSeg);
            if (feed.ShouldSerializeFeedTime()) LUT = UFT_Convertor.GetTimeFromUnixTime((ulong)feed.FeedTime, updates.ExchSeg);
            if (feed.ShouldSerializeVolume()) Volume = feed.Volume;
            if (feed.ShouldSerializeAtp()) ATP = PriceConvertor.ConvertPaisaToRupees(feed.Atp, scrip);
            // Recomputed when either input arrives, using the stored value of whichever input the
            // message lacked.
            if (feed.ShouldSerializeVolume() || feed.ShouldSerializeAtp()) Value = ATP * Volume;
            if (feed.ShouldSerializeOpenPrice()) Open = PriceConvertor.ConvertPaisaToRupees(feed.OpenPrice, scrip);
            // High, Low and the 52-week values each announce their flag, so after the message the
            // flags reflect all four values.
            if (feed.ShouldSerializeDayHighPrice()) High = PriceConvertor.ConvertPaisaToRupees(feed.DayHighPrice, scrip);
            if (feed.ShouldSerializeDayLowPrice()) Low = PriceConvertor.ConvertPaisaToRupees(feed.DayLowPrice, scrip);
            if (feed.ShouldSerializeClosePrice()) ClosePrice = PriceConvertor.ConvertPaisaToRupees(feed.ClosePrice, scrip);
            if (feed.ShouldSerializeIndClosePrice()) IndClosePrice = PriceConvertor.ConvertPaisaToRupees(feed.IndClosePrice, scrip);
            if (feed.ShouldSerializeCloseRefPrc()) CloseRefPrice = PriceConvertor.ConvertPaisaToRupees(feed.CloseRefPrc, scrip);
            if (feed.ShouldSerializeSetmntPrice()) SetmntPrice = PriceConvertor.ConvertPaisaToRupees(feed.SetmntPrice, scrip);
            if (feed.ShouldSerializeBrp()) ScripBasePrice = PriceConvertor.ConvertPaisaToRupees(feed.Brp, scrip);
            if (feed.ShouldSerializeFaceValue()) FaceValue = PriceConvertor.ConvertPaisaToRupees(feed.FaceValue, scrip);
            if (feed.ShouldSerializeUpperCkt()) Upper_Circuit = PriceConvertor.ConvertPaisaToRupees(feed.UpperCkt, scrip);
            if (feed.ShouldSerializeLowerCkt()) Lower_Circuit = PriceConvertor.ConvertPaisaToRupees(feed.LowerCkt, scrip);
            if (feed.ShouldSerializeExcHighRange()) ExcHighRange = PriceConvertor.ConvertPaisaToRupees(feed.ExcHighRange, scrip);
            if (feed.ShouldSerializeExcLowRange()) ExcLowRange = PriceConvertor.ConvertPaisaToRupees(feed.ExcLowRange, scrip);
            if (feed.ShouldSerializeHigh52w()) WkHigh52 = PriceConvertor.ConvertPaisaToRupees(feed.High52w, scrip);
            if (feed.ShouldSerializeLow52w()) WkLow52 = PriceConvertor.ConvertPaisaToRupees(feed.Low52w, scrip);
            // OI and PrevOI go through their setters, so each announces PercChangeOI.
            if (feed.ShouldSerializeOi()) OI = feed.Oi;
            if (feed.ShouldSerializePrevOi()) PrevOI = feed.PrevOi;
            if (feed.ShouldSerializeTotalOi()) TotalOI = feed.TotalOi;
            // Converted through ToLots like the depth quantities.
            if (feed.ShouldSerializeTotalBuyQty()) TBQty = ToLots(feed.TotalBuyQty);
            if (feed.ShouldSerializeTotalSellQty()) TSQty = ToLots(feed.TotalSellQty);
            // The corporate action text is copied as it comes, with no conversion.
            if (feed.ShouldSerializeCaMsg()) CorpAction = feed.CaMsg;

            // Depth prices are converted from paisa using the row's record, the same way as the
            // traded prices.
            if (feed.ShouldSerializeBidPrice1()) BidPrice1 = PriceConvertor.ConvertPaisaToRupees(feed.BidPrice1, scrip);
            if (feed.ShouldSerializeBidPrice2()) BidPrice2 = PriceConvertor.ConvertPaisaToRupees(feed.BidPrice2, scrip);
            if (feed.ShouldSerializeBidPrice3()) BidPrice3 = PriceConvertor.ConvertPaisaToRupees(feed.BidPrice3, scrip);
            if (feed.ShouldSerializeBidPrice4()) BidPrice4 = PriceConvertor.ConvertPaisaToRupees(feed.BidPrice4, scrip);
            if (feed.ShouldSerializeBidPrice5()) BidPrice5 = PriceConvertor.ConvertPaisaToRupees(feed.BidPrice5, scrip);
            if (feed.ShouldSerializeAskPrice1()) AskPrice1 = PriceConvertor.ConvertPaisaToRupees(feed.AskPrice1, scrip);
            if (feed.ShouldSerializeAskPrice2()) AskPrice2 = PriceConvertor.ConvertPaisaToRupees(feed.AskPrice2, scrip);
            if (feed.ShouldSerializeAskPrice3()) AskPrice3 = PriceConvertor.ConvertPaisaToRupees(feed.AskPrice3, scrip);
            if (feed.ShouldSerializeAskPrice4()) AskPrice4 = PriceConvertor.ConvertPaisaToRupees(feed.AskPrice4, scrip);
            if (feed.ShouldSerializeAskPrice5()) AskPrice5 = PriceConvertor.ConvertPaisaToRupees(feed.AskPrice5, scrip);
            // Depth quantities use the same lot rule as LTQ.
            if (feed.ShouldSerializeBidQty1()) BidQty1 = ToLots(feed.BidQty1);
            if (feed.ShouldSerializeBidQty2()) BidQty2 = ToLots(feed.BidQty2);
            if (feed.ShouldSerializeBidQty3()) BidQty3 = ToLots(feed.BidQty3);
            if (feed.ShouldSerializeBidQty4()) BidQty4 = ToLots(feed.BidQty4);
            if (feed.ShouldSerializeBidQty5()) BidQty5 = ToLots(feed.BidQty5);
            if (feed.ShouldSerializeAskQty1()) AskQty1 = ToLots(feed.AskQty1);
            if (feed.ShouldSerializeAskQty2()) AskQty2 = ToLots(feed.AskQty2);
            if (feed.ShouldSerializeAskQty3()) AskQty3 = ToLots(feed.AskQty3);
            if (feed.ShouldSerializeAskQty4()) AskQty4 = ToLots(feed.AskQty4);
            if (feed.ShouldSerializeAskQty5()) AskQty5 = ToLots(feed.AskQty5);
            // Order counts are copied without lot conversion.
            if (feed.ShouldSerializeBidOrders1()) BidOrders1 = feed.BidOrders1;
            if (feed.ShouldSerializeBidOrders2()) BidOrders2 = feed.BidOrders2;
            if (feed.ShouldSerializeBidOrders3()) BidOrders3 = feed.BidOrders3;
            if (feed.ShouldSerializeBidOrders4()) BidOrders4 = feed.BidOrders4;
            if (feed.ShouldSerializeBidOrders5()) BidOrders5 = feed.BidOrders5;
            if (feed.ShouldSerializeAskOrders1()) AskOrders1 = feed.AskOrders1;
            if (feed.ShouldSerializeAskOrders2()) AskOrders2 = feed.AskOrders2;
            if (feed.ShouldSerializeAskOrders3()) AskOrders3 = feed.AskOrders3;
            if (feed.ShouldSerializeAskOrders4()) AskOrders4 = feed.AskOrders4;
            if (feed.ShouldSerializeAskOrders5()) AskOrders5 = feed.AskOrders5;
            // Returns true once a feed is present, even if it carried none of these fields.
            return true;
        }

        /// <summary>Whole lots (remainder dropped) when the row shows lots, else the quantity.</summary>
        private long ToLots(long qty)
        {
            // A missing record gives a lot size of 0, and the quantity then passes through
            // unchanged.
            int lotSize = ScripInfo?.LotSize ?? 0;
            // Example: 175 with a lot size of 50 gives 3, and the remainder of 25 is dropped by
            // integer division. While aerd is null or false, the quantity is returned as it is.
            return aerd == true && lotSize > 0 ? qty / lotSize : qty;
        }
    }
}
