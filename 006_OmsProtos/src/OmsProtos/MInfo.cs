// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// The contract name m_info, not the class name, is what protobuf-net uses as the message name
  /// when it describes this type, for example in a generated .proto schema.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"m_info")]
  public class MInfo : global::ProtoBuf.IExtensible
  {
    public MInfo() {}
    
    private string _DESIGNATION;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DESIGNATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Designation
    {
      get => _DESIGNATION ?? string.Empty;
      set => _DESIGNATION = value;
    }
    /// <summary>
    /// Presence comes from the backing field, not the getter: Designation = "" makes this true and
    /// writes an empty field, while Designation = null acts like ResetDesignation and leaves the
    /// field off the wire.
    /// </summary>
    public bool ShouldSerializeDesignation() => _DESIGNATION != null;
    public void ResetDesignation() => _DESIGNATION = null;

    private string _NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => _NAME ?? string.Empty;
      set => _NAME = value;
    }
    public bool ShouldSerializeName() => _NAME != null;
    public void ResetName() => _NAME = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
