// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds an assign_scrip_group protobuf message that protobuf-net reads and writes through the
  /// attributed members. It carries a profile name, a list of scrip group names, and a source
  /// broker id and user id. Each string keeps a null backing field to mean absent, reads back as
  /// empty, and is written only when it was set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"assign_scrip_group")]
  public class AssignScripGroup : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates instances through this public parameterless constructor when reading a
    /// message, so it must stay public and take no arguments.
    /// </summary>
    public AssignScripGroup() {}
    
    private string _PROFILE_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PROFILE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProfileName
    {
      get => _PROFILE_NAME ?? string.Empty;
      set => _PROFILE_NAME = value;
    }
    /// <summary>
    /// This is true after any non-null assignment, including an empty string, so ProfileName = ""
    /// still puts field 1 on the wire while an unset name does not.
    /// </summary>
    public bool ShouldSerializeProfileName() => _PROFILE_NAME != null;
    public void ResetProfileName() => _PROFILE_NAME = null;

    /// <summary>
    /// The list is readonly and never null: protobuf-net appends each element it reads into this
    /// same list and writes each string as its own field 2 entry, so an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _SCRIP_GROUP_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"SCRIP_GROUP_NAMES")]
    public global::System.Collections.Generic.List<string> ScripGroupNames => _SCRIP_GROUP_NAMES;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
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
