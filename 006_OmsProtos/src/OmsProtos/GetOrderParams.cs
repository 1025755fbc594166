// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_order_params carries a single optional string in field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_order_params")]
  public class GetOrderParams : global::ProtoBuf.IExtensible
  {
    public GetOrderParams() {}
    
    /// <summary>
    /// EntityId reads as an empty string when unset. ShouldSerializeEntityId reports whether field
    /// 1 will be written, and an explicitly assigned "" counts as present.
    /// </summary>
    private string _ENTITY_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ENTITY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EntityId
    {
      get => _ENTITY_ID ?? string.Empty;
      set => _ENTITY_ID = value;
    }
    public bool ShouldSerializeEntityId() => _ENTITY_ID != null;
    public void ResetEntityId() => _ENTITY_ID = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
