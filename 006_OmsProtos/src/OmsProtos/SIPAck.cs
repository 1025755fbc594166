// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds optional identity strings, two unsigned 64-bit counters and a repeated Sipids array.
  /// Every string and counter uses the unset-versus-default pattern, so an ack without ReqStatus
  /// reads it as empty rather than null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"sip_ack")]
  public class SIPAck : global::ProtoBuf.IExtensible
  {
    public SIPAck() {}
    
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

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// NorenNsecs and NorenTimeStamp are separate fields, and nothing here converts between them.
    /// Each reads 0 when absent, and ShouldSerialize tells that apart from a 0 that was actually
    /// sent.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// ReqStatus is a free string; this class checks it against no set of accepted values.
    /// </summary>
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
    /// Unlike the list members in the other messages, this is a settable array that starts null.
    /// Callers must check for null before iterating, and a null or empty array writes no field 6
    /// entries.
    /// </summary>
    private ulong[] _SIPIDS;
    /// <summary>
    /// IsPacked is not set, so each id is written as a separate field 6 varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, Name=@"SIPIDS")]
    public ulong[] Sipids
    {
      get => _SIPIDS;
      set => _SIPIDS = value;
    }

    /// <summary>
    /// The SRC_ pair sits beside BrokerId and UserId as separate fields. Setting one pair never
    /// fills the other, so readers must choose which pair they mean.
    /// </summary>
    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Unrecognised fields from a received ack are stored here and written back out when the ack is
    /// serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
