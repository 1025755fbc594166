// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"aggr_fills_data")]
  public class AggrFillsData : global::ProtoBuf.IExtensible
  {
    public AggrFillsData() {}
    
    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    /// <summary>
    /// Value members keep presence in a nullable backing field. The public getter turns absence
    /// into 0, so a fill with price 0 and a fill with no price look alike unless
    /// ShouldSerializeFillPrice is checked.
    /// </summary>
    private long? _FILL_PRICE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"FILL_PRICE")]
    public long FillPrice
    {
      get => _FILL_PRICE ?? default;
      // Any assignment, 0 included, makes the field present; for example, FillPrice = 0 turns
      // ShouldSerializeFillPrice true and writes field 2 with value 0.
      set => _FILL_PRICE = value;
    }
    public bool ShouldSerializeFillPrice() => _FILL_PRICE != null;
    /// <summary>
    /// After this call FillPrice reads 0 again and field 2 is left out.
    /// </summary>
    public void ResetFillPrice() => _FILL_PRICE = null;

    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    public void ResetFillQty() => _FILL_QTY = null;

    /// <summary>
    /// Stored as a raw long; this class fixes no time unit or epoch for it.
    /// </summary>
    private long? _FILL_TIME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"FILL_TIME")]
    public long FillTime
    {
      get => _FILL_TIME ?? default;
      set => _FILL_TIME = value;
    }
    public bool ShouldSerializeFillTime() => _FILL_TIME != null;
    public void ResetFillTime() => _FILL_TIME = null;

    /// <summary>
    /// Unsigned, so it cannot hold negative values; it reads 0 when absent.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    /// <summary>
    /// TotalFillAmt and TotalFillQty are stored as sent; nothing here checks them against
    /// FillPrice, FillQty or each other.
    /// </summary>
    private long? _TOTAL_FILL_AMT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TOTAL_FILL_AMT")]
    public long TotalFillAmt
    {
      get => _TOTAL_FILL_AMT ?? default;
      set => _TOTAL_FILL_AMT = value;
    }
    public bool ShouldSerializeTotalFillAmt() => _TOTAL_FILL_AMT != null;
    public void ResetTotalFillAmt() => _TOTAL_FILL_AMT = null;

    private long? _TOTAL_FILL_QTY;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"TOTAL_FILL_QTY")]
    public long TotalFillQty
    {
      get => _TOTAL_FILL_QTY ?? default;
      set => _TOTAL_FILL_QTY = value;
    }
    public bool ShouldSerializeTotalFillQty() => _TOTAL_FILL_QTY != null;
    public void ResetTotalFillQty() => _TOTAL_FILL_QTY = null;

    /// <summary>
    /// An absent value reads as false, the same as an explicit false; ShouldSerializeTrdbustInd
    /// tells the two apart.
    /// </summary>
    private bool? _TRDBUST_IND;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"TRDBUST_IND")]
    public bool TrdbustInd
    {
      get => _TRDBUST_IND ?? default;
      set => _TRDBUST_IND = value;
    }
    /// <summary>
    /// Stays false until TrdbustInd is assigned, so a false that was set is written while an
    /// untouched one is not.
    /// </summary>
    public bool ShouldSerializeTrdbustInd() => _TRDBUST_IND != null;
    public void ResetTrdbustInd() => _TRDBUST_IND = null;

    /// <summary>
    /// Unknown fields read from the wire are parked here and written again on output.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
