// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message get_slbm_positions with 29 optional fields: string identifiers plus amount (double)
  /// and quantity (long) pairs for the CF, DAY and OPEN groups. Each scalar keeps a nullable
  /// backing field, so whether it was set survives a round trip even when the value equals the type
  /// default.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_slbm_positions")]
  public class GetSlbmPositions : global::ProtoBuf.IExtensible
  {
    public GetSlbmPositions() {}
    
    /// <summary>
    /// Null means never set, or reset. The getter maps it to an empty string, so readers never see
    /// null even when the wire lacked the field. Assigning null through the setter is allowed and
    /// has the same effect as ResetAcctId.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    /// <summary>
    /// Checked by protobuf-net before writing field 1. After AcctId = "" this returns true and an
    /// empty string is written; a fresh instance returns false and nothing is written.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    /// <summary>
    /// Returns the field to its unset state. Afterwards AcctId still reads as "" but
    /// ShouldSerializeAcctId is false, which is the only way to tell the two states apart.
    /// </summary>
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

    /// <summary>
    /// The nullable backing field lets an explicit 0.0 be sent, which the wire keeps distinct from
    /// leaving the field out.
    /// </summary>
    private double? _CF_BORROW_AMT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CF_BORROW_AMT")]
    public double CfBorrowAmt
    {
      // Example: on a new instance this returns 0.0. After CfBorrowAmt = 0 it still returns 0.0,
      // but ShouldSerializeCfBorrowAmt becomes true and field 3 goes on the wire.
      get => _CF_BORROW_AMT ?? default;
      set => _CF_BORROW_AMT = value;
    }
    public bool ShouldSerializeCfBorrowAmt() => _CF_BORROW_AMT != null;
    public void ResetCfBorrowAmt() => _CF_BORROW_AMT = null;

    /// <summary>
    /// protobuf-net writes a long as a plain varint by default, so a negative quantity takes ten
    /// bytes while small positive ones take one or two.
    /// </summary>
    private long? _CF_BORROW_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CF_BORROW_QTY")]
    public long CfBorrowQty
    {
      // ?? default yields 0L when unset, so summing CfBorrowQty across messages treats absent
      // entries as zero without a null check.
      get => _CF_BORROW_QTY ?? default;
      set => _CF_BORROW_QTY = value;
    }
    public bool ShouldSerializeCfBorrowQty() => _CF_BORROW_QTY != null;
    public void ResetCfBorrowQty() => _CF_BORROW_QTY = null;

    private double? _CF_LEND_AMT;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CF_LEND_AMT")]
    public double CfLendAmt
    {
      get => _CF_LEND_AMT ?? default;
      set => _CF_LEND_AMT = value;
    }
    public bool ShouldSerializeCfLendAmt() => _CF_LEND_AMT != null;
    public void ResetCfLendAmt() => _CF_LEND_AMT = null;

    /// <summary>
    /// The lend pair has the same shape as the borrow pair, and nothing ties the two together. A
    /// message may carry one without the other, and each reads 0 when absent.
    /// </summary>
    private long? _CF_LEND_QTY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CF_LEND_QTY")]
    public long CfLendQty
    {
      get => _CF_LEND_QTY ?? default;
      set => _CF_LEND_QTY = value;
    }
    public bool ShouldSerializeCfLendQty() => _CF_LEND_QTY != null;
    public void ResetCfLendQty() => _CF_LEND_QTY = null;

    /// <summary>
    /// Fields 7 to 14 repeat the amount/quantity shape for the DAY group. Their numbers, not the C#
    /// names, identify them on the wire: renaming a property is harmless, but changing 7 would
    /// misread data from peers.
    /// </summary>
    private double? _DAY_BORROW_AMT;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"DAY_BORROW_AMT")]
    public double DayBorrowAmt
    {
      get => _DAY_BORROW_AMT ?? default;
      set => _DAY_BORROW_AMT = value;
    }
    /// <summary>
    /// Same presence rule: a day borrow amount assigned double.NaN still counts as set and is
    /// written, since only null suppresses the field.
    /// </summary>
    public bool ShouldSerializeDayBorrowAmt() => _DAY_BORROW_AMT != null;
    public void ResetDayBorrowAmt() => _DAY_BORROW_AMT = null;

    private long? _DAY_BORROW_QTY;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DAY_BORROW_QTY")]
    public long DayBorrowQty
    {
      get => _DAY_BORROW_QTY ?? default;
      set => _DAY_BORROW_QTY = value;
    }
    public bool ShouldSerializeDayBorrowQty() => _DAY_BORROW_QTY != null;
    public void ResetDayBorrowQty() => _DAY_BORROW_QTY = null;

    private double? _DAY_LEND_AMT;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"DAY_LEND_AMT")]
    public double DayLendAmt
    {
      get => _DAY_LEND_AMT ?? default;
      set => _DAY_LEND_AMT = value;
    }
    public bool ShouldSerializeDayLendAmt() => _DAY_LEND_AMT != null;
    public void ResetDayLendAmt() => _DAY_LEND_AMT = null;

    private long? _DAY_LEND_QTY;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"DAY_LEND_QTY")]
    public long DayLendQty
    {
      get => _DAY_LEND_QTY ?? default;
      set => _DAY_LEND_QTY = value;
    }
    public bool ShouldSerializeDayLendQty() => _DAY_LEND_QTY != null;
    public void ResetDayLendQty() => _DAY_LEND_QTY = null;

    private double? _DAY_RECALL_AMT;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"DAY_RECALL_AMT")]
    public double DayRecallAmt
    {
      get => _DAY_RECALL_AMT ?? default;
      set => _DAY_RECALL_AMT = value;
    }
    public bool ShouldSerializeDayRecallAmt() => _DAY_RECALL_AMT != null;
    public void ResetDayRecallAmt() => _DAY_RECALL_AMT = null;

    /// <summary>
    /// If incoming bytes carry field 12 twice, protobuf keeps the last value for a scalar like
    /// this, so the earlier quantity is overwritten.
    /// </summary>
    private long? _DAY_RECALL_QTY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"DAY_RECALL_QTY")]
    public long DayRecallQty
    {
      get => _DAY_RECALL_QTY ?? default;
      set => _DAY_RECALL_QTY = value;
    }
    public bool ShouldSerializeDayRecallQty() => _DAY_RECALL_QTY != null;
    public void ResetDayRecallQty() => _DAY_RECALL_QTY = null;

    /// <summary>
    /// The setter stores the value as given with no range check, so negative or fractional repay
    /// amounts pass through unchanged.
    /// </summary>
    private double? _DAY_REPAY_AMT;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"DAY_REPAY_AMT")]
    public double DayRepayAmt
    {
      get => _DAY_REPAY_AMT ?? default;
      set => _DAY_REPAY_AMT = value;
    }
    public bool ShouldSerializeDayRepayAmt() => _DAY_REPAY_AMT != null;
    public void ResetDayRepayAmt() => _DAY_REPAY_AMT = null;

    private long? _DAY_REPAY_QTY;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"DAY_REPAY_QTY")]
    public long DayRepayQty
    {
      get => _DAY_REPAY_QTY ?? default;
      set => _DAY_REPAY_QTY = value;
    }
    public bool ShouldSerializeDayRepayQty() => _DAY_REPAY_QTY != null;
    public void ResetDayRepayQty() => _DAY_REPAY_QTY = null;

    /// <summary>
    /// ExchSeg and Token reuse the names of GetScripInfo's fields but sit at numbers 15 and 27
    /// here, versus 1 and 2 there. Bytes from one type decoded as the other would therefore fill
    /// different properties.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Descriptive strings such as InstrumentName and TradingSymbol follow the same
    /// null-versus-empty rule as the identifiers above. Setting one to "" still writes an empty
    /// field.
    /// </summary>
    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// Fields 17 to 24 form the OPEN group, with the same eight-field borrow/lend/recall/repay
    /// layout as DAY. Code can read the groups side by side by property name.
    /// </summary>
    private double? _OPEN_BORROW_AMT;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"OPEN_BORROW_AMT")]
    public double OpenBorrowAmt
    {
      get => _OPEN_BORROW_AMT ?? default;
      set => _OPEN_BORROW_AMT = value;
    }
    public bool ShouldSerializeOpenBorrowAmt() => _OPEN_BORROW_AMT != null;
    public void ResetOpenBorrowAmt() => _OPEN_BORROW_AMT = null;

    private long? _OPEN_BORROW_QTY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"OPEN_BORROW_QTY")]
    public long OpenBorrowQty
    {
      get => _OPEN_BORROW_QTY ?? default;
      set => _OPEN_BORROW_QTY = value;
    }
    /// <summary>
    /// Calling ResetOpenBorrowQty and re-encoding drops field 18 entirely. A receiver then gets 0
    /// from its getter, exactly as if the sender had never set it.
    /// </summary>
    public bool ShouldSerializeOpenBorrowQty() => _OPEN_BORROW_QTY != null;
    public void ResetOpenBorrowQty() => _OPEN_BORROW_QTY = null;

    private double? _OPEN_LEND_AMT;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"OPEN_LEND_AMT")]
    public double OpenLendAmt
    {
      get => _OPEN_LEND_AMT ?? default;
      set => _OPEN_LEND_AMT = value;
    }
    public bool ShouldSerializeOpenLendAmt() => _OPEN_LEND_AMT != null;
    public void ResetOpenLendAmt() => _OPEN_LEND_AMT = null;

    private long? _OPEN_LEND_QTY;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"OPEN_LEND_QTY")]
    public long OpenLendQty
    {
      get => _OPEN_LEND_QTY ?? default;
      set => _OPEN_LEND_QTY = value;
    }
    public bool ShouldSerializeOpenLendQty() => _OPEN_LEND_QTY != null;
    public void ResetOpenLendQty() => _OPEN_LEND_QTY = null;

    private double? _OPEN_RECALL_AMT;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"OPEN_RECALL_AMT")]
    public double OpenRecallAmt
    {
      get => _OPEN_RECALL_AMT ?? default;
      set => _OPEN_RECALL_AMT = value;
    }
    public bool ShouldSerializeOpenRecallAmt() => _OPEN_RECALL_AMT != null;
    public void ResetOpenRecallAmt() => _OPEN_RECALL_AMT = null;

    private long? _OPEN_RECALL_QTY;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"OPEN_RECALL_QTY")]
    public long OpenRecallQty
    {
      get => _OPEN_RECALL_QTY ?? default;
      set => _OPEN_RECALL_QTY = value;
    }
    public bool ShouldSerializeOpenRecallQty() => _OPEN_RECALL_QTY != null;
    public void ResetOpenRecallQty() => _OPEN_RECALL_QTY = null;

    private double? _OPEN_REPAY_AMT;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"OPEN_REPAY_AMT")]
    public double OpenRepayAmt
    {
      get => _OPEN_REPAY_AMT ?? default;
      set => _OPEN_REPAY_AMT = value;
    }
    public bool ShouldSerializeOpenRepayAmt() => _OPEN_REPAY_AMT != null;
    public void ResetOpenRepayAmt() => _OPEN_REPAY_AMT = null;

    private long? _OPEN_REPAY_QTY;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"OPEN_REPAY_QTY")]
    public long OpenRepayQty
    {
      get => _OPEN_REPAY_QTY ?? default;
      set => _OPEN_REPAY_QTY = value;
    }
    public bool ShouldSerializeOpenRepayQty() => _OPEN_REPAY_QTY != null;
    public void ResetOpenRepayQty() => _OPEN_REPAY_QTY = null;

    /// <summary>
    /// Product and Region are free strings. This class applies no set of allowed values, so any
    /// text, including an empty string, round-trips as sent.
    /// </summary>
    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Last declared field, number 29. A new field needs an unused number so that older readers
    /// skip it as unknown instead of misreading an existing field.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Holds fields whose numbers this class does not declare, so data from a sender with extra
    /// fields survives decode and re-encode. protobuf-net creates it only when createIfMissing is
    /// true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
