// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"sip_basket")]
  public class SIPBasket : global::ProtoBuf.IExtensible
  {
    public SIPBasket() {}
    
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

    /// <summary>
    /// A null backing field means unset, and the getter turns it into an empty string.
    /// ShouldSerializeExchSeg reports presence from the field rather than the value, so an assigned
    /// "" is still written as tag 1 with length zero. Only ResetExchSeg or assigning null leaves it
    /// out.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// Token and TradingSymbol are tags 5 and 6 here but tags 108 and 109 in SafBroadcastParams, so
    /// values move between the two contracts only through the properties.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Holds fields that a stream carries under tags this contract does not declare, so they are
    /// written back on the next serialization. It stays null until the first such field arrives or
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
