/*
 * Holds one item's order fields as change-checked properties on an ObservableObject subclass, plus
 * one public BluType field. Every property setter follows the same steps: it compares the incoming
 * value with its backing field, and only when they differ does it store the value and then call
 * SetProperty with the matching Prop member. Strings compare ordinally, long, double and bool
 * compare with !=, and ScripData, MarketWatchItem and AlgoExecutor? compare with object.Equals. No
 * setter validates, trims or converts its value, and no property reads another, so the properties
 * can be assigned in any order.
 */
using System;
using SyreVex;
using OmsProtos;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Sealed, so the compare-then-store pattern of each setter cannot be changed by a subclass;
    /// apart from BluType, all state sits in private fields that only the property setters write.
    /// </summary>
    public sealed class MultiLU_ItemData : ObservableObject
    {
        /// <summary>
        /// CheckState and Autoline start true, so assigning true to a fresh item counts as no
        /// change and does not call SetProperty, while assigning false does.
        /// </summary>
        private bool _CheckState = true;
        private bool _Autoline = true;
        /// <summary>
        /// BasketSoftPrice starts at a large negative value rather than 0.0, so assigning 0.0 to a
        /// fresh item is a change and calls SetProperty, unlike BasketPrice or OrdValue, whose
        /// fields start at 0.0 and would skip the call.
        /// </summary>
        private double _BasketSoftPrice = -9223372036854775808.0;

        /// <summary>
        /// Plain public field with no setter logic: writing it never calls SetProperty, so anything
        /// that relies on SetProperty does not see BluType changes.
        /// </summary>
        public ApiConstants.BluType BluType;

        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                // Ordinal comparison is case-sensitive and culture-free, so changing "abc" to
                // "ABC" counts as a change; null and "" also differ, so replacing null with an
                // empty string stores it and calls SetProperty, while two nulls are equal and skip
                // the call.
                if (!string.Equals(_Segment, value, StringComparison.Ordinal))
                {
                    // The field is assigned before SetProperty runs, so any code reached from
                    // SetProperty that reads Segment gets the new value rather than the old one.
                    _Segment = value;
                    SetProperty(Prop.Segment);
                }
            }
        }

        /// <summary>
        /// Backing fields sit after their properties; the string fields have no initializer, so
        /// each getter returns null until its setter first stores a value.
        /// </summary>
        private string _Segment;

        public string Exchange
        {
            get
            {
                return _Exchange;
            }
            set
            {
                if (!string.Equals(_Exchange, value, StringComparison.Ordinal))
                {
                    _Exchange = value;
                    SetProperty(Prop.Exchange);
                }
            }
        }

        private string _Exchange;

        public string TrdSym
        {
            get
            {
                return _TrdSym;
            }
            set
            {
                if (!string.Equals(_TrdSym, value, StringComparison.Ordinal))
                {
                    _TrdSym = value;
                    SetProperty(Prop.TrdSym);
                }
            }
        }

        private string _TrdSym;

        public string Token
        {
            get
            {
                return _Token;
            }
            set
            {
                // Token is held as text and compared ordinally, so "007" and "7" are different
                // values here and switching between them calls SetProperty.
                if (!string.Equals(_Token, value, StringComparison.Ordinal))
                {
                    _Token = value;
                    SetProperty(Prop.Token);
                }
            }
        }

        private string _Token;

        public string Product
        {
            get
            {
                return _Product;
            }
            set
            {
                if (!string.Equals(_Product, value, StringComparison.Ordinal))
                {
                    _Product = value;
                    SetProperty(Prop.Product);
                }
            }
        }

        private string _Product;

        public string OrderDur
        {
            get
            {
                return _OrderDur;
            }
            set
            {
                if (!string.Equals(_OrderDur, value, StringComparison.Ordinal))
                {
                    _OrderDur = value;
                    SetProperty(Prop.OrderDur);
                }
            }
        }

        private string _OrderDur;

        public string CustFirm
        {
            get
            {
                return _CustFirm;
            }
            set
            {
                if (!string.Equals(_CustFirm, value, StringComparison.Ordinal))
                {
                    _CustFirm = value;
                    SetProperty(Prop.CustFirm);
                }
            }
        }

        private string _CustFirm;

        public string AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                if (!string.Equals(_AccountId, value, StringComparison.Ordinal))
                {
                    _AccountId = value;
                    SetProperty(Prop.AccountId);
                }
            }
        }

        private string _AccountId;

        public string TransType
        {
            get
            {
                return _TransType;
            }
            set
            {
                if (!string.Equals(_TransType, value, StringComparison.Ordinal))
                {
                    _TransType = value;
                    SetProperty(Prop.TransType);
                }
            }
        }

        private string _TransType;

        public string PriceType
        {
            get
            {
                return _PriceType;
            }
            set
            {
                if (!string.Equals(_PriceType, value, StringComparison.Ordinal))
                {
                    _PriceType = value;
                    SetProperty(Prop.PriceType);
                }
            }
        }

        private string _PriceType;

        public long QtyToFill
        {
            get
            {
                return _QtyToFill;
            }
            set
            {
                // long comparison is exact: assigning the same quantity twice calls SetProperty
                // only the first time.
                if (_QtyToFill != value)
                {
                    _QtyToFill = value;
                    SetProperty(Prop.QtyToFill);
                }
            }
        }

        private long _QtyToFill;

        public double PriceToFill
        {
            get
            {
                return _PriceToFill;
            }
            set
            {
                // double != has two edge cases: NaN never equals itself, so assigning NaN while
                // the field already holds NaN still calls SetProperty every time; -0.0 equals 0.0,
                // so assigning -0.0 over 0.0 leaves the field at 0.0 and skips the call.
                if (_PriceToFill != value)
                {
                    _PriceToFill = value;
                    SetProperty(Prop.PriceToFill);
                }
            }
        }

        private double _PriceToFill;

        public string SoftPrice
        {
            get
            {
                return _SoftPrice;
            }
            set
            {
                // The price is kept as text and compared without parsing, so "100" and "100.00"
                // count as different values and both are stored exactly as given.
                if (!string.Equals(_SoftPrice, value, StringComparison.Ordinal))
                {
                    _SoftPrice = value;
                    SetProperty(Prop.SoftPrice);
                }
            }
        }

        private string _SoftPrice;

        public string UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                if (!string.Equals(_UserId, value, StringComparison.Ordinal))
                {
                    _UserId = value;
                    SetProperty(Prop.UserId);
                }
            }
        }

        private string _UserId;

        public string Remarks
        {
            get
            {
                return _Remarks;
            }
            set
            {
                if (!string.Equals(_Remarks, value, StringComparison.Ordinal))
                {
                    _Remarks = value;
                    SetProperty(Prop.Remarks);
                }
            }
        }

        private string _Remarks;

        public string QtyMultiplier
        {
            get
            {
                return _QtyMultiplier;
            }
            set
            {
                // Stored as text; nothing in this class parses it or relates it to QtyToFill or
                // AllocatedQty.
                if (!string.Equals(_QtyMultiplier, value, StringComparison.Ordinal))
                {
                    _QtyMultiplier = value;
                    SetProperty(Prop.QtyMultiplier);
                }
            }
        }

        private string _QtyMultiplier;

        public string TargetSubComId
        {
            get
            {
                return _TargetSubComId;
            }
            set
            {
                if (!string.Equals(_TargetSubComId, value, StringComparison.Ordinal))
                {
                    _TargetSubComId = value;
                    SetProperty(Prop.TargetSubComId);
                }
            }
        }

        private string _TargetSubComId;

        public string BasketInitiatorId
        {
            get
            {
                return _BasketInitiatorId;
            }
            set
            {
                // The initiator, owner and order-ID properties from here on are independent
                // strings; setting one never updates another, so any consistency between basket
                // and line values rests on the code that assigns them.
                if (!string.Equals(_BasketInitiatorId, value, StringComparison.Ordinal))
                {
                    _BasketInitiatorId = value;
                    SetProperty(Prop.BasketInitiatorId);
                }
            }
        }

        private string _BasketInitiatorId;

        public string SubLineOwnerId
        {
            get
            {
                return _SubLineOwnerId;
            }
            set
            {
                if (!string.Equals(_SubLineOwnerId, value, StringComparison.Ordinal))
                {
                    _SubLineOwnerId = value;
                    SetProperty(Prop.SubLineOwnerId);
                }
            }
        }

        private string _SubLineOwnerId;

        public string BasketOwnerId
        {
            get
            {
                return _BasketOwnerId;
            }
            set
            {
                if (!string.Equals(_BasketOwnerId, value, StringComparison.Ordinal))
                {
                    _BasketOwnerId = value;
                    SetProperty(Prop.BasketOwnerId);
                }
            }
        }

        private string _BasketOwnerId;

        public string LineOwnerId
        {
            get
            {
                return _LineOwnerId;
            }
            set
            {
                if (!string.Equals(_LineOwnerId, value, StringComparison.Ordinal))
                {
                    _LineOwnerId = value;
                    SetProperty(Prop.LineOwnerId);
                }
            }
        }

        private string _LineOwnerId;

        public string BasketOrdId
        {
            get
            {
                return _BasketOrdId;
            }
            set
            {
                if (!string.Equals(_BasketOrdId, value, StringComparison.Ordinal))
                {
                    _BasketOrdId = value;
                    SetProperty(Prop.BasketOrdId);
                }
            }
        }

        private string _BasketOrdId;

        public string LineOrdId
        {
            get
            {
                return _LineOrdId;
            }
            set
            {
                if (!string.Equals(_LineOrdId, value, StringComparison.Ordinal))
                {
                    _LineOrdId = value;
                    SetProperty(Prop.LineOrdId);
                }
            }
        }

        private string _LineOrdId;

        public string ExecType
        {
            get
            {
                return _ExecType;
            }
            set
            {
                if (!string.Equals(_ExecType, value, StringComparison.Ordinal))
                {
                    _ExecType = value;
                    SetProperty(Prop.ExecType);
                }
            }
        }

        private string _ExecType;

        public string Percentage
        {
            get
            {
                return _Percentage;
            }
            set
            {
                // Percentage is a string and is not used to work out AllocatedQty; the two change
                // only when each is assigned.
                if (!string.Equals(_Percentage, value, StringComparison.Ordinal))
                {
                    _Percentage = value;
                    SetProperty(Prop.Percentage);
                }
            }
        }

        private string _Percentage;

        public long AllocatedQty
        {
            get
            {
                return _AllocatedQty;
            }
            set
            {
                // Not derived from Percentage, QtyToFill or BasketQty; it holds whatever value was
                // last assigned.
                if (_AllocatedQty != value)
                {
                    _AllocatedQty = value;
                    SetProperty(Prop.AllocatedQty);
                }
            }
        }

        private long _AllocatedQty;

        public bool CheckState
        {
            get
            {
                return _CheckState;
            }
            set
            {
                // Reads and writes the field initialized to true near the top of the class, not a
                // field declared next to this property.
                if (_CheckState != value)
                {
                    _CheckState = value;
                    SetProperty(Prop.CheckState);
                }
            }
        }

        public bool Autoline
        {
            get
            {
                return _Autoline;
            }
            set
            {
                if (_Autoline != value)
                {
                    _Autoline = value;
                    SetProperty(Prop.Autoline);
                }
            }
        }

        public ScripData ScripInfo
        {
            get
            {
                return _ScripInfo;
            }
            set
            {
                // object.Equals returns true when both are null, false when only one is, and
                // otherwise uses ScripData's own Equals; if that is reference equality, assigning
                // a different instance with the same contents is a change and calls SetProperty.
                if (!object.Equals(_ScripInfo, value))
                {
                    _ScripInfo = value;
                    SetProperty(Prop.ScripInfo);
                }
            }
        }

        private ScripData _ScripInfo;

        public MarketWatchItem mwItem
        {
            get
            {
                return _mwitem;
            }
            set
            {
                // The property and its Prop key are spelled mwItem while the backing field is
                // _mwitem; renaming one of them does not rename the others.
                if (!object.Equals(_mwitem, value))
                {
                    _mwitem = value;
                    SetProperty(Prop.mwItem);
                }
            }
        }

        private MarketWatchItem _mwitem;

        public MarketWatchItem spreadMWItem
        {
            get
            {
                return _spreadMWItem;
            }
            set
            {
                // Kept apart from mwItem: both may hold the same MarketWatchItem, and assigning
                // one never touches the other.
                if (!object.Equals(_spreadMWItem, value))
                {
                    _spreadMWItem = value;
                    SetProperty(Prop.spreadMWItem);
                }
            }
        }

        private MarketWatchItem _spreadMWItem;

        public string ApplyError
        {
            get
            {
                return _ApplyError;
            }
            set
            {
                // Error text is stored as given; null and "" are different values under ordinal
                // comparison, so switching between them calls SetProperty.
                if (!string.Equals(_ApplyError, value, StringComparison.Ordinal))
                {
                    _ApplyError = value;
                    SetProperty(Prop.ApplyError);
                }
            }
        }

        private string _ApplyError;

        public double BluPrice
        {
            get
            {
                return _BluPrice;
            }
            set
            {
                // BluPrice is a double while BluSoftLimitPrice below is a string, so the two are
                // compared in different ways and this class never converts one into the other.
                if (_BluPrice != value)
                {
                    _BluPrice = value;
                    SetProperty(Prop.BluPrice);
                }
            }
        }

        private double _BluPrice;

        public string BluSoftLimitPrice
        {
            get
            {
                return _BluSoftLimitPrice;
            }
            set
            {
                if (!string.Equals(_BluSoftLimitPrice, value, StringComparison.Ordinal))
                {
                    _BluSoftLimitPrice = value;
                    SetProperty(Prop.BluSoftLimitPrice);
                }
            }
        }

        private string _BluSoftLimitPrice;

        public string strAlgoName
        {
            get
            {
                return _strAlgoName;
            }
            set
            {
                if (!string.Equals(_strAlgoName, value, StringComparison.Ordinal))
                {
                    _strAlgoName = value;
                    SetProperty(Prop.strAlgoName);
                }
            }
        }

        private string _strAlgoName;

        public AlgoExecutor? algoExe
        {
            get
            {
                return _algoExe;
            }
            set
            {
                // Assigning null when the field is already null is no change; otherwise
                // object.Equals decides, using AlgoExecutor's own Equals.
                if (!object.Equals(_algoExe, value))
                {
                    _algoExe = value;
                    SetProperty(Prop.algoExe);
                }
            }
        }

        private AlgoExecutor? _algoExe;

        public string FixRemarks
        {
            get
            {
                return _FixRemarks;
            }
            set
            {
                if (!string.Equals(_FixRemarks, value, StringComparison.Ordinal))
                {
                    _FixRemarks = value;
                    SetProperty(Prop.FixRemarks);
                }
            }
        }

        private string _FixRemarks;

        public bool CheckNOE
        {
            get
            {
                return _CheckNOE;
            }
            set
            {
                // Unlike CheckState, this flag starts false, because its field has no initializer.
                if (_CheckNOE != value)
                {
                    _CheckNOE = value;
                    SetProperty(Prop.CheckNOE);
                }
            }
        }

        private bool _CheckNOE;

        public string TargetSubId
        {
            get
            {
                return _TargetSubId;
            }
            set
            {
                if (!string.Equals(_TargetSubId, value, StringComparison.Ordinal))
                {
                    _TargetSubId = value;
                    SetProperty(Prop.TargetSubId);
                }
            }
        }

        private string _TargetSubId;

        public string SendCompId
        {
            get
            {
                return _SendCompId;
            }
            set
            {
                if (!string.Equals(_SendCompId, value, StringComparison.Ordinal))
                {
                    _SendCompId = value;
                    SetProperty(Prop.SendCompId);
                }
            }
        }

        private string _SendCompId;

        public string ValidationErr
        {
            get
            {
                return _ValidationErr;
            }
            set
            {
                // Like ApplyError, the message is stored unchanged; nothing here clears it when
                // other properties change.
                if (!string.Equals(_ValidationErr, value, StringComparison.Ordinal))
                {
                    _ValidationErr = value;
                    SetProperty(Prop.ValidationErr);
                }
            }
        }

        private string _ValidationErr;

        public string BluId
        {
            get
            {
                return _BluId;
            }
            set
            {
                if (!string.Equals(_BluId, value, StringComparison.Ordinal))
                {
                    _BluId = value;
                    SetProperty(Prop.BluId);
                }
            }
        }

        private string _BluId;

        public bool IsMultiScripBlu
        {
            get
            {
                return _IsMultiScripBlu;
            }
            set
            {
                // IsMultiScripBlu and IsMultiOrderTypeBlu are independent flags; no code here ties
                // them to each other, to BluType or to BluId.
                if (_IsMultiScripBlu != value)
                {
                    _IsMultiScripBlu = value;
                    SetProperty(Prop.IsMultiScripBlu);
                }
            }
        }

        private bool _IsMultiScripBlu;

        public bool IsMultiOrderTypeBlu
        {
            get
            {
                return _IsMultiOrderTypeBlu;
            }
            set
            {
                if (_IsMultiOrderTypeBlu != value)
                {
                    _IsMultiOrderTypeBlu = value;
                    SetProperty(Prop.IsMultiOrderTypeBlu);
                }
            }
        }

        private bool _IsMultiOrderTypeBlu;

        public double BasketSoftPrice
        {
            get
            {
                return _BasketSoftPrice;
            }
            set
            {
                // Compares against the field initialized at the top of the class, so reading
                // BasketSoftPrice before any assignment returns that large negative start value
                // rather than 0.
                if (_BasketSoftPrice != value)
                {
                    _BasketSoftPrice = value;
                    SetProperty(Prop.BasketSoftPrice);
                }
            }
        }

        public long BasketQty
        {
            get
            {
                return _BasketQty;
            }
            set
            {
                if (_BasketQty != value)
                {
                    _BasketQty = value;
                    SetProperty(Prop.BasketQty);
                }
            }
        }

        private long _BasketQty;

        public double BasketPrice
        {
            get
            {
                return _BasketPrice;
            }
            set
            {
                if (_BasketPrice != value)
                {
                    _BasketPrice = value;
                    SetProperty(Prop.BasketPrice);
                }
            }
        }

        private double _BasketPrice;

        public double OrdValue
        {
            get
            {
                return _OrdValue;
            }
            set
            {
                // Stored, not computed: nothing here multiplies BasketQty by BasketPrice, so
                // OrdValue keeps its last assigned value even after those two change.
                if (_OrdValue != value)
                {
                    _OrdValue = value;
                    SetProperty(Prop.OrdValue);
                }
            }
        }

        private double _OrdValue;

        public string ISIN
        {
            get
            {
                return _ISIN;
            }
            set
            {
                // The ISIN is stored without any format or length check, and comparison is
                // ordinal, so case differences count as changes.
                if (!string.Equals(_ISIN, value, StringComparison.Ordinal))
                {
                    _ISIN = value;
                    SetProperty(Prop.ISIN);
                }
            }
        }

        private string _ISIN;

        public string PCode
        {
            get
            {
                return _PCode;
            }
            set
            {
                if (!string.Equals(_PCode, value, StringComparison.Ordinal))
                {
                    _PCode = value;
                    SetProperty(Prop.PCode);
                }
            }
        }

        /// <summary>
        /// Last backing field; like the other string fields it stays null until its setter first
        /// stores a non-null value.
        /// </summary>
        private string _PCode;
    }
}
