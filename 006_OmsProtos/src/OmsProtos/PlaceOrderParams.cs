// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds forty-three optional members: strings, flags, signed and unsigned 64-bit integers and
  /// one double, each using the nullable-backing-field pattern. Nothing in this class checks values
  /// or relations between members, so an instance carries exactly what the caller set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"place_order_params")]
  public class PlaceOrderParams : global::ProtoBuf.IExtensible
  {
    public PlaceOrderParams() {}
    
    private string _ACCESS_TYPE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCESS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AccessType
    {
      // Callers never read null, because null is coalesced to string.Empty. Assigning null through
      // the setter is still allowed and returns the member to the unset state, the same as
      // ResetAccessType.
      get => _ACCESS_TYPE ?? string.Empty;
      set => _ACCESS_TYPE = value;
    }
    /// <summary>
    /// Tests the backing field, not the getter. After AccessType = "" this returns true and the
    /// empty string counts as set; a member never assigned returns false.
    /// </summary>
    public bool ShouldSerializeAccessType() => _ACCESS_TYPE != null;
    public void ResetAccessType() => _ACCESS_TYPE = null;

    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _ALGO_NAME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ALGO_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoName
    {
      get => _ALGO_NAME ?? string.Empty;
      set => _ALGO_NAME = value;
    }
    public bool ShouldSerializeAlgoName() => _ALGO_NAME != null;
    public void ResetAlgoName() => _ALGO_NAME = null;

    /// <summary>
    /// The nullable bool keeps three states inside the object (unset, false, true), but the getter
    /// shows only two: unset reads false.
    /// </summary>
    private bool? _ALL_REDEEM;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALL_REDEEM")]
    public bool AllRedeem
    {
      get => _ALL_REDEEM ?? default;
      set => _ALL_REDEEM = value;
    }
    /// <summary>
    /// Setting AllRedeem = false makes this true, so an explicit false is sent. That lets a reader
    /// that checks presence tell it from a flag that was never set.
    /// </summary>
    public bool ShouldSerializeAllRedeem() => _ALL_REDEEM != null;
    public void ResetAllRedeem() => _ALL_REDEEM = null;

    /// <summary>
    /// Same three-state flag pattern as AllRedeem. ResetAmo, not assigning false, is what drops the
    /// field from the message.
    /// </summary>
    private bool? _AMO;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"AMO")]
    public bool Amo
    {
      get => _AMO ?? default;
      set => _AMO = value;
    }
    public bool ShouldSerializeAmo() => _AMO != null;
    public void ResetAmo() => _AMO = null;

    private string _AU_NUM;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"AU_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AuNum
    {
      get => _AU_NUM ?? string.Empty;
      set => _AU_NUM = value;
    }
    public bool ShouldSerializeAuNum() => _AU_NUM != null;
    public void ResetAuNum() => _AU_NUM = null;

    /// <summary>
    /// An unsigned 64-bit id sent as a varint, so any value up to ulong.MaxValue round-trips. An
    /// unset id reads 0, so 0 is only told apart from a missing id through
    /// ShouldSerializeBasketOrderId.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private bool? _BLOCK_DEAL;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BLOCK_DEAL")]
    public bool BlockDeal
    {
      get => _BLOCK_DEAL ?? default;
      set => _BLOCK_DEAL = value;
    }
    public bool ShouldSerializeBlockDeal() => _BLOCK_DEAL != null;
    public void ResetBlockDeal() => _BLOCK_DEAL = null;

    /// <summary>
    /// Prices in this class are whole long values with no fractional part. No conversion to or from
    /// a decimal amount happens here.
    /// </summary>
    private long? _BL_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BL_PRICE")]
    public long BlPrice
    {
      get => _BL_PRICE ?? default;
      set => _BL_PRICE = value;
    }
    public bool ShouldSerializeBlPrice() => _BL_PRICE != null;
    public void ResetBlPrice() => _BL_PRICE = null;

    private long? _BP_PRICE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"BP_PRICE")]
    public long BpPrice
    {
      get => _BP_PRICE ?? default;
      set => _BP_PRICE = value;
    }
    public bool ShouldSerializeBpPrice() => _BP_PRICE != null;
    public void ResetBpPrice() => _BP_PRICE = null;

    /// <summary>
    /// A signed long, so a negative value is accepted and sent. As a varint, any negative number
    /// takes ten bytes.
    /// </summary>
    private long? _BROKERAGE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BROKERAGE")]
    public long Brokerage
    {
      get => _BROKERAGE ?? default;
      set => _BROKERAGE = value;
    }
    public bool ShouldSerializeBrokerage() => _BROKERAGE != null;
    public void ResetBrokerage() => _BROKERAGE = null;

    private string _CAUTIONARY_MSG;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"CAUTIONARY_MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CautionaryMsg
    {
      get => _CAUTIONARY_MSG ?? string.Empty;
      set => _CAUTIONARY_MSG = value;
    }
    public bool ShouldSerializeCautionaryMsg() => _CAUTIONARY_MSG != null;
    public void ResetCautionaryMsg() => _CAUTIONARY_MSG = null;

    private string _CUST_FIRM;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"CUST_FIRM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CustFirm
    {
      get => _CUST_FIRM ?? string.Empty;
      set => _CUST_FIRM = value;
    }
    public bool ShouldSerializeCustFirm() => _CUST_FIRM != null;
    public void ResetCustFirm() => _CUST_FIRM = null;

    /// <summary>
    /// Nothing here keeps this non-negative or tied to QtyToFill. The caller sets each quantity on
    /// its own.
    /// </summary>
    private long? _DISC_QTY;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"DISC_QTY")]
    public long DiscQty
    {
      get => _DISC_QTY ?? default;
      set => _DISC_QTY = value;
    }
    public bool ShouldSerializeDiscQty() => _DISC_QTY != null;
    public void ResetDiscQty() => _DISC_QTY = null;

    private string _DP_TRANS;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"DP_TRANS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DpTrans
    {
      get => _DP_TRANS ?? string.Empty;
      set => _DP_TRANS = value;
    }
    public bool ShouldSerializeDpTrans() => _DP_TRANS != null;
    public void ResetDpTrans() => _DP_TRANS = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// A plain three-state flag like the others. The property name keeps this casing, and the
    /// ShouldSerialize and Reset names must match it exactly.
    /// </summary>
    private bool? _FIRSTORDERFLAG;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"FIRSTORDERFLAG")]
    public bool Firstorderflag
    {
      get => _FIRSTORDERFLAG ?? default;
      set => _FIRSTORDERFLAG = value;
    }
    public bool ShouldSerializeFirstorderflag() => _FIRSTORDERFLAG != null;
    public void ResetFirstorderflag() => _FIRSTORDERFLAG = null;

    private string _FIX_REMARKS;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"FIX_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FixRemarks
    {
      get => _FIX_REMARKS ?? string.Empty;
      set => _FIX_REMARKS = value;
    }
    public bool ShouldSerializeFixRemarks() => _FIX_REMARKS != null;
    public void ResetFixRemarks() => _FIX_REMARKS = null;

    private bool? _KYC_STATUS;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"KYC_STATUS")]
    public bool KycStatus
    {
      get => _KYC_STATUS ?? default;
      set => _KYC_STATUS = value;
    }
    public bool ShouldSerializeKycStatus() => _KYC_STATUS != null;
    public void ResetKycStatus() => _KYC_STATUS = null;

    /// <summary>
    /// An unsigned id with the same zero-means-maybe-unset rule as BasketOrderId. It is independent
    /// of the other two ulong ids in this class.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private bool? _MIN_REDEM_FLAG;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"MIN_REDEM_FLAG")]
    public bool MinRedemFlag
    {
      get => _MIN_REDEM_FLAG ?? default;
      set => _MIN_REDEM_FLAG = value;
    }
    public bool ShouldSerializeMinRedemFlag() => _MIN_REDEM_FLAG != null;
    public void ResetMinRedemFlag() => _MIN_REDEM_FLAG = null;

    /// <summary>
    /// The only double in this class. On the wire it is a fixed eight-byte value, so it costs the
    /// same whatever the number, and the getter's 0.0 may mean unset.
    /// </summary>
    private double? _MKT_PROTECTION;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"MKT_PROTECTION")]
    public double MktProtection
    {
      get => _MKT_PROTECTION ?? default;
      set => _MKT_PROTECTION = value;
    }
    public bool ShouldSerializeMktProtection() => _MKT_PROTECTION != null;
    public void ResetMktProtection() => _MKT_PROTECTION = null;

    /// <summary>
    /// A count held as a signed long. No lower bound is enforced, so 0 and negative values pass
    /// through as set.
    /// </summary>
    private long? _NO_OF_INSTALMENTS;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"NO_OF_INSTALMENTS")]
    public long NoOfInstalments
    {
      get => _NO_OF_INSTALMENTS ?? default;
      set => _NO_OF_INSTALMENTS = value;
    }
    public bool ShouldSerializeNoOfInstalments() => _NO_OF_INSTALMENTS != null;
    public void ResetNoOfInstalments() => _NO_OF_INSTALMENTS = null;

    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    private string _PARTIC_ID;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"PARTIC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ParticId
    {
      get => _PARTIC_ID ?? string.Empty;
      set => _PARTIC_ID = value;
    }
    public bool ShouldSerializeParticId() => _PARTIC_ID != null;
    public void ResetParticId() => _PARTIC_ID = null;

    /// <summary>
    /// Pairs by name with QtyToFill, but the two are stored, checked and reset separately. Setting
    /// one never sets the other.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// Renaming this property leaves the wire format alone, because field 31 identifies it. The
    /// ShouldSerializePurchseType and ResetPurchseType names would have to follow the rename.
    /// </summary>
    private string _PURCHSE_TYPE;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"PURCHSE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PurchseType
    {
      get => _PURCHSE_TYPE ?? string.Empty;
      set => _PURCHSE_TYPE = value;
    }
    public bool ShouldSerializePurchseType() => _PURCHSE_TYPE != null;
    public void ResetPurchseType() => _PURCHSE_TYPE = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    private string _SIP_FREQUENCY_TYPE;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"SIP_FREQUENCY_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipFrequencyType
    {
      get => _SIP_FREQUENCY_TYPE ?? string.Empty;
      set => _SIP_FREQUENCY_TYPE = value;
    }
    public bool ShouldSerializeSipFrequencyType() => _SIP_FREQUENCY_TYPE != null;
    public void ResetSipFrequencyType() => _SIP_FREQUENCY_TYPE = null;

    /// <summary>
    /// Held as a plain string, so no date format is parsed or checked here. An unset value reads as
    /// empty, as do other unset strings.
    /// </summary>
    private string _SIP_START_DATE;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"SIP_START_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipStartDate
    {
      get => _SIP_START_DATE ?? string.Empty;
      set => _SIP_START_DATE = value;
    }
    public bool ShouldSerializeSipStartDate() => _SIP_START_DATE != null;
    public void ResetSipStartDate() => _SIP_START_DATE = null;

    /// <summary>
    /// Shares no logic with LineOrderId: setting or resetting one leaves the other untouched, and
    /// both read 0 when unset.
    /// </summary>
    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Independent of TradingSymbol. A message can carry either one, both or neither, and an unset
    /// leg reads as empty.
    /// </summary>
    private string _TRADING_SYMBOL_LEG2;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"TRADING_SYMBOL_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbolLeg2
    {
      get => _TRADING_SYMBOL_LEG2 ?? string.Empty;
      set => _TRADING_SYMBOL_LEG2 = value;
    }
    public bool ShouldSerializeTradingSymbolLeg2() => _TRADING_SYMBOL_LEG2 != null;
    public void ResetTradingSymbolLeg2() => _TRADING_SYMBOL_LEG2 = null;

    private long? _TRAILING_PRICE;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"TRAILING_PRICE")]
    public long TrailingPrice
    {
      get => _TRAILING_PRICE ?? default;
      set => _TRAILING_PRICE = value;
    }
    public bool ShouldSerializeTrailingPrice() => _TRAILING_PRICE != null;
    public void ResetTrailingPrice() => _TRAILING_PRICE = null;

    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// The same long price shape as BlPrice and TrailingPrice. Reading 0 does not prove the field
    /// was sent.
    /// </summary>
    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Field 43 is the highest number in this contract. A new member needs a fresh number above it,
    /// because peers decode by number and shifting existing numbers would misread stored or
    /// in-flight messages.
    /// </summary>
    private string _XSIP_MANDATE_ID;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"XSIP_MANDATE_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string XsipMandateId
    {
      get => _XSIP_MANDATE_ID ?? string.Empty;
      set => _XSIP_MANDATE_ID = value;
    }
    public bool ShouldSerializeXsipMandateId() => _XSIP_MANDATE_ID != null;
    public void ResetXsipMandateId() => _XSIP_MANDATE_ID = null;

    /// <summary>
    /// Keeps any fields a sender includes that this contract does not declare, so a message read
    /// and re-sent here passes them on.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
