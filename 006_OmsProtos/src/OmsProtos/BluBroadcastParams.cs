// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// This contract holds 87 members numbered 1 to 87. Of these, 83 are scalars with nullable or
  /// reference backing fields and ShouldSerialize/Reset pairs. The other four, Algoexec,
  /// BuyBasketlist, Extalgoexec and SellBasketlist, are nested messages whose absence is marked
  /// only by null. Members from 16 upward carry two-byte keys. Copying a property from one instance
  /// to another marks it present even when the source was unset, because the getter yields 0, false
  /// or "" rather than null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"blu_broadcast_params")]
  public class BluBroadcastParams : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nested members start null and every scalar starts absent, so a fresh instance serializes to
    /// nothing. Reading a nested property never creates its object.
    /// </summary>
    public BluBroadcastParams() {}
    
    /// <summary>
    /// AcctId is field 1, one of the fifteen members whose key fits in a single byte (0x0A for a
    /// string).
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    /// <summary>
    /// protobuf-net finds this method by the ShouldSerialize-plus-property-name pattern, so
    /// renaming AcctId means renaming this method and ResetAcctId with it.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    /// <summary>
    /// After this runs, AcctId reads as "" and is left off the wire, the same state as a new
    /// instance.
    /// </summary>
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// AlertInd is a bool, and false is a real value once set: it is written and is distinct from
    /// absent.
    /// </summary>
    private bool? _ALERT_IND;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALERT_IND")]
    public bool AlertInd
    {
      get => _ALERT_IND ?? default;
      set => _ALERT_IND = value;
    }
    public bool ShouldSerializeAlertInd() => _ALERT_IND != null;
    public void ResetAlertInd() => _ALERT_IND = null;

    /// <summary>
    /// Null is the only absent state, and the getter returns it as is with no empty fallback, so
    /// callers must check Algoexec for null before reading into it. If a payload carries field 3
    /// more than once, protobuf-net merges the later copy into the earlier object rather than
    /// replacing it.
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
    /// AllocatedQty, UnallocatedQty, PlacedQty and UnplacedQty are stored independently. The class
    /// neither computes one from another nor checks that they add up.
    /// </summary>
    private long? _ALLOCATED_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALLOCATED_QTY")]
    public long AllocatedQty
    {
      get => _ALLOCATED_QTY ?? default;
      set => _ALLOCATED_QTY = value;
    }
    public bool ShouldSerializeAllocatedQty() => _ALLOCATED_QTY != null;
    public void ResetAllocatedQty() => _ALLOCATED_QTY = null;

    /// <summary>
    /// ArrivalPrice is a whole number. The class stores and writes the integer as given and applies
    /// no scale.
    /// </summary>
    private long? _ARRIVAL_PRICE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ARRIVAL_PRICE")]
    public long ArrivalPrice
    {
      get => _ARRIVAL_PRICE ?? default;
      set => _ARRIVAL_PRICE = value;
    }
    public bool ShouldSerializeArrivalPrice() => _ARRIVAL_PRICE != null;
    public void ResetArrivalPrice() => _ARRIVAL_PRICE = null;

    /// <summary>
    /// BasketInitiatorUserId, BasketOwnerUserId, LineOwnerUserId, SubLineOwnerUserId and UserId are
    /// separate strings; setting one does not fill or check the others.
    /// </summary>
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

    /// <summary>
    /// BasketKidId is used as it stands. Like every string here, it is absent while null and
    /// present once any string, "" included, is assigned.
    /// </summary>
    private string _BASKET_KID_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BASKET_KID_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketKidId
    {
      get => _BASKET_KID_ID ?? string.Empty;
      set => _BASKET_KID_ID = value;
    }
    public bool ShouldSerializeBasketKidId() => _BASKET_KID_ID != null;
    public void ResetBasketKidId() => _BASKET_KID_ID = null;

    /// <summary>
    /// BasketLogic is free text. The length written before it counts UTF-8 bytes, not characters,
    /// so "aé" is written with length 3.
    /// </summary>
    private string _BASKET_LOGIC;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BASKET_LOGIC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketLogic
    {
      get => _BASKET_LOGIC ?? string.Empty;
      set => _BASKET_LOGIC = value;
    }
    public bool ShouldSerializeBasketLogic() => _BASKET_LOGIC != null;
    public void ResetBasketLogic() => _BASKET_LOGIC = null;

    /// <summary>
    /// This is the only double in the class. Field 9 is written as the key 0x49 followed by eight
    /// fixed bytes, so it costs nine bytes whenever present, even for 1.0.
    /// </summary>
    private double? _BASKET_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BASKET_MULTIPLIER")]
    public double BasketMultiplier
    {
      get => _BASKET_MULTIPLIER ?? default;
      set => _BASKET_MULTIPLIER = value;
    }
    public bool ShouldSerializeBasketMultiplier() => _BASKET_MULTIPLIER != null;
    public void ResetBasketMultiplier() => _BASKET_MULTIPLIER = null;

    /// <summary>
    /// BasketOrderId and CustomBasketOrderId are both ulong and kept apart. Assigning either one
    /// neither sets nor clears CustomBasketInd.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private string _BASKET_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BASKET_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketOwnerUserId
    {
      get => _BASKET_OWNER_USER_ID ?? string.Empty;
      set => _BASKET_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeBasketOwnerUserId() => _BASKET_OWNER_USER_ID != null;
    public void ResetBasketOwnerUserId() => _BASKET_OWNER_USER_ID = null;

    /// <summary>
    /// BasketPrice, BasketSoftPrice, SoftPrice and the other price members are longs written as
    /// plain varints. A price of 100 costs one byte, 300 costs two, and -1 costs ten.
    /// </summary>
    private long? _BASKET_PRICE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"BASKET_PRICE")]
    public long BasketPrice
    {
      get => _BASKET_PRICE ?? default;
      set => _BASKET_PRICE = value;
    }
    public bool ShouldSerializeBasketPrice() => _BASKET_PRICE != null;
    public void ResetBasketPrice() => _BASKET_PRICE = null;

    private long? _BASKET_QTY;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"BASKET_QTY")]
    public long BasketQty
    {
      get => _BASKET_QTY ?? default;
      set => _BASKET_QTY = value;
    }
    public bool ShouldSerializeBasketQty() => _BASKET_QTY != null;
    public void ResetBasketQty() => _BASKET_QTY = null;

    private long? _BASKET_SOFT_PRICE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"BASKET_SOFT_PRICE")]
    public long BasketSoftPrice
    {
      get => _BASKET_SOFT_PRICE ?? default;
      set => _BASKET_SOFT_PRICE = value;
    }
    public bool ShouldSerializeBasketSoftPrice() => _BASKET_SOFT_PRICE != null;
    public void ResetBasketSoftPrice() => _BASKET_SOFT_PRICE = null;

    /// <summary>
    /// BasketStatus is field 15, the last one-byte key: 15 shifted left three bits is 0x78 for a
    /// varint. A negative int is sign-extended to 64 bits on the wire, so BasketStatus = -1 takes
    /// ten bytes.
    /// </summary>
    private int? _BASKET_STATUS;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"BASKET_STATUS")]
    public int BasketStatus
    {
      get => _BASKET_STATUS ?? default;
      set => _BASKET_STATUS = value;
    }
    public bool ShouldSerializeBasketStatus() => _BASKET_STATUS != null;
    /// <summary>
    /// After a reset, BasketStatus reads 0, exactly like a status explicitly set to 0; only
    /// ShouldSerializeBasketStatus differs between the two.
    /// </summary>
    public void ResetBasketStatus() => _BASKET_STATUS = null;

    /// <summary>
    /// BcastInd is typed long, not bool like the other members ending in Ind, so any integer value
    /// is kept. Field 16 is the first two-byte key: 16 shifted left three bits is 128, written as
    /// 0x80 0x01.
    /// </summary>
    private long? _BCAST_IND;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"BCAST_IND")]
    public long BcastInd
    {
      get => _BCAST_IND ?? default;
      set => _BCAST_IND = value;
    }
    public bool ShouldSerializeBcastInd() => _BCAST_IND != null;
    public void ResetBcastInd() => _BCAST_IND = null;

    /// <summary>
    /// BuyBasketlist and SellBasketlist are separate nested messages, each null until assigned.
    /// Assigning one object to both makes them share a reference, so a change made through either
    /// property shows in both when serialized.
    /// </summary>
    private Basketlist _BUY_BASKETLIST;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"BUY_BASKETLIST")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Basketlist BuyBasketlist
    {
      get => _BUY_BASKETLIST;
      set => _BUY_BASKETLIST = value;
    }

    /// <summary>
    /// CancelledBy is a string independent of CancelledQty; setting the quantity neither requires
    /// nor fills it.
    /// </summary>
    private string _CANCELLED_BY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"CANCELLED_BY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CancelledBy
    {
      get => _CANCELLED_BY ?? string.Empty;
      set => _CANCELLED_BY = value;
    }
    public bool ShouldSerializeCancelledBy() => _CANCELLED_BY != null;
    public void ResetCancelledBy() => _CANCELLED_BY = null;

    /// <summary>
    /// CancelledQty and CancelPendingQty are separate counters, and nothing here moves quantity
    /// from pending to cancelled.
    /// </summary>
    private long? _CANCELLED_QTY;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"CANCELLED_QTY")]
    public long CancelledQty
    {
      get => _CANCELLED_QTY ?? default;
      set => _CANCELLED_QTY = value;
    }
    public bool ShouldSerializeCancelledQty() => _CANCELLED_QTY != null;
    /// <summary>
    /// This returns true for an explicit 0, so a sender that assigns 0 transmits a known zero
    /// rather than leaving the field absent.
    /// </summary>
    public void ResetCancelledQty() => _CANCELLED_QTY = null;

    private long? _CANCEL_PENDING_QTY;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"CANCEL_PENDING_QTY")]
    public long CancelPendingQty
    {
      get => _CANCEL_PENDING_QTY ?? default;
      set => _CANCEL_PENDING_QTY = value;
    }
    public bool ShouldSerializeCancelPendingQty() => _CANCEL_PENDING_QTY != null;
    public void ResetCancelPendingQty() => _CANCEL_PENDING_QTY = null;

    /// <summary>
    /// ClOrdId and OrgClOrdId are separate strings, and assigning one never copies into the other.
    /// </summary>
    private string _CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClOrdId
    {
      get => _CL_ORD_ID ?? string.Empty;
      set => _CL_ORD_ID = value;
    }
    public bool ShouldSerializeClOrdId() => _CL_ORD_ID != null;
    public void ResetClOrdId() => _CL_ORD_ID = null;

    /// <summary>
    /// The class does not tie this bool to CustomBasketOrderId; either may be present without the
    /// other.
    /// </summary>
    private bool? _CUSTOM_BASKET_IND;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"CUSTOM_BASKET_IND")]
    public bool CustomBasketInd
    {
      get => _CUSTOM_BASKET_IND ?? default;
      set => _CUSTOM_BASKET_IND = value;
    }
    public bool ShouldSerializeCustomBasketInd() => _CUSTOM_BASKET_IND != null;
    public void ResetCustomBasketInd() => _CUSTOM_BASKET_IND = null;

    private ulong? _CUSTOM_BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"CUSTOM_BASKET_ORDER_ID")]
    public ulong CustomBasketOrderId
    {
      get => _CUSTOM_BASKET_ORDER_ID ?? default;
      set => _CUSTOM_BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeCustomBasketOrderId() => _CUSTOM_BASKET_ORDER_ID != null;
    public void ResetCustomBasketOrderId() => _CUSTOM_BASKET_ORDER_ID = null;

    /// <summary>
    /// DblTotalFillAmt and its Pri and Sec variants are typed long, so only whole numbers are
    /// carried. The total is stored as given, not summed from the two parts.
    /// </summary>
    private long? _DBL_TOTAL_FILL_AMT;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"DBL_TOTAL_FILL_AMT")]
    public long DblTotalFillAmt
    {
      get => _DBL_TOTAL_FILL_AMT ?? default;
      set => _DBL_TOTAL_FILL_AMT = value;
    }
    public bool ShouldSerializeDblTotalFillAmt() => _DBL_TOTAL_FILL_AMT != null;
    public void ResetDblTotalFillAmt() => _DBL_TOTAL_FILL_AMT = null;

    private long? _DBL_TOTAL_FILL_AMT_PRI;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"DBL_TOTAL_FILL_AMT_PRI")]
    public long DblTotalFillAmtPri
    {
      get => _DBL_TOTAL_FILL_AMT_PRI ?? default;
      set => _DBL_TOTAL_FILL_AMT_PRI = value;
    }
    public bool ShouldSerializeDblTotalFillAmtPri() => _DBL_TOTAL_FILL_AMT_PRI != null;
    public void ResetDblTotalFillAmtPri() => _DBL_TOTAL_FILL_AMT_PRI = null;

    private long? _DBL_TOTAL_FILL_AMT_SEC;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"DBL_TOTAL_FILL_AMT_SEC")]
    public long DblTotalFillAmtSec
    {
      get => _DBL_TOTAL_FILL_AMT_SEC ?? default;
      set => _DBL_TOTAL_FILL_AMT_SEC = value;
    }
    public bool ShouldSerializeDblTotalFillAmtSec() => _DBL_TOTAL_FILL_AMT_SEC != null;
    public void ResetDblTotalFillAmtSec() => _DBL_TOTAL_FILL_AMT_SEC = null;

    /// <summary>
    /// ExchSeg, PrimaryExchSeg and SecondaryExchSeg are three independent strings, each absent
    /// until set.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// ExecEndTimeStamp and ExecStartTimeStamp are ulong varints of up to ten bytes. No check keeps
    /// the end at or after the start, and 0 counts as a present value once assigned.
    /// </summary>
    private ulong? _EXEC_END_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"EXEC_END_TIME_STAMP")]
    public ulong ExecEndTimeStamp
    {
      get => _EXEC_END_TIME_STAMP ?? default;
      set => _EXEC_END_TIME_STAMP = value;
    }
    public bool ShouldSerializeExecEndTimeStamp() => _EXEC_END_TIME_STAMP != null;
    public void ResetExecEndTimeStamp() => _EXEC_END_TIME_STAMP = null;

    private ulong? _EXEC_START_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"EXEC_START_TIME_STAMP")]
    public ulong ExecStartTimeStamp
    {
      get => _EXEC_START_TIME_STAMP ?? default;
      set => _EXEC_START_TIME_STAMP = value;
    }
    public bool ShouldSerializeExecStartTimeStamp() => _EXEC_START_TIME_STAMP != null;
    public void ResetExecStartTimeStamp() => _EXEC_START_TIME_STAMP = null;

    /// <summary>
    /// ExecType is an int rather than an enum, so any value is accepted, including negative ones
    /// that cost ten bytes on the wire.
    /// </summary>
    private int? _EXEC_TYPE;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"EXEC_TYPE")]
    public int ExecType
    {
      get => _EXEC_TYPE ?? default;
      set => _EXEC_TYPE = value;
    }
    public bool ShouldSerializeExecType() => _EXEC_TYPE != null;
    public void ResetExecType() => _EXEC_TYPE = null;

    /// <summary>
    /// ExecutionMode is an unchecked string; any value, including "", is stored and written.
    /// </summary>
    private string _EXECUTION_MODE;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"EXECUTION_MODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExecutionMode
    {
      get => _EXECUTION_MODE ?? string.Empty;
      set => _EXECUTION_MODE = value;
    }
    public bool ShouldSerializeExecutionMode() => _EXECUTION_MODE != null;
    public void ResetExecutionMode() => _EXECUTION_MODE = null;

    /// <summary>
    /// Extalgoexec follows the same rules as Algoexec: null means absent, the getter gives no
    /// fallback, and repeated copies in a payload are merged into one object.
    /// </summary>
    private teaAlgoExecutor _EXTALGOEXEC;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"EXTALGOEXEC")]
    [global::System.ComponentModel.DefaultValue(null)]
    public teaAlgoExecutor Extalgoexec
    {
      get => _EXTALGOEXEC;
      set => _EXTALGOEXEC = value;
    }

    /// <summary>
    /// FillAvgPrice is stored as given, not derived from TotalFillAmt and TotalFillQty, so a
    /// payload can carry an average that differs from their quotient.
    /// </summary>
    private long? _FILL_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"FILL_AVG_PRICE")]
    public long FillAvgPrice
    {
      get => _FILL_AVG_PRICE ?? default;
      set => _FILL_AVG_PRICE = value;
    }
    public bool ShouldSerializeFillAvgPrice() => _FILL_AVG_PRICE != null;
    public void ResetFillAvgPrice() => _FILL_AVG_PRICE = null;

    /// <summary>
    /// FillId, FillPrice and FillQty are independent members, and any subset of them may be present
    /// in one message.
    /// </summary>
    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    private long? _FILL_PRICE;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"FILL_PRICE")]
    public long FillPrice
    {
      get => _FILL_PRICE ?? default;
      set => _FILL_PRICE = value;
    }
    public bool ShouldSerializeFillPrice() => _FILL_PRICE != null;
    public void ResetFillPrice() => _FILL_PRICE = null;

    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    /// <summary>
    /// After this runs, FillQty reads 0 and is not written; a receiver sees no field 36 at all
    /// rather than a zero.
    /// </summary>
    public void ResetFillQty() => _FILL_QTY = null;

    /// <summary>
    /// FillTime is a string, unlike the ulong time-stamp members, so this class neither parses nor
    /// validates it.
    /// </summary>
    private string _FILL_TIME;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"FILL_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillTime
    {
      get => _FILL_TIME ?? string.Empty;
      set => _FILL_TIME = value;
    }
    public bool ShouldSerializeFillTime() => _FILL_TIME != null;
    public void ResetFillTime() => _FILL_TIME = null;

    /// <summary>
    /// HoldOcInd, LulModInd, MnlflsInd, TrancheInd and IoiInd are bools whose false value is
    /// written only when explicitly assigned.
    /// </summary>
    private bool? _HOLD_OC_IND;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"HOLD_OC_IND")]
    public bool HoldOcInd
    {
      get => _HOLD_OC_IND ?? default;
      set => _HOLD_OC_IND = value;
    }
    public bool ShouldSerializeHoldOcInd() => _HOLD_OC_IND != null;
    public void ResetHoldOcInd() => _HOLD_OC_IND = null;

    /// <summary>
    /// LineOrderId and SubLineOrderId are ulong here but long in BluAlert. Copying an id between
    /// those classes needs an explicit conversion, and an unchecked one turns values above
    /// long.MaxValue negative.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private string _LINE_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"LINE_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LineOwnerUserId
    {
      get => _LINE_OWNER_USER_ID ?? string.Empty;
      set => _LINE_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeLineOwnerUserId() => _LINE_OWNER_USER_ID != null;
    public void ResetLineOwnerUserId() => _LINE_OWNER_USER_ID = null;

    /// <summary>
    /// LineStatus and SubLineStatus are plain ints with no range check.
    /// </summary>
    private int? _LINE_STATUS;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"LINE_STATUS")]
    public int LineStatus
    {
      get => _LINE_STATUS ?? default;
      set => _LINE_STATUS = value;
    }
    public bool ShouldSerializeLineStatus() => _LINE_STATUS != null;
    public void ResetLineStatus() => _LINE_STATUS = null;

    private bool? _LUL_MOD_IND;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"LUL_MOD_IND")]
    public bool LulModInd
    {
      get => _LUL_MOD_IND ?? default;
      set => _LUL_MOD_IND = value;
    }
    public bool ShouldSerializeLulModInd() => _LUL_MOD_IND != null;
    public void ResetLulModInd() => _LUL_MOD_IND = null;

    /// <summary>
    /// MnlFillAvgPrice is a long separate from FillAvgPrice; neither is computed from the other.
    /// </summary>
    private long? _MNL_FILL_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"MNL_FILL_AVG_PRICE")]
    public long MnlFillAvgPrice
    {
      get => _MNL_FILL_AVG_PRICE ?? default;
      set => _MNL_FILL_AVG_PRICE = value;
    }
    public bool ShouldSerializeMnlFillAvgPrice() => _MNL_FILL_AVG_PRICE != null;
    public void ResetMnlFillAvgPrice() => _MNL_FILL_AVG_PRICE = null;

    private bool? _MNLFLS_IND;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"MNLFLS_IND")]
    public bool MnlflsInd
    {
      get => _MNLFLS_IND ?? default;
      set => _MNLFLS_IND = value;
    }
    public bool ShouldSerializeMnlflsInd() => _MNLFLS_IND != null;
    public void ResetMnlflsInd() => _MNLFLS_IND = null;

    /// <summary>
    /// The four Noren members, numbered 45 to 48, are ulong and independent. A reader gets 0 for
    /// any unset one and must call its ShouldSerialize method to tell unset from zero.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_ORG_NSECS;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"NOREN_ORG_NSECS")]
    public ulong NorenOrgNsecs
    {
      get => _NOREN_ORG_NSECS ?? default;
      set => _NOREN_ORG_NSECS = value;
    }
    public bool ShouldSerializeNorenOrgNsecs() => _NOREN_ORG_NSECS != null;
    public void ResetNorenOrgNsecs() => _NOREN_ORG_NSECS = null;

    private ulong? _NOREN_ORG_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"NOREN_ORG_TIME_STAMP")]
    public ulong NorenOrgTimeStamp
    {
      get => _NOREN_ORG_TIME_STAMP ?? default;
      set => _NOREN_ORG_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenOrgTimeStamp() => _NOREN_ORG_TIME_STAMP != null;
    public void ResetNorenOrgTimeStamp() => _NOREN_ORG_TIME_STAMP = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _NOTICE_EXEC;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"NOTICE_EXEC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string NoticeExec
    {
      get => _NOTICE_EXEC ?? string.Empty;
      set => _NOTICE_EXEC = value;
    }
    public bool ShouldSerializeNoticeExec() => _NOTICE_EXEC != null;
    public void ResetNoticeExec() => _NOTICE_EXEC = null;

    /// <summary>
    /// OrdDuration is a string and OrdEntryTimeStamp a ulong, and neither is checked against the
    /// other.
    /// </summary>
    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    private ulong? _ORD_ENTRY_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"ORD_ENTRY_TIME_STAMP")]
    public ulong OrdEntryTimeStamp
    {
      get => _ORD_ENTRY_TIME_STAMP ?? default;
      set => _ORD_ENTRY_TIME_STAMP = value;
    }
    public bool ShouldSerializeOrdEntryTimeStamp() => _ORD_ENTRY_TIME_STAMP != null;
    public void ResetOrdEntryTimeStamp() => _ORD_ENTRY_TIME_STAMP = null;

    /// <summary>
    /// OrdRemarks takes any text. Its wire length is its UTF-8 byte count, so long remarks grow the
    /// message byte for byte.
    /// </summary>
    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    /// <summary>
    /// OrdSrc, SenderCompId and TargetCompId are strings that the class does not validate.
    /// </summary>
    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    private string _ORG_CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"ORG_CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgClOrdId
    {
      get => _ORG_CL_ORD_ID ?? string.Empty;
      set => _ORG_CL_ORD_ID = value;
    }
    public bool ShouldSerializeOrgClOrdId() => _ORG_CL_ORD_ID != null;
    public void ResetOrgClOrdId() => _ORG_CL_ORD_ID = null;

    /// <summary>
    /// The Org members hold values separate from PriceToFill and QtyToFill. Setting the current
    /// values copies nothing into OrgPriceToFill or OrgQtyToFill.
    /// </summary>
    private long? _ORG_PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"ORG_PRICE_TO_FILL")]
    public long OrgPriceToFill
    {
      get => _ORG_PRICE_TO_FILL ?? default;
      set => _ORG_PRICE_TO_FILL = value;
    }
    public bool ShouldSerializeOrgPriceToFill() => _ORG_PRICE_TO_FILL != null;
    public void ResetOrgPriceToFill() => _ORG_PRICE_TO_FILL = null;

    private long? _ORG_QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"ORG_QTY_TO_FILL")]
    public long OrgQtyToFill
    {
      get => _ORG_QTY_TO_FILL ?? default;
      set => _ORG_QTY_TO_FILL = value;
    }
    public bool ShouldSerializeOrgQtyToFill() => _ORG_QTY_TO_FILL != null;
    public void ResetOrgQtyToFill() => _ORG_QTY_TO_FILL = null;

    private long? _PLACED_QTY;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"PLACED_QTY")]
    public long PlacedQty
    {
      get => _PLACED_QTY ?? default;
      set => _PLACED_QTY = value;
    }
    public bool ShouldSerializePlacedQty() => _PLACED_QTY != null;
    public void ResetPlacedQty() => _PLACED_QTY = null;

    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    /// <summary>
    /// PriceType and RejPriceType are independent strings, and either may be present alone.
    /// </summary>
    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRIMARY_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"PRIMARY_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PrimaryExchSeg
    {
      get => _PRIMARY_EXCH_SEG ?? string.Empty;
      set => _PRIMARY_EXCH_SEG = value;
    }
    public bool ShouldSerializePrimaryExchSeg() => _PRIMARY_EXCH_SEG != null;
    public void ResetPrimaryExchSeg() => _PRIMARY_EXCH_SEG = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// The five Rej members, numbered 62 to 66, are set one by one; assigning one neither clears
    /// nor fills another.
    /// </summary>
    private string _REJ_BY;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"REJ_BY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejBy
    {
      get => _REJ_BY ?? string.Empty;
      set => _REJ_BY = value;
    }
    public bool ShouldSerializeRejBy() => _REJ_BY != null;
    public void ResetRejBy() => _REJ_BY = null;

    private long? _REJ_PRICE;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"REJ_PRICE")]
    public long RejPrice
    {
      get => _REJ_PRICE ?? default;
      set => _REJ_PRICE = value;
    }
    public bool ShouldSerializeRejPrice() => _REJ_PRICE != null;
    public void ResetRejPrice() => _REJ_PRICE = null;

    private string _REJ_PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"REJ_PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejPriceType
    {
      get => _REJ_PRICE_TYPE ?? string.Empty;
      set => _REJ_PRICE_TYPE = value;
    }
    public bool ShouldSerializeRejPriceType() => _REJ_PRICE_TYPE != null;
    public void ResetRejPriceType() => _REJ_PRICE_TYPE = null;

    /// <summary>
    /// RejQty is a long with no bound tied to QtyToFill or PlacedQty.
    /// </summary>
    private long? _REJ_QTY;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"REJ_QTY")]
    public long RejQty
    {
      get => _REJ_QTY ?? default;
      set => _REJ_QTY = value;
    }
    public bool ShouldSerializeRejQty() => _REJ_QTY != null;
    public void ResetRejQty() => _REJ_QTY = null;

    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    /// <summary>
    /// SecondaryArrivalPrice shares a prefix with SecondaryExchSeg, but the class links the two in
    /// no way.
    /// </summary>
    private long? _SECONDARY_ARRIVAL_PRICE;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"SECONDARY_ARRIVAL_PRICE")]
    public long SecondaryArrivalPrice
    {
      get => _SECONDARY_ARRIVAL_PRICE ?? default;
      set => _SECONDARY_ARRIVAL_PRICE = value;
    }
    public bool ShouldSerializeSecondaryArrivalPrice() => _SECONDARY_ARRIVAL_PRICE != null;
    public void ResetSecondaryArrivalPrice() => _SECONDARY_ARRIVAL_PRICE = null;

    private string _SECONDARY_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"SECONDARY_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SecondaryExchSeg
    {
      get => _SECONDARY_EXCH_SEG ?? string.Empty;
      set => _SECONDARY_EXCH_SEG = value;
    }
    public bool ShouldSerializeSecondaryExchSeg() => _SECONDARY_EXCH_SEG != null;
    public void ResetSecondaryExchSeg() => _SECONDARY_EXCH_SEG = null;

    private Basketlist _SELL_BASKETLIST;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"SELL_BASKETLIST")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Basketlist SellBasketlist
    {
      get => _SELL_BASKETLIST;
      set => _SELL_BASKETLIST = value;
    }

    private string _SENDER_COMP_ID;
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"SENDER_COMP_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SenderCompId
    {
      get => _SENDER_COMP_ID ?? string.Empty;
      set => _SENDER_COMP_ID = value;
    }
    public bool ShouldSerializeSenderCompId() => _SENDER_COMP_ID != null;
    public void ResetSenderCompId() => _SENDER_COMP_ID = null;

    private long? _SOFT_PRICE;
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"SOFT_PRICE")]
    public long SoftPrice
    {
      get => _SOFT_PRICE ?? default;
      set => _SOFT_PRICE = value;
    }
    public bool ShouldSerializeSoftPrice() => _SOFT_PRICE != null;
    public void ResetSoftPrice() => _SOFT_PRICE = null;

    /// <summary>
    /// SubLineOrderId is a ulong kept apart from LineOrderId; setting one does not set the other.
    /// </summary>
    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    private string _SUB_LINE_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"SUB_LINE_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SubLineOwnerUserId
    {
      get => _SUB_LINE_OWNER_USER_ID ?? string.Empty;
      set => _SUB_LINE_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeSubLineOwnerUserId() => _SUB_LINE_OWNER_USER_ID != null;
    public void ResetSubLineOwnerUserId() => _SUB_LINE_OWNER_USER_ID = null;

    private int? _SUB_LINE_STATUS;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"SUB_LINE_STATUS")]
    public int SubLineStatus
    {
      get => _SUB_LINE_STATUS ?? default;
      set => _SUB_LINE_STATUS = value;
    }
    public bool ShouldSerializeSubLineStatus() => _SUB_LINE_STATUS != null;
    public void ResetSubLineStatus() => _SUB_LINE_STATUS = null;

    private string _TARGET_COMP_ID;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"TARGET_COMP_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TargetCompId
    {
      get => _TARGET_COMP_ID ?? string.Empty;
      set => _TARGET_COMP_ID = value;
    }
    public bool ShouldSerializeTargetCompId() => _TARGET_COMP_ID != null;
    public void ResetTargetCompId() => _TARGET_COMP_ID = null;

    /// <summary>
    /// TotalFillAmt, TotalFillQty and its Pri and Sec variants are stored as given. TotalFillQty is
    /// not computed as the sum of TotalFillQtyPri and TotalFillQtySec.
    /// </summary>
    private long? _TOTAL_FILL_AMT;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"TOTAL_FILL_AMT")]
    public long TotalFillAmt
    {
      get => _TOTAL_FILL_AMT ?? default;
      set => _TOTAL_FILL_AMT = value;
    }
    public bool ShouldSerializeTotalFillAmt() => _TOTAL_FILL_AMT != null;
    public void ResetTotalFillAmt() => _TOTAL_FILL_AMT = null;

    private long? _TOTAL_FILL_QTY;
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"TOTAL_FILL_QTY")]
    public long TotalFillQty
    {
      get => _TOTAL_FILL_QTY ?? default;
      set => _TOTAL_FILL_QTY = value;
    }
    public bool ShouldSerializeTotalFillQty() => _TOTAL_FILL_QTY != null;
    public void ResetTotalFillQty() => _TOTAL_FILL_QTY = null;

    private long? _TOTAL_FILL_QTY_PRI;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"TOTAL_FILL_QTY_PRI")]
    public long TotalFillQtyPri
    {
      get => _TOTAL_FILL_QTY_PRI ?? default;
      set => _TOTAL_FILL_QTY_PRI = value;
    }
    public bool ShouldSerializeTotalFillQtyPri() => _TOTAL_FILL_QTY_PRI != null;
    public void ResetTotalFillQtyPri() => _TOTAL_FILL_QTY_PRI = null;

    private long? _TOTAL_FILL_QTY_SEC;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"TOTAL_FILL_QTY_SEC")]
    public long TotalFillQtySec
    {
      get => _TOTAL_FILL_QTY_SEC ?? default;
      set => _TOTAL_FILL_QTY_SEC = value;
    }
    public bool ShouldSerializeTotalFillQtySec() => _TOTAL_FILL_QTY_SEC != null;
    public void ResetTotalFillQtySec() => _TOTAL_FILL_QTY_SEC = null;

    /// <summary>
    /// TotalUnfillQty is not derived from QtyToFill and TotalFillQty. For example, QtyToFill 100
    /// and TotalFillQty 40 do not produce 60 here; the value is whatever was assigned.
    /// </summary>
    private long? _TOTAL_UNFILL_QTY;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"TOTAL_UNFILL_QTY")]
    public long TotalUnfillQty
    {
      get => _TOTAL_UNFILL_QTY ?? default;
      set => _TOTAL_UNFILL_QTY = value;
    }
    public bool ShouldSerializeTotalUnfillQty() => _TOTAL_UNFILL_QTY != null;
    public void ResetTotalUnfillQty() => _TOTAL_UNFILL_QTY = null;

    private long? _UNALLOCATED_QTY;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"UNALLOCATED_QTY")]
    public long UnallocatedQty
    {
      get => _UNALLOCATED_QTY ?? default;
      set => _UNALLOCATED_QTY = value;
    }
    public bool ShouldSerializeUnallocatedQty() => _UNALLOCATED_QTY != null;
    public void ResetUnallocatedQty() => _UNALLOCATED_QTY = null;

    private long? _UNPLACED_QTY;
    [global::ProtoBuf.ProtoMember(82, IsRequired = false, Name=@"UNPLACED_QTY")]
    public long UnplacedQty
    {
      get => _UNPLACED_QTY ?? default;
      set => _UNPLACED_QTY = value;
    }
    public bool ShouldSerializeUnplacedQty() => _UNPLACED_QTY != null;
    public void ResetUnplacedQty() => _UNPLACED_QTY = null;

    /// <summary>
    /// TradingSymbol is identified on the wire by number 83, not by its name. Renumbering it
    /// changes its key and breaks any reader that expects 83.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    private bool? _TRANCHE_IND;
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"TRANCHE_IND")]
    public bool TrancheInd
    {
      get => _TRANCHE_IND ?? default;
      set => _TRANCHE_IND = value;
    }
    public bool ShouldSerializeTrancheInd() => _TRANCHE_IND != null;
    public void ResetTrancheInd() => _TRANCHE_IND = null;

    /// <summary>
    /// TransType is an unchecked string that reads as "" when absent.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Number 87 is the highest in use. A new member must take an unused number, because reusing
    /// one would make existing payloads decode into the wrong property.
    /// </summary>
    private bool? _IOI_IND;
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"IOI_IND")]
    public bool IoiInd
    {
      get => _IOI_IND ?? default;
      set => _IOI_IND = value;
    }
    public bool ShouldSerializeIoiInd() => _IOI_IND != null;
    /// <summary>
    /// Resetting clears the flag back to absent, so the message no longer carries field 87 even if
    /// it was set to false before.
    /// </summary>
    public void ResetIoiInd() => _IOI_IND = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers this class does not declare, so they survive a
    /// read-then-write round trip. The object is created only when GetExtensionObject is called
    /// with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
