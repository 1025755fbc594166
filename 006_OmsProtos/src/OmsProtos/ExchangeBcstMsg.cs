// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message type named exchange_bcst_msg, with two text fields and two unsigned timestamps.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"exchange_bcst_msg")]
  public class ExchangeBcstMsg : global::ProtoBuf.IExtensible
  {
    public ExchangeBcstMsg() {}
    
    /// <summary>
    /// An empty string is still written as a present field. Call ResetExchMsg to omit it.
    /// </summary>
    private string _EXCH_MSG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchMsg
    {
      get => _EXCH_MSG ?? string.Empty;
      set => _EXCH_MSG = value;
    }
    public bool ShouldSerializeExchMsg() => _EXCH_MSG != null;
    public void ResetExchMsg() => _EXCH_MSG = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// The two timestamps are independent nullable values. Setting one does not set the other, and
    /// each reads as 0 until assigned.
    /// </summary>
    private ulong? _EXCH_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXCH_TIME_STAMP")]
    public ulong ExchTimeStamp
    {
      get => _EXCH_TIME_STAMP ?? default;
      set => _EXCH_TIME_STAMP = value;
    }
    public bool ShouldSerializeExchTimeStamp() => _EXCH_TIME_STAMP != null;
    public void ResetExchTimeStamp() => _EXCH_TIME_STAMP = null;

    /// <summary>
    /// An unset value encodes as nothing, while an explicit 0 encodes as field 4 with value 0.
    /// Receivers that check presence see these as different.
    /// </summary>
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
    /// Lazily created store for unknown fields, kept across a decode and re-encode.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
