/*
 * Holds every value of one basket line or sub-line as a change-notifying property, each backed by
 * its own private field, so grids can bind to the row directly. Beyond plain data, the type does
 * four things: it finds the branch-off indicator among SubLineData, it creates the Children block
 * for repeat sub-lines on demand, it clones a whole line for a given execution venue through
 * reflection, and it loads three icons once into static caches shared by all rows. SubLineData
 * starts as an empty collection, but Children stays null until CreateRepeatSubLines or
 * IncreaseSubLineBlockIfNecessary runs, so any code reading Children has to allow for null.
 */
using System;
using DevExpress.Xpf.Core;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one line (or sub-line) of a basket order in the line books. BluStore fills it
    /// from the line broadcasts (quantities as display quantities, prices in rupees) and the algo
    /// executor updates; the sub-lines of a line are kept in SubLineData. Every setter stores and
    /// notifies only on a real change.
    /// </summary>
    public sealed partial class LineBookItem : ObservableObject
    {
        // identity
        private string _BasketOrdId;
        /// <summary>
        /// Identity values are plain strings with no format check; null and an empty string are
        /// different values, so writing one over the other counts as a change.
        /// </summary>
        public string BasketOrdId { get => _BasketOrdId; set => SetProperty(ref _BasketOrdId, value); }
        private string _LineOrdId;
        public string LineOrdId { get => _LineOrdId; set => SetProperty(ref _LineOrdId, value); }
        private string _SubLineOrdId;
        public string SubLineOrdId { get => _SubLineOrdId; set => SetProperty(ref _SubLineOrdId, value); }
        private string _UIBasketOrdId;
        public string UIBasketOrdId { get => _UIBasketOrdId; set => SetProperty(ref _UIBasketOrdId, value); }
        private ulong _UIBasketOrdSeq;
        /// <summary>
        /// Unsigned, so it cannot hold a negative sequence; a fresh row starts at 0.
        /// </summary>
        public ulong UIBasketOrdSeq { get => _UIBasketOrdSeq; set => SetProperty(ref _UIBasketOrdSeq, value); }
        private string _ID;
        public string ID { get => _ID; set => SetProperty(ref _ID, value); }
        private string _ClOrdId;
        /// <summary>
        /// ClOrdId and OrgClOrdId are separate fields and nothing in this class copies one into the
        /// other; a writer that wants to keep the earlier id has to set OrgClOrdId itself.
        /// </summary>
        public string ClOrdId { get => _ClOrdId; set => SetProperty(ref _ClOrdId, value); }
        private string _OrgClOrdId;
        public string OrgClOrdId { get => _OrgClOrdId; set => SetProperty(ref _OrgClOrdId, value); }
        private string _Pid;
        public string Pid { get => _Pid; set => SetProperty(ref _Pid, value); }
        private string _strCspBsktId;
        public string strCspBsktId { get => _strCspBsktId; set => SetProperty(ref _strCspBsktId, value); }
        private string _iLegId;
        public string iLegId { get => _iLegId; set => SetProperty(ref _iLegId, value); }
        private MarketWatchItem _ScripInfo;
        /// <summary>
        /// A reference to the scrip's market watch row, not a copy of it: feed values written to
        /// that row are visible here at once, and CopyForVenue makes the venue copy point at the
        /// same row.
        /// </summary>
        public MarketWatchItem ScripInfo { get => _ScripInfo; set => SetProperty(ref _ScripInfo, value); }
        private string _TradSym;
        public string TradSym { get => _TradSym; set => SetProperty(ref _TradSym, value); }
        private string _ExchSeg;
        public string ExchSeg { get => _ExchSeg; set => SetProperty(ref _ExchSeg, value); }
        private string _Segment;
        public string Segment { get => _Segment; set => SetProperty(ref _Segment, value); }
        private string _PriExchange;
        public string PriExchange { get => _PriExchange; set => SetProperty(ref _PriExchange, value); }
        private string _SecExchange;
        public string SecExchange { get => _SecExchange; set => SetProperty(ref _SecExchange, value); }
        private string _ExeVenue;
        /// <summary>
        /// ExeVenue is the only field CopyForVenue sets on its own after cloning; every other field
        /// keeps the source line's value.
        /// </summary>
        public string ExeVenue { get => _ExeVenue; set => SetProperty(ref _ExeVenue, value); }
        private string _AccId;
        public string AccId { get => _AccId; set => SetProperty(ref _AccId, value); }
        private string _UserId;
        public string UserId { get => _UserId; set => SetProperty(ref _UserId, value); }
        private string _CustFirm;
        public string CustFirm { get => _CustFirm; set => SetProperty(ref _CustFirm, value); }
        private string _LineOwnUserId;
        /// <summary>
        /// Line, sub-line and basket owners and the basket initiator are four independent fields;
        /// setting one never fills another.
        /// </summary>
        public string LineOwnUserId { get => _LineOwnUserId; set => SetProperty(ref _LineOwnUserId, value); }
        private string _SubLineOwnUserId;
        public string SubLineOwnUserId { get => _SubLineOwnUserId; set => SetProperty(ref _SubLineOwnUserId, value); }
        private string _BktOwnUserId;
        public string BktOwnUserId { get => _BktOwnUserId; set => SetProperty(ref _BktOwnUserId, value); }
        private string _BktInitiatorUserId;
        public string BktInitiatorUserId { get => _BktInitiatorUserId; set => SetProperty(ref _BktInitiatorUserId, value); }

        // order
        private string _TransType;
        public string TransType { get => _TransType; set => SetProperty(ref _TransType, value); }
        private string _PriceType;
        public string PriceType { get => _PriceType; set => SetProperty(ref _PriceType, value); }
        private string _OrderDur;
        /// <summary>
        /// OrderDur and OrdDur are two independent fields, so a writer must set whichever one the
        /// reading code uses.
        /// </summary>
        public string OrderDur { get => _OrderDur; set => SetProperty(ref _OrderDur, value); }
        private string _OrdDur;
        public string OrdDur { get => _OrdDur; set => SetProperty(ref _OrdDur, value); }
        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }
        private string _OrdRemarks;
        public string OrdRemarks { get => _OrdRemarks; set => SetProperty(ref _OrdRemarks, value); }
        private string _FixRemarks;
        public string FixRemarks { get => _FixRemarks; set => SetProperty(ref _FixRemarks, value); }
        private string _ExecType;
        public string ExecType { get => _ExecType; set => SetProperty(ref _ExecType, value); }
        private string _BasketLogic;
        public string BasketLogic { get => _BasketLogic; set => SetProperty(ref _BasketLogic, value); }
        private string _NOE;
        public string NOE { get => _NOE; set => SetProperty(ref _NOE, value); }
        private string _lineProduct;
        public string lineProduct { get => _lineProduct; set => SetProperty(ref _lineProduct, value); }
        private double _BasketMultiplier;
        /// <summary>
        /// Defaults to 0 on a fresh row; nothing in this class multiplies any quantity or price by
        /// it.
        /// </summary>
        public double BasketMultiplier { get => _BasketMultiplier; set => SetProperty(ref _BasketMultiplier, value); }
        private double _PriceTofill;
        public double PriceTofill { get => _PriceTofill; set => SetProperty(ref _PriceTofill, value); }
        private double _OrgPriceToFill;
        /// <summary>
        /// The Org price is not kept in step with PriceTofill here; it holds whatever a writer last
        /// stored.
        /// </summary>
        public double OrgPriceToFill { get => _OrgPriceToFill; set => SetProperty(ref _OrgPriceToFill, value); }
        private double _BluPrice;
        public double BluPrice { get => _BluPrice; set => SetProperty(ref _BluPrice, value); }
        private string _BluSoftPrice;
        /// <summary>
        /// These prices are held as text, unlike BluPrice, so no rounding is applied here and an
        /// empty value stays distinct from zero.
        /// </summary>
        public string BluSoftPrice { get => _BluSoftPrice; set => SetProperty(ref _BluSoftPrice, value); }
        private string _SoftLimitPrice;
        public string SoftLimitPrice { get => _SoftLimitPrice; set => SetProperty(ref _SoftLimitPrice, value); }
        private string _PrimaryProtectionPrice;
        public string PrimaryProtectionPrice { get => _PrimaryProtectionPrice; set => SetProperty(ref _PrimaryProtectionPrice, value); }
        private string _SecondaryProtectionPrice;
        public string SecondaryProtectionPrice { get => _SecondaryProtectionPrice; set => SetProperty(ref _SecondaryProtectionPrice, value); }
        private double _ArrivalPrice;
        public double ArrivalPrice { get => _ArrivalPrice; set => SetProperty(ref _ArrivalPrice, value); }
        private double _SecondaryArrivalPrice;
        public double SecondaryArrivalPrice { get => _SecondaryArrivalPrice; set => SetProperty(ref _SecondaryArrivalPrice, value); }
        private double _storeArrivalPrice;
        public double storeArrivalPrice { get => _storeArrivalPrice; set => SetProperty(ref _storeArrivalPrice, value); }
        private double _storeOfflimitPrice;
        public double storeOfflimitPrice { get => _storeOfflimitPrice; set => SetProperty(ref _storeOfflimitPrice, value); }
        private double _LTP;
        public double LTP { get => _LTP; set => SetProperty(ref _LTP, value); }
        private double _CloseRefPrice;
        public double CloseRefPrice { get => _CloseRefPrice; set => SetProperty(ref _CloseRefPrice, value); }
        private double _IndClosePrice;
        public double IndClosePrice { get => _IndClosePrice; set => SetProperty(ref _IndClosePrice, value); }
        private int _RoundPreci = 4;
        /// <summary>
        /// The two defaults agree: four decimals matches a step of 0.0001. They are independent
        /// properties, though, so changing RoundPreci does not update Round, and a writer has to
        /// set both together.
        /// </summary>
        public int RoundPreci { get => _RoundPreci; set => SetProperty(ref _RoundPreci, value); }
        private string _Round = "0.0001";
        public string Round { get => _Round; set => SetProperty(ref _Round, value); }

        // quantities (display quantities and lots)
        private long _Qtytofill;
        /// <summary>
        /// Each quantity and its Lot counterpart are stored separately, and nothing in this class
        /// derives one from the other; a writer that changes one of a pair must set the other as
        /// well.
        /// </summary>
        public long Qtytofill { get => _Qtytofill; set => SetProperty(ref _Qtytofill, value); }
        private long _OrgQtyToFill;
        public long OrgQtyToFill { get => _OrgQtyToFill; set => SetProperty(ref _OrgQtyToFill, value); }
        private long _OrgQtyLot;
        public long OrgQtyLot { get => _OrgQtyLot; set => SetProperty(ref _OrgQtyLot, value); }
        private long _QtyLots;
        public long QtyLots { get => _QtyLots; set => SetProperty(ref _QtyLots, value); }
        private long _BluQty;
        public long BluQty { get => _BluQty; set => SetProperty(ref _BluQty, value); }
        private long _BluQtyLot;
        public long BluQtyLot { get => _BluQtyLot; set => SetProperty(ref _BluQtyLot, value); }
        private long _AllocatedQty;
        public long AllocatedQty { get => _AllocatedQty; set => SetProperty(ref _AllocatedQty, value); }
        private long _AllocatedQtyLot;
        public long AllocatedQtyLot { get => _AllocatedQtyLot; set => SetProperty(ref _AllocatedQtyLot, value); }
        private long _UnAllocatedQty;
        /// <summary>
        /// Nothing here requires AllocatedQty plus UnAllocatedQty to equal Qtytofill; each is
        /// written on its own.
        /// </summary>
        public long UnAllocatedQty { get => _UnAllocatedQty; set => SetProperty(ref _UnAllocatedQty, value); }
        private long _UnAllocatedQtyLot;
        public long UnAllocatedQtyLot { get => _UnAllocatedQtyLot; set => SetProperty(ref _UnAllocatedQtyLot, value); }
        private long _PlacedQty;
        public long PlacedQty { get => _PlacedQty; set => SetProperty(ref _PlacedQty, value); }
        private long _PlacedQTyLot;
        public long PlacedQTyLot { get => _PlacedQTyLot; set => SetProperty(ref _PlacedQTyLot, value); }
        private long _UnPlacedQty;
        public long UnPlacedQty { get => _UnPlacedQty; set => SetProperty(ref _UnPlacedQty, value); }
        private long _UnPlacedQtyLot;
        public long UnPlacedQtyLot { get => _UnPlacedQtyLot; set => SetProperty(ref _UnPlacedQtyLot, value); }
        private long _Unfilledqty;
        public long Unfilledqty { get => _Unfilledqty; set => SetProperty(ref _Unfilledqty, value); }
        private long _UnfiledQtyLot;
        public long UnfiledQtyLot { get => _UnfiledQtyLot; set => SetProperty(ref _UnfiledQtyLot, value); }
        private long _TotFillQty;
        public long TotFillQty { get => _TotFillQty; set => SetProperty(ref _TotFillQty, value); }
        private long _TotFillQtyLot;
        public long TotFillQtyLot { get => _TotFillQtyLot; set => SetProperty(ref _TotFillQtyLot, value); }
        private double _TotFillAmt;
        /// <summary>
        /// The fill amount is a double while the fill quantities are long; nothing here divides one
        /// by the other to get an average.
        /// </summary>
        public double TotFillAmt { get => _TotFillAmt; set => SetProperty(ref _TotFillAmt, value); }
        private long _CanQty;
        public long CanQty { get => _CanQty; set => SetProperty(ref _CanQty, value); }
        private long _CanQtyLot;
        public long CanQtyLot { get => _CanQtyLot; set => SetProperty(ref _CanQtyLot, value); }
        private long _CanPendingQty;
        public long CanPendingQty { get => _CanPendingQty; set => SetProperty(ref _CanPendingQty, value); }
        private long _CanPendingQtyLot;
        public long CanPendingQtyLot { get => _CanPendingQtyLot; set => SetProperty(ref _CanPendingQtyLot, value); }
        private long _RejQty;
        /// <summary>
        /// RejQty has no Lot counterpart in this class.
        /// </summary>
        public long RejQty { get => _RejQty; set => SetProperty(ref _RejQty, value); }
        private long _NseTradeQty;
        public long NseTradeQty { get => _NseTradeQty; set => SetProperty(ref _NseTradeQty, value); }
        private long _BseTradeQty;
        public long BseTradeQty { get => _BseTradeQty; set => SetProperty(ref _BseTradeQty, value); }
        private double _NseAvgPrice;
        public double NseAvgPrice { get => _NseAvgPrice; set => SetProperty(ref _NseAvgPrice, value); }
        private double _BseAvgPrice;
        public double BseAvgPrice { get => _BseAvgPrice; set => SetProperty(ref _BseAvgPrice, value); }
        private double _AvgFixPrice;
        public double AvgFixPrice { get => _AvgFixPrice; set => SetProperty(ref _AvgFixPrice, value); }
        private double _PercComplete;
        /// <summary>
        /// Not computed from the quantities here; it holds the value last written to it.
        /// </summary>
        public double PercComplete { get => _PercComplete; set => SetProperty(ref _PercComplete, value); }

        // fills
        private string _FillId;
        /// <summary>
        /// One set of fill fields per row: each write replaces the previous value, so the row shows
        /// only the fill most recently written to it.
        /// </summary>
        public string FillId { get => _FillId; set => SetProperty(ref _FillId, value); }
        private double _FillPrice;
        public double FillPrice { get => _FillPrice; set => SetProperty(ref _FillPrice, value); }
        private long _FillQty;
        public long FillQty { get => _FillQty; set => SetProperty(ref _FillQty, value); }
        private string _FillTime;
        public string FillTime { get => _FillTime; set => SetProperty(ref _FillTime, value); }
        private double _FillAvgPrice;
        public double FillAvgPrice { get => _FillAvgPrice; set => SetProperty(ref _FillAvgPrice, value); }

        // state
        private string _Status;
        /// <summary>
        /// Status, LineStatus, SubLineStatus and the basket states are independent strings, and
        /// setting one never changes the others.
        /// </summary>
        public string Status { get => _Status; set => SetProperty(ref _Status, value); }
        private string _LineStatus;
        public string LineStatus { get => _LineStatus; set => SetProperty(ref _LineStatus, value); }
        private string _SubLineStatus;
        public string SubLineStatus { get => _SubLineStatus; set => SetProperty(ref _SubLineStatus, value); }
        private string _BasketStatus;
        public string BasketStatus { get => _BasketStatus; set => SetProperty(ref _BasketStatus, value); }
        private string _BasketState;
        public string BasketState { get => _BasketState; set => SetProperty(ref _BasketState, value); }
        private string _BasketOrderState;
        public string BasketOrderState { get => _BasketOrderState; set => SetProperty(ref _BasketOrderState, value); }
        private string _BLUState;
        public string BLUState { get => _BLUState; set => SetProperty(ref _BLUState, value); }
        private string _Hold;
        /// <summary>
        /// Hold is text while HoldOnCall is a bool; they are separate values.
        /// </summary>
        public string Hold { get => _Hold; set => SetProperty(ref _Hold, value); }
        private bool _HoldOnCall;
        public bool HoldOnCall { get => _HoldOnCall; set => SetProperty(ref _HoldOnCall, value); }
        private bool _IsManualFill;
        /// <summary>
        /// Every bool flag in this class starts false on a fresh row.
        /// </summary>
        public bool IsManualFill { get => _IsManualFill; set => SetProperty(ref _IsManualFill, value); }
        private bool _IsTeaOrder;
        public bool IsTeaOrder { get => _IsTeaOrder; set => SetProperty(ref _IsTeaOrder, value); }
        private bool _IsBluAlertTriggered;
        public bool IsBluAlertTriggered { get => _IsBluAlertTriggered; set => SetProperty(ref _IsBluAlertTriggered, value); }
        private bool _AlertInd;
        public bool AlertInd { get => _AlertInd; set => SetProperty(ref _AlertInd, value); }
        private bool _IsBranchOffInd;
        public bool IsBranchOffInd { get => _IsBranchOffInd; set => SetProperty(ref _IsBranchOffInd, value); }
        private bool _IsBranchOffLine;
        public bool IsBranchOffLine { get => _IsBranchOffLine; set => SetProperty(ref _IsBranchOffLine, value); }
        private bool _IsOrgBranchUndLine;
        public bool IsOrgBranchUndLine { get => _IsOrgBranchUndLine; set => SetProperty(ref _IsOrgBranchUndLine, value); }
        private bool _ShowError;
        public bool ShowError { get => _ShowError; set => SetProperty(ref _ShowError, value); }
        private bool _ErrorEntry;
        public bool ErrorEntry { get => _ErrorEntry; set => SetProperty(ref _ErrorEntry, value); }
        private string _ValidError;
        /// <summary>
        /// ValidError is kept apart from ShowError and ErrorEntry; clearing the text does not reset
        /// either flag.
        /// </summary>
        public string ValidError { get => _ValidError; set => SetProperty(ref _ValidError, value); }
        private bool _bChkState;
        public bool bChkState { get => _bChkState; set => SetProperty(ref _bChkState, value); }

        // ticked in the modify accept/reject window
        private bool _LineModifyCheckState;
        public bool LineModifyCheckState { get => _LineModifyCheckState; set => SetProperty(ref _LineModifyCheckState, value); }
        private bool _bIsThisCustom;
        public bool bIsThisCustom { get => _bIsThisCustom; set => SetProperty(ref _bIsThisCustom, value); }
        private bool _bIsUnderTan;
        public bool bIsUnderTan { get => _bIsUnderTan; set => SetProperty(ref _bIsUnderTan, value); }
        private bool _bIsUnderTea;
        public bool bIsUnderTea { get => _bIsUnderTea; set => SetProperty(ref _bIsUnderTea, value); }
        private bool _bIsNoDepStg;
        public bool bIsNoDepStg { get => _bIsNoDepStg; set => SetProperty(ref _bIsNoDepStg, value); }
        private bool _bAllowAlgoOperation;
        /// <summary>
        /// Because these start false, a fresh row permits no algo operation, placing or reassigning
        /// until a writer sets them.
        /// </summary>
        public bool bAllowAlgoOperation { get => _bAllowAlgoOperation; set => SetProperty(ref _bAllowAlgoOperation, value); }
        private bool _bAllowPlaceAlgo;
        public bool bAllowPlaceAlgo { get => _bAllowPlaceAlgo; set => SetProperty(ref _bAllowPlaceAlgo, value); }
        private bool _bAllowReassignLine;
        public bool bAllowReassignLine { get => _bAllowReassignLine; set => SetProperty(ref _bAllowReassignLine, value); }
        private bool _aelo;
        public bool aelo { get => _aelo; set => SetProperty(ref _aelo, value); }

        // rejection
        private string _RejBy;
        public string RejBy { get => _RejBy; set => SetProperty(ref _RejBy, value); }
        private string _RejPrice;
        /// <summary>
        /// Rejection price and price type are strings and are not parsed or checked here.
        /// </summary>
        public string RejPrice { get => _RejPrice; set => SetProperty(ref _RejPrice, value); }
        private string _RejPriceType;
        public string RejPriceType { get => _RejPriceType; set => SetProperty(ref _RejPriceType, value); }
        private string _RejReason;
        public string RejReason { get => _RejReason; set => SetProperty(ref _RejReason, value); }

        // times
        private string _NorenTimeStamp;
        public string NorenTimeStamp { get => _NorenTimeStamp; set => SetProperty(ref _NorenTimeStamp, value); }
        private string _NorenNSec;
        public string NorenNSec { get => _NorenNSec; set => SetProperty(ref _NorenNSec, value); }
        private string _OrgNorenTimeStamp;
        /// <summary>
        /// The Org timestamp and nanosecond parts are kept apart from the current ones, so the
        /// earlier time survives later updates only if writers leave these two fields alone.
        /// </summary>
        public string OrgNorenTimeStamp { get => _OrgNorenTimeStamp; set => SetProperty(ref _OrgNorenTimeStamp, value); }
        private string _OrgNSec;
        public string OrgNSec { get => _OrgNSec; set => SetProperty(ref _OrgNSec, value); }
        private ulong _OrderEntryStartTime;
        /// <summary>
        /// These three times are unsigned numbers, while StartTime, EndTime, Date and Time are
        /// separate strings; nothing here converts between them.
        /// </summary>
        public ulong OrderEntryStartTime { get => _OrderEntryStartTime; set => SetProperty(ref _OrderEntryStartTime, value); }
        private ulong _ExecStartTime;
        public ulong ExecStartTime { get => _ExecStartTime; set => SetProperty(ref _ExecStartTime, value); }
        private ulong _ExecEndTime;
        public ulong ExecEndTime { get => _ExecEndTime; set => SetProperty(ref _ExecEndTime, value); }
        private string _StartTime;
        public string StartTime { get => _StartTime; set => SetProperty(ref _StartTime, value); }
        private string _EndTime;
        public string EndTime { get => _EndTime; set => SetProperty(ref _EndTime, value); }
        private string _Date;
        public string Date { get => _Date; set => SetProperty(ref _Date, value); }
        private string _Time;
        public string Time { get => _Time; set => SetProperty(ref _Time, value); }

        // algo
        private string _AlgoName;
        public string AlgoName { get => _AlgoName; set => SetProperty(ref _AlgoName, value); }
        private string _AlgoCategory;
        public string AlgoCategory { get => _AlgoCategory; set => SetProperty(ref _AlgoCategory, value); }
        private string _AlgoSrc;
        public string AlgoSrc { get => _AlgoSrc; set => SetProperty(ref _AlgoSrc, value); }
        private string _AlgoStatus;
        public string AlgoStatus { get => _AlgoStatus; set => SetProperty(ref _AlgoStatus, value); }
        private string _AlgoExeState;
        public string AlgoExeState { get => _AlgoExeState; set => SetProperty(ref _AlgoExeState, value); }
        private double _AlgoPrice;
        public double AlgoPrice { get => _AlgoPrice; set => SetProperty(ref _AlgoPrice, value); }
        private double _PercOfVol;
        public double PercOfVol { get => _PercOfVol; set => SetProperty(ref _PercOfVol, value); }
        private double _MaxPovPerc;
        public double MaxPovPerc { get => _MaxPovPerc; set => SetProperty(ref _MaxPovPerc, value); }
        private double _MaxPovPerc2;
        public double MaxPovPerc2 { get => _MaxPovPerc2; set => SetProperty(ref _MaxPovPerc2, value); }
        private string _BlockOrdQty;
        /// <summary>
        /// BlockOrdQty and PauseQty are strings and are not parsed or counted in any quantity here.
        /// </summary>
        public string BlockOrdQty { get => _BlockOrdQty; set => SetProperty(ref _BlockOrdQty, value); }
        private string _PauseQty;
        public string PauseQty { get => _PauseQty; set => SetProperty(ref _PauseQty, value); }
        private string _gidPrice1;
        public string gidPrice1 { get => _gidPrice1; set => SetProperty(ref _gidPrice1, value); }
        private string _gidPrice2;
        public string gidPrice2 { get => _gidPrice2; set => SetProperty(ref _gidPrice2, value); }
        private string _gidPartcPerc;
        public string gidPartcPerc { get => _gidPartcPerc; set => SetProperty(ref _gidPartcPerc, value); }
        private bool _IsAlgo;
        /// <summary>
        /// IsAlgo, IsNormalAlgo and IsTeaAlgo are set independently; nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public bool IsAlgo { get => _IsAlgo; set => SetProperty(ref _IsAlgo, value); }
        private bool _IsNormalAlgo;
        public bool IsNormalAlgo { get => _IsNormalAlgo; set => SetProperty(ref _IsNormalAlgo, value); }
        private bool _IsTeaAlgo;
        public bool IsTeaAlgo { get => _IsTeaAlgo; set => SetProperty(ref _IsTeaAlgo, value); }
        private AlgoExecutor _algoExeInfo;
        /// <summary>
        /// The executor objects are held by reference, so a venue copy made by CopyForVenue shares
        /// the same executor instances.
        /// </summary>
        public AlgoExecutor algoExeInfo { get => _algoExeInfo; set => SetProperty(ref _algoExeInfo, value); }
        private teaAlgoExecutor _algoTeaExeInfo;
        public teaAlgoExecutor algoTeaExeInfo { get => _algoTeaExeInfo; set => SetProperty(ref _algoTeaExeInfo, value); }

        // sub-lines of this line; Children is the block of repeat sub-lines of a tranche line
        private ObservableCollectionCore<LineBookItem> _SubLineData = new ObservableCollectionCore<LineBookItem>();
        /// <summary>
        /// Starts as an empty collection. Replacing it through the setter raises a notification,
        /// but adding or removing sub-lines goes through the collection and not through this
        /// setter.
        /// </summary>
        public ObservableCollectionCore<LineBookItem> SubLineData { get => _SubLineData; set => SetProperty(ref _SubLineData, value); }
        private ObservableCollectionCore<LineBookItem> _Children;
        /// <summary>
        /// Null until created; replacing it through the setter raises a notification.
        /// </summary>
        public ObservableCollectionCore<LineBookItem> Children { get => _Children; set => SetProperty(ref _Children, value); }

        /// <summary>
        /// The branch-off indicator sub-line of this line, or null.
        /// </summary>
        public LineBookItem GetBranchOffInd()
        {
            // Null entries are skipped and a null SubLineData gives null. If several sub-lines
            // carry the flag, the first in collection order is returned.
            return SubLineData?.FirstOrDefault(s => s != null && s.IsBranchOffInd);
        }

        /// <summary>
        /// Creates the (empty) block of repeat sub-lines of a tranche line.
        /// </summary>
        public void CreateRepeatSubLines()
        {
            // Always replaces any existing block with a new empty one, dropping the sub-lines the
            // old block held; use IncreaseSubLineBlockIfNecessary to keep an existing block.
            Children = new ObservableCollectionCore<LineBookItem>();
        }

        /// <summary>
        /// Called when the unallocated quantity of a tranche line changed: the block of repeat
        /// sub-lines must exist before sub-lines are allocated into it.
        /// </summary>
        public void IncreaseSubLineBlockIfNecessary()
        {
            // Creates the block only when none exists; an existing block, even an empty one, is
            // kept, so repeated calls change nothing.
            if (Children == null)
            {
                CreateRepeatSubLines();
            }
        }

        /// <summary>
        /// Makes this row a copy of the line for execution on the given venue: every value of the
        /// line is copied (the sub-line collections are shared) and ExeVenue is set to the venue.
        /// </summary>
        public void CopyForVenue(LineBookItem line, string venue)
        {
            // A null source leaves the row untouched, including ExeVenue.
            if (line == null)
            {
                return;
            }
            // With these flags, GetFields returns every instance field declared in LineBookItem,
            // from both partial files, so a newly added field joins the copy without any change
            // here. Private fields declared only in a base class are not returned.
            foreach (FieldInfo field in typeof(LineBookItem).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                // Writes fields directly and bypasses the setters, so no change notification is
                // raised for the copied values. Reference-typed values such as ScripInfo,
                // SubLineData, Children and the executors end up shared, so a sub-line added
                // through one row shows in the other.
                field.SetValue(this, field.GetValue(line));
            }
            // Runs after the copy so the venue overrides the copied one. It goes through the
            // setter, so it notifies only when the venue differs from the source line's ExeVenue.
            ExeVenue = venue;
        }

        /// <summary>
        /// Static caches shared by every row. The getters fill them with ??= on first call, and
        /// because a failed load stores null, the next call tries to load again.
        /// </summary>
        private static ImageSource _underlinePathIcon;
        private static ImageSource _underlineOrderIcon;
        private static ImageSource _bluUnderLineIcon;

        /// <summary>Icon of an underline row that is an execution path.</summary>
        public static ImageSource GetUnderlinePathIcon() => _underlinePathIcon ??= LoadIcon("ic_underline_path.png");

        /// <summary>Icon of an underline row that is an order.</summary>
        public static ImageSource GetUnderlineOrderIcon() => _underlineOrderIcon ??= LoadIcon("ic_underline_order.png");

        /// <summary>Icon of a line's underline rows.</summary>
        public static ImageSource GetBluUnderLineIcon() => _bluUnderLineIcon ??= LoadIcon("ic_blu_underline.png");

        /// <summary>
        /// The icons come from the resource assembly BluBookItem takes its basket icon from; they
        /// are frozen so rows of any thread can share them. A missing resource gives no icon.
        /// </summary>
        private static ImageSource LoadIcon(string file)
        {
            try
            {
                // An absolute pack URI into the Resources folder of the SyvaDex assembly, with the
                // file name appended as given.
                var image = new BitmapImage(new Uri("pack://application:,,,/SyvaDex;component/Resources/" + file, UriKind.Absolute));
                // Freezing makes the image read-only from here on, so it cannot be changed after
                // it is cached.
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                // Any exception while creating or freezing the image gives null, and nothing is
                // logged; the row shows no icon and the getter retries on its next call.
                return null;
            }
        }
    }
}
