/*
 * Holds one basket or algo order row for WPF bindings: identifiers, quantities with separate lot
 * counts, prices, status strings, algo parameters, executor details, and the collections and
 * messages attached to the row. Values come in through property setters and go out through getters
 * and the Queens entry passed to SetProperty, which most setters call only after their equality
 * check passes. The fields here are almost all independent of each other. The links are ScripInfo,
 * which feeds seven read-only pass-throughs, and the two executor properties, which both rewrite
 * the bAllowAlgoOperation and bAllowPlaceAlgo pair after announcing themselves. Related values are
 * not reconciled here, such as quantities and their lots, totals and averages, or current and Org
 * values, so whoever fills the row decides whether they agree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;
using Colors = System.Windows.Media.Colors;
using CozyMQSpace.Core.Utils;
using DevExpress.Xpf.Core;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one basket or algorithmic order. Almost every setter follows one pattern:
    /// return early when the value is unchanged, store it, then call SetProperty with the matching
    /// Queens entry, so only real changes are announced. The exceptions are the ScripInfo
    /// pass-throughs, the flags driven by the executor setters, and the few plain public fields.
    /// </summary>
    public sealed partial class BluBookItem : ObservableObject
    {
        /// <summary>
        /// Compared with ==, so the equality ColorCustomize defines decides whether an assignment
        /// counts as a change. If the type has no == of its own, only a different instance or a
        /// switch to or from null notifies. The field holds the type's default value until
        /// something is assigned.
        /// </summary>
        private ColorCustomize _bluRowColor;
        public ColorCustomize BluRowColor
        {
            get
            {
                return _bluRowColor;
            }
            set
            {
                if (_bluRowColor == value) return;
                _bluRowColor = value;
                SetProperty(Queens.BluRowColor);
            }
        }

        #region Basket Properties
        /// <summary>
        /// Each row builds its own BitmapImage from the program's resources when it is
        /// constructed. The image is not frozen, so WPF ties it to the thread that created the row.
        /// </summary>
        private ImageSource BasketIcon = new BitmapImage(new Uri("pack://application:,,,/SyvaDex;component/Resources/ic_basket.png", UriKind.Absolute));
        /// <summary>
        /// ImageSource derives from DependencyObject, whose Equals is reference equality. A new
        /// BitmapImage loaded from the same resource therefore still counts as a change and
        /// notifies. Assigning null is accepted and also notifies, after which the getter returns
        /// null.
        /// </summary>
        public ImageSource BluBasketIcon
        {
            get { return BasketIcon; }
            set
            {
                if (Equals(BasketIcon, value)) return;
                BasketIcon = value;
                SetProperty(Queens.BluBasketIcon);
            }
        }

        /// <summary>
        /// Starts at 0. Nothing here computes it from TotFillQty and Qtytofill or limits it to a
        /// range, so whatever the caller assigns is stored and announced, negative or large. For
        /// example, with Qtytofill 400 and TotFillQty 100 the row still reads 0 until PercComplete
        /// itself is assigned.
        /// </summary>
        private double percentage;
        public double PercComplete
        {
            get
            {
                return percentage;
            }
            set
            {
                // Double setters in this class use exact equality. Going from 0.0 to -0.0 counts
                // as no change and does not notify. NaN never equals itself, so assigning NaN
                // notifies every time, even when NaN is already stored.
                if (percentage == value) return;
                percentage = value;
                SetProperty(Queens.PercComplete);
            }
        }

        /// <summary>
        /// A plain flag. Storing true here starts no timer and schedules nothing within this class.
        /// It only keeps the value and announces it when it flips.
        /// </summary>
        private bool _timerReq;
        public bool bTimerReq
        {
            get
            {
                return _timerReq;
            }
            set
            {
                if (_timerReq == value) return;
                _timerReq = value;
                SetProperty(Queens.bTimerReq);
            }
        }

        /// <summary>
        /// Rows start unpinned, and the explicit false matches the bool default. Pinning is only
        /// stored here, so any ordering of pinned rows is up to whatever reads the flag.
        /// </summary>
        private bool _blupinned = false;
        public bool bPinnedRow
        {
            get
            {
                return _blupinned;
            }
            set
            {
                if (_blupinned == value) return;
                _blupinned = value;
                SetProperty(Queens.bPinnedRow);
            }
        }
        #endregion

        /// <summary>
        /// Stored exactly as given, with no trimming or case folding, so a symbol with a trailing
        /// space is a different value and notifies. FixSymbol and the SymbolName read through
        /// ScripInfo are separate and are not kept equal to it.
        /// </summary>
        private string _bluTradingSymbol;
        public string TradSym
        {
            get { return _bluTradingSymbol; }
            set
            {
                // String setters in this class compare ordinally. A change of case notifies. Null
                // and empty are different values, so moving from null to "" raises a notification,
                // while two nulls count as equal.
                if (string.Equals(_bluTradingSymbol, value, System.StringComparison.Ordinal)) return;
                _bluTradingSymbol = value;
                SetProperty(Queens.TradSym);
            }
        }

        /// <summary>
        /// Stored as given. Nothing here checks it against Segment, PriExchange or SecExchange, so
        /// the row can carry a different value in each.
        /// </summary>
        private string _exch;
        public string ExchSeg
        {
            get { return _exch; }
            set
            {
                if (string.Equals(_exch, value, System.StringComparison.Ordinal)) return;
                _exch = value;
                SetProperty(Queens.ExchSeg);
            }
        }

        /// <summary>
        /// Free text with no check against a fixed set of values. Any string is stored, including
        /// empty or null, and moving between those two notifies.
        /// </summary>
        private string _transtype;
        public string TransType
        {
            get { return _transtype; }
            set
            {
                if (string.Equals(_transtype, value, System.StringComparison.Ordinal)) return;
                _transtype = value;
                SetProperty(Queens.TransType);
            }
        }

        /// <summary>
        /// Changing PriceType leaves OrgPriceType and RejPriceType untouched, so after a
        /// modification the three can hold three different values.
        /// </summary>
        private string _pricetype;
        public string PriceType
        {
            get { return _pricetype; }
            set
            {
                if (string.Equals(_pricetype, value, System.StringComparison.Ordinal)) return;
                _pricetype = value;
                SetProperty(Queens.PriceType);
            }
        }

        private string _orgpricetype;
        public string OrgPriceType
        {
            get { return _orgpricetype; }
            set
            {
                if (string.Equals(_orgpricetype, value, System.StringComparison.Ordinal)) return;
                _orgpricetype = value;
                SetProperty(Queens.OrgPriceType);
            }
        }

        /// <summary>
        /// A signed 64-bit count with no range check, so zero or negative values are stored as
        /// given. QtyLots is not derived from it: setting Qtytofill to 500 leaves QtyLots at its
        /// earlier value until a caller sets that as well.
        /// </summary>
        private long _qtyfil;
        public long Qtytofill
        {
            get
            {
                return _qtyfil;
            }
            set
            {
                if (_qtyfil == value) return;
                _qtyfil = value;
                SetProperty(Queens.Qtytofill);
            }
        }

        /// <summary>
        /// The default of 4 matches the default Round step of 0.0001, which is 10^-4. Neither
        /// setter updates the other, so changing one leaves the pair out of step until the other is
        /// set too.
        /// </summary>
        private int _roundpreci = 4;
        public int RoundPreci
        {
            get { return _roundpreci; }
            // Example: setting RoundPreci to 2 while Round stays "0.0001" leaves two digits of
            // precision next to a four-digit step. The pair lines up again only when Round is
            // later set to "0.01".
            set
            {
                if (_roundpreci == value) return;
                _roundpreci = value;
                SetProperty(Queens.RoundPreci);
            }
        }

        /// <summary>
        /// Kept as text rather than a number. Under ordinal comparison, "0.0001" and "0.00010"
        /// count as different values, and switching between them notifies.
        /// </summary>
        private string _round = "0.0001";
        public string Round
        {
            get { return _round; }
            // Any text is accepted, including values that are not numbers. Nothing here parses
            // Round or uses it to round PriceTofill or any other price.
            set
            {
                if (string.Equals(_round, value, System.StringComparison.Ordinal)) return;
                _round = value;
                SetProperty(Queens.Round);
            }
        }

        /// <summary>
        /// Lot counts are stored separately from quantities throughout this class. Nothing here
        /// derives one from the other or checks that a pair agrees.
        /// </summary>
        private long _qtylot;
        public long QtyLots
        {
            get
            {
                return _qtylot;
            }
            set
            {
                if (_qtylot == value) return;
                _qtylot = value;
                SetProperty(Queens.QtyLots);
            }
        }

        /// <summary>
        /// Read-only views onto ScripInfo. All of them return null while ScripInfo is null, which
        /// is why StrikePrice and PreciPoints are nullable. They are re-announced only when
        /// ScripInfo is replaced, not when the held item changes in place.
        /// </summary>
        public string Isin { get { return ScripInfo?.Isin; } }
        public double? StrikePrice { get { return ScripInfo?.StrikePrice; } }
        public string SymbolName { get { return ScripInfo?.SymbolName; } }
        public string ExpiryDate { get { return ScripInfo?.ExpiryDate; } }
        public string OptionType { get { return ScripInfo?.OptionType; } }
        public string InstrumentName { get { return ScripInfo?.InstrumentName; } }
        /// <summary>
        /// PreciPoints, read through ScripInfo, has no link to RoundPreci or Round. Replacing
        /// ScripInfo changes what PreciPoints returns but leaves both rounding fields as they were.
        /// </summary>
        public int? PreciPoints { get { return ScripInfo?.PreciPoints; } }

        /// <summary>
        /// Independent of Getitdoneprice, NGetitdoneprice and OrgPriceToFill, none of which is
        /// copied into this field. It starts at 0.0, which reads the same as a price that was never
        /// set.
        /// </summary>
        private double _pricetofill = 0.0; //carry the limit price or gettit done price
        public double PriceTofill
        {
            get
            {
                return _pricetofill;
            }
            set
            {
                if (_pricetofill == value) return;
                _pricetofill = value;
                SetProperty(Queens.PriceTofill);
            }
        }

        /// <summary>
        /// Starts at 0.0. No other value here is derived from LTP, so PercComplete, the arrival
        /// prices and the fill values stay as they were when it changes. A tick at the same price
        /// does not notify.
        /// </summary>
        private double _ltp = 0.0;
        public double LTP
        {
            get
            {
                return _ltp;
            }
            set
            {
                if (_ltp == value) return;
                _ltp = value;
                SetProperty(Queens.LTP);
            }
        }

        /// <summary>
        /// Independent of TargetCompId and OnBehalfCompId. No setter here copies one into another,
        /// so all three may hold different ids.
        /// </summary>
        private string _senderCompId; //Basket Created Terminal ID
        public string SenderCompId
        {
            get
            {
                return _senderCompId;
            }
            set
            {
                if (string.Equals(_senderCompId, value, System.StringComparison.Ordinal)) return;
                _senderCompId = value;
                SetProperty(Queens.SenderCompId);
            }
        }

        /// <summary>
        /// Written here only through its own setter. Updating it does not touch SenderCompId, so
        /// the two can differ.
        /// </summary>
        private string _targetCompId; //Basket Last Touched by
        public string TargetCompId
        {
            get
            {
                return _targetCompId;
            }
            set
            {
                if (string.Equals(_targetCompId, value, System.StringComparison.Ordinal)) return;
                _targetCompId = value;
                SetProperty(Queens.TargetCompId);
            }
        }

        /// <summary>
        /// UserId, BktOwnUserId, BktInitiatorUserId and LineOwnerId are four separate strings, and
        /// setting one does not fill the others. Each compares ordinally, so ids that differ only
        /// in case count as different.
        /// </summary>
        private string _userid;
        public string UserId
        {
            get
            {
                return _userid;
            }
            set
            {
                if (string.Equals(_userid, value, System.StringComparison.Ordinal)) return;
                _userid = value;
                SetProperty(Queens.UserId);
            }
        }

        /// <summary>
        /// Separate from AcctName. Nothing here looks one up from the other or checks that they
        /// match.
        /// </summary>
        private string _accId;
        public string AccId
        {
            get
            {
                return _accId;
            }
            set
            {
                if (string.Equals(_accId, value, System.StringComparison.Ordinal)) return;
                _accId = value;
                SetProperty(Queens.AccId);
            }
        }

        /// <summary>
        /// A new ClOrdId leaves OrgClOrdId holding whatever it held before. The earlier id is kept
        /// only if something writes it into OrgClOrdId.
        /// </summary>
        private string _orderId;
        public string ClOrdId
        {
            get
            {
                return _orderId;
            }
            set
            {
                if (string.Equals(_orderId, value, System.StringComparison.Ordinal)) return;
                _orderId = value;
                SetProperty(Queens.ClOrdId);
            }
        }

        private string _orgOrderId;
        public string OrgClOrdId
        {
            get
            {
                return _orgOrderId;
            }
            set
            {
                if (string.Equals(_orgOrderId, value, System.StringComparison.Ordinal)) return;
                _orgOrderId = value;
                SetProperty(Queens.OrgClOrdId);
            }
        }

        /// <summary>
        /// Stored as text. Changing it does not update uNorenTimeStamp or OrgNorenTimeStamp, so the
        /// three can disagree.
        /// </summary>
        private string norenTimeStamp;
        public string NorenTimeStamp
        {
            get
            {
                return norenTimeStamp;
            }
            set
            {
                if (string.Equals(norenTimeStamp, value, System.StringComparison.Ordinal)) return;
                norenTimeStamp = value;
                SetProperty(Queens.NorenTimeStamp);
            }
        }

        /// <summary>
        /// Date and Time are separate strings and neither is parsed. Setting one leaves the other
        /// unchanged, and neither is checked against NorenTimeStamp.
        /// </summary>
        private string _orddate;
        public string Date
        {
            get
            {
                return _orddate;
            }
            set
            {
                if (string.Equals(_orddate, value, System.StringComparison.Ordinal)) return;
                _orddate = value;
                SetProperty(Queens.Date);
            }
        }

        private string _ordtime;
        public string Time
        {
            get
            {
                return _ordtime;
            }
            set
            {
                if (string.Equals(_ordtime, value, System.StringComparison.Ordinal)) return;
                _ordtime = value;
                SetProperty(Queens.Time);
            }
        }

        /// <summary>
        /// Kept as text next to NorenTimeStamp. OrgNSec is a separate field, and this setter does
        /// not write it.
        /// </summary>
        private string norenNano;
        public string NorenNSec
        {
            get
            {
                return norenNano;
            }
            set
            {
                if (string.Equals(norenNano, value, System.StringComparison.Ordinal)) return;
                norenNano = value;
                SetProperty(Queens.NorenNSec);
            }
        }

        /// <summary>
        /// BasketOrdId, UIBasketOrdId, BasketKidId and strCspBsktId are four independent strings.
        /// None is derived from another here, and only strCspBsktId starts empty rather than null.
        /// </summary>
        private string _bktid;
        public string BasketOrdId
        {
            get
            {
                return _bktid;
            }
            set
            {
                if (string.Equals(_bktid, value, System.StringComparison.Ordinal)) return;
                _bktid = value;
                SetProperty(Queens.BasketOrdId);
            }
        }

        private string _uibktid;
        public string UIBasketOrdId
        {
            get
            {
                return _uibktid;
            }
            set
            {
                if (string.Equals(_uibktid, value, System.StringComparison.Ordinal)) return;
                _uibktid = value;
                SetProperty(Queens.UIBasketOrdId);
            }
        }

        private string _1stPntId;
        public string BasketKidId
        {
            get
            {
                return _1stPntId;
            }
            set
            {
                if (string.Equals(_1stPntId, value, System.StringComparison.Ordinal)) return;
                _1stPntId = value;
                SetProperty(Queens.BasketKidId);
            }
        }

        /// <summary>
        /// Compared ordinally like the other ids. Changing the owner here does not change
        /// LineOwnerId.
        /// </summary>
        private string _ownerId;
        public string BktOwnUserId
        {
            get
            {
                return _ownerId;
            }
            set
            {
                if (string.Equals(_ownerId, value, System.StringComparison.Ordinal)) return;
                _ownerId = value;
                SetProperty(Queens.BktOwnUserId);
            }
        }

        /// <summary>
        /// Separate from BasketState. This one starts as null, while BasketState starts as
        /// "Inactive".
        /// </summary>
        private string bktStatus;
        public string BasketStatus
        {
            get
            {
                return bktStatus;
            }
            set
            {
                if (string.Equals(bktStatus, value, System.StringComparison.Ordinal)) return;
                bktStatus = value;
                SetProperty(Queens.BasketStatus);
            }
        }

        private string _ordSrc;
        public string OrdSrc
        {
            get
            {
                return _ordSrc;
            }
            set
            {
                if (string.Equals(_ordSrc, value, System.StringComparison.Ordinal)) return;
                _ordSrc = value;
                SetProperty(Queens.OrdSrc);
            }
        }

        /// <summary>
        /// Free text. No check limits it to a known set, and nothing here acts on its value.
        /// </summary>
        private string _bktLogic;
        public string BasketLogic
        {
            get
            {
                return _bktLogic;
            }
            set
            {
                if (string.Equals(_bktLogic, value, System.StringComparison.Ordinal)) return;
                _bktLogic = value;
                SetProperty(Queens.BasketLogic);
            }
        }

        /// <summary>
        /// Not computed from Qtytofill minus TotFillQty; it holds whatever was last assigned.
        /// Example: Qtytofill 500 and TotFillQty 200 suggest 300, but Unfilledqty reads 0 on a
        /// fresh row until it is set.
        /// </summary>
        private long _unfilledqty;
        public long Unfilledqty
        {
            get
            {
                return _unfilledqty;
            }
            set
            {
                if (_unfilledqty == value) return;
                _unfilledqty = value;
                SetProperty(Queens.Unfilledqty);
            }
        }

        /// <summary>
        /// Set apart from Unfilledqty. Assigning Unfilledqty 300 leaves this lot count where it
        /// was, so keeping the pair in step takes two assignments.
        /// </summary>
        private long _unfilledqtylot;
        public long UnfiledQtyLot
        {
            get
            {
                return _unfilledqtylot;
            }
            set
            {
                if (_unfilledqtylot == value) return;
                _unfilledqtylot = value;
                SetProperty(Queens.UnfiledQtyLot);
            }
        }

        /// <summary>
        /// No check here enforces the forms noted beside the field, so any string is stored. An
        /// email address that differs only in letter case counts as a new value and notifies.
        /// </summary>
        private string _ordInitiator;               // user or client initiated this order - Client is full email ID and others are (UserID)
        public string BktInitiatorUserId
        {
            get
            {
                return _ordInitiator;
            }
            set
            {
                if (string.Equals(_ordInitiator, value, System.StringComparison.Ordinal)) return;
                _ordInitiator = value;
                SetProperty(Queens.BktInitiatorUserId);
            }
        }

        /// <summary>
        /// The setter does not check the value against the listed codes. Any string is stored and
        /// announced, including several letters or lower case.
        /// </summary>
        private string _exectype; // (A/C/D/I/L/P/R/S/T/X)- A:Hold,C:Cancelled, D:NONE, I:NONE, L:Liquidate,  P:Pending,R:Rejected,S:Complete,T:Trigger_pending;,X:NONE
        public string ExecType
        {
            get
            {
                return _exectype;
            }
            set
            {
                if (string.Equals(_exectype, value, System.StringComparison.Ordinal)) return;
                _exectype = value;
                SetProperty(Queens.ExecType);
            }
        }

        private string algoId;
        public string AlgoId
        {
            get
            {
                return algoId;
            }
            set
            {
                if (string.Equals(algoId, value, System.StringComparison.Ordinal)) return;
                algoId = value;
                SetProperty(Queens.AlgoId);
            }
        }

        /// <summary>
        /// OrdRemarks, Warning and FixRemarks are separate strings. Of the three, only Warning
        /// starts empty rather than null.
        /// </summary>
        private string _ordremarks;
        public string OrdRemarks
        {
            get
            {
                return _ordremarks;
            }
            set
            {
                if (string.Equals(_ordremarks, value, System.StringComparison.Ordinal)) return;
                _ordremarks = value;
                SetProperty(Queens.OrdRemarks);
            }
        }

        /// <summary>
        /// The Org fields are separate from the current quantity, price and price type. Changing
        /// the current values leaves these unchanged, so the earlier values are kept after a
        /// modification.
        /// </summary>
        private long _orgqty;
        public long OrgQtyToFill
        {
            get
            {
                return _orgqty;
            }
            set
            {
                if (_orgqty == value) return;
                _orgqty = value;
                SetProperty(Queens.OrgQtyToFill);
            }
        }

        private long _orgunqty;
        /// <summary>
        /// Separate from UnAllocatedQty. Changing the current unallocated quantity leaves this
        /// earlier value as it was.
        /// </summary>
        public long OrgUnAlocQty
        {
            get
            {
                return _orgunqty;
            }
            set
            {
                if (_orgunqty == value) return;
                _orgunqty = value;
                SetProperty(Queens.OrgUnAlocQty);
            }
        }

        /// <summary>
        /// Setting OrgQtyToFill does not set this lot count, and setting this does not set
        /// OrgQtyToFill.
        /// </summary>
        private long _orgqtylot;
        public long OrgQtyLot
        {
            get
            {
                return _orgqtylot;
            }
            set
            {
                if (_orgqtylot == value) return;
                _orgqtylot = value;
                SetProperty(Queens.OrgQtyLot);
            }
        }

        /// <summary>
        /// Example: PriceTofill moving from 100.5 to 101 leaves OrgPriceToFill at whatever was
        /// stored before. On a fresh row that is 0, unless a caller copied the old price here
        /// first.
        /// </summary>
        private double _norgprc;
        public double OrgPriceToFill
        {
            get
            {
                return _norgprc;
            }
            set
            {
                if (_norgprc == value) return;
                _norgprc = value;
                SetProperty(Queens.OrgPriceToFill);
            }
        }

        /// <summary>
        /// Numeric counterpart of NorenTimeStamp, held in its own field. Neither setter updates the
        /// other, and this one stays 0 until set.
        /// </summary>
        private ulong nOrderTime;
        public ulong uNorenTimeStamp
        {
            get
            {
                return nOrderTime;
            }
            set
            {
                // A ulong cannot go below 0, so 0 serves both as the smallest possible stamp and
                // as the starting, unset one.
                if (nOrderTime == value) return;
                nOrderTime = value;
                SetProperty(Queens.uNorenTimeStamp);
            }
        }

        /// <summary>
        /// AllocatedQty and UnAllocatedQty are not kept summing to any total. Raising one leaves
        /// the other as it was.
        /// </summary>
        private long _ffkallocqty;
        public long AllocatedQty
        {
            get
            {
                return _ffkallocqty;
            }
            set
            {
                if (_ffkallocqty == value) return;
                _ffkallocqty = value;
                SetProperty(Queens.AllocatedQty);
            }
        }

        private long _ffkallocqtylot;
        public long AllocatedQtyLot
        {
            get
            {
                return _ffkallocqtylot;
            }
            set
            {
                if (_ffkallocqtylot == value) return;
                _ffkallocqtylot = value;
                SetProperty(Queens.AllocatedQtyLot);
            }
        }

        private long _unallocqty;
        public long UnAllocatedQty
        {
            get
            {
                return _unallocqty;
            }
            set
            {
                if (_unallocqty == value) return;
                _unallocqty = value;
                SetProperty(Queens.UnAllocatedQty);
            }
        }

        private long _unallocqtylot;
        public long UnAllocatedQtyLot
        {
            get
            {
                return _unallocqtylot;
            }
            set
            {
                if (_unallocqtylot == value) return;
                _unallocqtylot = value;
                SetProperty(Queens.UnAllocatedQtyLot);
            }
        }

        /// <summary>
        /// Placing more does not lower UnPlacedQty. PlacedQty, UnPlacedQty and their lot counts are
        /// each written here only by their own setters.
        /// </summary>
        private long _placedqty;
        public long PlacedQty
        {
            get
            {
                return _placedqty;
            }
            set
            {
                if (_placedqty == value) return;
                _placedqty = value;
                SetProperty(Queens.PlacedQty);
            }
        }

        private long _placedqtylot;
        public long PlacedQTyLot
        {
            get
            {
                return _placedqtylot;
            }
            set
            {
                if (_placedqtylot == value) return;
                _placedqtylot = value;
                SetProperty(Queens.PlacedQTyLot);
            }
        }

        private long unplacedqty;
        public long UnPlacedQty
        {
            get
            {
                return unplacedqty;
            }
            set
            {
                if (unplacedqty == value) return;
                unplacedqty = value;
                SetProperty(Queens.UnPlacedQty);
            }
        }

        private long unplacedqtylot;
        public long UnPlacedQtyLot
        {
            get
            {
                return unplacedqtylot;
            }
            set
            {
                if (unplacedqtylot == value) return;
                unplacedqtylot = value;
                SetProperty(Queens.UnPlacedQtyLot);
            }
        }

        /// <summary>
        /// FillId, FillTime, FillQty and FillPrice are set one at a time. Between assignments a
        /// reader can see a new FillId next to the previous fill's quantity and price. A repeated
        /// FillId does not notify.
        /// </summary>
        private string _filid;
        public string FillId
        {
            get
            {
                return _filid;
            }
            set
            {
                if (string.Equals(_filid, value, System.StringComparison.Ordinal)) return;
                _filid = value;
                SetProperty(Queens.FillId);
            }
        }

        private string _filtime;
        public string FillTime
        {
            get
            {
                return _filtime;
            }
            set
            {
                if (string.Equals(_filtime, value, System.StringComparison.Ordinal)) return;
                _filtime = value;
                SetProperty(Queens.FillTime);
            }
        }

        /// <summary>
        /// Assigning FillQty does not add to TotFillQty or TotFillQtyLot. Those totals change here
        /// only through their own setters.
        /// </summary>
        private long fillqty;
        public long FillQty
        {
            get
            {
                return fillqty;
            }
            set
            {
                if (fillqty == value) return;
                fillqty = value;
                SetProperty(Queens.FillQty);
            }
        }

        /// <summary>
        /// Text, unlike the HoldOnCall flag further down. The two are not linked, and setting one
        /// leaves the other as it was.
        /// </summary>
        private string hold;
        public string Hold
        {
            get
            {
                return hold;
            }
            set 
            {
                if (string.Equals(hold, value, System.StringComparison.Ordinal)) return;

                hold = value;
                SetProperty(Queens.Hold);
            }
        }

        /// <summary>
        /// A second fill at the same price as the last does not notify. The stored double is
        /// unchanged, even though a new fill arrived.
        /// </summary>
        private double fillprice;
        public double FillPrice
        {
            get
            {
                return fillprice;
            }
            set
            {
                if (fillprice == value) return;
                fillprice = value;
                SetProperty(Queens.FillPrice);
            }
        }

        private long _totfilqty;
        public long TotFillQty
        {
            get
            {
                return _totfilqty;
            }
            set
            {
                if (_totfilqty == value) return;
                _totfilqty = value;
                SetProperty(Queens.TotFillQty);
            }
        }

        private long _totfilqtylot;
        public long TotFillQtyLot
        {
            get
            {
                return _totfilqtylot;
            }
            set
            {
                if (_totfilqtylot == value) return;
                _totfilqtylot = value;
                SetProperty(Queens.TotFillQtyLot);
            }
        }

        /// <summary>
        /// Stored as given. It is not computed here from TotFillAmt and TotFillQty, so all three
        /// must be set together to stay consistent.
        /// </summary>
        private double _avgprice;
        public double FillAvgPrice
        {
            get
            {
                return _avgprice;
            }
            set
            {
                if (_avgprice == value) return;
                _avgprice = value;
                SetProperty(Queens.FillAvgPrice);
            }
        }

        /// <summary>
        /// Example: TotFillQty 300 with TotFillAmt 30150 gives 30150 / 300 = 100.5 as a consistent
        /// average. FillAvgPrice still keeps whatever was assigned, even if that is not 100.5.
        /// </summary>
        private double _totfillamt;
        public double TotFillAmt
        {
            get
            {
                return _totfillamt;
            }
            set
            {
                if (_totfillamt == value) return;
                _totfillamt = value;
                SetProperty(Queens.TotFillAmt);
            }
        }

        /// <summary>
        /// RejReason, RejBy, RejQty, RejPrice and RejPriceType are set separately. None of them
        /// changes BasketState, BasketOrderState, BLUState or ExecType.
        /// </summary>
        private string _rejreason;
        public string RejReason
        {
            get
            {
                return _rejreason;
            }
            set
            {
                if (string.Equals(_rejreason, value, System.StringComparison.Ordinal)) return;
                _rejreason = value;
                SetProperty(Queens.RejReason);
            }
        }

        private string _rejby;
        public string RejBy
        {
            get
            {
                return _rejby;
            }
            set
            {
                if (string.Equals(_rejby, value, System.StringComparison.Ordinal)) return;
                _rejby = value;
                SetProperty(Queens.RejBy);
            }
        }

        private long _rejqty;
        public long RejQty
        {
            get
            {
                return _rejqty;
            }
            set
            {
                if (_rejqty == value) return;
                _rejqty = value;
                SetProperty(Queens.RejQty);
            }
        }

        /// <summary>
        /// Separate from PriceTofill and OrgPriceToFill. Recording a rejected price neither
        /// restores nor replaces either of them.
        /// </summary>
        private double _rejprice;
        public double RejPrice
        {
            get
            {
                return _rejprice;
            }
            set
            {
                if (_rejprice == value) return;
                _rejprice = value;
                SetProperty(Queens.RejPrice);
            }
        }

        private string _rejpricetype;
        public string RejPriceType
        {
            get
            {
                return _rejpricetype;
            }
            set
            {
                if (string.Equals(_rejpricetype, value, System.StringComparison.Ordinal)) return;
                _rejpricetype = value;
                SetProperty(Queens.RejPriceType);
            }
        }

        /// <summary>
        /// CanQty and CanPendingQty are not moved between each other here. Shifting a quantity from
        /// pending to cancelled takes two assignments, plus two more for the lot counts.
        /// </summary>
        private long _canqty;
        public long CanQty
        {
            get
            {
                return _canqty;
            }
            set
            {
                if (_canqty == value) return;
                _canqty = value;
                SetProperty(Queens.CanQty);
            }
        }

        /// <summary>
        /// Set on its own, apart from CanQty. Assigning CanQty 200 leaves CanQtyLot at its earlier
        /// value.
        /// </summary>
        private long _canqtylot;
        public long CanQtyLot
        {
            get
            {
                return _canqtylot;
            }
            set
            {
                if (_canqtylot == value) return;
                _canqtylot = value;
                SetProperty(Queens.CanQtyLot);
            }
        }

        /// <summary>
        /// Not lowered when CanQty rises. A pending quantity stays here until a new one is
        /// assigned.
        /// </summary>
        private long _canpendqty;
        public long CanPendingQty
        {
            get
            {
                return _canpendqty;
            }
            set
            {
                if (_canpendqty == value) return;
                _canpendqty = value;
                SetProperty(Queens.CanPendingQty);
            }
        }

        private long _canpendqtylot;
        public long CanPendingQtyLot
        {
            get
            {
                return _canpendqtylot;
            }
            set
            {
                if (_canpendqtylot == value) return;
                _canpendqtylot = value;
                SetProperty(Queens.CanPendingQtyLot);
            }
        }

        private string noe;
        public string NOE
        {
            get
            {
                return noe;
            }
            set
            {
                if (string.Equals(noe, value, System.StringComparison.Ordinal)) return;
                noe = value;
                SetProperty(Queens.NOE);
            }
        }

        #region Bluconnect Status
        /// <summary>
        /// Starts as "Inactive". State values are plain strings compared ordinally, so any code
        /// testing them must match this exact spelling and case.
        /// </summary>
        private string _ofsBLUState = "Inactive";
        public string BLUState
        {
            get
            {
                return _ofsBLUState;
            }
            set
            {
                if (string.Equals(_ofsBLUState, value, System.StringComparison.Ordinal)) return;
                _ofsBLUState = value;
                SetProperty(Queens.BLUState);
            }
        }
        #endregion

        /// <summary>
        /// Not filled from NorenTimeStamp. It keeps its own value until it is assigned directly.
        /// </summary>
        private string _orgnorentimestamp;
        public string OrgNorenTimeStamp
        {
            get
            {
                return _orgnorentimestamp;
            }
            set
            {
                if (string.Equals(_orgnorentimestamp, value, System.StringComparison.Ordinal)) return;
                _orgnorentimestamp = value;
                SetProperty(Queens.OrgNorenTimeStamp);
            }
        }

        /// <summary>
        /// Not filled from NorenNSec. It keeps its earlier text until it is assigned directly.
        /// </summary>
        private string _orgnorennano;
        public string OrgNSec
        {
            get
            {
                return _orgnorennano;
            }
            set
            {
                if (string.Equals(_orgnorennano, value, System.StringComparison.Ordinal)) return;
                _orgnorennano = value;
                SetProperty(Queens.OrgNSec);
            }
        }

        #region Basket Properties
        /// <summary>
        /// Also starts as "Inactive", but this field is separate from BLUState and from
        /// BasketStatus. Setting one leaves the others unchanged.
        /// </summary>
        private string basketStatus = "Inactive";
        public string BasketState
        {
            get { return basketStatus; }
            set
            {
                if (string.Equals(basketStatus, value, System.StringComparison.Ordinal)) return;

                basketStatus = value;
                SetProperty(Queens.BasketState);
            }
        }

        /// <summary>
        /// Starts as "Not Placed" and is compared ordinally, like the other state strings.
        /// </summary>
        private string basketOrderStatus = "Not Placed";
        public string BasketOrderState
        {
            get { return basketOrderStatus; }
            set
            {
                // Under ordinal comparison, "Not Placed" and "Not placed" are different states.
                // Changing only the case stores the new text and notifies.
                if (string.Equals(basketOrderStatus, value, System.StringComparison.Ordinal)) return;

                basketOrderStatus = value;
                SetProperty(Queens.BasketOrderState);
            }
        }
        #endregion

        /// <summary>
        /// Starts at 0, which reads the same as an arrival price that was never captured. Nothing
        /// here fills it from LTP.
        /// </summary>
        private double arrivalPrice;
        public double ArrivalPrice
        {
            get
            {
                return arrivalPrice;
            }
            set
            {
                if (arrivalPrice == value) return;
                arrivalPrice = value;
                SetProperty(Queens.ArrivalPrice);
            }
        }

        /// <summary>
        /// Neither secondary nor stored arrival prices are written by the ArrivalPrice setter. Each
        /// one changes only through its own property.
        /// </summary>
        private double secondaryArrivalPrice;
        public double SecondaryArrivalPrice
        {
            get
            {
                return secondaryArrivalPrice;
            }
            set 
            {
                if(secondaryArrivalPrice == value) return;
                secondaryArrivalPrice = value;
                SetProperty(Queens.SecondaryArrivalPrice);
            }
        }

        private double storearrivalprice;
        public double storeArrivalPrice
        {
            get
            {
                return storearrivalprice;
            }
            set
            {
                if(storearrivalprice == value) return;
                storearrivalprice = value;
                SetProperty(Queens.storeArrivalPrice);
            }
        }

        /// <summary>
        /// A double, while SoftLimitPrice and OrgSoftPrice are text. Nothing here converts between
        /// them or keeps them equal.
        /// </summary>
        private double storeofflimitprice;
        public double storeOfflimitPrice
        {
            get
            {
                return storeofflimitprice;
            }
            set
            {
                if (storeofflimitprice == value) return;
                storeofflimitprice = value;
                SetProperty(Queens.storeOfflimitPrice);
            }
        }

        /// <summary>
        /// Separate from TargetCompId. Setting one does not change the other.
        /// </summary>
        private string targetSubID;
        public string TargetSubId
        {
            get
            {
                return targetSubID;
            }
            set
            {
                if (string.Equals(targetSubID, value, System.StringComparison.Ordinal)) return;
                targetSubID = value;
                SetProperty(Queens.TargetSubId);
            }
        }

        #region start and end time
        /// <summary>
        /// Times are kept as text. No parsing and no start-before-end check happens in this class.
        /// </summary>
        private string _starttime;
        public string StartTime
        {
            get
            {
                return _starttime;
            }
            set
            {
                if (string.Equals(_starttime, value, System.StringComparison.Ordinal)) return;
                _starttime = value;
                SetProperty(Queens.StartTime);
            }
        }

        private string _endtime;
        public string EndTime
        {
            get
            {
                return _endtime;
            }
            set
            {
                if (string.Equals(_endtime, value, System.StringComparison.Ordinal)) return;
                _endtime = value;
                SetProperty(Queens.EndTime);
            }
        }

        /// <summary>
        /// Not derived from StartTime and EndTime. Changing either leaves OrderDur as it was.
        /// </summary>
        private string orderDur;
        public string OrderDur
        {
            get
            {
                return orderDur;
            }
            set
            {
                if (string.Equals(orderDur, value, System.StringComparison.Ordinal)) return;
                orderDur = value;
                SetProperty(Queens.OrderDur);
            }
        }
        #endregion

        /// <summary>
        /// Any double is stored, with no range check. It is separate from the PBPovPerc and
        /// NPBPovPerc band percentages.
        /// </summary>
        private double _percOfVol;
        public double PercOfVol
        {
            get
            {
                return _percOfVol;
            }
            set
            {
                if (_percOfVol == value) return;
                _percOfVol = value;
                SetProperty(Queens.PercOfVol);
            }
        }

        /// <summary>
        /// AlgoCategory and NAlgoCategory are separate, as are AlgoName and NAlgoName. Setting one
        /// member of a pair leaves the other as it was.
        /// </summary>
        private string _algoCategory;
        public string AlgoCategory
        {
            get
            {
                return _algoCategory;
            }
            set
            {
                if (string.Equals(_algoCategory, value, System.StringComparison.Ordinal)) return;
                _algoCategory = value;
                SetProperty(Queens.AlgoCategory);
            }
        }

        /// <summary>
        /// Free text, compared ordinally. Nothing here checks it against PriExchange or
        /// SecExchange.
        /// </summary>
        private string _exeVenue;
        public string ExeVenue
        {
            get
            {
                return _exeVenue;
            }
            set
            {
                if (string.Equals(_exeVenue, value, System.StringComparison.Ordinal)) return;
                _exeVenue = value;
                SetProperty(Queens.ExeVenue);
            }
        }

        /// <summary>
        /// Held as text, unlike the double prices around it. No parsing happens here, and null
        /// versus empty counts as a change.
        /// </summary>
        private string _softlimitprice;
        public string SoftLimitPrice
        {
            get { return _softlimitprice; }
            set
            {
                if (string.Equals(_softlimitprice, value, System.StringComparison.Ordinal)) return;
                _softlimitprice = value;
                SetProperty(Queens.SoftLimitPrice);
            }
        }

        /// <summary>
        /// CloseRefPrice and IndClosePrice are two independent doubles. Neither is derived from LTP
        /// or from the other.
        /// </summary>
        private double _closereferencePrice;
        public double CloseRefPrice
        {
            get { return _closereferencePrice; }
            set
            {
                if (_closereferencePrice == value) return;
                _closereferencePrice = value;
                SetProperty(Queens.CloseRefPrice);
            }
        }

        /// <summary>
        /// Starts at 0 and is not filled from CloseRefPrice.
        /// </summary>
        private double _indclosingprice;
        public double IndClosePrice
        {
            get
            {
                return _indclosingprice;
            }
            set
            {
                if (_indclosingprice == value) return;
                _indclosingprice = value;
                SetProperty(Queens.IndClosePrice);
            }
        }

        /// <summary>
        /// A new SoftLimitPrice does not copy the old one into OrgSoftPrice. This field changes
        /// only when it is assigned itself.
        /// </summary>
        private string _orgsoftprice;
        public string OrgSoftPrice
        {
            get
            {
                return _orgsoftprice;
            }
            set
            {
                if (string.Equals(_orgsoftprice, value, System.StringComparison.Ordinal)) return;
                _orgsoftprice = value;
                SetProperty(Queens.OrgSoftPrice);
            }
        }

        /// <summary>
        /// Independent of PriceTofill and of the executor properties. Attaching executor details
        /// does not fill it.
        /// </summary>
        private double _algoprice;
        public double AlgoPrice
        {
            get
            {
                return _algoprice;
            }
            set
            {
                if (_algoprice == value) return;
                _algoprice = value;
                SetProperty(Queens.AlgoPrice);
            }
        }

        /// <summary>
        /// Can be set while IsSoftLimitRej stays false, or cleared while it stays true. A reader
        /// that needs both must check both.
        /// </summary>
        private string _softprcrejreason;
        public string SoftRejectionReason
        {
            get
            {
                return _softprcrejreason;
            }
            set
            {
                if (string.Equals(_softprcrejreason, value, System.StringComparison.Ordinal)) return;
                _softprcrejreason = value;
                SetProperty(Queens.SoftRejectionReason);
            }
        }

        /// <summary>
        /// Starts empty rather than null, unlike most strings here. Setting null later counts as a
        /// change and notifies.
        /// </summary>
        private string _ordrmrks = string.Empty;

        public string Warning
        {
            get { return _ordrmrks; }
            set
            {
                if (string.Equals(_ordrmrks, value, System.StringComparison.Ordinal)) return;
                _ordrmrks = value;
                SetProperty(Queens.Warning);
            }
        }

        /// <summary>
        /// Not driven by SoftRejectionReason. Setting or clearing a reason leaves this flag as it
        /// was.
        /// </summary>
        private bool _issoftlimitrejected = false;

        public bool IsSoftLimitRej
        {
            get { return _issoftlimitrejected; }
            set
            {
                if (_issoftlimitrejected == value) return;
                _issoftlimitrejected = value;
                SetProperty(Queens.IsSoftLimitRej);
            }
        }

        /// <summary>
        /// A stored flag only. Setting it changes no fill quantity, price or total here.
        /// </summary>
        private bool _ismanualfill;

        public bool IsManualFill
        {
            get { return _ismanualfill; }
            set
            {
                if (_ismanualfill == value) return;
                _ismanualfill = value;
                SetProperty(Queens.IsManualFill);
            }
        }

        private string prealloctag;
        public string PreAllocTag
        {
            get
            {
                return prealloctag;
            }
            set
            {
                if (string.Equals(prealloctag, value, System.StringComparison.Ordinal)) return;
                prealloctag = value;
                SetProperty(Queens.PreAllocTag);
            }
        }

        /// <summary>
        /// A third company id next to SenderCompId and TargetCompId, stored and compared the same
        /// way and not linked to either.
        /// </summary>
        private string _onBehalfOf;
        public string OnBehalfCompId
        {
            get
            {
                return _onBehalfOf;
            }
            set
            {
                if (string.Equals(_onBehalfOf, value, System.StringComparison.Ordinal)) return;
                _onBehalfOf = value;
                SetProperty(Queens.OnBehalfCompId);
            }
        }

        private string _ownedby;
        public string LineOwnerId
        {
            get
            {
                return _ownedby;
            }
            set
            {
                if (string.Equals(_ownedby, value, System.StringComparison.Ordinal)) return;
                _ownedby = value;
                SetProperty(Queens.LineOwnerId);
            }
        }

        private string _acctname;
        public string AcctName
        {
            get
            {
                return _acctname;
            }
            set
            {
                if (string.Equals(_acctname, value, System.StringComparison.Ordinal)) return;
                _acctname = value;
                SetProperty(Queens.AcctName);
            }
        }

        /// <summary>
        /// Starts as an empty collection rather than null. Adding or removing items does not raise
        /// LineData; only replacing the whole collection does. Setting null is accepted and
        /// notifies like any other change.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> _listdata = new DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem>();
        public DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> LineData
        {
            get
            {
                return _listdata;
            }
            set
            {
                if (Equals(_listdata, value)) return;
                _listdata = value;
                SetProperty(Queens.LineData);
            }
        }

        private MarketWatchItem _scripinfo = null;
        /// <summary>
        /// Isin through PreciPoints have no fields of their own and read through this object. For
        /// that reason, the setter raises a notification for each of them before its own. Any new
        /// pass-through property needs its name added to this list, or bound views keep showing the
        /// old value.
        /// </summary>
        public MarketWatchItem ScripInfo
        {
            get
            {
                return _scripinfo;
            }
            set
            {
                if (Equals(_scripinfo, value)) return;
                _scripinfo = value;
                // Replacing a held item with null also raises all eight names, after which every
                // pass-through reads null.
                SetProperty(Queens.Isin);
                SetProperty(Queens.StrikePrice);
                SetProperty(Queens.SymbolName);
                SetProperty(Queens.ExpiryDate);
                SetProperty(Queens.OptionType);
                SetProperty(Queens.InstrumentName);
                SetProperty(Queens.PreciPoints);
                SetProperty(Queens.ScripInfo);
            }
        }

        /// <summary>
        /// Same as LineData: starts empty, and only replacing the collection raises AlgoData.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<ALgoDetails> _algodetails = new DevExpress.Xpf.Core.ObservableCollectionCore<ALgoDetails>();
        public DevExpress.Xpf.Core.ObservableCollectionCore<ALgoDetails> AlgoData
        {
            get
            {
                return _algodetails;
            }
            set
            {
                if (Equals(_algodetails, value)) return;
                _algodetails = value;
                SetProperty(Queens.AlgoData);
            }
        }

        /// <summary>
        /// Separate from ExchSeg. The two are set independently and may differ.
        /// </summary>
        private string _bluSegment;
        public string Segment
        {
            get { return _bluSegment; }
            set
            {
                if (string.Equals(_bluSegment, value, System.StringComparison.Ordinal)) return;
                _bluSegment = value; SetProperty(Queens.Segment);
            }
        }

        /// <summary>
        /// Stored as given and compared ordinally. No set of allowed values is enforced.
        /// </summary>
        private string cASIndicator;
        public string CASIndicator
        {
            get
            {
                return cASIndicator;
            }
            set
            {
                if (string.Equals(cASIndicator, value, System.StringComparison.Ordinal)) return;
                cASIndicator = value;
                SetProperty(Queens.CASIndicator);
            }
        }

        /// <summary>
        /// Replacing the held object notifies. Changes made inside the object it already holds do
        /// not.
        /// </summary>
        private OmsProtos.BluBroadcastInfo _moddetails = null;
        public OmsProtos.BluBroadcastInfo BluModifyinfo
        {
            get
            {
                return _moddetails;
            }
            set
            {
                if (Equals(_moddetails, value)) return;
                _moddetails = value;
                SetProperty(Queens.BluModifyinfo);
            }
        }

        /// <summary>
        /// Rows start checked, so a new row counts as selected until a caller clears it.
        /// </summary>
        private bool _isselected = true;
        public bool CheckState
        {
            get
            {
                return _isselected;
            }
            set
            {
                if (_isselected == value) return;
                _isselected = value;
                SetProperty(Queens.CheckState);
            }
        }

        /// <summary>
        /// Null until assigned, unlike LineData and AlgoData. A List reports no changes to its
        /// contents, so adding or removing messages reaches no binding. Only replacing the list
        /// notifies.
        /// </summary>
        private List<Msg> _sendmsg = null;
        public List<Msg> lMsg
        {
            get
            {
                return _sendmsg;
            }
            set
            {
                if (Equals(_sendmsg, value)) return;
                _sendmsg = value;
                SetProperty(Queens.lMsg);
            }
        }

        /// <summary>
        /// A bool that is stored and announced. It is separate from the Hold text.
        /// </summary>
        private bool holdreconnect;
        public bool HoldOnCall
        {
            get
            {
                return holdreconnect;
            }
            set
            {
                if (holdreconnect == value) return;
                holdreconnect = value;
                SetProperty(Queens.HoldOnCall);
            }
        }

        /// <summary>
        /// Separate from the AlgoName inside algoExeInfo or algoTeaExeInfo. The executor setters
        /// read those names but do not write this property.
        /// </summary>
        private string algoName;
        public string AlgoName
        {
            get
            {
                return algoName;
            }
            set
            {
                if (string.Equals(algoName, value, System.StringComparison.Ordinal)) return;
                algoName = value;
                SetProperty(Queens.AlgoName);
            }
        }

        /// <summary>
        /// Separate from OrdSrc. Nothing links the two.
        /// </summary>
        private string _algoSrc;
        public string AlgoSrc
        {
            get
            {
                return _algoSrc;
            }
            set
            {
                if (string.Equals(_algoSrc, value, System.StringComparison.Ordinal)) return;
                _algoSrc = value;
                SetProperty(Queens.AlgoSrc);
            }
        }

        private string _Pid;
        public string Pid
        {
            get
            {
                return _Pid;
            }
            set
            {
                if (string.Equals(_Pid, value, System.StringComparison.Ordinal)) return;
                _Pid = value;
                SetProperty(Queens.Pid);
            }
        }

        /// <summary>
        /// Starts at 0 until set.
        /// </summary>
        private double bsktMltplr;
        public double BasketMultiplier
        {
            get
            {
                return bsktMltplr;
            }
            // No quantity here is scaled by it: Qtytofill and the lot counts keep their assigned
            // values. A zero or negative multiplier is stored without a check.
            set
            {
                if (bsktMltplr == value) return;
                bsktMltplr = value;
                SetProperty(Queens.BasketMultiplier);
            }
        }

        /// <summary>
        /// These three times stay 0 until set. Nothing here checks that ExecStartTime comes before
        /// ExecEndTime.
        /// </summary>
        private ulong nTime;
        public ulong OrderEntryStartTime
        {
            get
            {
                return nTime;
            }
            set
            {
                // Because 0 also means unset, assigning 0 after another value notifies and makes
                // the time look as if it was never set.
                if (nTime == value) return;
                nTime = value;
                SetProperty(Queens.OrderEntryStartTime);
            }
        }

        private ulong n1Time;
        public ulong ExecStartTime
        {
            get
            {
                return n1Time;
            }
            set
            {
                if (n1Time == value) return;
                n1Time = value;
                SetProperty(Queens.ExecStartTime);
            }
        }

        private ulong n2Time;
        public ulong ExecEndTime
        {
            get
            {
                return n2Time;
            }
            set
            {
                // Example: ExecStartTime 500 with ExecEndTime 300 is accepted. A reader
                // subtracting start from end as ulong would wrap around in an unchecked context.
                if (n2Time == value) return;
                n2Time = value;
                SetProperty(Queens.ExecEndTime);
            }
        }


        /// <summary>
        /// Starts empty rather than null, so assigning null later notifies.
        /// </summary>
        private string _strCspBsktId = string.Empty;
        public string strCspBsktId
        {
            get
            {
                return _strCspBsktId;
            }
            set
            {
                if (string.Equals(_strCspBsktId, value, System.StringComparison.Ordinal)) return;
                _strCspBsktId = value;
                SetProperty(Queens.strCspBsktId);
            }
        }

        /// <summary>
        /// Plain public field with no change check and no notification. Null until assigned.
        /// </summary>
        public List<OmsProtos.BluMultiScripData> MultiScripData;

        /// <summary>
        /// Separate from RejBy and CanQty. Recording who cancelled changes no quantity or state
        /// string here.
        /// </summary>
        string cancelledBy;
        public string CancelledBy
        {
            get
            {
                return cancelledBy;
            }
            set
            {
                if (string.Equals(cancelledBy, value, System.StringComparison.Ordinal)) return;
                cancelledBy = value;
                SetProperty(Queens.CancelledBy);
            }
        }

        /// <summary>
        /// Starts false together with bAllowAlgoOperation. The executor setters never produce that
        /// state, so neither action is offered until one of them receives a new value. This setter
        /// does not touch the other flag, so direct writes can leave both true or both false.
        /// </summary>
        private bool _isplacenewalgoenabled = false;
        public bool bAllowPlaceAlgo
        {
            get
            {
                return _isplacenewalgoenabled;
            }
            set
            {
                if (_isplacenewalgoenabled == value) return;
                _isplacenewalgoenabled = value;
                SetProperty(Queens.bAllowPlaceAlgo);
            }
        }

        /// <summary>
        /// Normally driven by algoExeInfo and algoTeaExeInfo as the opposite of bAllowPlaceAlgo.
        /// See bAllowPlaceAlgo for the starting state.
        /// </summary>
        private bool _isalgooptionenabled = false;
        public bool bAllowAlgoOperation
        {
            get
            {
                return _isalgooptionenabled;
            }
            set
            {
                if (_isalgooptionenabled == value) return;
                _isalgooptionenabled = value;
                SetProperty(Queens.bAllowAlgoOperation);
            }
        }

        /// <summary>
        /// A plain flag. Nothing here sets it from prices or other fields, so it changes only when
        /// it is assigned.
        /// </summary>
        private bool _adbTrigger;
        public bool IsBluAlertTriggered
        {
            get
            {
                return _adbTrigger;
            }
            set
            {
                if (_adbTrigger == value) return;
                _adbTrigger = value;
                SetProperty(Queens.IsBluAlertTriggered);
            }
        }

        /// <summary>
        /// Separate from FillAvgPrice. Neither setter updates the other.
        /// </summary>
        private double __avgPrice = 0.0;
        public double AvgFixPrice
        {
            get
            {
                return __avgPrice;
            }
            set
            {
                if (__avgPrice == value) return;
                __avgPrice = value;
                SetProperty(Queens.AvgFixPrice);
            }
        }

        /// <summary>
        /// AlgoStatus, AlgoExeState and AlgoExecAction are separate strings, and the executor
        /// setters write none of them. Attaching executor details therefore leaves these three as
        /// they were.
        /// </summary>
        private string _algostatus;
        public string AlgoStatus
        {
            get
            {
                return _algostatus;
            }
            set
            {
                if (string.Equals(_algostatus, value, System.StringComparison.Ordinal)) return;
                _algostatus = value;
                SetProperty(Queens.AlgoStatus);
            }
        }

        private string _algoexestate;
        public string AlgoExeState
        {
            get
            {
                return _algoexestate;
            }
            set
            {
                if (string.Equals(_algoexestate, value, System.StringComparison.Ordinal)) return;
                _algoexestate = value;
                SetProperty(Queens.AlgoExeState);
            }
        }

        /// <summary>
        /// Separate from TradSym and from the SymbolName read through ScripInfo. Nothing keeps the
        /// three equal.
        /// </summary>
        private string _fixSymbol;
        public string FixSymbol
        {
            get
            {
                return _fixSymbol;
            }
            set
            {
                if (string.Equals(_fixSymbol, value, System.StringComparison.Ordinal)) return;
                _fixSymbol = value;
                SetProperty(Queens.FixSymbol);
            }
        }

        /// <summary>
        /// Writing this public field directly skips the notification and leaves bAllowAlgoOperation
        /// and bAllowPlaceAlgo untouched. Only the property keeps the flags in step with the
        /// executor.
        /// </summary>
        public OmsProtos.AlgoExecutor _algoInfo;
        /// <summary>
        /// Attaching executor details decides which order actions the row offers. A non-empty
        /// AlgoName with TotalOrdQty above zero turns on algo operations and turns off placing a
        /// new algo. An empty name, a zero or negative quantity, or null does the reverse. Once the
        /// setter gets past the equality check, the two flags always end up opposite each other.
        /// </summary>
        public OmsProtos.AlgoExecutor algoExeInfo
        {
            get
            {
                return _algoInfo;
            }
            set
            {
                // The flags are recomputed only when a different value arrives. Re-assigning the
                // object already held returns here, even if its AlgoName or TotalOrdQty was
                // changed in place, so the flags keep their earlier state. On a fresh row,
                // assigning null also returns here, and both flags stay false.
                if (Equals(_algoInfo, value)) return;
                _algoInfo = value;
                // The executor notification goes out before the flags change. A handler reacting
                // to algoExeInfo therefore still reads the previous bAllowAlgoOperation and
                // bAllowPlaceAlgo. Each flag then raises its own notification, and only if its
                // value actually changes.
                SetProperty(Queens.algoExeInfo);

                if (_algoInfo != null)
                {
                    // The quantity must be strictly positive. A name with TotalOrdQty of 0 is
                    // treated the same as having no executor at all.
                    if (!string.IsNullOrEmpty(_algoInfo.AlgoName) && _algoInfo.TotalOrdQty > 0)
                    {
                        bAllowAlgoOperation = true;
                        bAllowPlaceAlgo = false;
                    }
                    else
                    {
                        // Example: an AlgoName with TotalOrdQty 0, or TotalOrdQty 500 with an
                        // empty AlgoName, both land here. Either way, placing is turned on and
                        // operations are turned off.
                        bAllowAlgoOperation = false;
                        bAllowPlaceAlgo = true;
                    }
                }
                else
                {
                    // The null branch writes bAllowPlaceAlgo before bAllowAlgoOperation, the
                    // reverse of the two branches above. When both flags change, their
                    // notifications therefore go out in the opposite order.
                    bAllowPlaceAlgo = true;
                    bAllowAlgoOperation = false;
                }
            }
        }

        /// <summary>
        /// Direct writes to this public field skip both the notification and the flag update done
        /// by algoTeaExeInfo.
        /// </summary>
        public OmsProtos.teaAlgoExecutor _teaAlgoInfo;
        /// <summary>
        /// Same rule as algoExeInfo, writing the same two flags. Whichever executor property last
        /// received a different value decides the flags. Neither setter looks at the other
        /// executor, so a tea executor with no name clears flags set by a named algoExeInfo.
        /// </summary>
        public OmsProtos.teaAlgoExecutor algoTeaExeInfo
        {
            get
            {
                return _teaAlgoInfo;
            }
            set
            {
                if (Equals(_teaAlgoInfo, value)) return;
                _teaAlgoInfo = value;
                // As in algoExeInfo, the executor is announced before either flag changes, so a
                // handler for it still sees the flags as they were before.
                SetProperty(Queens.algoTeaExeInfo);

                if (_teaAlgoInfo != null)
                {
                    // The quantity must again be strictly positive. A named tea executor with
                    // TotalOrdQty 0 turns placing on and operations off.
                    if (!string.IsNullOrEmpty(_teaAlgoInfo.AlgoName) && _teaAlgoInfo.TotalOrdQty > 0)
                    {
                        bAllowAlgoOperation = true;
                        bAllowPlaceAlgo = false;
                    }
                    else
                    {
                        bAllowAlgoOperation = false;
                        bAllowPlaceAlgo = true;
                    }
                }
                else
                {
                    // The place flag is written first and the operation flag second, the same
                    // order as the null branch of algoExeInfo.
                    bAllowPlaceAlgo = true;
                    bAllowAlgoOperation = false;
                }
            }
        }


        /// <summary>
        /// Stored text. Setting an action here calls no executor and changes neither action flag.
        /// </summary>
        private string _algoexeaction;
        public string AlgoExecAction
        {
            get
            {
                return _algoexeaction;
            }
            set
            {
                if (string.Equals(_algoexeaction, value, System.StringComparison.Ordinal)) return;
                _algoexeaction = value;
                SetProperty(Queens.AlgoExecAction);
            }
        }

        /// <summary>
        /// Holding earlier executor details here changes neither action flag. Only algoExeInfo and
        /// algoTeaExeInfo do that.
        /// </summary>
        OmsProtos.AlgoExecutor _orgAlgoExeInfo;
        public OmsProtos.AlgoExecutor OrgAlgoExeInfo
        {
            get
            {
                return _orgAlgoExeInfo;
            }
            set
            {
                if (Equals(_orgAlgoExeInfo, value)) return;
                _orgAlgoExeInfo = value;
                SetProperty(Queens.OrgAlgoExeInfo);
            }
        }

        #region PostTrade
        /// <summary>
        /// Three independent flags. Nothing here keeps them mutually exclusive or ties them to
        /// which executor property holds a value.
        /// </summary>
        private bool isalgo;
        public bool IsAlgo
        {
            get { return isalgo; }
            set
            {
                if (isalgo == value) return;
                isalgo = value;
                SetProperty(Queens.IsAlgo);
            }
        }

        private bool isteaalgo;
        public bool IsTeaAlgo
        {
            get { return isteaalgo; }
            set
            {
                if (isteaalgo == value) return;
                isteaalgo = value;
                SetProperty(Queens.IsTeaAlgo);
            }
        }

        private bool isnormalalgo;
        public bool IsNormalAlgo
        {
            get { return isnormalalgo; }
            set
            {
                if (isnormalalgo == value) return;
                isnormalalgo = value;
                SetProperty(Queens.IsNormalAlgo);
            }
        }

        #region Manual PB.
        /// <summary>
        /// No check relates TriggerPrice to BasePrice, LTP or the get-it-done prices. Each holds
        /// whatever was last assigned.
        /// </summary>
        private double triggerprice;
        public double TriggerPrice
        {
            get { return triggerprice; }
            set
            {
                if (triggerprice == value) return;
                triggerprice = value;
                SetProperty(Queens.TriggerPrice);
            }
        }

        /// <summary>
        /// Independent of NBasePrice and ArrivalPrice. It starts at 0.
        /// </summary>
        private double _baseprice;
        public double BasePrice
        {
            get
            {
                return _baseprice;
            }
            set
            {
                if (_baseprice == value) return;
                _baseprice = value;
                SetProperty(Queens.BasePrice);
            }
        }

        private double getitdoneprice;
        public double Getitdoneprice
        {
            get
            {
                return getitdoneprice;
            }
            set
            {
                if (getitdoneprice == value) return;
                getitdoneprice = value;
                SetProperty(Queens.Getitdoneprice);
            }
        }

        /// <summary>
        /// Getitdoneprice and Getitdoneprice2 are independent. Setting the first does not seed the
        /// second.
        /// </summary>
        private double getitdoneprice2;
        public double Getitdoneprice2
        {
            get
            {
                return getitdoneprice2;
            }
            set
            {
                if (getitdoneprice2 == value) return;
                getitdoneprice2 = value;
                SetProperty(Queens.Getitdoneprice2);
            }
        }

        /// <summary>
        /// Stored, not computed. With Getitdoneprice 105 and BasePrice 100, nothing here sets
        /// PriceSpread to 5.
        /// </summary>
        private double pricespread;
        public double PriceSpread
        {
            get
            {
                return pricespread;
            }
            set
            {
                if (pricespread == value) return;
                pricespread = value;
                SetProperty(Queens.PriceSpread);
            }
        }

        /// <summary>
        /// Each band is a From, To and POV percentage triplet. Nothing here checks that From is at
        /// most To or that bands do not overlap.
        /// </summary>
        private double pbfromprice1;
        public double PBFromPrice1
        {
            get
            {
                return pbfromprice1;
            }
            set
            {
                if (pbfromprice1 == value) return;
                pbfromprice1 = value;
                SetProperty(Queens.PBFromPrice1);
            }
        }

        /// <summary>
        /// Example: PBFromPrice1 110 with PBToPrice1 100 is stored as given. A reversed band passes
        /// through this class without any error.
        /// </summary>
        private double pbtoprice1;
        public double PBToPrice1
        {
            get
            {
                return pbtoprice1;
            }
            set
            {
                if (pbtoprice1 == value) return;
                pbtoprice1 = value;
                SetProperty(Queens.PBToPrice1);
            }
        }

        private double pbpovperc1;
        public double PBPovPerc1
        {
            get
            {
                return pbpovperc1;
            }
            set
            {
                if (pbpovperc1 == value) return;
                pbpovperc1 = value;
                SetProperty(Queens.PBPovPerc1);
            }
        }

        /// <summary>
        /// Band 2 is independent of band 1, so changing PBToPrice1 does not move PBFromPrice2. Gaps
        /// or overlaps between neighbouring bands remain possible.
        /// </summary>
        private double pbfromprice2;
        public double PBFromPrice2
        {
            get
            {
                return pbfromprice2;
            }
            set
            {
                if (pbfromprice2 == value) return;
                pbfromprice2 = value;
                SetProperty(Queens.PBFromPrice2);
            }
        }

        private double pbtoprice2;
        public double PBToPrice2
        {
            get
            {
                return pbtoprice2;
            }
            set
            {
                if (pbtoprice2 == value) return;
                pbtoprice2 = value;
                SetProperty(Queens.PBToPrice2);
            }
        }

        private double pbpovperc2;
        public double PBPovPerc2
        {
            get
            {
                return pbpovperc2;
            }
            set
            {
                if (pbpovperc2 == value) return;
                pbpovperc2 = value;
                SetProperty(Queens.PBPovPerc2);
            }
        }

        /// <summary>
        /// All nine band values start at 0, so an unused band reads as From 0, To 0, POV 0 rather
        /// than as missing.
        /// </summary>
        private double pbfromprice3;
        public double PBFromPrice3
        {
            get
            {
                return pbfromprice3;
            }
            set
            {
                if (pbfromprice3 == value) return;
                pbfromprice3 = value;
                SetProperty(Queens.PBFromPrice3);
            }
        }

        private double pbtoprice3;
        public double PBToPrice3
        {
            get
            {
                return pbtoprice3;
            }
            set
            {
                if (pbtoprice3 == value) return;
                pbtoprice3 = value;
                SetProperty(Queens.PBToPrice3);
            }
        }

        private double pbpovperc3;
        public double PBPovPerc3
        {
            get
            {
                return pbpovperc3;
            }
            set
            {
                if (pbpovperc3 == value) return;
                pbpovperc3 = value;
                SetProperty(Queens.PBPovPerc3);
            }
        }
        #endregion

        private string algoname;
        public string NAlgoName
        {
            get
            {
                return algoname;
            }
            set
            {
                if (string.Equals(algoname, value, System.StringComparison.Ordinal)) return;
                algoname = value;
                SetProperty(Queens.NAlgoName);
            }
        }

        private string algocat;
        public string NAlgoCategory
        {
            get
            {
                return algocat;
            }
            set
            {
                if (string.Equals(algocat, value, System.StringComparison.Ordinal)) return;
                algocat = value;
                SetProperty(Queens.NAlgoCategory);
            }
        }

        #region Algo Params
        /// <summary>
        /// The N-prefixed parameters are separate fields from TriggerPrice, BasePrice, the
        /// get-it-done prices and the PB bands above. Setting one group never changes the other.
        /// </summary>
        private double triggerprice1;
        public double NTriggerPrice
        {
            get
            {
                return triggerprice1;
            }
            set
            {
                if (triggerprice1 == value) return;
                triggerprice1 = value;
                SetProperty(Queens.NTriggerPrice);
            }
        }

        /// <summary>
        /// NBasePrice and BasePrice are not linked. For example, setting BasePrice to 100 leaves
        /// NBasePrice at 0 on a fresh row.
        /// </summary>
        private double _baseprice1;
        public double NBasePrice
        {
            get
            {
                return _baseprice1;
            }
            set
            {
                if (_baseprice1 == value) return;
                _baseprice1 = value;
                SetProperty(Queens.NBasePrice);
            }
        }

        private double getitdoneprice1;
        public double NGetitdoneprice
        {
            get
            {
                return getitdoneprice1;
            }
            set
            {
                if (getitdoneprice1 == value) return;
                getitdoneprice1 = value;
                SetProperty(Queens.NGetitdoneprice);
            }
        }

        private double getitdoneprice21;
        public double NGetitdoneprice2
        {
            get
            {
                return getitdoneprice21;
            }
            set
            {
                if (getitdoneprice21 == value) return;
                getitdoneprice21 = value;
                SetProperty(Queens.NGetitdoneprice2);
            }
        }

        /// <summary>
        /// Stored like PriceSpread, not computed from NGetitdoneprice and NBasePrice.
        /// </summary>
        private double pricespread1;
        public double NPriceSpread
        {
            get
            {
                return pricespread1;
            }
            set
            {
                if (pricespread1 == value) return;
                pricespread1 = value;
                SetProperty(Queens.NPriceSpread);
            }
        }

        /// <summary>
        /// The N bands have no link to PBFromPrice1 through PBPovPerc3. Copying one band across
        /// takes three separate assignments.
        /// </summary>
        private double pbfromprice1N;
        public double NPBFromPrice1
        {
            get
            {
                return pbfromprice1N;
            }
            set
            {
                if (pbfromprice1N == value) return;
                pbfromprice1N = value;
                SetProperty(Queens.NPBFromPrice1);
            }
        }

        private double pbtoprice1N;
        public double NPBToPrice1
        {
            get
            {
                return pbtoprice1N;
            }
            set
            {
                if (pbtoprice1N == value) return;
                pbtoprice1N = value;
                SetProperty(Queens.NPBToPrice1);
            }
        }

        private double pbpovperc1N;
        public double NPBPovPerc1
        {
            get
            {
                return pbpovperc1N;
            }
            set
            {
                if (pbpovperc1N == value) return;
                pbpovperc1N = value;
                SetProperty(Queens.NPBPovPerc1);
            }
        }

        private double pbfromprice2N;
        public double NPBFromPrice2
        {
            get
            {
                return pbfromprice2N;
            }
            set
            {
                if (pbfromprice2N == value) return;
                pbfromprice2N = value;
                SetProperty(Queens.NPBFromPrice2);
            }
        }

        private double pbtoprice2N;
        public double NPBToPrice2
        {
            get
            {
                return pbtoprice2N;
            }
            set
            {
                if (pbtoprice2N == value) return;
                pbtoprice2N = value;
                SetProperty(Queens.NPBToPrice2);
            }
        }

        private double pbpovperc2N;
        public double NPBPovPerc2
        {
            get
            {
                return pbpovperc2N;
            }
            set
            {
                if (pbpovperc2N == value) return;
                pbpovperc2N = value;
                SetProperty(Queens.NPBPovPerc2);
            }
        }

        private double pbfromprice3N;
        public double NPBFromPrice3
        {
            get
            {
                return pbfromprice3N;
            }
            set
            {
                if (pbfromprice3N == value) return;
                pbfromprice3N = value;
                SetProperty(Queens.NPBFromPrice3);
            }
        }

        private double pbtoprice3N;
        public double NPBToPrice3
        {
            get
            {
                return pbtoprice3N;
            }
            set
            {
                if (pbtoprice3N == value) return;
                pbtoprice3N = value;
                SetProperty(Queens.NPBToPrice3);
            }
        }

        private double pbpovperc3N;
        public double NPBPovPerc3
        {
            get
            {
                return pbpovperc3N;
            }
            set
            {
                if (pbpovperc3N == value) return;
                pbpovperc3N = value;
                SetProperty(Queens.NPBPovPerc3);
            }
        }

        /// <summary>
        /// Text like StartTime and EndTime, and separate from them. There is no parsing and no
        /// start-before-end check.
        /// </summary>
        private string starttimeN;
        public string NStartTime
        {
            get
            {
                return starttimeN;
            }
            set
            {
                if (string.Equals(starttimeN, value, System.StringComparison.Ordinal)) return;
                starttimeN = value;
                SetProperty(Queens.NStartTime);
            }
        }

        /// <summary>
        /// Compared ordinally, so "09:15" and "9:15" count as different values and switching
        /// between them notifies.
        /// </summary>
        private string endtimeN;
        public string NEndTime
        {
            get
            {
                return endtimeN;
            }
            set
            {
                if (string.Equals(endtimeN, value, System.StringComparison.Ordinal)) return;
                endtimeN = value;
                SetProperty(Queens.NEndTime);
            }
        }

        private string _fixrmrks;
        public string FixRemarks
        {
            get
            {
                return _fixrmrks;
            }
            set
            {
                if (string.Equals(_fixrmrks, value, System.StringComparison.Ordinal)) return;
                _fixrmrks = value;
                SetProperty(Queens.FixRemarks);
            }
        }

        #endregion

        /// <summary>
        /// Text only. Nothing here fills it from other fields, so the class runs no validation of
        /// its own.
        /// </summary>
        private string _vaerr;
        public string ValidError
        {
            get
            {
                return _vaerr;
            }
            set
            {
                if (string.Equals(_vaerr, value, System.StringComparison.Ordinal)) return;
                _vaerr = value;
                SetProperty(Queens.ValidError);
            }
        }

        /// <summary>
        /// Independent of ValidError. Setting an error text does not turn this on, and clearing it
        /// does not turn this off.
        /// </summary>
        private bool _showerr = false;
        public bool ShowError
        {
            get
            {
                return _showerr;
            }
            set
            {
                if (_showerr == value) return;
                _showerr = value;
                SetProperty(Queens.ShowError);
            }
        }

        /// <summary>
        /// Independent of ValidError and ShowError. Each of the three is set on its own.
        /// </summary>
        private bool _isDprError = false;
        public bool bDprError
        {
            get
            {
                return _isDprError;
            }
            set
            {
                if (_isDprError == value) return;
                _isDprError = value;
                SetProperty(Queens.bDprError);
            }
        }
        #endregion

        #region PreTrade
        /// <summary>
        /// GTCDayFillQty, GTCDayFillAmount and GTCDayFillPrice are stored apart. Example: 200
        /// filled for 20100 implies 20100 / 200 = 100.5, but GTCDayFillPrice is not computed from
        /// them.
        /// </summary>
        private long _cfptlstqty = 0;
        public long GTCDayFillQty
        {
            get
            {
                return _cfptlstqty;
            }
            set
            {
                if (_cfptlstqty == value) return;
                _cfptlstqty = value;
                SetProperty(Queens.GTCDayFillQty);
            }
        }

        /// <summary>
        /// Not computed from GTCDayFillQty and a price. It holds the amount last assigned, starting
        /// at 0.0.
        /// </summary>
        private double _cfptlastamt = 0.0;
        public double GTCDayFillAmount
        {
            get
            {
                return _cfptlastamt;
            }
            set
            {
                if (_cfptlastamt == value) return;
                _cfptlastamt = value;
                SetProperty(Queens.GTCDayFillAmount);
            }
        }

        private double _cfptavgprc = 0.0;
        public double GTCDayFillPrice
        {
            get
            {
                return _cfptavgprc;
            }
            set
            {
                if (_cfptavgprc == value) return;
                _cfptavgprc = value;
                SetProperty(Queens.GTCDayFillPrice);
            }
        }

        /// <summary>
        /// Separate from Qtytofill and CarryFwdQty. None of the three is derived from another here.
        /// </summary>
        private long _cfptqty = 0;
        public long GTCDayQty
        {
            get
            {
                return _cfptqty;
            }
            set
            {
                if (_cfptqty == value) return;
                _cfptqty = value;
                SetProperty(Queens.GTCDayQty);
            }
        }

        /// <summary>
        /// Plain public field, unlike the GTC properties around it. Writes raise no notification,
        /// so a bound cell does not refresh on its own.
        /// </summary>
        public long CarryFwdQty;

        /// <summary>
        /// Stored as given and compared ordinally. No set of allowed values is enforced.
        /// </summary>
        private string _custfirm;
        public string CustFirm
        {
            get
            {
                return _custfirm;
            }
            set
            {
                if (string.Equals(_custfirm, value, System.StringComparison.Ordinal)) return;
                _custfirm = value;
                SetProperty(Queens.CustFirm);
            }
        }

        /// <summary>
        /// NSE and BSE fill quantities and averages are stored per exchange. Nothing here adds them
        /// into TotFillQty or recomputes FillAvgPrice from them.
        /// </summary>
        private long nsetradeqty;
        public long NseTradeQty
        {
            get
            {
                return nsetradeqty;
            }
            set
            {
                if (nsetradeqty == value) return;
                nsetradeqty = value;
                SetProperty(Queens.NseTradeQty);
            }
        }

        /// <summary>
        /// Example: NseTradeQty 100 at 50 and BseTradeQty 300 at 52 combine to 400 at (5000 +
        /// 15600) / 400 = 51.5. Neither that total nor that average is written anywhere here.
        /// </summary>
        private double nseavgprice;
        public double NseAvgPrice
        {
            get
            {
                return nseavgprice;
            }
            set
            {
                if (nseavgprice == value) return;
                nseavgprice = value;
                SetProperty(Queens.NseAvgPrice);
            }
        }

        /// <summary>
        /// Adding BSE fills does not change NseTradeQty, TotFillQty or any other total here.
        /// </summary>
        private long bsetradeqty;
        public long BseTradeQty
        {
            get
            {
                return bsetradeqty;
            }
            set
            {
                if (bsetradeqty == value) return;
                bsetradeqty = value;
                SetProperty(Queens.BseTradeQty);
            }
        }

        private double bseavgprice;
        public double BseAvgPrice
        {
            get
            {
                return bseavgprice;
            }
            set
            {
                if (bseavgprice == value) return;
                bseavgprice = value;
                SetProperty(Queens.BseAvgPrice);
            }
        }

        /// <summary>
        /// PriExchange and SecExchange are text and are not tied to ExchSeg or Segment. Nothing
        /// checks that the two differ.
        /// </summary>
        private string _primaryExchange;
        public string PriExchange
        {
            get
            {
                return _primaryExchange;
            }
            set
            {
                if (string.Equals(_primaryExchange, value, System.StringComparison.Ordinal)) return;
                _primaryExchange = value;
                SetProperty(Queens.PriExchange);
            }
        }


        private string _secExchange;
        public string SecExchange
        {
            get
            {
                return _secExchange;
            }
            set
            {
                if (string.Equals(_secExchange, value, System.StringComparison.Ordinal)) return;
                _secExchange = value;
                SetProperty(Queens.SecExchange);
            }
        }

        private string _pcode;
        public string PCode
        {
            get
            {
                return _pcode;
            }
            set
            {
                if (string.Equals(_pcode, value, System.StringComparison.Ordinal)) return;
                _pcode = value;
                SetProperty(Queens.PCode);
            }
        }
        #endregion
    }
}
