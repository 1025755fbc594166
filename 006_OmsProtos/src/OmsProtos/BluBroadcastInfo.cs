// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Five optional scalars make up this class, and each is absent until assigned. Only assigned
  /// members reach the wire, so a message carrying only ReqStatus consists of the key byte 0x2A, a
  /// length and the UTF-8 text.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"blu_broadcast_info")]
  public class BluBroadcastInfo : global::ProtoBuf.IExtensible
  {
    public BluBroadcastInfo() {}
    
    /// <summary>
    /// The id is a ulong varint and is never negative. An explicit 0 is still written, whereas an
    /// unset member is not.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    /// <summary>
    /// OrgQtyToFill and QtyToFill are stored independently; nothing here keeps one at or below the
    /// other.
    /// </summary>
    private long? _ORG_QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ORG_QTY_TO_FILL")]
    public long OrgQtyToFill
    {
      get => _ORG_QTY_TO_FILL ?? default;
      set => _ORG_QTY_TO_FILL = value;
    }
    public bool ShouldSerializeOrgQtyToFill() => _ORG_QTY_TO_FILL != null;
    public void ResetOrgQtyToFill() => _ORG_QTY_TO_FILL = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// RejReason and ReqStatus may each be present without the other, and either reads as "" when
    /// absent.
    /// </summary>
    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    /// <summary>
    /// Holds undeclared fields read from the wire so they are written back when the instance is
    /// serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
