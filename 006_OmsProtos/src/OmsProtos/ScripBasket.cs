// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Marks the class as a protobuf-net contract. The contract name and each ProtoMember number
  /// decide how fields appear on the wire, not the C# property names, so renumbering a member
  /// breaks messages already written.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"scrip_basket")]
  public class ScripBasket : global::ProtoBuf.IExtensible
  {
    public ScripBasket() {}
    
    private string _BASKET_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BASKET_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketName
    {
      // Returns an empty string while the field is unset, so this getter can't tell unset from
      // empty. ShouldSerializeBasketName tracks presence through the null backing field instead.
      get => _BASKET_NAME ?? string.Empty;
      set => _BASKET_NAME = value;
    }
    public bool ShouldSerializeBasketName() => _BASKET_NAME != null;
    public void ResetBasketName() => _BASKET_NAME = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Has no presence methods, and unlike the string getters this one can return null, so callers
    /// must check before indexing.
    /// </summary>
    private double[] _MARGIN_PERCS;
    [global::ProtoBuf.ProtoMember(3, Name=@"MARGIN_PERCS")]
    public double[] MarginPercs
    {
      get => _MARGIN_PERCS;
      set => _MARGIN_PERCS = value;
    }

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

    /// <summary>
    /// Readonly and created up front, so Tokens is never null. With no setter, received entries can
    /// only be added to this same list instead of replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _TOKENS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(5, Name=@"TOKENS")]
    public global::System.Collections.Generic.List<string> Tokens => _TOKENS;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
