// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Pairs an order number with a request status string as a protobuf-net message. Either field can
  /// be absent, and an absent one reads as 0 or empty.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"order_ack")]
  public class OrderAck : global::ProtoBuf.IExtensible
  {
    public OrderAck() {}
    
    /// <summary>
    /// Field 1 is an unsigned varint with the one-byte tag 0x08. For example, an order number of
    /// 300 encodes as 08 AC 02.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    /// <summary>
    /// Because the getter hides whether a value was set, callers must use this method to tell a
    /// message that carried order number 0 from one that carried none.
    /// </summary>
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
