// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Describes one entry of OrderMargin's repeated basket list: segment and routing strings, price,
  /// price type, product, quantity, token, transaction type and trigger price, ten optional fields
  /// in all. Inside its parent it is written as a nested, length-prefixed message. Its field
  /// numbers 1 to 10 therefore belong to it alone and do not clash with the parent's numbers. As in
  /// the other messages, unset fields are skipped on write and read back as 0 or empty.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"order_margin_basket")]
  public class OrderMarginBasket : global::ProtoBuf.IExtensible
  {
    public OrderMarginBasket() {}
    
    /// <summary>
    /// The field names match OrderMargin's, but the numbers differ: ExchSeg is 1 here and 4 there.
    /// Copying between the two types must therefore go by property, not by field number.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    /// <summary>
    /// A nullable 64-bit value. An entry with PriceToFill explicitly set to 0 writes field 4 as 20
    /// 00, while an entry that never set it writes nothing.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// Field 7 has tag 0x38. A quantity of 100 encodes as 38 64: one byte of tag and one of value.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// A string field is written as tag 0x42, then the UTF-8 byte length, then the bytes. A token
    /// set to the empty string therefore costs exactly two bytes, 42 00.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// Field 10 takes a one-byte tag, 0x50 for a varint. Numbers 11 to 15 would also take one-byte
    /// tags.
    /// </summary>
    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    /// <summary>
    /// A per-entry store for unknown fields, so each basket in a parent's list carries its own
    /// unread data through a read and rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
