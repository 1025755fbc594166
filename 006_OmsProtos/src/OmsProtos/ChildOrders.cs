// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// There are eleven optional members, three strings and eight longs, and each is written only
  /// when its backing field is non-null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"child_orders")]
  public class ChildOrders : global::ProtoBuf.IExtensible
  {
    public ChildOrders() {}
    
    /// <summary>
    /// ExchSeg, Token and TradingSymbol are all optional; an instance with none of them set
    /// serializes with no string fields at all.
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

    /// <summary>
    /// Token is a string, so a numeric-looking token keeps its leading zeros: "0042" is written and
    /// read back as "0042", not 42.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// The quantities (4 to 7) and amounts (8 to 11) are independent nullable longs; nothing
    /// computes an amount from a quantity or checks that the DAY_ and CF_ values agree.
    /// </summary>
    private long? _DAY_BUY_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"DAY_BUY_QTY")]
    public long DayBuyQty
    {
      get => _DAY_BUY_QTY ?? default;
      set => _DAY_BUY_QTY = value;
    }
    public bool ShouldSerializeDayBuyQty() => _DAY_BUY_QTY != null;
    public void ResetDayBuyQty() => _DAY_BUY_QTY = null;

    /// <summary>
    /// DaySellQty is signed, and nothing here rejects a negative value; it is stored and written as
    /// given.
    /// </summary>
    private long? _DAY_SELL_QTY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DAY_SELL_QTY")]
    public long DaySellQty
    {
      get => _DAY_SELL_QTY ?? default;
      set => _DAY_SELL_QTY = value;
    }
    public bool ShouldSerializeDaySellQty() => _DAY_SELL_QTY != null;
    public void ResetDaySellQty() => _DAY_SELL_QTY = null;

    /// <summary>
    /// Each CF_ member pairs with a DAY_ one by name only. A message may carry DayBuyQty without
    /// CfBuyQty, and the reader then sees CfBuyQty as 0.
    /// </summary>
    private long? _CF_BUY_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CF_BUY_QTY")]
    public long CfBuyQty
    {
      get => _CF_BUY_QTY ?? default;
      set => _CF_BUY_QTY = value;
    }
    public bool ShouldSerializeCfBuyQty() => _CF_BUY_QTY != null;
    public void ResetCfBuyQty() => _CF_BUY_QTY = null;

    private long? _CF_SELL_QTY;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"CF_SELL_QTY")]
    public long CfSellQty
    {
      get => _CF_SELL_QTY ?? default;
      set => _CF_SELL_QTY = value;
    }
    public bool ShouldSerializeCfSellQty() => _CF_SELL_QTY != null;
    public void ResetCfSellQty() => _CF_SELL_QTY = null;

    /// <summary>
    /// Amounts are whole longs like the quantities; a double needs an explicit cast, which
    /// truncates, so (long)250.75 gives 250.
    /// </summary>
    private long? _DAY_BUY_AMT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DAY_BUY_AMT")]
    public long DayBuyAmt
    {
      get => _DAY_BUY_AMT ?? default;
      set => _DAY_BUY_AMT = value;
    }
    public bool ShouldSerializeDayBuyAmt() => _DAY_BUY_AMT != null;
    public void ResetDayBuyAmt() => _DAY_BUY_AMT = null;

    private long? _DAY_SELL_AMT;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"DAY_SELL_AMT")]
    public long DaySellAmt
    {
      get => _DAY_SELL_AMT ?? default;
      set => _DAY_SELL_AMT = value;
    }
    public bool ShouldSerializeDaySellAmt() => _DAY_SELL_AMT != null;
    public void ResetDaySellAmt() => _DAY_SELL_AMT = null;

    private long? _CF_BUY_AMT;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"CF_BUY_AMT")]
    public long CfBuyAmt
    {
      get => _CF_BUY_AMT ?? default;
      set => _CF_BUY_AMT = value;
    }
    public bool ShouldSerializeCfBuyAmt() => _CF_BUY_AMT != null;
    public void ResetCfBuyAmt() => _CF_BUY_AMT = null;

    /// <summary>
    /// ResetCfSellAmt returns the field to null, so the getter yields 0 and field 11 is left out;
    /// assigning 0 instead keeps a 0 on the wire.
    /// </summary>
    private long? _CF_SELL_AMT;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"CF_SELL_AMT")]
    public long CfSellAmt
    {
      get => _CF_SELL_AMT ?? default;
      set => _CF_SELL_AMT = value;
    }
    public bool ShouldSerializeCfSellAmt() => _CF_SELL_AMT != null;
    public void ResetCfSellAmt() => _CF_SELL_AMT = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Unknown fields read into a ChildOrders instance are kept here and go back out when it is
    /// serialized.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
