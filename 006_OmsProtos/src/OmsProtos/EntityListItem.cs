// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message type named entity_list_item. It is the element type of EntityList.Entities, and each
  /// instance also holds its own repeated ActExchDetails entries.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"entity_list_item")]
  public class EntityListItem : global::ProtoBuf.IExtensible
  {
    public EntityListItem() {}
    
    /// <summary>
    /// This is a repeated field with no presence flag: an empty list and a missing field look the
    /// same. Decoding into an instance that already holds entries appends to them rather than
    /// replacing them, so reuse a message only after clearing this list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ActExchDetails> _ACT_EXCH_DETAILS = new global::System.Collections.Generic.List<ActExchDetails>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ACT_EXCH_DETAILS")]
    public global::System.Collections.Generic.List<ActExchDetails> ActExchDetails => _ACT_EXCH_DETAILS;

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

    private string _FAMILY_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FAMILY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FamilyId
    {
      get => _FAMILY_ID ?? string.Empty;
      set => _FAMILY_ID = value;
    }
    public bool ShouldSerializeFamilyId() => _FAMILY_ID != null;
    public void ResetFamilyId() => _FAMILY_ID = null;

    /// <summary>
    /// Unset and empty are different states for Id. Id = "" still writes field 4, while ResetId
    /// removes it, even though both read back as "".
    /// </summary>
    private string _ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Id
    {
      get => _ID ?? string.Empty;
      set => _ID = value;
    }
    public bool ShouldSerializeId() => _ID != null;
    public void ResetId() => _ID = null;

    private string _NAME;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => _NAME ?? string.Empty;
      set => _NAME = value;
    }
    public bool ShouldSerializeName() => _NAME != null;
    public void ResetName() => _NAME = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// An unset UserPrivilege and one assigned 0 both read as 0. Only ShouldSerializeUserPrivilege
    /// shows whether field 7 will be written.
    /// </summary>
    private uint? _USER_PRIVILEGE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"USER_PRIVILEGE")]
    public uint UserPrivilege
    {
      get => _USER_PRIVILEGE ?? default;
      set => _USER_PRIVILEGE = value;
    }
    public bool ShouldSerializeUserPrivilege() => _USER_PRIVILEGE != null;
    public void ResetUserPrivilege() => _USER_PRIVILEGE = null;

    /// <summary>
    /// Holds fields from newer senders that this type does not declare, so they are written back
    /// unchanged.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
