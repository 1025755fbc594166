// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds one position entry; PositionsSpanCalc carries these in its Positions list. Seven members
  /// are strings and three are signed long quantities, each optional and read back as empty or zero
  /// when unset.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"position_data_span")]
  public class PositionDataSpan : global::ProtoBuf.IExtensible
  {
    public PositionDataSpan() {}
    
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
    /// Kept as text: no date is parsed or validated here, and an unset expiry reads as an empty
    /// string.
    /// </summary>
    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// No relation to OpenBuyQty or OpenSellQty is enforced. A sender can set NetQty to 10 with
    /// both open quantities unset, and a reader then sees 10, 0 and 0.
    /// </summary>
    private long? _NET_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NET_QTY")]
    public long NetQty
    {
      get => _NET_QTY ?? default;
      set => _NET_QTY = value;
    }
    /// <summary>
    /// Zero and unset read the same from NetQty. This check on the backing field is the only way to
    /// learn whether field 4 was present.
    /// </summary>
    public bool ShouldSerializeNetQty() => _NET_QTY != null;
    public void ResetNetQty() => _NET_QTY = null;

    private long? _OPEN_BUY_QTY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"OPEN_BUY_QTY")]
    public long OpenBuyQty
    {
      get => _OPEN_BUY_QTY ?? default;
      set => _OPEN_BUY_QTY = value;
    }
    public bool ShouldSerializeOpenBuyQty() => _OPEN_BUY_QTY != null;
    public void ResetOpenBuyQty() => _OPEN_BUY_QTY = null;

    /// <summary>
    /// As a signed long it accepts negative values, each taking ten bytes as a varint. The sign is
    /// not checked here.
    /// </summary>
    private long? _OPEN_SELL_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"OPEN_SELL_QTY")]
    public long OpenSellQty
    {
      get => _OPEN_SELL_QTY ?? default;
      set => _OPEN_SELL_QTY = value;
    }
    public bool ShouldSerializeOpenSellQty() => _OPEN_SELL_QTY != null;
    public void ResetOpenSellQty() => _OPEN_SELL_QTY = null;

    /// <summary>
    /// Plain text, compared or interpreted only by callers. An unset value and an explicit "" read
    /// the same.
    /// </summary>
    private string _OPTION_TYPE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"OPTION_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OptionType
    {
      get => _OPTION_TYPE ?? string.Empty;
      set => _OPTION_TYPE = value;
    }
    public bool ShouldSerializeOptionType() => _OPTION_TYPE != null;
    public void ResetOptionType() => _OPTION_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// A string rather than a number, unlike the long quantities here. So "0" and "" are different
    /// values, and nothing is parsed or range-checked.
    /// </summary>
    private string _STRIKE_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"STRIKE_PRICE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StrikePrice
    {
      get => _STRIKE_PRICE ?? string.Empty;
      set => _STRIKE_PRICE = value;
    }
    public bool ShouldSerializeStrikePrice() => _STRIKE_PRICE != null;
    public void ResetStrikePrice() => _STRIKE_PRICE = null;

    /// <summary>
    /// Follows the same null-to-empty rule. Reset clears it so field 10 is left off the wire.
    /// </summary>
    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    /// <summary>
    /// Holds unknown fields from the wire so a positions message can be re-sent without losing
    /// them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
