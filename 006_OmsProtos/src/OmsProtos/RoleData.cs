// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Pairs a role name with its list of items. RoleItems is created empty and is never null, and
  /// each RoleItem is written as its own nested message under field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"role_data")]
  public class RoleData : global::ProtoBuf.IExtensible
  {
    public RoleData() {}
    
    private readonly global::System.Collections.Generic.List<RoleItem> _ROLE_ITEMS = new global::System.Collections.Generic.List<RoleItem>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ROLE_ITEMS")]
    public global::System.Collections.Generic.List<RoleItem> RoleItems => _ROLE_ITEMS;

    private string _ROLE_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ROLE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RoleName
    {
      // An unset role name reads as empty text, so code that keys roles by name would merge unset
      // and empty names unless it checks ShouldSerializeRoleName.
      get => _ROLE_NAME ?? string.Empty;
      set => _ROLE_NAME = value;
    }
    public bool ShouldSerializeRoleName() => _ROLE_NAME != null;
    public void ResetRoleName() => _ROLE_NAME = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
