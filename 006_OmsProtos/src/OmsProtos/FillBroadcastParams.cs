// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message type named fill_broadcast_params. It has 31 numbered fields plus unknown-field
  /// storage. All but one use a nullable backing value paired with ShouldSerialize and Reset
  /// methods. The exception is Scripupdate, whose presence is simply whether it is null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"fill_broadcast_params")]
  public class FillBroadcastParams : global::ProtoBuf.IExtensible
  {
    public FillBroadcastParams() {}
    
    /// <summary>
    /// The getter never returns null. Check ShouldSerializeAcctId rather than comparing with "" to
    /// learn whether the field was actually received or set.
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
    /// ulong is encoded as an unsigned varint. 0 is a valid explicit value and is written when
    /// assigned, but it reads the same as an absent field.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// A nullable bool gives three wire states. BustInd = false writes field 4 as false, BustInd =
    /// true writes true, and an unset value writes nothing. The getter shows both false and unset
    /// as false.
    /// </summary>
    private bool? _BUST_IND;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BUST_IND")]
    public bool BustInd
    {
      get => _BUST_IND ?? default;
      set => _BUST_IND = value;
    }
    public bool ShouldSerializeBustInd() => _BUST_IND != null;
    public void ResetBustInd() => _BUST_IND = null;

    /// <summary>
    /// Kept as a string, so any leading zeros or other characters are preserved exactly as
    /// assigned.
    /// </summary>
    private string _EXCH_ORD_NUM;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCH_ORD_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchOrdNum
    {
      get => _EXCH_ORD_NUM ?? string.Empty;
      set => _EXCH_ORD_NUM = value;
    }
    public bool ShouldSerializeExchOrdNum() => _EXCH_ORD_NUM != null;
    public void ResetExchOrdNum() => _EXCH_ORD_NUM = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _EXCH_SEG_ACCT_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"EXCH_SEG_ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSegAcctId
    {
      get => _EXCH_SEG_ACCT_ID ?? string.Empty;
      set => _EXCH_SEG_ACCT_ID = value;
    }
    public bool ShouldSerializeExchSegAcctId() => _EXCH_SEG_ACCT_ID != null;
    public void ResetExchSegAcctId() => _EXCH_SEG_ACCT_ID = null;

    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    /// <summary>
    /// A signed long field. protobuf-net's default varint form encodes any negative value in ten
    /// bytes, which is larger than a positive one but still decodes correctly.
    /// </summary>
    private long? _FILL_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"FILL_PRICE")]
    public long FillPrice
    {
      get => _FILL_PRICE ?? default;
      set => _FILL_PRICE = value;
    }
    public bool ShouldSerializeFillPrice() => _FILL_PRICE != null;
    public void ResetFillPrice() => _FILL_PRICE = null;

    /// <summary>
    /// Zero is ambiguous through the getter. FillQty = 0 and a missing FILL_QTY both read as 0, so
    /// use ShouldSerializeFillQty when the difference matters.
    /// </summary>
    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    public void ResetFillQty() => _FILL_QTY = null;

    private string _FILL_TIME;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"FILL_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillTime
    {
      get => _FILL_TIME ?? string.Empty;
      set => _FILL_TIME = value;
    }
    public bool ShouldSerializeFillTime() => _FILL_TIME != null;
    public void ResetFillTime() => _FILL_TIME = null;

    /// <summary>
    /// Works like BustInd: false can be sent explicitly, and that is different on the wire from
    /// leaving the field unset.
    /// </summary>
    private bool? _GIVEUP_IND;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"GIVEUP_IND")]
    public bool GiveupInd
    {
      get => _GIVEUP_IND ?? default;
      set => _GIVEUP_IND = value;
    }
    public bool ShouldSerializeGiveupInd() => _GIVEUP_IND != null;
    public void ResetGiveupInd() => _GIVEUP_IND = null;

    /// <summary>
    /// LineOrderId, SubLineOrderId, BasketOrderId and NorenOrdNum are independent optional ulong
    /// fields. Setting one does not fill in any other.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    /// <summary>
    /// Unsigned nanosecond field with no relation enforced to NorenTimeStamp. Each can be set,
    /// reset and serialized on its own.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    /// <summary>
    /// Reads as 0 when absent, so a consumer that treats 0 as a real value should check
    /// ShouldSerializeNorenTimeStamp first.
    /// </summary>
    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    /// <summary>
    /// A signed int whose getter returns 0 when unset. A negative status is accepted and, like
    /// other negative int32 varints, takes ten bytes on the wire.
    /// </summary>
    private int? _ORD_STATUS;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"ORD_STATUS")]
    public int OrdStatus
    {
      get => _ORD_STATUS ?? default;
      set => _ORD_STATUS = value;
    }
    public bool ShouldSerializeOrdStatus() => _ORD_STATUS != null;
    public void ResetOrdStatus() => _ORD_STATUS = null;

    private string _ORG_ACCT_ID;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"ORG_ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgAcctId
    {
      get => _ORG_ACCT_ID ?? string.Empty;
      set => _ORG_ACCT_ID = value;
    }
    public bool ShouldSerializeOrgAcctId() => _ORG_ACCT_ID != null;
    public void ResetOrgAcctId() => _ORG_ACCT_ID = null;

    private string _PARTIC_ID;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"PARTIC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ParticId
    {
      get => _PARTIC_ID ?? string.Empty;
      set => _PARTIC_ID = value;
    }
    public bool ShouldSerializeParticId() => _PARTIC_ID != null;
    public void ResetParticId() => _PARTIC_ID = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    /// <summary>
    /// The only member here without a ShouldSerialize method. protobuf-net writes the nested
    /// message when the field is non-null and skips it when it is null. The getter does not replace
    /// null with an empty instance, so callers must check for null before use.
    /// </summary>
    private Scripupdate _SCRIPUPDATE;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"SCRIPUPDATE")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate Scripupdate
    {
      get => _SCRIPUPDATE;
      set => _SCRIPUPDATE = value;
    }

    /// <summary>
    /// Like the other string fields, it writes an explicit "" when assigned one and writes nothing
    /// after ResetStreamId.
    /// </summary>
    private string _STREAM_ID;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"STREAM_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StreamId
    {
      get => _STREAM_ID ?? string.Empty;
      set => _STREAM_ID = value;
    }
    public bool ShouldSerializeStreamId() => _STREAM_ID != null;
    public void ResetStreamId() => _STREAM_ID = null;

    /// <summary>
    /// Reads as 0 when unset. An explicit 0 is still serialized as field 28.
    /// </summary>
    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    /// <summary>
    /// A string field numbered 29. Changing that number would cause previously encoded fill
    /// messages to place their tokens elsewhere or drop them as unknown fields.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// Presence and value are separate here too: ShouldSerializeTransType is true after any
    /// non-null assignment, including "".
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// Field 31 is the highest number in this type. A new member needs a number not already used so
    /// that earlier encoded messages still decode into the same properties.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Any field number outside 1 to 31 that arrives on the wire lands here, if this storage is
    /// requested, instead of being discarded. It is then written back when the message is
    /// re-encoded.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
