// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Element type of AlgoQuicks.MultiOrders. Each list item is encoded as one nested message inside
  /// the parent's field 17, and the items keep their list order.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_quicks_multi")]
  public class AlgoQuicksMulti : global::ProtoBuf.IExtensible
  {
    public AlgoQuicksMulti() {}
    
    /// <summary>
    /// QtyToFill reads 0 both when unset and when set to 0. ShouldSerializeQtyToFill separates the
    /// two cases.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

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
    /// TransType is a free string. No set of allowed values is checked, and an unset value reads
    /// "".
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// Fields with unknown numbers inside an item are kept here and written back with that item.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
