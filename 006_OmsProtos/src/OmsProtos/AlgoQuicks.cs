// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Protobuf-net contract for the "algo_quicks" message. Each scalar member pairs a nullable
  /// backing field with a non-nullable property. That way a field that was never set stays distinct
  /// from one explicitly set to zero, false or an empty string. The ShouldSerialize/Reset pair
  /// beside each property reads and clears that presence.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_quicks")]
  public class AlgoQuicks : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Leaves every scalar backing field null and both repeated lists empty, so a freshly built
    /// message writes none of its scalar fields until a property setter runs.
    /// </summary>
    public AlgoQuicks() {}
    
    /// <summary>
    /// Nested message held by reference, with no ShouldSerialize or Reset pair, so its presence is
    /// just whether the reference is null. The getter hands back the stored object itself, so edits
    /// made through it change this message.
    /// </summary>
    private PlaceOrderParams _PLACE_ORDER;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PLACE_ORDER")]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlaceOrderParams _PlaceOrder
    {
      get => _PLACE_ORDER;
      set => _PLACE_ORDER = value;
    }

    /// <summary>
    /// Strings use null to mean "never set". The getter turns null into an empty string, so reading
    /// AlgoName cannot tell unset from an explicit "". Use ShouldSerializeAlgoName for that.
    /// </summary>
    private string _ALGO_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALGO_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoName
    {
      get => _ALGO_NAME ?? string.Empty;
      set => _ALGO_NAME = value;
    }
    /// <summary>
    /// Protobuf-net finds this method by the ShouldSerialize plus property name convention and
    /// leaves field 2 out of the output when it returns false. Renaming the property without
    /// renaming this method breaks that link.
    /// </summary>
    public bool ShouldSerializeAlgoName() => _ALGO_NAME != null;
    /// <summary>
    /// Puts the member back to unset: afterwards AlgoName reads "" again and field 2 is no longer
    /// written.
    /// </summary>
    public void ResetAlgoName() => _ALGO_NAME = null;

    /// <summary>
    /// Example: on a new message AqId reads 0 and ShouldSerializeAqId is false. After AqId = 0 it
    /// still reads 0, but ShouldSerializeAqId turns true and the zero is written to the wire.
    /// </summary>
    private ulong? _AQ_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AQ_ID")]
    public ulong AqId
    {
      get => _AQ_ID ?? default;
      set => _AQ_ID = value;
    }
    public bool ShouldSerializeAqId() => _AQ_ID != null;
    public void ResetAqId() => _AQ_ID = null;

    /// <summary>
    /// Prices are plain 64-bit integers. No scaling or conversion happens here, so whatever unit
    /// the caller stores is what goes on the wire.
    /// </summary>
    private long? _BP_PRICE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BP_PRICE")]
    public long BpPrice
    {
      get => _BP_PRICE ?? default;
      set => _BP_PRICE = value;
    }
    public bool ShouldSerializeBpPrice() => _BP_PRICE != null;
    public void ResetBpPrice() => _BP_PRICE = null;

    /// <summary>
    /// An unset Direction reads false, exactly like an explicit false. Only
    /// ShouldSerializeDirection tells the two apart.
    /// </summary>
    private bool? _DIRECTION;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DIRECTION")]
    public bool Direction
    {
      get => _DIRECTION ?? default;
      set => _DIRECTION = value;
    }
    public bool ShouldSerializeDirection() => _DIRECTION != null;
    public void ResetDirection() => _DIRECTION = null;

    /// <summary>
    /// EndTime is an int in this message, while Algoexecfixraw carries END_TIME as a string, so
    /// values cannot be copied between the two without conversion.
    /// </summary>
    private int? _END_TIME;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"END_TIME")]
    public int EndTime
    {
      get => _END_TIME ?? default;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    private long? _HIGH_PRICE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"HIGH_PRICE")]
    public long HighPrice
    {
      get => _HIGH_PRICE ?? default;
      set => _HIGH_PRICE = value;
    }
    public bool ShouldSerializeHighPrice() => _HIGH_PRICE != null;
    public void ResetHighPrice() => _HIGH_PRICE = null;

    private long? _IB_LEGS_TRAILING_PRICE;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"IB_LEGS_TRAILING_PRICE")]
    public long IbLegsTrailingPrice
    {
      get => _IB_LEGS_TRAILING_PRICE ?? default;
      set => _IB_LEGS_TRAILING_PRICE = value;
    }
    public bool ShouldSerializeIbLegsTrailingPrice() => _IB_LEGS_TRAILING_PRICE != null;
    public void ResetIbLegsTrailingPrice() => _IB_LEGS_TRAILING_PRICE = null;

    /// <summary>
    /// The two legs each have their own trade price, quantity and value fields. The setters only
    /// store the given long, so nothing here keeps price, quantity and value consistent with each
    /// other.
    /// </summary>
    private long? _LEG1_TRADE_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"LEG1_TRADE_PRICE")]
    public long Leg1TradePrice
    {
      get => _LEG1_TRADE_PRICE ?? default;
      set => _LEG1_TRADE_PRICE = value;
    }
    public bool ShouldSerializeLeg1TradePrice() => _LEG1_TRADE_PRICE != null;
    public void ResetLeg1TradePrice() => _LEG1_TRADE_PRICE = null;

    private long? _LEG1_TRADE_QTY;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"LEG1_TRADE_QTY")]
    public long Leg1TradeQty
    {
      get => _LEG1_TRADE_QTY ?? default;
      set => _LEG1_TRADE_QTY = value;
    }
    public bool ShouldSerializeLeg1TradeQty() => _LEG1_TRADE_QTY != null;
    public void ResetLeg1TradeQty() => _LEG1_TRADE_QTY = null;

    private long? _LEG1_VALUE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"LEG1_VALUE")]
    public long Leg1Value
    {
      get => _LEG1_VALUE ?? default;
      set => _LEG1_VALUE = value;
    }
    public bool ShouldSerializeLeg1Value() => _LEG1_VALUE != null;
    public void ResetLeg1Value() => _LEG1_VALUE = null;

    private long? _LEG2_TRADE_PRICE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"LEG2_TRADE_PRICE")]
    public long Leg2TradePrice
    {
      get => _LEG2_TRADE_PRICE ?? default;
      set => _LEG2_TRADE_PRICE = value;
    }
    public bool ShouldSerializeLeg2TradePrice() => _LEG2_TRADE_PRICE != null;
    public void ResetLeg2TradePrice() => _LEG2_TRADE_PRICE = null;

    private long? _LEG2_TRADE_QTY;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"LEG2_TRADE_QTY")]
    public long Leg2TradeQty
    {
      get => _LEG2_TRADE_QTY ?? default;
      set => _LEG2_TRADE_QTY = value;
    }
    public bool ShouldSerializeLeg2TradeQty() => _LEG2_TRADE_QTY != null;
    public void ResetLeg2TradeQty() => _LEG2_TRADE_QTY = null;

    private long? _LEG2_VALUE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"LEG2_VALUE")]
    public long Leg2Value
    {
      get => _LEG2_VALUE ?? default;
      set => _LEG2_VALUE = value;
    }
    public bool ShouldSerializeLeg2Value() => _LEG2_VALUE != null;
    public void ResetLeg2Value() => _LEG2_VALUE = null;

    private long? _LOW_PRICE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"LOW_PRICE")]
    public long LowPrice
    {
      get => _LOW_PRICE ?? default;
      set => _LOW_PRICE = value;
    }
    public bool ShouldSerializeLowPrice() => _LOW_PRICE != null;
    public void ResetLowPrice() => _LOW_PRICE = null;

    /// <summary>
    /// Stored as given. NaN, negative or very large doubles are all accepted, since the setter does
    /// no checking.
    /// </summary>
    private double? _MKT_PROTECTION;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"MKT_PROTECTION")]
    public double MktProtection
    {
      get => _MKT_PROTECTION ?? default;
      set => _MKT_PROTECTION = value;
    }
    public bool ShouldSerializeMktProtection() => _MKT_PROTECTION != null;
    public void ResetMktProtection() => _MKT_PROTECTION = null;

    /// <summary>
    /// Repeated field 17 has no presence flag: an empty list simply writes nothing. The list is
    /// readonly and the property is get-only, so callers change it through Add, Remove or Clear.
    /// Deserializing into an existing instance appends to this same list rather than replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AlgoQuicksMulti> _MULTI_ORDERS = new global::System.Collections.Generic.List<AlgoQuicksMulti>();
    [global::ProtoBuf.ProtoMember(17, Name=@"MULTI_ORDERS")]
    public global::System.Collections.Generic.List<AlgoQuicksMulti> MultiOrders => _MULTI_ORDERS;

    /// <summary>
    /// Both timestamp fields are unsigned 64-bit values passed through without any unit conversion.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// OrdStatus is a raw int. Any value is stored, and an unset status reads 0.
    /// </summary>
    private int? _ORD_STATUS;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"ORD_STATUS")]
    public int OrdStatus
    {
      get => _ORD_STATUS ?? default;
      set => _ORD_STATUS = value;
    }
    public bool ShouldSerializeOrdStatus() => _ORD_STATUS != null;
    public void ResetOrdStatus() => _ORD_STATUS = null;

    private long? _PENDING_QTY;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"PENDING_QTY")]
    public long PendingQty
    {
      get => _PENDING_QTY ?? default;
      set => _PENDING_QTY = value;
    }
    public bool ShouldSerializePendingQty() => _PENDING_QTY != null;
    public void ResetPendingQty() => _PENDING_QTY = null;

    /// <summary>
    /// Repeated field 22 holds AlgoPriceRangeSpeed items. Algoexecfixraw uses PriceBandSpeed under
    /// the same wire name, so lists cannot be moved between the two messages directly.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AlgoPriceRangeSpeed> _PRICE_BAND_SPEEDS = new global::System.Collections.Generic.List<AlgoPriceRangeSpeed>();
    [global::ProtoBuf.ProtoMember(22, Name=@"PRICE_BAND_SPEEDS")]
    public global::System.Collections.Generic.List<AlgoPriceRangeSpeed> PriceBandSpeeds => _PRICE_BAND_SPEEDS;

    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    /// <summary>
    /// StartTime is an int here and reads 0 when unset, which looks the same as an explicit 0
    /// unless ShouldSerializeStartTime is checked.
    /// </summary>
    private int? _START_TIME;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"START_TIME")]
    public int StartTime
    {
      get => _START_TIME ?? default;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    private long? _STOPLOSS_PRICE;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"STOPLOSS_PRICE")]
    public long StoplossPrice
    {
      get => _STOPLOSS_PRICE ?? default;
      set => _STOPLOSS_PRICE = value;
    }
    public bool ShouldSerializeStoplossPrice() => _STOPLOSS_PRICE != null;
    public void ResetStoplossPrice() => _STOPLOSS_PRICE = null;

    /// <summary>
    /// An unset StopTrailTrigger reads false, so only ShouldSerializeStopTrailTrigger shows whether
    /// a sender actually supplied it.
    /// </summary>
    private bool? _STOP_TRAIL_TRIGGER;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"STOP_TRAIL_TRIGGER")]
    public bool StopTrailTrigger
    {
      get => _STOP_TRAIL_TRIGGER ?? default;
      set => _STOP_TRAIL_TRIGGER = value;
    }
    public bool ShouldSerializeStopTrailTrigger() => _STOP_TRAIL_TRIGGER != null;
    public void ResetStopTrailTrigger() => _STOP_TRAIL_TRIGGER = null;

    /// <summary>
    /// Field 27 is separate from IbLegsTrailingPrice (field 8). Setting one does not touch the
    /// other, and each keeps its own presence.
    /// </summary>
    private long? _UPDATE_IB_LEGS_TRAILING_PRICE;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"UPDATE_IB_LEGS_TRAILING_PRICE")]
    public long UpdateIbLegsTrailingPrice
    {
      get => _UPDATE_IB_LEGS_TRAILING_PRICE ?? default;
      set => _UPDATE_IB_LEGS_TRAILING_PRICE = value;
    }
    public bool ShouldSerializeUpdateIbLegsTrailingPrice() => _UPDATE_IB_LEGS_TRAILING_PRICE != null;
    public void ResetUpdateIbLegsTrailingPrice() => _UPDATE_IB_LEGS_TRAILING_PRICE = null;

    /// <summary>
    /// The source account, broker and user ids are three independent strings. Each can be present
    /// or absent on its own.
    /// </summary>
    private string _SRC_ACCT_ID;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"SRC_ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcAcctId
    {
      get => _SRC_ACCT_ID ?? string.Empty;
      set => _SRC_ACCT_ID = value;
    }
    public bool ShouldSerializeSrcAcctId() => _SRC_ACCT_ID != null;
    public void ResetSrcAcctId() => _SRC_ACCT_ID = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// TokenLeg2 is stored apart from Token, and neither string is parsed or checked here.
    /// </summary>
    private string _TOKEN_LEG2;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"TOKEN_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TokenLeg2
    {
      get => _TOKEN_LEG2 ?? string.Empty;
      set => _TOKEN_LEG2 = value;
    }
    public bool ShouldSerializeTokenLeg2() => _TOKEN_LEG2 != null;
    public void ResetTokenLeg2() => _TOKEN_LEG2 = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers match none of the members above, so
    /// re-serializing the message writes them back rather than dropping them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reachable only through IExtensible.
    /// Extensible.GetExtensionObject creates the store on demand when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
