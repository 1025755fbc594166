// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Each scalar member keeps its value in a nullable or reference backing field, so "never set"
  /// stays distinct from zero, false or an empty string. The getter hides that by returning the
  /// default, and the ShouldSerialize method reports it to protobuf-net, which writes a member only
  /// when that method returns true. Copying through properties loses the distinction:
  /// target.AggrFillQty = source.AggrFillQty on an unset source stores 0 and makes the target's
  /// member present.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"blu_aggr_fills_info")]
  public class BluAggrFillsInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A new instance has every backing field null and an empty list, so each ShouldSerialize
    /// method returns false and the instance serializes to zero bytes.
    /// </summary>
    public BluAggrFillsInfo() {}
    
    /// <summary>
    /// Null means absent, and assigning null through AcctId does the same as ResetAcctId. Assigning
    /// "" marks the member present, so it is written as the key byte 0x0A (field 1,
    /// length-delimited) followed by a zero length, two bytes in all.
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
    /// Reading AcctId never changes presence: an unset member reads as "" and this still returns
    /// false.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// A long is written as a plain varint, so any negative amount takes ten bytes on the wire; -1,
    /// for example, costs ten bytes plus the one-byte key.
    /// </summary>
    private long? _AGGR_FILL_AMOUNT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AGGR_FILL_AMOUNT")]
    public long AggrFillAmount
    {
      get => _AGGR_FILL_AMOUNT ?? default;
      set => _AGGR_FILL_AMOUNT = value;
    }
    public bool ShouldSerializeAggrFillAmount() => _AGGR_FILL_AMOUNT != null;
    public void ResetAggrFillAmount() => _AGGR_FILL_AMOUNT = null;

    /// <summary>
    /// An unset member and an explicit 0 both read back as 0 through the getter; only
    /// ShouldSerializeAggrFillAvgPrice tells them apart.
    /// </summary>
    private long? _AGGR_FILL_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AGGR_FILL_AVG_PRICE")]
    public long AggrFillAvgPrice
    {
      get => _AGGR_FILL_AVG_PRICE ?? default;
      set => _AGGR_FILL_AVG_PRICE = value;
    }
    public bool ShouldSerializeAggrFillAvgPrice() => _AGGR_FILL_AVG_PRICE != null;
    public void ResetAggrFillAvgPrice() => _AGGR_FILL_AVG_PRICE = null;

    private string _AGGR_FILL_EXCHSEG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"AGGR_FILL_EXCHSEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AggrFillExchseg
    {
      get => _AGGR_FILL_EXCHSEG ?? string.Empty;
      set => _AGGR_FILL_EXCHSEG = value;
    }
    public bool ShouldSerializeAggrFillExchseg() => _AGGR_FILL_EXCHSEG != null;
    public void ResetAggrFillExchseg() => _AGGR_FILL_EXCHSEG = null;

    private string _AGGR_FILL_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"AGGR_FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AggrFillId
    {
      get => _AGGR_FILL_ID ?? string.Empty;
      set => _AGGR_FILL_ID = value;
    }
    public bool ShouldSerializeAggrFillId() => _AGGR_FILL_ID != null;
    public void ResetAggrFillId() => _AGGR_FILL_ID = null;

    private long? _AGGR_FILL_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"AGGR_FILL_QTY")]
    public long AggrFillQty
    {
      get => _AGGR_FILL_QTY ?? default;
      set => _AGGR_FILL_QTY = value;
    }
    public bool ShouldSerializeAggrFillQty() => _AGGR_FILL_QTY != null;
    public void ResetAggrFillQty() => _AGGR_FILL_QTY = null;

    /// <summary>
    /// The list is created once and never replaced, so it is never null and callers add or clear
    /// entries in place. protobuf-net fills it through the getter, so reading into an existing
    /// instance appends to what the list already holds. Each element is written as its own
    /// length-delimited entry under field 7, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AggrFillsData> _AGGR_FILLS_DATAS = new global::System.Collections.Generic.List<AggrFillsData>();
    [global::ProtoBuf.ProtoMember(7, Name=@"AGGR_FILLS_DATAS")]
    public global::System.Collections.Generic.List<AggrFillsData> AggrFillsDatas => _AGGR_FILLS_DATAS;

    private long? _AGGR_FILL_TIME;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"AGGR_FILL_TIME")]
    public long AggrFillTime
    {
      get => _AGGR_FILL_TIME ?? default;
      set => _AGGR_FILL_TIME = value;
    }
    public bool ShouldSerializeAggrFillTime() => _AGGR_FILL_TIME != null;
    public void ResetAggrFillTime() => _AGGR_FILL_TIME = null;

    private string _AGGR_FILL_TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"AGGR_FILL_TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AggrFillTransType
    {
      get => _AGGR_FILL_TRANS_TYPE ?? string.Empty;
      set => _AGGR_FILL_TRANS_TYPE = value;
    }
    public bool ShouldSerializeAggrFillTransType() => _AGGR_FILL_TRANS_TYPE != null;
    public void ResetAggrFillTransType() => _AGGR_FILL_TRANS_TYPE = null;

    /// <summary>
    /// Presence and value are separate here. Setting false still writes two bytes: the key 0x50
    /// (field 10 shifted left three bits is 80) and the value 0. After ResetAggrTrdbustInd nothing
    /// is written.
    /// </summary>
    private bool? _AGGR_TRDBUST_IND;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"AGGR_TRDBUST_IND")]
    public bool AggrTrdbustInd
    {
      get => _AGGR_TRDBUST_IND ?? default;
      set => _AGGR_TRDBUST_IND = value;
    }
    public bool ShouldSerializeAggrTrdbustInd() => _AGGR_TRDBUST_IND != null;
    public void ResetAggrTrdbustInd() => _AGGR_TRDBUST_IND = null;

    /// <summary>
    /// This member is typed ulong, whereas BluAlert declares BasketOrderId as long. A value above
    /// long.MaxValue cannot be assigned there without a conversion, and an unchecked conversion
    /// turns it negative.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers this class does not declare, so they are
    /// written back out when the instance is serialized again. It stays null until
    /// GetExtensionObject is called with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
