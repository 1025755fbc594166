// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Both members are nested messages that start null. A payload without field 1 or 2 leaves that
  /// property null, and a null member writes nothing for its field, so callers must check Limits
  /// and Margins before dereferencing them.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"red_param")]
  public class RedParam : global::ProtoBuf.IExtensible
  {
    public RedParam() {}
    
    private Limits _LIMITS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LIMITS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Limits Limits
    {
      get => _LIMITS;
      set => _LIMITS = value;
    }

    private RedMarginParam _MARGINS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MARGINS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public RedMarginParam Margins
    {
      get => _MARGINS;
      set => _MARGINS = value;
    }

    /// <summary>
    /// Holds fields found on read that this contract does not declare, so they survive a
    /// read-then-write round trip; it is created only when protobuf-net asks with createIfMissing
    /// set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
