// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"act_exch_details")]
  public class ActExchDetails : global::ProtoBuf.IExtensible
  {
    public ActExchDetails() {}
    
    /// <summary>
    /// An unset segment reads as "", so callers that branch on it must use ShouldSerializeExchSeg
    /// to tell "not sent" from "sent empty".
    /// </summary>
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

    private string _PARTIC_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PARTIC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ParticId
    {
      get => _PARTIC_ID ?? string.Empty;
      set => _PARTIC_ID = value;
    }
    /// <summary>
    /// True once ParticId is assigned any non-null value, including ""; only then is field 2
    /// written.
    /// </summary>
    public bool ShouldSerializeParticId() => _PARTIC_ID != null;
    public void ResetParticId() => _PARTIC_ID = null;

    /// <summary>
    /// Unknown fields from a sender with a larger contract are kept here rather than dropped, so
    /// reading and then writing keeps them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
