// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Carries the protobuf message name config_data. On the binary wire only the numbers in each
  /// ProtoMember travel, so renumbering a member breaks exchange with a peer that uses the current
  /// numbers, while renaming a property does not.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"config_data")]
  public class ConfigData : global::ProtoBuf.IExtensible
  {
    public ConfigData() {}
    
    /// <summary>
    /// Null means the field is absent. The getter turns null into an empty string, so it hides that
    /// state. ShouldSerializeBrokerId, which protobuf-net finds by the
    /// ShouldSerialize-plus-property-name convention, uses the same null check to decide whether
    /// field 1 is written.
    /// </summary>
    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    private string _DATA;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DATA")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Data
    {
      get => _DATA ?? string.Empty;
      set => _DATA = value;
    }
    public bool ShouldSerializeData() => _DATA != null;
    public void ResetData() => _DATA = null;

    private string _GROUP;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GROUP")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Group
    {
      get => _GROUP ?? string.Empty;
      set => _GROUP = value;
    }
    public bool ShouldSerializeGroup() => _GROUP != null;
    public void ResetGroup() => _GROUP = null;

    private string _NAME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => _NAME ?? string.Empty;
      set => _NAME = value;
    }
    public bool ShouldSerializeName() => _NAME != null;
    public void ResetName() => _NAME = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers this class does not declare, so a read
    /// followed by a write keeps them. It stays null until protobuf-net asks with createIfMissing
    /// true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
