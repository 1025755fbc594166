// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message type named exchange_broker_msg with two optional strings. Presence works the same as
  /// in the other message types: a null backing field means the field is omitted.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"exchange_broker_msg")]
  public class ExchangeBrokerMsg : global::ProtoBuf.IExtensible
  {
    public ExchangeBrokerMsg() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Assigning null through the setter and calling ResetYelExchMsg leave the same state. In both,
    /// the getter returns "" and field 2 is not serialized.
    /// </summary>
    private string _YEL_EXCH_MSG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"YEL_EXCH_MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string YelExchMsg
    {
      get => _YEL_EXCH_MSG ?? string.Empty;
      set => _YEL_EXCH_MSG = value;
    }
    public bool ShouldSerializeYelExchMsg() => _YEL_EXCH_MSG != null;
    public void ResetYelExchMsg() => _YEL_EXCH_MSG = null;

    /// <summary>
    /// Created only when protobuf-net needs to store or read unknown fields for this message.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
