// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"key_fields")]
  public class KeyFields : global::ProtoBuf.IExtensible
  {
    public KeyFields() {}
    
    /// <summary>
    /// Never null, because it is created with the object and has no setter; reading appends decoded
    /// strings to it, keeping their order and duplicates. An empty list writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _KEYS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"KEYS")]
    public global::System.Collections.Generic.List<string> Keys => _KEYS;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      // Reads "" when unset; assigning null has the same effect as ResetSrcUserId.
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
