// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message named get_scrip_info with two optional strings. An instance with neither set encodes
  /// to zero bytes, and decoding it gives both getters an empty string.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_scrip_info")]
  public class GetScripInfo : global::ProtoBuf.IExtensible
  {
    public GetScripInfo() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to write field 1. It tests the backing field, not
    /// the getter, so ExchSeg = "" is still written while a never-set value is not.
    /// </summary>
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
