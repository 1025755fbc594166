// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"blu_tot_bskt_lmt")]
  public class BluTotBsktLmt : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// All four members start unset, so a new instance serializes to no bytes.
    /// </summary>
    public BluTotBsktLmt() {}
    
    /// <summary>
    /// Both ulong tags are varint-encoded; an unset one reads as 0, so use
    /// ShouldSerializeNorenNsecs to tell absence from zero.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// Strings check null, not emptiness: the getter turns null into an empty string, yet
    /// ShouldSerializeRejReason is true after assigning an empty string, so tag 3 is then written
    /// with zero length; ResetRejReason is the way to drop it.
    /// </summary>
    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    /// <summary>
    /// Tag 4 follows the same null-versus-empty rule as RejReason.
    /// </summary>
    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    /// <summary>
    /// Holds undeclared fields from incoming data so they survive a read-then-write pass.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
