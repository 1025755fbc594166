// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_product_conversion")]
  public class RedProductConversion : global::ProtoBuf.IExtensible
  {
    public RedProductConversion() {}
    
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

    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    public void ResetFillQty() => _FILL_QTY = null;

    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      get => _MSG_FLAG ?? default;
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    private string _PREV_PRODUCT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PREV_PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PrevProduct
    {
      get => _PREV_PRODUCT ?? string.Empty;
      set => _PREV_PRODUCT = value;
    }
    public bool ShouldSerializePrevProduct() => _PREV_PRODUCT != null;
    public void ResetPrevProduct() => _PREV_PRODUCT = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
