// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Reply contract "algo_quicks_ack" built on the same presence pattern. Its AQ_ID is field 1 here
  /// but field 3 in AlgoQuicks, so field numbers belong to each message.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_quicks_ack")]
  public class AlgoQuicksAck : global::ProtoBuf.IExtensible
  {
    public AlgoQuicksAck() {}
    
    private ulong? _AQ_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AQ_ID")]
    public ulong AqId
    {
      get => _AQ_ID ?? default;
      set => _AQ_ID = value;
    }
    public bool ShouldSerializeAqId() => _AQ_ID != null;
    public void ResetAqId() => _AQ_ID = null;

    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    /// <summary>
    /// An unset ReqStatus reads false, the same as an explicit false. Check
    /// ShouldSerializeReqStatus to see whether it arrived.
    /// </summary>
    private bool? _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"REQ_STATUS")]
    public bool ReqStatus
    {
      get => _REQ_STATUS ?? default;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    /// <summary>
    /// Keeps fields with unknown numbers so that a received ack re-serializes with them intact.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
