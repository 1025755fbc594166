// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Carries two optional strings, an optional integer flag and a repeated string list as a
  /// protobuf-net message. The scalars track presence through their backing fields, which the
  /// ShouldSerialize methods expose. The list has no presence, so an empty list encodes the same as
  /// an absent one.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"product_info")]
  public class ProductInfo : global::ProtoBuf.IExtensible
  {
    public ProductInfo() {}
    
    private string _ALIAS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALIAS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Alias
    {
      // An unset Alias reads as an empty string, so only ShouldSerializeAlias tells "" apart from
      // absent. Assigning null makes the field unset again.
      get => _ALIAS ?? string.Empty;
      set => _ALIAS = value;
    }
    public bool ShouldSerializeAlias() => _ALIAS != null;
    public void ResetAlias() => _ALIAS = null;

    /// <summary>
    /// The list is created once and never replaced, so callers and deserialization add items into
    /// it. Each string becomes one repeated entry, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _EXCH_SEGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"EXCH_SEGS")]
    public global::System.Collections.Generic.List<string> ExchSegs => _EXCH_SEGS;

    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      get => _MSG_FLAG ?? default;
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
