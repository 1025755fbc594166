/*
 * Defines the protobuf-net message contract threshold_data. It maps a required ISIN string, ten
 * optional double thresholds and optional symbol, alert, price, percentage and timestamp fields
 * onto tags 1 to 21. Each optional value sits in a nullable or reference backing field, and null
 * there means the field is absent. The public property hides that by returning the type's default,
 * while the matching ShouldSerialize method, which protobuf-net consults when writing, reports
 * presence so only assigned fields are emitted. Reset methods return a field to absent, and tags
 * this contract does not declare are kept in the extension slot through IExtensible.
 */
using System.ComponentModel;
using ProtoBuf;

namespace OmsProtos
{
    [ProtoContract(Name=@"threshold_data")]
    public partial class ThresholdData : IExtensible
    {
        /// <summary>
        /// Holds fields read from the wire whose tags this contract does not declare, so they
        /// survive a read and re-write. It starts null and is only filled through
        /// GetExtensionObject at the end of the class.
        /// </summary>
        private IExtension __pbn__extensionData;
        
        /// <summary>
        /// A plain string with no presence wrapper because ISIN is the one required member. It is
        /// returned as it stands, so unlike the other strings here it can read back as null.
        /// </summary>
        private string _isin;
        
        /// <summary>
        /// Null means THRESHOLD1 was never set or was reset, and any assigned number, including
        /// 0.0, counts as present. The same holds for every nullable backing field below.
        /// </summary>
        private double? _threshold1;
        
        private double? _threshold2;
        
        private double? _threshold3;
        
        private double? _threshold4;
        
        private double? _threshold5;
        
        private double? _threshold6;
        
        private double? _threshold7;
        
        private double? _threshold8;
        
        private double? _threshold9;
        
        private double? _threshold10;
        
        private string _tradingSymbol;

        private string _token;

        private string _exchSeg;
        
        private int? _alertType;
        
        private string _alertRemarks;
        
        private long? _ltp;
        
        private long? _prevClose;
        
        private double? _breachPerc;
        
        private ulong? _norenTimeStamp;
        
        private ulong? _norenNsecs;

        /// <summary>
        /// Marked required and given no ShouldSerialize or Reset pair, so its presence is not
        /// tracked the way the optional members are.
        /// </summary>
        [ProtoMember(1, Name=@"ISIN", IsRequired = true)]
        public string Isin
        {
            get { return _isin;}
            set { _isin = value;}
        }


        /// <summary>
        /// An absent threshold reads as 0.0, the same as an explicit zero. For example, a fresh
        /// instance and one after Threshold1 = 0 both return 0.0, but only the second writes tag 2.
        /// Check ShouldSerializeThreshold1 to tell them apart.
        /// </summary>
        [ProtoMember(2, Name=@"THRESHOLD1")]
        public double Threshold1
        {
            get { return _threshold1 ?? default(double);}
            set { _threshold1 = value;}
        }
        /// <summary>
        /// protobuf-net finds this method by name and checks it before writing tag 2, so an unset
        /// threshold is left off the wire.
        /// </summary>
        public bool ShouldSerializeThreshold1() => _threshold1 != null;
        /// <summary>
        /// This is the only way to clear presence, because the setter takes a non-nullable double
        /// and always marks the field present.
        /// </summary>
        public void ResetThreshold1() => _threshold1 = null;

        [ProtoMember(3, Name=@"THRESHOLD2")]
        public double Threshold2
        {
            get { return _threshold2 ?? default(double);}
            set { _threshold2 = value;}
        }
        public bool ShouldSerializeThreshold2() => _threshold2 != null;
        public void ResetThreshold2() => _threshold2 = null;

        [ProtoMember(4, Name=@"THRESHOLD3")]
        public double Threshold3
        {
            get { return _threshold3 ?? default(double);}
            set { _threshold3 = value;}
        }
        public bool ShouldSerializeThreshold3() => _threshold3 != null;
        public void ResetThreshold3() => _threshold3 = null;

        [ProtoMember(5, Name=@"THRESHOLD4")]
        public double Threshold4
        {
            get { return _threshold4 ?? default(double);}
            set { _threshold4 = value;}
        }
        public bool ShouldSerializeThreshold4() => _threshold4 != null;
        public void ResetThreshold4() => _threshold4 = null;

        [ProtoMember(6, Name=@"THRESHOLD5")]
        public double Threshold5
        {
            get { return _threshold5 ?? default(double);}
            set { _threshold5 = value;}
        }
        public bool ShouldSerializeThreshold5() => _threshold5 != null;
        public void ResetThreshold5() => _threshold5 = null;

        [ProtoMember(7, Name=@"THRESHOLD6")]
        public double Threshold6
        {
            get { return _threshold6 ?? default(double);}
            set { _threshold6 = value;}
        }
        public bool ShouldSerializeThreshold6() => _threshold6 != null;
        public void ResetThreshold6() => _threshold6 = null;

        [ProtoMember(8, Name=@"THRESHOLD7")]
        public double Threshold7
        {
            get { return _threshold7 ?? default(double);}
            set { _threshold7 = value;}
        }
        public bool ShouldSerializeThreshold7() => _threshold7 != null;
        public void ResetThreshold7() => _threshold7 = null;

        [ProtoMember(9, Name=@"THRESHOLD8")]
        public double Threshold8
        {
            get { return _threshold8 ?? default(double);}
            set { _threshold8 = value;}
        }
        public bool ShouldSerializeThreshold8() => _threshold8 != null;
        public void ResetThreshold8() => _threshold8 = null;

        [ProtoMember(10, Name=@"THRESHOLD9")]
        public double Threshold9
        {
            get { return _threshold9 ?? default(double);}
            set { _threshold9 = value;}
        }
        public bool ShouldSerializeThreshold9() => _threshold9 != null;
        public void ResetThreshold9() => _threshold9 = null;

        [ProtoMember(11, Name=@"THRESHOLD10")]
        public double Threshold10
        {
            get { return _threshold10 ?? default(double);}
            set { _threshold10 = value;}
        }
        public bool ShouldSerializeThreshold10() => _threshold10 != null;
        public void ResetThreshold10() => _threshold10 = null;

        /// <summary>
        /// Null is coalesced to an empty string on read, so callers never see null here. Assigning
        /// null through the setter also marks the field absent, which is a second way to reset it
        /// besides ResetTradingSymbol.
        /// </summary>
        [ProtoMember(12, Name=@"TRADING_SYMBOL")]
        [DefaultValue("")]
        public string TradingSymbol
        {
            get { return _tradingSymbol ?? string.Empty;}
            set { _tradingSymbol = value;}
        }
        public bool ShouldSerializeTradingSymbol() => _tradingSymbol != null;
        public void ResetTradingSymbol() => _tradingSymbol = null;

        [ProtoMember(13, Name=@"TOKEN")]
        [DefaultValue("")]
        public string Token
        {
            get { return _token ?? string.Empty;}
            set { _token = value;}
        }
        public bool ShouldSerializeToken() => _token != null;
        public void ResetToken() => _token = null;

        [ProtoMember(14, Name=@"EXCH_SEG")]
        [DefaultValue("")]
        public string ExchSeg
        {
            get { return _exchSeg ?? string.Empty;}
            set { _exchSeg = value;}
        }
        public bool ShouldSerializeExchSeg() => _exchSeg != null;
        public void ResetExchSeg() => _exchSeg = null;

        /// <summary>
        /// The integer alert code is carried as it stands. This class applies no meaning or range
        /// check, and an absent value reads as 0.
        /// </summary>
        [ProtoMember(15, Name=@"ALERT_TYPE")]
        public int AlertType
        {
            get { return _alertType ?? default(int);}
            set { _alertType = value;}
        }
        public bool ShouldSerializeAlertType() => _alertType != null;
        public void ResetAlertType() => _alertType = null;

        [ProtoMember(16, Name=@"ALERT_REMARKS")]
        [DefaultValue("")]
        public string AlertRemarks
        {
            get { return _alertRemarks ?? string.Empty;}
            set { _alertRemarks = value;}
        }
        public bool ShouldSerializeAlertRemarks() => _alertRemarks != null;
        public void ResetAlertRemarks() => _alertRemarks = null;

        /// <summary>
        /// LTP and PREV_CLOSE are stored as long rather than double like the thresholds. This class
        /// does no conversion between the two kinds.
        /// </summary>
        [ProtoMember(17, Name=@"LTP")]
        public long Ltp
        {
            get { return _ltp ?? default(long);}
            set { _ltp = value;}
        }
        public bool ShouldSerializeLtp() => _ltp != null;
        public void ResetLtp() => _ltp = null;

        [ProtoMember(18, Name=@"PREV_CLOSE")]
        public long PrevClose
        {
            get { return _prevClose ?? default(long);}
            set { _prevClose = value;}
        }
        public bool ShouldSerializePrevClose() => _prevClose != null;
        public void ResetPrevClose() => _prevClose = null;

        /// <summary>
        /// BreachPerc is carried as sent; nothing here computes it from Ltp, PrevClose or the
        /// thresholds.
        /// </summary>
        [ProtoMember(19, Name=@"BREACH_PERC")]
        public double BreachPerc
        {
            get { return _breachPerc ?? default(double);}
            set { _breachPerc = value;}
        }
        public bool ShouldSerializeBreachPerc() => _breachPerc != null;
        public void ResetBreachPerc() => _breachPerc = null;

        /// <summary>
        /// Tags 20 and 21 are two separate unsigned fields. This class neither combines nor
        /// validates them, and each reads as 0 when absent.
        /// </summary>
        [ProtoMember(20, Name=@"NOREN_TIME_STAMP")]
        public ulong NorenTimeStamp
        {
            get { return _norenTimeStamp ?? default(ulong);}
            set { _norenTimeStamp = value;}
        }
        public bool ShouldSerializeNorenTimeStamp() => _norenTimeStamp != null;
        public void ResetNorenTimeStamp() => _norenTimeStamp = null;

        [ProtoMember(21, Name=@"NOREN_NSECS")]
        public ulong NorenNsecs
        {
            get { return _norenNsecs ?? default(ulong);}
            set { _norenNsecs = value;}
        }
        public bool ShouldSerializeNorenNsecs() => _norenNsecs != null;
        public void ResetNorenNsecs() => _norenNsecs = null;

        /// <summary>
        /// Explicit IExtensible implementation. Passing createIfMissing true allocates the
        /// unknown-field storage on first use through the ref argument; passing false returns the
        /// existing storage, which may still be null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
