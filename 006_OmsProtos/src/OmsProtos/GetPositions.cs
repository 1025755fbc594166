// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_positions has 21 fields: optional strings, optional signed and unsigned integers,
  /// and one repeated nested list. GetPositionsDelta embeds it as a nested message.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_positions")]
  public class GetPositions : global::ProtoBuf.IExtensible
  {
    public GetPositions() {}
    
    /// <summary>
    /// AcctId is absent while its backing field is null. Assigning "" makes field 1 present, so it
    /// is written as an empty string.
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

    /// <summary>
    /// AlertMode is a plain string rather than an enum, so any text is accepted and stored
    /// unchanged.
    /// </summary>
    private string _ALERT_MODE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALERT_MODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlertMode
    {
      get => _ALERT_MODE ?? string.Empty;
      set => _ALERT_MODE = value;
    }
    public bool ShouldSerializeAlertMode() => _ALERT_MODE != null;
    public void ResetAlertMode() => _ALERT_MODE = null;

    /// <summary>
    /// CfBuyAmt, CfBuyQty, CfSellAmt and CfSellQty (fields 3 to 6) each have their own presence
    /// flag, so a sender can set just one side. Each reads 0 when unset, and being signed, each
    /// keeps negative values as sent.
    /// </summary>
    private long? _CF_BUY_AMT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CF_BUY_AMT")]
    public long CfBuyAmt
    {
      get => _CF_BUY_AMT ?? default;
      set => _CF_BUY_AMT = value;
    }
    public bool ShouldSerializeCfBuyAmt() => _CF_BUY_AMT != null;
    public void ResetCfBuyAmt() => _CF_BUY_AMT = null;

    private long? _CF_BUY_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CF_BUY_QTY")]
    public long CfBuyQty
    {
      get => _CF_BUY_QTY ?? default;
      set => _CF_BUY_QTY = value;
    }
    public bool ShouldSerializeCfBuyQty() => _CF_BUY_QTY != null;
    public void ResetCfBuyQty() => _CF_BUY_QTY = null;

    private long? _CF_SELL_AMT;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CF_SELL_AMT")]
    public long CfSellAmt
    {
      get => _CF_SELL_AMT ?? default;
      set => _CF_SELL_AMT = value;
    }
    public bool ShouldSerializeCfSellAmt() => _CF_SELL_AMT != null;
    public void ResetCfSellAmt() => _CF_SELL_AMT = null;

    private long? _CF_SELL_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CF_SELL_QTY")]
    public long CfSellQty
    {
      get => _CF_SELL_QTY ?? default;
      set => _CF_SELL_QTY = value;
    }
    public bool ShouldSerializeCfSellQty() => _CF_SELL_QTY != null;
    public void ResetCfSellQty() => _CF_SELL_QTY = null;

    /// <summary>
    /// The property shares its name with its element type. C# resolves ChildOrders by context here.
    /// The list is get-only, never null, and filled in place.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ChildOrders> _CHILD_ORDERS = new global::System.Collections.Generic.List<ChildOrders>();
    [global::ProtoBuf.ProtoMember(7, Name=@"CHILD_ORDERS")]
    public global::System.Collections.Generic.List<ChildOrders> ChildOrders => _CHILD_ORDERS;

    /// <summary>
    /// DayBuyQty and DaySellQty are fields 8 and 9. Their amounts sit at fields 20 and 21, declared
    /// after UpdateTime. Tag numbers, not member order, decide the wire layout. Reordering
    /// declarations changes nothing on the wire, but renumbering breaks readers of data already
    /// written.
    /// </summary>
    private long? _DAY_BUY_QTY;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DAY_BUY_QTY")]
    public long DayBuyQty
    {
      get => _DAY_BUY_QTY ?? default;
      set => _DAY_BUY_QTY = value;
    }
    public bool ShouldSerializeDayBuyQty() => _DAY_BUY_QTY != null;
    public void ResetDayBuyQty() => _DAY_BUY_QTY = null;

    private long? _DAY_SELL_QTY;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"DAY_SELL_QTY")]
    public long DaySellQty
    {
      get => _DAY_SELL_QTY ?? default;
      set => _DAY_SELL_QTY = value;
    }
    public bool ShouldSerializeDaySellQty() => _DAY_SELL_QTY != null;
    public void ResetDaySellQty() => _DAY_SELL_QTY = null;

    /// <summary>
    /// ExchSeg reads as an empty string until set and is written as field 10 only while its backing
    /// field is non-null.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// IndClosePrice is kept as a raw long with no scaling or conversion here. A 0 reading may mean
    /// unset, so check ShouldSerializeIndClosePrice.
    /// </summary>
    private long? _IND_CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"IND_CLOSE_PRICE")]
    public long IndClosePrice
    {
      get => _IND_CLOSE_PRICE ?? default;
      set => _IND_CLOSE_PRICE = value;
    }
    public bool ShouldSerializeIndClosePrice() => _IND_CLOSE_PRICE != null;
    public void ResetIndClosePrice() => _IND_CLOSE_PRICE = null;

    /// <summary>
    /// InstrumentName follows the same null-means-absent rule, on field 12.
    /// </summary>
    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// Ltp (field 13), PrevClose (14) and UndLtp (16) are separate longs with separate presence
    /// flags. Sending one does not imply the others.
    /// </summary>
    private long? _LTP;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"LTP")]
    public long Ltp
    {
      get => _LTP ?? default;
      set => _LTP = value;
    }
    public bool ShouldSerializeLtp() => _LTP != null;
    public void ResetLtp() => _LTP = null;

    private long? _PREV_CLOSE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"PREV_CLOSE")]
    public long PrevClose
    {
      get => _PREV_CLOSE ?? default;
      set => _PREV_CLOSE = value;
    }
    public bool ShouldSerializePrevClose() => _PREV_CLOSE != null;
    public void ResetPrevClose() => _PREV_CLOSE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private long? _UND_LTP;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"UND_LTP")]
    public long UndLtp
    {
      get => _UND_LTP ?? default;
      set => _UND_LTP = value;
    }
    public bool ShouldSerializeUndLtp() => _UND_LTP != null;
    public void ResetUndLtp() => _UND_LTP = null;

    /// <summary>
    /// Token is held as a string, not a number, so leading zeros or non-digit text pass through
    /// unchanged.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// TradingSymbol reads as an empty string when unset and is written as field 18 only while set.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// UpdateTime is unsigned, field 19. It reads 0 when unset, the same as in GetAllPositions.
    /// </summary>
    private ulong? _UPDATE_TIME;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"UPDATE_TIME")]
    public ulong UpdateTime
    {
      get => _UPDATE_TIME ?? default;
      set => _UPDATE_TIME = value;
    }
    public bool ShouldSerializeUpdateTime() => _UPDATE_TIME != null;
    public void ResetUpdateTime() => _UPDATE_TIME = null;

    /// <summary>
    /// DayBuyAmt and DaySellAmt are declared after UpdateTime and carry the highest tags, 20 and
    /// 21. Each reads 0 until assigned.
    /// </summary>
    private long? _DAY_BUY_AMT;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"DAY_BUY_AMT")]
    public long DayBuyAmt
    {
      get => _DAY_BUY_AMT ?? default;
      set => _DAY_BUY_AMT = value;
    }
    public bool ShouldSerializeDayBuyAmt() => _DAY_BUY_AMT != null;
    public void ResetDayBuyAmt() => _DAY_BUY_AMT = null;

    private long? _DAY_SELL_AMT;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"DAY_SELL_AMT")]
    public long DaySellAmt
    {
      get => _DAY_SELL_AMT ?? default;
      set => _DAY_SELL_AMT = value;
    }
    public bool ShouldSerializeDaySellAmt() => _DAY_SELL_AMT != null;
    public void ResetDaySellAmt() => _DAY_SELL_AMT = null;

    /// <summary>
    /// Keeps undeclared wire fields so they are written back out on re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
