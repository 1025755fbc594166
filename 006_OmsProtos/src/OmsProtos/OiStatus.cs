// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds two optional strings, a status and an identifier, as a protobuf-net message. Each field
  /// tracks whether it was set through its own nullable backing field.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"oi_status")]
  public class OiStatus : global::ProtoBuf.IExtensible
  {
    public OiStatus() {}
    
    private string _OI_STATUS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"OI_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OI_STATUS
    {
      get => _OI_STATUS ?? string.Empty;
      set => _OI_STATUS = value;
    }
    /// <summary>
    /// The serializer finds these methods only by exact name match with the property. Renaming
    /// OI_STATUS therefore means renaming both methods as well.
    /// </summary>
    public bool ShouldSerializeOI_STATUS() => _OI_STATUS != null;
    public void ResetOI_STATUS() => _OI_STATUS = null;

    private string _OI_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"OI_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OiId
    {
      get => _OI_ID ?? string.Empty;
      set => _OI_ID = value;
    }
    public bool ShouldSerializeOiId() => _OI_ID != null;
    /// <summary>
    /// Resetting puts the field back to null. Field 2 is then skipped on the next write, and the
    /// getter reads empty.
    /// </summary>
    public void ResetOiId() => _OI_ID = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
