// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// protobuf-net identifies each member on the wire by its ProtoMember number; the Name strings
  /// only label the schema.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ack")]
  public class Ack : global::ProtoBuf.IExtensible
  {
    public Ack() {}
    
    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    /// <summary>
    /// protobuf-net consults this before writing field 1. An untouched field stays off the wire,
    /// but an explicit "" is sent, even though the getter returns the same "" in both cases.
    /// </summary>
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    /// <summary>
    /// Same as assigning null: ReqStatus becomes absent and is skipped the next time the message is
    /// written.
    /// </summary>
    public void ResetReqStatus() => _REQ_STATUS = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
