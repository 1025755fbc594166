// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds a basket_order_params protobuf message with 52 optional fields covering a basket order
  /// and its lines and sub-lines. It includes account, broker and user ids, order ids and integer
  /// statuses, prices and quantities as longs, ulong timestamps and order numbers, instrument
  /// identifiers, flags, and three reference-typed members. Scalars keep presence in a nullable or
  /// null-able backing field, their getters fold absence into false, zero or empty, and
  /// protobuf-net writes a scalar only when its ShouldSerialize method returns true. The three
  /// reference-typed members have no such pair and are written when non-null. Unknown wire fields
  /// survive through the extension object.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"basket_order_params")]
  public class BasketOrderParams : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the instance through this public parameterless constructor before
    /// filling members from the wire. Every member starts absent, so a fresh instance serializes to
    /// zero bytes.
    /// </summary>
    public BasketOrderParams() {}
    
    /// <summary>
    /// Strings are stored as given, and null means absent rather than empty. AcctId = null clears
    /// field 1 exactly as ResetAcctId does, whereas AcctId = "" writes a zero-length field.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// The nullable backing field is the only record that ALERT_IND was sent. The getter returns
    /// false both when the field is absent and when false was set, so code that must tell them
    /// apart has to call ShouldSerializeAlertInd.
    /// </summary>
    private bool? _ALERT_IND;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALERT_IND")]
    public bool AlertInd
    {
      get => _ALERT_IND ?? default;
      set => _ALERT_IND = value;
    }
    public bool ShouldSerializeAlertInd() => _ALERT_IND != null;
    /// <summary>
    /// Reset is the only way to make a value-type field absent again, because the setter always
    /// stores a non-null value.
    /// </summary>
    public void ResetAlertInd() => _ALERT_IND = null;

    /// <summary>
    /// This member has no ShouldSerialize or Reset pair: presence is simply non-null. The getter
    /// can return null, so callers must null-check before reading through Algoexec, unlike the
    /// string and number properties here.
    /// </summary>
    private AlgoExecutor _ALGOEXEC;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ALGOEXEC")]
    [global::System.ComponentModel.DefaultValue(null)]
    public AlgoExecutor Algoexec
    {
      get => _ALGOEXEC;
      set => _ALGOEXEC = value;
    }

    /// <summary>
    /// This follows the same null-means-absent rule as Algoexec, on field 4. Setting Algoexec does
    /// not touch this member, so both can be present in one message, and nothing here chooses
    /// between them.
    /// </summary>
    private Algoexecfixraw _ALGOEXECFIXRAW;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALGOEXECFIXRAW")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Algoexecfixraw Algoexecfixraw
    {
      get => _ALGOEXECFIXRAW;
      set => _ALGOEXECFIXRAW = value;
    }

    /// <summary>
    /// AutoLineInd follows the bool? pattern. A value set to true is written as field 5 with varint
    /// 1, and one set to false as varint 0; both take two bytes on the wire.
    /// </summary>
    private bool? _AUTO_LINE_IND;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"AUTO_LINE_IND")]
    public bool AutoLineInd
    {
      get => _AUTO_LINE_IND ?? default;
      set => _AUTO_LINE_IND = value;
    }
    public bool ShouldSerializeAutoLineInd() => _AUTO_LINE_IND != null;
    public void ResetAutoLineInd() => _AUTO_LINE_IND = null;

    private string _BASKET_INITIATOR_USER_ID;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BASKET_INITIATOR_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketInitiatorUserId
    {
      get => _BASKET_INITIATOR_USER_ID ?? string.Empty;
      set => _BASKET_INITIATOR_USER_ID = value;
    }
    public bool ShouldSerializeBasketInitiatorUserId() => _BASKET_INITIATOR_USER_ID != null;
    public void ResetBasketInitiatorUserId() => _BASKET_INITIATOR_USER_ID = null;

    private string _BASKET_LOGIC;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BASKET_LOGIC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketLogic
    {
      get => _BASKET_LOGIC ?? string.Empty;
      set => _BASKET_LOGIC = value;
    }
    public bool ShouldSerializeBasketLogic() => _BASKET_LOGIC != null;
    public void ResetBasketLogic() => _BASKET_LOGIC = null;

    /// <summary>
    /// BasketOrderId is field 2 in BasketOrderAck but field 8 here. protobuf matches members by
    /// number within each message, so bytes of one contract cannot be read as the other.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private string _BASKET_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BASKET_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketOwnerUserId
    {
      get => _BASKET_OWNER_USER_ID ?? string.Empty;
      set => _BASKET_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeBasketOwnerUserId() => _BASKET_OWNER_USER_ID != null;
    public void ResetBasketOwnerUserId() => _BASKET_OWNER_USER_ID = null;

    /// <summary>
    /// An int is written as a varint. A status of 5 takes one byte, while a negative value is
    /// sign-extended to ten bytes because int32 uses no zigzag encoding.
    /// </summary>
    private int? _BASKET_STATUS;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"BASKET_STATUS")]
    public int BasketStatus
    {
      get => _BASKET_STATUS ?? default;
      set => _BASKET_STATUS = value;
    }
    public bool ShouldSerializeBasketStatus() => _BASKET_STATUS != null;
    public void ResetBasketStatus() => _BASKET_STATUS = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    private string _CANCELLED_BY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"CANCELLED_BY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CancelledBy
    {
      get => _CANCELLED_BY ?? string.Empty;
      set => _CANCELLED_BY = value;
    }
    public bool ShouldSerializeCancelledBy() => _CANCELLED_BY != null;
    public void ResetCancelledBy() => _CANCELLED_BY = null;

    /// <summary>
    /// CancelledQty is a signed long in two's-complement varint form, so negative values are
    /// accepted and cost ten bytes. Nothing in this class relates it to QtyToFill or OrgQtyToFill.
    /// </summary>
    private long? _CANCELLED_QTY;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"CANCELLED_QTY")]
    public long CancelledQty
    {
      get => _CANCELLED_QTY ?? default;
      set => _CANCELLED_QTY = value;
    }
    public bool ShouldSerializeCancelledQty() => _CANCELLED_QTY != null;
    public void ResetCancelledQty() => _CANCELLED_QTY = null;

    /// <summary>
    /// ClOrdId and OrgClOrdId are stored independently, and nothing here copies one into the other
    /// when either is set.
    /// </summary>
    private string _CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClOrdId
    {
      get => _CL_ORD_ID ?? string.Empty;
      set => _CL_ORD_ID = value;
    }
    public bool ShouldSerializeClOrdId() => _CL_ORD_ID != null;
    public void ResetClOrdId() => _CL_ORD_ID = null;

    private string _CP_CODE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"CP_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CpCode
    {
      get => _CP_CODE ?? string.Empty;
      set => _CP_CODE = value;
    }
    public bool ShouldSerializeCpCode() => _CP_CODE != null;
    public void ResetCpCode() => _CP_CODE = null;

    /// <summary>
    /// Field 16 is the first field in this message numbered above 15, so its key needs two bytes
    /// instead of one. Every later field here pays the same extra byte.
    /// </summary>
    private string _CUST_FIRM;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"CUST_FIRM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CustFirm
    {
      get => _CUST_FIRM ?? string.Empty;
      set => _CUST_FIRM = value;
    }
    public bool ShouldSerializeCustFirm() => _CUST_FIRM != null;
    public void ResetCustFirm() => _CUST_FIRM = null;

    private bool? _DFD_IND;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"DFD_IND")]
    public bool DfdInd
    {
      get => _DFD_IND ?? default;
      set => _DFD_IND = value;
    }
    public bool ShouldSerializeDfdInd() => _DFD_IND != null;
    public void ResetDfdInd() => _DFD_IND = null;

    /// <summary>
    /// ExchSeg (field 18) and Segment (field 43) are separate strings, and this class does not keep
    /// them consistent.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _EXECUTION_MODE;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"EXECUTION_MODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExecutionMode
    {
      get => _EXECUTION_MODE ?? string.Empty;
      set => _EXECUTION_MODE = value;
    }
    public bool ShouldSerializeExecutionMode() => _EXECUTION_MODE != null;
    public void ResetExecutionMode() => _EXECUTION_MODE = null;

    /// <summary>
    /// This is the third reference-typed member, on field 20, with the same null-means-absent rule
    /// as Algoexec and Algoexecfixraw and the same need for a null check before use.
    /// </summary>
    private teaAlgoExecutor _EXTALGOEXEC;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"EXTALGOEXEC")]
    [global::System.ComponentModel.DefaultValue(null)]
    public teaAlgoExecutor Extalgoexec
    {
      get => _EXTALGOEXEC;
      set => _EXTALGOEXEC = value;
    }

    private string _FAMILY_ID;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"FAMILY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FamilyId
    {
      get => _FAMILY_ID ?? string.Empty;
      set => _FAMILY_ID = value;
    }
    public bool ShouldSerializeFamilyId() => _FAMILY_ID != null;
    public void ResetFamilyId() => _FAMILY_ID = null;

    /// <summary>
    /// FillAvgPrice and FillAvgPricePrecision are two independent long fields, and no code in this
    /// class combines them. A caller that scales the price must read both and check both
    /// ShouldSerialize methods.
    /// </summary>
    private long? _FILL_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"FILL_AVG_PRICE")]
    public long FillAvgPrice
    {
      get => _FILL_AVG_PRICE ?? default;
      set => _FILL_AVG_PRICE = value;
    }
    public bool ShouldSerializeFillAvgPrice() => _FILL_AVG_PRICE != null;
    public void ResetFillAvgPrice() => _FILL_AVG_PRICE = null;

    private long? _FILL_AVG_PRICE_PRECISION;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"FILL_AVG_PRICE_PRECISION")]
    public long FillAvgPricePrecision
    {
      get => _FILL_AVG_PRICE_PRECISION ?? default;
      set => _FILL_AVG_PRICE_PRECISION = value;
    }
    public bool ShouldSerializeFillAvgPricePrecision() => _FILL_AVG_PRICE_PRECISION != null;
    public void ResetFillAvgPricePrecision() => _FILL_AVG_PRICE_PRECISION = null;

    private bool? _GRAB_IND;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"GRAB_IND")]
    public bool GrabInd
    {
      get => _GRAB_IND ?? default;
      set => _GRAB_IND = value;
    }
    public bool ShouldSerializeGrabInd() => _GRAB_IND != null;
    public void ResetGrabInd() => _GRAB_IND = null;

    private bool? _HOLD_OC_IND;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"HOLD_OC_IND")]
    public bool HoldOcInd
    {
      get => _HOLD_OC_IND ?? default;
      set => _HOLD_OC_IND = value;
    }
    public bool ShouldSerializeHoldOcInd() => _HOLD_OC_IND != null;
    public void ResetHoldOcInd() => _HOLD_OC_IND = null;

    private bool? _IOI_IND;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"IOI_IND")]
    public bool IoiInd
    {
      get => _IOI_IND ?? default;
      set => _IOI_IND = value;
    }
    public bool ShouldSerializeIoiInd() => _IOI_IND != null;
    public void ResetIoiInd() => _IOI_IND = null;

    /// <summary>
    /// LineOrderId, like the basket and sub-line ids, is a ulong that reads as 0 when absent. A 0
    /// from the getter does not by itself show that no line id was sent.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private string _LINE_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"LINE_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LineOwnerUserId
    {
      get => _LINE_OWNER_USER_ID ?? string.Empty;
      set => _LINE_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeLineOwnerUserId() => _LINE_OWNER_USER_ID != null;
    public void ResetLineOwnerUserId() => _LINE_OWNER_USER_ID = null;

    /// <summary>
    /// LineStatus, BasketStatus and SubLineStatus are three separate int fields with no shared enum
    /// type, and their numeric values pass through unchecked.
    /// </summary>
    private int? _LINE_STATUS;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"LINE_STATUS")]
    public int LineStatus
    {
      get => _LINE_STATUS ?? default;
      set => _LINE_STATUS = value;
    }
    public bool ShouldSerializeLineStatus() => _LINE_STATUS != null;
    public void ResetLineStatus() => _LINE_STATUS = null;

    /// <summary>
    /// NorenNsecs, NorenOrdNum and NorenTimeStamp are independent ulong fields. The class neither
    /// derives one from another nor checks ranges, and any value up to ulong.MaxValue round-trips,
    /// taking up to ten varint bytes.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    /// <summary>
    /// Strings are UTF-8 encoded with a length prefix. A 100-character ASCII remark on field 34
    /// costs 100 bytes plus a two-byte key and a one-byte length.
    /// </summary>
    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    /// <summary>
    /// The ORG_ fields (36 to 38) sit beside PriceToFill and QtyToFill as members of their own.
    /// Assigning a current value leaves the ORG_ value untouched, so keeping them in step is up to
    /// callers.
    /// </summary>
    private string _ORG_CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"ORG_CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgClOrdId
    {
      get => _ORG_CL_ORD_ID ?? string.Empty;
      set => _ORG_CL_ORD_ID = value;
    }
    public bool ShouldSerializeOrgClOrdId() => _ORG_CL_ORD_ID != null;
    public void ResetOrgClOrdId() => _ORG_CL_ORD_ID = null;

    private long? _ORG_PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"ORG_PRICE_TO_FILL")]
    public long OrgPriceToFill
    {
      get => _ORG_PRICE_TO_FILL ?? default;
      set => _ORG_PRICE_TO_FILL = value;
    }
    public bool ShouldSerializeOrgPriceToFill() => _ORG_PRICE_TO_FILL != null;
    public void ResetOrgPriceToFill() => _ORG_PRICE_TO_FILL = null;

    private long? _ORG_QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"ORG_QTY_TO_FILL")]
    public long OrgQtyToFill
    {
      get => _ORG_QTY_TO_FILL ?? default;
      set => _ORG_QTY_TO_FILL = value;
    }
    public bool ShouldSerializeOrgQtyToFill() => _ORG_QTY_TO_FILL != null;
    public void ResetOrgQtyToFill() => _ORG_QTY_TO_FILL = null;

    /// <summary>
    /// PriceToFill is a long rather than a decimal, so a fractional price can only be carried
    /// already scaled to an integer.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    /// <summary>
    /// A QtyToFill set to 0 is still present and written, unlike an unset quantity. ResetQtyToFill
    /// is needed to drop it.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    /// <summary>
    /// SoftPrice and SoftRejReason are fields 44 and 45. Each has its own presence flag, so one can
    /// be sent without the other.
    /// </summary>
    private long? _SOFT_PRICE;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"SOFT_PRICE")]
    public long SoftPrice
    {
      get => _SOFT_PRICE ?? default;
      set => _SOFT_PRICE = value;
    }
    public bool ShouldSerializeSoftPrice() => _SOFT_PRICE != null;
    public void ResetSoftPrice() => _SOFT_PRICE = null;

    private string _SOFT_REJ_REASON;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"SOFT_REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SoftRejReason
    {
      get => _SOFT_REJ_REASON ?? string.Empty;
      set => _SOFT_REJ_REASON = value;
    }
    public bool ShouldSerializeSoftRejReason() => _SOFT_REJ_REASON != null;
    public void ResetSoftRejReason() => _SOFT_REJ_REASON = null;

    /// <summary>
    /// Only the ProtoMember number travels on the wire. Changing 46 or 47 would make data written
    /// earlier decode into a different member, or land in the extension object.
    /// </summary>
    private int? _SUB_LINE_STATUS;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"SUB_LINE_STATUS")]
    public int SubLineStatus
    {
      get => _SUB_LINE_STATUS ?? default;
      set => _SUB_LINE_STATUS = value;
    }
    public bool ShouldSerializeSubLineStatus() => _SUB_LINE_STATUS != null;
    public void ResetSubLineStatus() => _SUB_LINE_STATUS = null;

    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    private string _SUB_LINE_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"SUB_LINE_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SubLineOwnerUserId
    {
      get => _SUB_LINE_OWNER_USER_ID ?? string.Empty;
      set => _SUB_LINE_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeSubLineOwnerUserId() => _SUB_LINE_OWNER_USER_ID != null;
    public void ResetSubLineOwnerUserId() => _SUB_LINE_OWNER_USER_ID = null;

    /// <summary>
    /// Token is carried as a string rather than a number, so leading zeros and non-digit text
    /// survive unchanged.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// UserId is distinct from BasketInitiatorUserId, BasketOwnerUserId, LineOwnerUserId and
    /// SubLineOwnerUserId. Each is its own field, and none defaults from another.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// This keeps any wire fields that this contract does not declare, such as numbers above 52.
    /// protobuf-net writes them back out, so a message round-trips through this class without
    /// losing them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The explicit implementation hides this from normal callers, and protobuf-net reaches it
    /// through IExtensible. With createIfMissing false it yields null when nothing was stored.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
