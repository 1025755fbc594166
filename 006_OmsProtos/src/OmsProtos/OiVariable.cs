// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Pairs a string name with a 64-bit integer value as a protobuf-net message. Both are optional,
  /// and each tracks whether it was set on its own.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"oi_variable")]
  public class OiVariable : global::ProtoBuf.IExtensible
  {
    public OiVariable() {}
    
    private string _VARIABLE_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"VARIABLE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string VariableName
    {
      get => _VARIABLE_NAME ?? string.Empty;
      set => _VARIABLE_NAME = value;
    }
    public bool ShouldSerializeVariableName() => _VARIABLE_NAME != null;
    public void ResetVariableName() => _VARIABLE_NAME = null;

    /// <summary>
    /// The field is nullable so that an unset value and an explicit zero stay distinct. Both read
    /// as 0, but only the set one is written.
    /// </summary>
    private long? _VARIABLE_VALUE;
    /// <summary>
    /// The value is written as a plain varint, so a negative value such as -1 costs ten bytes on
    /// the wire while 1 costs one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"VARIABLE_VALUE")]
    public long VariableValue
    {
      get => _VARIABLE_VALUE ?? default;
      set => _VARIABLE_VALUE = value;
    }
    public bool ShouldSerializeVariableValue() => _VARIABLE_VALUE != null;
    public void ResetVariableValue() => _VARIABLE_VALUE = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
