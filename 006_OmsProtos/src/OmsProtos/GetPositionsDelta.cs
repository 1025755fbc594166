// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_positions_delta wraps one GetPositions as nested field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_positions_delta")]
  public class GetPositionsDelta : global::ProtoBuf.IExtensible
  {
    public GetPositionsDelta() {}
    
    /// <summary>
    /// The setter stores the reference it is given, not a copy. While the field is null it is
    /// omitted, and the getter returns null rather than an empty GetPositions.
    /// </summary>
    private GetPositions _POSITIONS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"POSITIONS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public GetPositions Positions
    {
      get => _POSITIONS;
      set => _POSITIONS = value;
    }

    /// <summary>
    /// Retains unknown wire fields across a read and write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
