// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// The contract Name and member Names label the message in generated schemas. On the wire only
  /// the numbers 1 to 15 identify fields, so renumbering a member breaks reading of payloads
  /// written earlier, while renaming a property does not.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"cf_slbm_trade_update")]
  public class CfSlbmTradeUpdate : global::ProtoBuf.IExtensible
  {
    public CfSlbmTradeUpdate() {}
    
    /// <summary>
    /// Every string here keeps one rule: null means unset and is skipped, and any other value, ""
    /// included, is written. AcctId = "" therefore makes ShouldSerializeAcctId true, though the
    /// getter returns "" either way.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// ExpiryDate is opaque text; no format is checked or parsed here, and whatever string is set
    /// is written unchanged.
    /// </summary>
    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    /// <summary>
    /// FillId is a string with no uniqueness check; two updates may carry the same FillId and this
    /// class does not notice.
    /// </summary>
    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    /// <summary>
    /// FillPrice is a whole long, so a double must be cast explicitly. The cast truncates toward
    /// zero: (long)101.95 gives 101 and (long)-101.95 gives -101.
    /// </summary>
    private long? _FILL_PRICE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"FILL_PRICE")]
    public long FillPrice
    {
      get => _FILL_PRICE ?? default;
      set => _FILL_PRICE = value;
    }
    public bool ShouldSerializeFillPrice() => _FILL_PRICE != null;
    public void ResetFillPrice() => _FILL_PRICE = null;

    /// <summary>
    /// FillQty is signed and unchecked, so zero and negative values are stored and written like any
    /// other. An unset FillQty also reads as 0, so test ShouldSerializeFillQty rather than the
    /// value to learn whether it was sent.
    /// </summary>
    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    public void ResetFillQty() => _FILL_QTY = null;

    /// <summary>
    /// InstrumentName follows the same string rule; the DefaultValue("") attribute names the same
    /// empty string the getter returns when the field is null.
    /// </summary>
    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// SettlementNum and SettlementType are independent; neither requires the other, and either may
    /// appear alone in a message.
    /// </summary>
    private string _SETTLEMENT_NUM;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"SETTLEMENT_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SettlementNum
    {
      get => _SETTLEMENT_NUM ?? string.Empty;
      set => _SETTLEMENT_NUM = value;
    }
    public bool ShouldSerializeSettlementNum() => _SETTLEMENT_NUM != null;
    public void ResetSettlementNum() => _SETTLEMENT_NUM = null;

    private string _SETTLEMENT_TYPE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SETTLEMENT_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SettlementType
    {
      get => _SETTLEMENT_TYPE ?? string.Empty;
      set => _SETTLEMENT_TYPE = value;
    }
    public bool ShouldSerializeSettlementType() => _SETTLEMENT_TYPE != null;
    public void ResetSettlementType() => _SETTLEMENT_TYPE = null;

    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    /// <summary>
    /// TradingSymbol (14) and SymbolName (13) are separate fields; nothing here derives one from
    /// the other or checks that they agree.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// TransType is free text with no allowed-value check; an unexpected value is kept and
    /// serialized again as is.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    /// <summary>
    /// ResetTransType puts the field back to null, so field 15 is left out of the next
    /// serialization; assigning "" instead keeps it on the wire.
    /// </summary>
    public void ResetTransType() => _TRANS_TYPE = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Data under numbers this contract lacks, say a field 16, is stored through this object and
    /// written back on the next serialization.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
