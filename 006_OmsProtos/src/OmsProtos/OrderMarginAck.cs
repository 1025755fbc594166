// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Returns margin figures as doubles, along with a message string and remarks, as a protobuf-net
  /// message whose six fields are all optional. Each numeric field reads 0 when absent. Only its
  /// ShouldSerialize method can tell a reported zero from a missing value.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"order_margin_ack")]
  public class OrderMarginAck : global::ProtoBuf.IExtensible
  {
    public OrderMarginAck() {}
    
    /// <summary>
    /// Written as a fixed 64-bit field, so a set value always costs nine bytes whatever the number:
    /// the tag 0x09 plus eight.
    /// </summary>
    private double? _MARGIN_USED;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MARGIN_USED")]
    public double MarginUsed
    {
      get => _MARGIN_USED ?? default;
      set => _MARGIN_USED = value;
    }
    /// <summary>
    /// A NaN assigned here is still non-null. It therefore counts as set and is written like any
    /// other value.
    /// </summary>
    public bool ShouldSerializeMarginUsed() => _MARGIN_USED != null;
    public void ResetMarginUsed() => _MARGIN_USED = null;

    private double? _MARGIN_USED_PREV;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MARGIN_USED_PREV")]
    public double MarginUsedPrev
    {
      get => _MARGIN_USED_PREV ?? default;
      set => _MARGIN_USED_PREV = value;
    }
    public bool ShouldSerializeMarginUsedPrev() => _MARGIN_USED_PREV != null;
    public void ResetMarginUsedPrev() => _MARGIN_USED_PREV = null;

    private double? _MARGIN_USED_TRADE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MARGIN_USED_TRADE")]
    public double MarginUsedTrade
    {
      get => _MARGIN_USED_TRADE ?? default;
      set => _MARGIN_USED_TRADE = value;
    }
    public bool ShouldSerializeMarginUsedTrade() => _MARGIN_USED_TRADE != null;
    public void ResetMarginUsedTrade() => _MARGIN_USED_TRADE = null;

    /// <summary>
    /// Free text kept alongside Remarks. Both are plain optional strings, and this class enforces
    /// no length limit on either.
    /// </summary>
    private string _MSG_STR;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MSG_STR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MsgStr
    {
      get => _MSG_STR ?? string.Empty;
      set => _MSG_STR = value;
    }
    public bool ShouldSerializeMsgStr() => _MSG_STR != null;
    public void ResetMsgStr() => _MSG_STR = null;

    private string _REMARKS;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Remarks
    {
      get => _REMARKS ?? string.Empty;
      set => _REMARKS = value;
    }
    public bool ShouldSerializeRemarks() => _REMARKS != null;
    public void ResetRemarks() => _REMARKS = null;

    /// <summary>
    /// Field 6 is a fixed 64-bit value with tag 0x31. It is independent of the three margin fields,
    /// and nothing here sums or compares them.
    /// </summary>
    private double? _TOTAL_CASH;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TOTAL_CASH")]
    public double TotalCash
    {
      get => _TOTAL_CASH ?? default;
      set => _TOTAL_CASH = value;
    }
    public bool ShouldSerializeTotalCash() => _TOTAL_CASH != null;
    public void ResetTotalCash() => _TOTAL_CASH = null;

    /// <summary>
    /// Keeps unread fields for a later write. It is created only when protobuf-net asks for it with
    /// createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
