// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Wraps a single string so it can sit in RoleData's repeated field. A RoleItem with Item unset
  /// reads as empty text and writes as a zero-length nested message, since ShouldSerializeItem is
  /// false.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"role_item")]
  public class RoleItem : global::ProtoBuf.IExtensible
  {
    public RoleItem() {}
    
    private string _ITEM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ITEM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Item
    {
      // Assigning null clears the value just as ResetItem does.
      get => _ITEM ?? string.Empty;
      set => _ITEM = value;
    }
    public bool ShouldSerializeItem() => _ITEM != null;
    public void ResetItem() => _ITEM = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
