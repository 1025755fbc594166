// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Mixes three wire shapes: int64 varints for prices, times and volume, one double, and two
  /// strings. Field numbers 1 to 12 all take one-byte tags.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"content_analysis_item")]
  public class ContentAnalysisItem : global::ProtoBuf.IExtensible
  {
    public ContentAnalysisItem() {}
    
    /// <summary>
    /// As with every value member here, a nullable backing field records presence while the getter
    /// hides it. Atp reads 0 both when it was never set and when it was set to 0.
    /// </summary>
    private long? _ATP;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ATP")]
    public long Atp
    {
      get => _ATP ?? default;
      set => _ATP = value;
    }
    public bool ShouldSerializeAtp() => _ATP != null;
    public void ResetAtp() => _ATP = null;

    private long? _BREACHTIME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BREACHTIME")]
    public long Breachtime
    {
      get => _BREACHTIME ?? default;
      set => _BREACHTIME = value;
    }
    public bool ShouldSerializeBreachtime() => _BREACHTIME != null;
    public void ResetBreachtime() => _BREACHTIME = null;

    /// <summary>
    /// Strings track presence the same way, through null. DefaultValue("") matches what the getter
    /// returns for a missing field, and assigning null through the setter has the same effect as
    /// ResetCondition.
    /// </summary>
    private string _CONDITION;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CONDITION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Condition
    {
      get => _CONDITION ?? string.Empty;
      set => _CONDITION = value;
    }
    public bool ShouldSerializeCondition() => _CONDITION != null;
    public void ResetCondition() => _CONDITION = null;

    private long? _DAY_HIGH_PRICE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"DAY_HIGH_PRICE")]
    public long DayHighPrice
    {
      get => _DAY_HIGH_PRICE ?? default;
      set => _DAY_HIGH_PRICE = value;
    }
    public bool ShouldSerializeDayHighPrice() => _DAY_HIGH_PRICE != null;
    public void ResetDayHighPrice() => _DAY_HIGH_PRICE = null;

    private long? _DAY_LOW_PRICE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DAY_LOW_PRICE")]
    public long DayLowPrice
    {
      get => _DAY_LOW_PRICE ?? default;
      set => _DAY_LOW_PRICE = value;
    }
    public bool ShouldSerializeDayLowPrice() => _DAY_LOW_PRICE != null;
    public void ResetDayLowPrice() => _DAY_LOW_PRICE = null;

    private long? _LTP;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LTP")]
    public long Ltp
    {
      get => _LTP ?? default;
      set => _LTP = value;
    }
    public bool ShouldSerializeLtp() => _LTP != null;
    public void ResetLtp() => _LTP = null;

    /// <summary>
    /// This is the only double in the message. It travels as wire type 1, a fixed eight bytes after
    /// the tag byte (7 &lt;&lt; 3) | 1 = 0x39, so a present value always costs nine bytes.
    /// </summary>
    private double? _LTP_CHANGE_PERC;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LTP_CHANGE_PERC")]
    public double LtpChangePerc
    {
      get => _LTP_CHANGE_PERC ?? default;
      set => _LTP_CHANGE_PERC = value;
    }
    public bool ShouldSerializeLtpChangePerc() => _LTP_CHANGE_PERC != null;
    public void ResetLtpChangePerc() => _LTP_CHANGE_PERC = null;

    private long? _LTT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"LTT")]
    public long Ltt
    {
      get => _LTT ?? default;
      set => _LTT = value;
    }
    public bool ShouldSerializeLtt() => _LTT != null;
    public void ResetLtt() => _LTT = null;

    /// <summary>
    /// PrevClose is field 9, tag byte 0x48. A value of 300 is encoded as the varint AC 02, so the
    /// field costs three bytes in all.
    /// </summary>
    private long? _PREV_CLOSE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PREV_CLOSE")]
    public long PrevClose
    {
      get => _PREV_CLOSE ?? default;
      set => _PREV_CLOSE = value;
    }
    public bool ShouldSerializePrevClose() => _PREV_CLOSE != null;
    public void ResetPrevClose() => _PREV_CLOSE = null;

    /// <summary>
    /// Token and TradingSymbol are length-delimited (wire type 2). Token at field 10 has tag byte
    /// 0x52, followed by the UTF-8 byte length and then the bytes.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Volume has the highest number, 12, tag byte 0x60. A negative long here would be written as a
    /// ten-byte varint, because int64 uses two's complement rather than zigzag encoding.
    /// </summary>
    private long? _VOLUME;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"VOLUME")]
    public long Volume
    {
      get => _VOLUME ?? default;
      set => _VOLUME = value;
    }
    public bool ShouldSerializeVolume() => _VOLUME != null;
    public void ResetVolume() => _VOLUME = null;

    /// <summary>
    /// Per-instance store for unrecognised fields. protobuf-net fills it on read and replays it on
    /// write; it stays null when nothing unknown arrived.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
