// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Twenty-three optional members, made up of strings, longs, ulongs, an int and doubles. Each
  /// tracks presence the same way: a null backing field means absent and is skipped on output,
  /// while the getter returns "" or 0.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_executor")]
  public class AlgoExecutor : global::ProtoBuf.IExtensible
  {
    public AlgoExecutor() {}
    
    private string _ALGO_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALGO_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoName
    {
      get => _ALGO_NAME ?? string.Empty;
      set => _ALGO_NAME = value;
    }
    public bool ShouldSerializeAlgoName() => _ALGO_NAME != null;
    public void ResetAlgoName() => _ALGO_NAME = null;

    /// <summary>
    /// AlgoStatus is a string rather than an enum, so any text is accepted and sent.
    /// </summary>
    private string _ALGO_STATUS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALGO_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoStatus
    {
      get => _ALGO_STATUS ?? string.Empty;
      set => _ALGO_STATUS = value;
    }
    public bool ShouldSerializeAlgoStatus() => _ALGO_STATUS != null;
    public void ResetAlgoStatus() => _ALGO_STATUS = null;

    /// <summary>
    /// Reads 0 when absent; since 0 is also a possible ulong value, check
    /// ShouldSerializeBasketOrderId before treating the value as a real id.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    /// <summary>
    /// BlockOrdQty and TotalOrdQty are independent fields; no relation between them is enforced
    /// here.
    /// </summary>
    private long? _BLOCK_ORD_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BLOCK_ORD_QTY")]
    public long BlockOrdQty
    {
      get => _BLOCK_ORD_QTY ?? default;
      set => _BLOCK_ORD_QTY = value;
    }
    public bool ShouldSerializeBlockOrdQty() => _BLOCK_ORD_QTY != null;
    public void ResetBlockOrdQty() => _BLOCK_ORD_QTY = null;

    /// <summary>
    /// The basket, line and sub-line ids are carried as fields 3, 5 and 8, and each may be set or
    /// absent on its own.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    /// <summary>
    /// Stored as a plain int; this class gives the value no meaning and does not check it against
    /// any set of flags.
    /// </summary>
    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      get => _MSG_FLAG ?? default;
      // Assigning 0 marks the flag present, so field 6 is written with value 0.
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    /// <summary>
    /// A string carried through untouched; when unset it reads as "" and is not written.
    /// </summary>
    private string _PASSTHROUGH;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"PASSTHROUGH")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Passthrough
    {
      get => _PASSTHROUGH ?? string.Empty;
      set => _PASSTHROUGH = value;
    }
    public bool ShouldSerializePassthrough() => _PASSTHROUGH != null;
    public void ResetPassthrough() => _PASSTHROUGH = null;

    /// <summary>
    /// Reading 0 does not prove field 8 was sent; ShouldSerializeSubLineOrderId reports whether it
    /// was.
    /// </summary>
    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    private long? _TOTAL_ORD_QTY;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TOTAL_ORD_QTY")]
    public long TotalOrdQty
    {
      get => _TOTAL_ORD_QTY ?? default;
      set => _TOTAL_ORD_QTY = value;
    }
    public bool ShouldSerializeTotalOrdQty() => _TOTAL_ORD_QTY != null;
    public void ResetTotalOrdQty() => _TOTAL_ORD_QTY = null;

    /// <summary>
    /// EndTime (field 10) and StartTime (field 17) are independent; nothing here checks that one
    /// precedes the other, and an absent value reads as 0.
    /// </summary>
    private long? _END_TIME;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"END_TIME")]
    public long EndTime
    {
      get => _END_TIME ?? default;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    /// <summary>
    /// ExecVenue is a free string; values are not checked against any list here.
    /// </summary>
    private string _EXEC_VENUE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"EXEC_VENUE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExecVenue
    {
      get => _EXEC_VENUE ?? string.Empty;
      set => _EXEC_VENUE = value;
    }
    public bool ShouldSerializeExecVenue() => _EXEC_VENUE != null;
    public void ResetExecVenue() => _EXEC_VENUE = null;

    /// <summary>
    /// A double with presence tracking that reads 0.0 when absent; a NaN or negative value is
    /// stored and sent as given.
    /// </summary>
    private double? _POV_PERC;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"POV_PERC")]
    public double PovPerc
    {
      get => _POV_PERC ?? default;
      set => _POV_PERC = value;
    }
    public bool ShouldSerializePovPerc() => _POV_PERC != null;
    public void ResetPovPerc() => _POV_PERC = null;

    /// <summary>
    /// Prices are whole longs and no scale factor is applied in this class, so the unit is whatever
    /// the sender used.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      // The setter accepts any long, negative values included.
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    /// <summary>
    /// PrimaryProtectionPrice and SecondaryProtectionPrice (fields 14 and 16) are stored
    /// separately, with no ordering between them enforced.
    /// </summary>
    private long? _PRIMARY_PROTECTION_PRICE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"PRIMARY_PROTECTION_PRICE")]
    public long PrimaryProtectionPrice
    {
      get => _PRIMARY_PROTECTION_PRICE ?? default;
      set => _PRIMARY_PROTECTION_PRICE = value;
    }
    public bool ShouldSerializePrimaryProtectionPrice() => _PRIMARY_PROTECTION_PRICE != null;
    public void ResetPrimaryProtectionPrice() => _PRIMARY_PROTECTION_PRICE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      // Product text is sent only if assigned; when it reads "", only ShouldSerializeProduct can
      // tell absent from empty.
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private long? _SECONDARY_PROTECTION_PRICE;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"SECONDARY_PROTECTION_PRICE")]
    public long SecondaryProtectionPrice
    {
      get => _SECONDARY_PROTECTION_PRICE ?? default;
      set => _SECONDARY_PROTECTION_PRICE = value;
    }
    public bool ShouldSerializeSecondaryProtectionPrice() => _SECONDARY_PROTECTION_PRICE != null;
    public void ResetSecondaryProtectionPrice() => _SECONDARY_PROTECTION_PRICE = null;

    /// <summary>
    /// StartTime reads 0 when absent; for example, with both times unset, EndTime - StartTime gives
    /// 0 - 0 = 0 and raises no error.
    /// </summary>
    private long? _START_TIME;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"START_TIME")]
    public long StartTime
    {
      get => _START_TIME ?? default;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    /// <summary>
    /// PauseQty reads 0 both when absent and when set to 0; ShouldSerializePauseQty separates the
    /// two cases.
    /// </summary>
    private long? _PAUSE_QTY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"PAUSE_QTY")]
    public long PauseQty
    {
      get => _PAUSE_QTY ?? default;
      set => _PAUSE_QTY = value;
    }
    public bool ShouldSerializePauseQty() => _PAUSE_QTY != null;
    public void ResetPauseQty() => _PAUSE_QTY = null;

    /// <summary>
    /// GetItDonePrice and GetItDonePrice2 are two independent longs at fields 19 and 20; the second
    /// is not derived from the first.
    /// </summary>
    private long? _GET_IT_DONE_PRICE;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"GET_IT_DONE_PRICE")]
    public long GetItDonePrice
    {
      get => _GET_IT_DONE_PRICE ?? default;
      set => _GET_IT_DONE_PRICE = value;
    }
    public bool ShouldSerializeGetItDonePrice() => _GET_IT_DONE_PRICE != null;
    public void ResetGetItDonePrice() => _GET_IT_DONE_PRICE = null;

    private long? _GET_IT_DONE_PRICE2;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"GET_IT_DONE_PRICE2")]
    public long GetItDonePrice2
    {
      get => _GET_IT_DONE_PRICE2 ?? default;
      set => _GET_IT_DONE_PRICE2 = value;
    }
    public bool ShouldSerializeGetItDonePrice2() => _GET_IT_DONE_PRICE2 != null;
    public void ResetGetItDonePrice2() => _GET_IT_DONE_PRICE2 = null;

    /// <summary>
    /// A double at field 21; like PovPerc, it has no enforced range, so a value above 100 or below
    /// 0 is kept as set.
    /// </summary>
    private double? _GET_IT_DONE_PRICE_PARTC_PERC;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"GET_IT_DONE_PRICE_PARTC_PERC")]
    public double GetItDonePricePartcPerc
    {
      get => _GET_IT_DONE_PRICE_PARTC_PERC ?? default;
      set => _GET_IT_DONE_PRICE_PARTC_PERC = value;
    }
    public bool ShouldSerializeGetItDonePricePartcPerc() => _GET_IT_DONE_PRICE_PARTC_PERC != null;
    public void ResetGetItDonePricePartcPerc() => _GET_IT_DONE_PRICE_PARTC_PERC = null;

    /// <summary>
    /// MaxPovPerc (field 22) and MaxPovPerc2 (field 23) are not checked against PovPerc or against
    /// each other.
    /// </summary>
    private double? _MAX_POV_PERC;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"MAX_POV_PERC")]
    public double MaxPovPerc
    {
      get => _MAX_POV_PERC ?? default;
      set => _MAX_POV_PERC = value;
    }
    public bool ShouldSerializeMaxPovPerc() => _MAX_POV_PERC != null;
    public void ResetMaxPovPerc() => _MAX_POV_PERC = null;

    private double? _MAX_POV_PERC2;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"MAX_POV_PERC2")]
    public double MaxPovPerc2
    {
      get => _MAX_POV_PERC2 ?? default;
      set => _MAX_POV_PERC2 = value;
    }
    /// <summary>
    /// Trace: a new instance gives MaxPovPerc2 0.0 and this false. Setting MaxPovPerc2 = 0.0 keeps
    /// the reading at 0.0 but makes this true, so field 23 is written.
    /// </summary>
    public bool ShouldSerializeMaxPovPerc2() => _MAX_POV_PERC2 != null;
    public void ResetMaxPovPerc2() => _MAX_POV_PERC2 = null;

    /// <summary>
    /// Keeps any field number not declared above, so such fields survive a read followed by a
    /// write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
