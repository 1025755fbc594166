// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Seven optional fields of mixed types. Each getter hides absence behind "" or 0, and each
  /// ShouldSerialize method reports whether its field is actually set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"non_poa_holdings")]
  public class NonPoaHoldings : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Instances start with every field absent.
    /// </summary>
    public NonPoaHoldings() {}
    
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    /// <summary>
    /// protobuf-net uses this presence check when writing. An AcctId set to "" still counts as
    /// present.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _DP_ACCT_NUM;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DP_ACCT_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DpAcctNum
    {
      get => _DP_ACCT_NUM ?? string.Empty;
      set => _DP_ACCT_NUM = value;
    }
    public bool ShouldSerializeDpAcctNum() => _DP_ACCT_NUM != null;
    public void ResetDpAcctNum() => _DP_ACCT_NUM = null;

    private string _ISIN;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ISIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Isin
    {
      get => _ISIN ?? string.Empty;
      set => _ISIN = value;
    }
    public bool ShouldSerializeIsin() => _ISIN != null;
    public void ResetIsin() => _ISIN = null;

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
    /// T1Qty is a string while TotalQty below is a double, so the two cannot be compared without a
    /// conversion. This class converts neither.
    /// </summary>
    private string _T1_QTY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"T1_QTY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string T1Qty
    {
      get => _T1_QTY ?? string.Empty;
      set => _T1_QTY = value;
    }
    public bool ShouldSerializeT1Qty() => _T1_QTY != null;
    public void ResetT1Qty() => _T1_QTY = null;

    /// <summary>
    /// This double quantity reads 0.0 when unset. Fractional values are kept as doubles: 2.5
    /// round-trips exactly, while 0.1 is stored as its nearest binary value.
    /// </summary>
    private double? _TOTAL_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TOTAL_QTY")]
    public double TotalQty
    {
      get => _TOTAL_QTY ?? default;
      set => _TOTAL_QTY = value;
    }
    public bool ShouldSerializeTotalQty() => _TOTAL_QTY != null;
    public void ResetTotalQty() => _TOTAL_QTY = null;

    /// <summary>
    /// Held as a long, so it carries whole numbers only; 0 is returned when absent.
    /// </summary>
    private long? _UPLOAD_PRICE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"UPLOAD_PRICE")]
    public long UploadPrice
    {
      get => _UPLOAD_PRICE ?? default;
      set => _UPLOAD_PRICE = value;
    }
    /// <summary>
    /// True after any assignment, including UploadPrice = 0.
    /// </summary>
    public bool ShouldSerializeUploadPrice() => _UPLOAD_PRICE != null;
    public void ResetUploadPrice() => _UPLOAD_PRICE = null;

    /// <summary>
    /// Unknown-field store for this message. protobuf-net fills it while reading any tag outside 1
    /// to 7.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
