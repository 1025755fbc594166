// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Eight optional fields, each with presence tracked by a nullable backing field. The getters
  /// substitute 0 or "" when a field is absent, so use the ShouldSerialize methods to tell an
  /// unsent value from a sent zero.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ncl_alloc_upd")]
  public class NclAllocUpd : global::ProtoBuf.IExtensible
  {
    public NclAllocUpd() {}
    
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
    /// Amt is a double, so a value such as 0.1 is carried as its nearest binary double, not as an
    /// exact decimal.
    /// </summary>
    private double? _AMT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AMT")]
    public double Amt
    {
      // Reads 0.0 when unset, which is also a plausible amount. ShouldSerializeAmt is the only way
      // to tell the two apart.
      get => _AMT ?? default;
      set => _AMT = value;
    }
    public bool ShouldSerializeAmt() => _AMT != null;
    public void ResetAmt() => _AMT = null;

    private string _CP_CODE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CP_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CpCode
    {
      get => _CP_CODE ?? string.Empty;
      set => _CP_CODE = value;
    }
    public bool ShouldSerializeCpCode() => _CP_CODE != null;
    public void ResetCpCode() => _CP_CODE = null;

    private string _MSG_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MSG_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MsgId
    {
      get => _MSG_ID ?? string.Empty;
      set => _MSG_ID = value;
    }
    public bool ShouldSerializeMsgId() => _MSG_ID != null;
    public void ResetMsgId() => _MSG_ID = null;

    /// <summary>
    /// Unsigned 64-bit; the getter returns 0 when no value was received.
    /// </summary>
    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// Uses the same presence handling as Amt but is kept separately, so a message can carry one
    /// amount without the other.
    /// </summary>
    private double? _PREV_AMT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PREV_AMT")]
    public double PrevAmt
    {
      get => _PREV_AMT ?? default;
      set => _PREV_AMT = value;
    }
    public bool ShouldSerializePrevAmt() => _PREV_AMT != null;
    public void ResetPrevAmt() => _PREV_AMT = null;

    private string _STATUS;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Status
    {
      get => _STATUS ?? string.Empty;
      // Assigning null here marks Status absent again, the same as ResetStatus. Assigning "" keeps
      // it present.
      set => _STATUS = value;
    }
    public bool ShouldSerializeStatus() => _STATUS != null;
    public void ResetStatus() => _STATUS = null;

    private string _UD_FLAG;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"UD_FLAG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UdFlag
    {
      get => _UD_FLAG ?? string.Empty;
      set => _UD_FLAG = value;
    }
    public bool ShouldSerializeUdFlag() => _UD_FLAG != null;
    public void ResetUdFlag() => _UD_FLAG = null;

    /// <summary>
    /// Store for fields that arrive with tags this class does not declare. It is created lazily
    /// through the interface method below, so it is null on a fresh instance.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
