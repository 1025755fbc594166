// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Protobuf-net contract "algoexecfixraw" with members numbered 1 to 46 in declaration order.
  /// Because numbering follows declaration order, inserting a member in the middle and renumbering
  /// would shift every later field and make data already encoded under the old numbers decode into
  /// the wrong members. New members need the next unused number.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algoexecfixraw")]
  public class Algoexecfixraw : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts with every scalar unset and both band lists empty, so nothing but what callers set
    /// gets serialized.
    /// </summary>
    public Algoexecfixraw() {}
    
    /// <summary>
    /// As in the other messages, a null string means unset and reads back as "".
    /// ShouldSerializeAlgoName tells an explicit empty name from a missing one.
    /// </summary>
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
    /// Percentage fields are bare doubles with no range check. A value such as 150.0 or -5.0 is
    /// stored unchanged, and this class does not say whether 5 means five percent or a fraction.
    /// </summary>
    private double? _ARRIVAL_PRICE_PERC;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ARRIVAL_PRICE_PERC")]
    public double ArrivalPricePerc
    {
      get => _ARRIVAL_PRICE_PERC ?? default;
      set => _ARRIVAL_PRICE_PERC = value;
    }
    public bool ShouldSerializeArrivalPricePerc() => _ARRIVAL_PRICE_PERC != null;
    public void ResetArrivalPricePerc() => _ARRIVAL_PRICE_PERC = null;

    /// <summary>
    /// Price fields in this message are 64-bit integers passed through without scaling.
    /// </summary>
    private long? _BASE_PRICE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BASE_PRICE")]
    public long BasePrice
    {
      get => _BASE_PRICE ?? default;
      set => _BASE_PRICE = value;
    }
    public bool ShouldSerializeBasePrice() => _BASE_PRICE != null;
    public void ResetBasePrice() => _BASE_PRICE = null;

    /// <summary>
    /// BlockOrdQty (field 4) and MaxBlockOrdQty (field 17) are independent. Nothing here stops a
    /// block quantity above the maximum, for example 500 against 100.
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

    private double? _DISC_QTY_PERC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DISC_QTY_PERC")]
    public double DiscQtyPerc
    {
      get => _DISC_QTY_PERC ?? default;
      set => _DISC_QTY_PERC = value;
    }
    public bool ShouldSerializeDiscQtyPerc() => _DISC_QTY_PERC != null;
    public void ResetDiscQtyPerc() => _DISC_QTY_PERC = null;

    /// <summary>
    /// Distribution is an opaque string and is not parsed here.
    /// </summary>
    private string _DISTRIBUTION;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"DISTRIBUTION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Distribution
    {
      get => _DISTRIBUTION ?? string.Empty;
      set => _DISTRIBUTION = value;
    }
    public bool ShouldSerializeDistribution() => _DISTRIBUTION != null;
    public void ResetDistribution() => _DISTRIBUTION = null;

    /// <summary>
    /// EndTime is a string in this message, unlike the int EndTime of AlgoQuicks. When unset it
    /// reads "".
    /// </summary>
    private string _END_TIME;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"END_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndTime
    {
      get => _END_TIME ?? string.Empty;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    /// <summary>
    /// EndtimeSec is its own field 8, not derived from EndTime. If callers need both, they must set
    /// and keep them consistent themselves.
    /// </summary>
    private string _ENDTIME_SEC;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ENDTIME_SEC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndtimeSec
    {
      get => _ENDTIME_SEC ?? string.Empty;
      set => _ENDTIME_SEC = value;
    }
    public bool ShouldSerializeEndtimeSec() => _ENDTIME_SEC != null;
    public void ResetEndtimeSec() => _ENDTIME_SEC = null;

    private long? _FIXED_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"FIXED_PRICE")]
    public long FixedPrice
    {
      get => _FIXED_PRICE ?? default;
      set => _FIXED_PRICE = value;
    }
    public bool ShouldSerializeFixedPrice() => _FIXED_PRICE != null;
    public void ResetFixedPrice() => _FIXED_PRICE = null;

    /// <summary>
    /// GetItDonePrice and GetItDonePrice2 are separate fields 10 and 11. Each member with a "2"
    /// suffix in this message is likewise its own field with its own presence, and setting one
    /// leaves its partner unchanged.
    /// </summary>
    private long? _GET_IT_DONE_PRICE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"GET_IT_DONE_PRICE")]
    public long GetItDonePrice
    {
      get => _GET_IT_DONE_PRICE ?? default;
      set => _GET_IT_DONE_PRICE = value;
    }
    public bool ShouldSerializeGetItDonePrice() => _GET_IT_DONE_PRICE != null;
    public void ResetGetItDonePrice() => _GET_IT_DONE_PRICE = null;

    private long? _GET_IT_DONE_PRICE2;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"GET_IT_DONE_PRICE2")]
    public long GetItDonePrice2
    {
      get => _GET_IT_DONE_PRICE2 ?? default;
      set => _GET_IT_DONE_PRICE2 = value;
    }
    public bool ShouldSerializeGetItDonePrice2() => _GET_IT_DONE_PRICE2 != null;
    public void ResetGetItDonePrice2() => _GET_IT_DONE_PRICE2 = null;

    /// <summary>
    /// Stored as any double. Nothing links it to GetItDonePrice or GetItDonePrice2.
    /// </summary>
    private double? _GET_IT_DONE_PRICE_PARTC_PERC;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"GET_IT_DONE_PRICE_PARTC_PERC")]
    public double GetItDonePricePartcPerc
    {
      get => _GET_IT_DONE_PRICE_PARTC_PERC ?? default;
      set => _GET_IT_DONE_PRICE_PARTC_PERC = value;
    }
    public bool ShouldSerializeGetItDonePricePartcPerc() => _GET_IT_DONE_PRICE_PARTC_PERC != null;
    public void ResetGetItDonePricePartcPerc() => _GET_IT_DONE_PRICE_PARTC_PERC = null;

    /// <summary>
    /// The index exchange segment, index price and index token are three separate fields. Any of
    /// them can be present without the others.
    /// </summary>
    private string _INDEX_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"INDEX_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IndexExchSeg
    {
      get => _INDEX_EXCH_SEG ?? string.Empty;
      set => _INDEX_EXCH_SEG = value;
    }
    public bool ShouldSerializeIndexExchSeg() => _INDEX_EXCH_SEG != null;
    public void ResetIndexExchSeg() => _INDEX_EXCH_SEG = null;

    private long? _INDEX_PRICE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"INDEX_PRICE")]
    public long IndexPrice
    {
      get => _INDEX_PRICE ?? default;
      set => _INDEX_PRICE = value;
    }
    public bool ShouldSerializeIndexPrice() => _INDEX_PRICE != null;
    public void ResetIndexPrice() => _INDEX_PRICE = null;

    private string _INDEX_TOKEN;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"INDEX_TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IndexToken
    {
      get => _INDEX_TOKEN ?? string.Empty;
      set => _INDEX_TOKEN = value;
    }
    public bool ShouldSerializeIndexToken() => _INDEX_TOKEN != null;
    public void ResetIndexToken() => _INDEX_TOKEN = null;

    /// <summary>
    /// LiquidityQty reads 0 when unset, so a genuine zero has to be checked through
    /// ShouldSerializeLiquidityQty.
    /// </summary>
    private long? _LIQUIDITY_QTY;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"LIQUIDITY_QTY")]
    public long LiquidityQty
    {
      get => _LIQUIDITY_QTY ?? default;
      set => _LIQUIDITY_QTY = value;
    }
    public bool ShouldSerializeLiquidityQty() => _LIQUIDITY_QTY != null;
    public void ResetLiquidityQty() => _LIQUIDITY_QTY = null;

    private long? _MAX_BLOCK_ORD_QTY;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"MAX_BLOCK_ORD_QTY")]
    public long MaxBlockOrdQty
    {
      get => _MAX_BLOCK_ORD_QTY ?? default;
      set => _MAX_BLOCK_ORD_QTY = value;
    }
    public bool ShouldSerializeMaxBlockOrdQty() => _MAX_BLOCK_ORD_QTY != null;
    public void ResetMaxBlockOrdQty() => _MAX_BLOCK_ORD_QTY = null;

    /// <summary>
    /// MaxOrdQty and MaxOrdValue are independent limits, and either or both may be absent.
    /// </summary>
    private long? _MAX_ORD_QTY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"MAX_ORD_QTY")]
    public long MaxOrdQty
    {
      get => _MAX_ORD_QTY ?? default;
      set => _MAX_ORD_QTY = value;
    }
    public bool ShouldSerializeMaxOrdQty() => _MAX_ORD_QTY != null;
    public void ResetMaxOrdQty() => _MAX_ORD_QTY = null;

    private long? _MAX_ORD_VALUE;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"MAX_ORD_VALUE")]
    public long MaxOrdValue
    {
      get => _MAX_ORD_VALUE ?? default;
      set => _MAX_ORD_VALUE = value;
    }
    public bool ShouldSerializeMaxOrdValue() => _MAX_ORD_VALUE != null;
    public void ResetMaxOrdValue() => _MAX_ORD_VALUE = null;

    /// <summary>
    /// MaxPov (field 20) and MaxPovPerc (field 21) are distinct. Setting one does not set or clear
    /// the other.
    /// </summary>
    private double? _MAX_POV;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"MAX_POV")]
    public double MaxPov
    {
      get => _MAX_POV ?? default;
      set => _MAX_POV = value;
    }
    public bool ShouldSerializeMaxPov() => _MAX_POV != null;
    public void ResetMaxPov() => _MAX_POV = null;

    private double? _MAX_POV_PERC;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"MAX_POV_PERC")]
    public double MaxPovPerc
    {
      get => _MAX_POV_PERC ?? default;
      set => _MAX_POV_PERC = value;
    }
    public bool ShouldSerializeMaxPovPerc() => _MAX_POV_PERC != null;
    public void ResetMaxPovPerc() => _MAX_POV_PERC = null;

    private double? _MAX_POV_PERC2;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"MAX_POV_PERC2")]
    public double MaxPovPerc2
    {
      get => _MAX_POV_PERC2 ?? default;
      set => _MAX_POV_PERC2 = value;
    }
    public bool ShouldSerializeMaxPovPerc2() => _MAX_POV_PERC2 != null;
    public void ResetMaxPovPerc2() => _MAX_POV_PERC2 = null;

    /// <summary>
    /// MaxPovPrice is a plain long, and an unset value reads 0.
    /// </summary>
    private long? _MAX_POV_PRICE;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"MAX_POV_PRICE")]
    public long MaxPovPrice
    {
      get => _MAX_POV_PRICE ?? default;
      set => _MAX_POV_PRICE = value;
    }
    public bool ShouldSerializeMaxPovPrice() => _MAX_POV_PRICE != null;
    public void ResetMaxPovPrice() => _MAX_POV_PRICE = null;

    /// <summary>
    /// MinPov is not compared with MaxPov, so a MinPov of 10 with a MaxPov of 5 is stored as given.
    /// </summary>
    private double? _MIN_POV;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"MIN_POV")]
    public double MinPov
    {
      get => _MIN_POV ?? default;
      set => _MIN_POV = value;
    }
    public bool ShouldSerializeMinPov() => _MIN_POV != null;
    public void ResetMinPov() => _MIN_POV = null;

    /// <summary>
    /// MktType is a free string with no allowed values enforced here.
    /// </summary>
    private string _MKT_TYPE;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"MKT_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MktType
    {
      get => _MKT_TYPE ?? string.Empty;
      set => _MKT_TYPE = value;
    }
    public bool ShouldSerializeMktType() => _MKT_TYPE != null;
    public void ResetMktType() => _MKT_TYPE = null;

    /// <summary>
    /// An unset ModifyDir reads false, the same as an explicit false. ShouldSerializeModifyDir
    /// tells which one it is.
    /// </summary>
    private bool? _MODIFY_DIR;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"MODIFY_DIR")]
    public bool ModifyDir
    {
      get => _MODIFY_DIR ?? default;
      set => _MODIFY_DIR = value;
    }
    public bool ShouldSerializeModifyDir() => _MODIFY_DIR != null;
    public void ResetModifyDir() => _MODIFY_DIR = null;

    private bool? _MODIFY_DIR2;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"MODIFY_DIR2")]
    public bool ModifyDir2
    {
      get => _MODIFY_DIR2 ?? default;
      set => _MODIFY_DIR2 = value;
    }
    public bool ShouldSerializeModifyDir2() => _MODIFY_DIR2 != null;
    public void ResetModifyDir2() => _MODIFY_DIR2 = null;

    /// <summary>
    /// ModifyPartcPerc and ModifyPartcPerc2 (fields 28 and 29) carry separate values, each
    /// accepting any double.
    /// </summary>
    private double? _MODIFY_PARTC_PERC;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"MODIFY_PARTC_PERC")]
    public double ModifyPartcPerc
    {
      get => _MODIFY_PARTC_PERC ?? default;
      set => _MODIFY_PARTC_PERC = value;
    }
    public bool ShouldSerializeModifyPartcPerc() => _MODIFY_PARTC_PERC != null;
    public void ResetModifyPartcPerc() => _MODIFY_PARTC_PERC = null;

    private double? _MODIFY_PARTC_PERC2;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"MODIFY_PARTC_PERC2")]
    public double ModifyPartcPerc2
    {
      get => _MODIFY_PARTC_PERC2 ?? default;
      set => _MODIFY_PARTC_PERC2 = value;
    }
    public bool ShouldSerializeModifyPartcPerc2() => _MODIFY_PARTC_PERC2 != null;
    public void ResetModifyPartcPerc2() => _MODIFY_PARTC_PERC2 = null;

    /// <summary>
    /// OffsetPerc (field 30) and OffsetQty (field 31) are separate fields. Both can be present in
    /// one message, since nothing here makes them mutually exclusive.
    /// </summary>
    private double? _OFFSET_PERC;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"OFFSET_PERC")]
    public double OffsetPerc
    {
      get => _OFFSET_PERC ?? default;
      set => _OFFSET_PERC = value;
    }
    public bool ShouldSerializeOffsetPerc() => _OFFSET_PERC != null;
    public void ResetOffsetPerc() => _OFFSET_PERC = null;

    private long? _OFFSET_QTY;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"OFFSET_QTY")]
    public long OffsetQty
    {
      get => _OFFSET_QTY ?? default;
      set => _OFFSET_QTY = value;
    }
    public bool ShouldSerializeOffsetQty() => _OFFSET_QTY != null;
    public void ResetOffsetQty() => _OFFSET_QTY = null;

    /// <summary>
    /// Passthrough is carried as an opaque string: stored, serialized and read back without being
    /// interpreted.
    /// </summary>
    private string _PASSTHROUGH;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"PASSTHROUGH")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Passthrough
    {
      get => _PASSTHROUGH ?? string.Empty;
      set => _PASSTHROUGH = value;
    }
    public bool ShouldSerializePassthrough() => _PASSTHROUGH != null;
    public void ResetPassthrough() => _PASSTHROUGH = null;

    /// <summary>
    /// PausePrice and PauseQty are independent longs, each with its own presence flag.
    /// </summary>
    private long? _PAUSE_PRICE;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"PAUSE_PRICE")]
    public long PausePrice
    {
      get => _PAUSE_PRICE ?? default;
      set => _PAUSE_PRICE = value;
    }
    public bool ShouldSerializePausePrice() => _PAUSE_PRICE != null;
    public void ResetPausePrice() => _PAUSE_PRICE = null;

    private long? _PAUSE_QTY;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"PAUSE_QTY")]
    public long PauseQty
    {
      get => _PAUSE_QTY ?? default;
      set => _PAUSE_QTY = value;
    }
    public bool ShouldSerializePauseQty() => _PAUSE_QTY != null;
    public void ResetPauseQty() => _PAUSE_QTY = null;

    /// <summary>
    /// PovPerc is a separate field from MaxPovPerc and MinPov, and none of them is checked against
    /// another.
    /// </summary>
    private double? _POV_PERC;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"POV_PERC")]
    public double PovPerc
    {
      get => _POV_PERC ?? default;
      set => _POV_PERC = value;
    }
    public bool ShouldSerializePovPerc() => _POV_PERC != null;
    public void ResetPovPerc() => _POV_PERC = null;

    /// <summary>
    /// Repeated field 36 has no presence flag, and an empty list writes nothing. The list is
    /// readonly with a get-only property, so it is filled through Add or Clear, and deserializing
    /// into an existing instance appends to it. Element order is kept on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PriceBand> _PRICE_BANDS = new global::System.Collections.Generic.List<PriceBand>();
    [global::ProtoBuf.ProtoMember(36, Name=@"PRICE_BANDS")]
    public global::System.Collections.Generic.List<PriceBand> PriceBands => _PRICE_BANDS;

    /// <summary>
    /// Repeated field 37 is independent of PriceBands. Nothing here requires the two lists to have
    /// the same number of entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PriceBandSpeed> _PRICE_BAND_SPEEDS = new global::System.Collections.Generic.List<PriceBandSpeed>();
    [global::ProtoBuf.ProtoMember(37, Name=@"PRICE_BAND_SPEEDS")]
    public global::System.Collections.Generic.List<PriceBandSpeed> PriceBandSpeeds => _PRICE_BAND_SPEEDS;

    /// <summary>
    /// PriceChangeDir and PriceChangeDir2 are separate booleans. Each reads false when unset, so
    /// only their ShouldSerialize methods reveal whether they were supplied.
    /// </summary>
    private bool? _PRICE_CHANGE_DIR;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"PRICE_CHANGE_DIR")]
    public bool PriceChangeDir
    {
      get => _PRICE_CHANGE_DIR ?? default;
      set => _PRICE_CHANGE_DIR = value;
    }
    public bool ShouldSerializePriceChangeDir() => _PRICE_CHANGE_DIR != null;
    public void ResetPriceChangeDir() => _PRICE_CHANGE_DIR = null;

    private bool? _PRICE_CHANGE_DIR2;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"PRICE_CHANGE_DIR2")]
    public bool PriceChangeDir2
    {
      get => _PRICE_CHANGE_DIR2 ?? default;
      set => _PRICE_CHANGE_DIR2 = value;
    }
    public bool ShouldSerializePriceChangeDir2() => _PRICE_CHANGE_DIR2 != null;
    public void ResetPriceChangeDir2() => _PRICE_CHANGE_DIR2 = null;

    private double? _PRICE_CHANGE_PERC;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"PRICE_CHANGE_PERC")]
    public double PriceChangePerc
    {
      get => _PRICE_CHANGE_PERC ?? default;
      set => _PRICE_CHANGE_PERC = value;
    }
    public bool ShouldSerializePriceChangePerc() => _PRICE_CHANGE_PERC != null;
    public void ResetPriceChangePerc() => _PRICE_CHANGE_PERC = null;

    private double? _PRICE_CHANGE_PERC2;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"PRICE_CHANGE_PERC2")]
    public double PriceChangePerc2
    {
      get => _PRICE_CHANGE_PERC2 ?? default;
      set => _PRICE_CHANGE_PERC2 = value;
    }
    public bool ShouldSerializePriceChangePerc2() => _PRICE_CHANGE_PERC2 != null;
    public void ResetPriceChangePerc2() => _PRICE_CHANGE_PERC2 = null;

    /// <summary>
    /// PriceSpread is a plain long, and an unset value reads 0.
    /// </summary>
    private long? _PRICE_SPREAD;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"PRICE_SPREAD")]
    public long PriceSpread
    {
      get => _PRICE_SPREAD ?? default;
      set => _PRICE_SPREAD = value;
    }
    public bool ShouldSerializePriceSpread() => _PRICE_SPREAD != null;
    public void ResetPriceSpread() => _PRICE_SPREAD = null;

    /// <summary>
    /// QtyToFill is field 43 here but field 1 in AlgoQuicksMulti, so copying between the two goes
    /// through the properties, not the wire numbers.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// StartTime is a string in this message and reads "" when unset.
    /// </summary>
    private string _START_TIME;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"START_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartTime
    {
      get => _START_TIME ?? string.Empty;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    /// <summary>
    /// ThresholdPerc is stored as any double, with no range check.
    /// </summary>
    private double? _THRESHOLD_PERC;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"THRESHOLD_PERC")]
    public double ThresholdPerc
    {
      get => _THRESHOLD_PERC ?? default;
      set => _THRESHOLD_PERC = value;
    }
    public bool ShouldSerializeThresholdPerc() => _THRESHOLD_PERC != null;
    public void ResetThresholdPerc() => _THRESHOLD_PERC = null;

    /// <summary>
    /// TriggerPrice reads 0 both when unset and when set to 0. ShouldSerializeTriggerPrice
    /// distinguishes the two.
    /// </summary>
    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    /// <summary>
    /// Fields with numbers outside 1 to 46 that arrive on the wire are kept here and written back
    /// when the message is re-serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
