// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds fifteen optional members: five doubles, five signed longs, two unsigned longs and three
  /// strings. Each numeric value is kept in a nullable field, so an explicit zero can be told apart
  /// from a member that was never set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"timeprice_params")]
  public class TimepriceParams : global::ProtoBuf.IExtensible
  {
    public TimepriceParams() {}
    
    /// <summary>
    /// Null marks the rate as unset. The double itself has no reserved value, so 0.0 is a legal set
    /// value.
    /// </summary>
    private double? _CLOSE_RATE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CLOSE_RATE")]
    public double CloseRate
    {
      // An unset rate reads as 0.0, which looks the same as a real zero rate. Check
      // ShouldSerializeCloseRate before treating 0.0 as data.
      get => _CLOSE_RATE ?? default;
      set => _CLOSE_RATE = value;
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to write member 1. It returns true after any
    /// assignment, even CloseRate = 0, and false again only after ResetCloseRate.
    /// </summary>
    public bool ShouldSerializeCloseRate() => _CLOSE_RATE != null;
    public void ResetCloseRate() => _CLOSE_RATE = null;

    private long? _COUNT;
    /// <summary>
    /// Count is signed, and nothing here rejects negative values. With protobuf-net's default
    /// integer encoding a negative long is written as a ten-byte varint, so negative counts cost
    /// the most space on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"COUNT")]
    public long Count
    {
      get => _COUNT ?? default;
      set => _COUNT = value;
    }
    public bool ShouldSerializeCount() => _COUNT != null;
    public void ResetCount() => _COUNT = null;

    private long? _CUMULATIVE_OI;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CUMULATIVE_OI")]
    public long CumulativeOi
    {
      get => _CUMULATIVE_OI ?? default;
      set => _CUMULATIVE_OI = value;
    }
    public bool ShouldSerializeCumulativeOi() => _CUMULATIVE_OI != null;
    public void ResetCumulativeOi() => _CUMULATIVE_OI = null;

    private long? _CUMULATIVE_VOLUME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CUMULATIVE_VOLUME")]
    public long CumulativeVolume
    {
      get => _CUMULATIVE_VOLUME ?? default;
      set => _CUMULATIVE_VOLUME = value;
    }
    public bool ShouldSerializeCumulativeVolume() => _CUMULATIVE_VOLUME != null;
    public void ResetCumulativeVolume() => _CUMULATIVE_VOLUME = null;

    /// <summary>
    /// Differential and cumulative members are stored independently, and nothing here derives one
    /// from the other or checks that they agree. For example, CumulativeVolume 500 with
    /// DifferentialVolume 20 is accepted exactly as given, as is DifferentialVolume 600.
    /// </summary>
    private long? _DIFFERENTIAL_OI;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DIFFERENTIAL_OI")]
    public long DifferentialOi
    {
      get => _DIFFERENTIAL_OI ?? default;
      set => _DIFFERENTIAL_OI = value;
    }
    public bool ShouldSerializeDifferentialOi() => _DIFFERENTIAL_OI != null;
    public void ResetDifferentialOi() => _DIFFERENTIAL_OI = null;

    private long? _DIFFERENTIAL_VOLUME;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"DIFFERENTIAL_VOLUME")]
    public long DifferentialVolume
    {
      get => _DIFFERENTIAL_VOLUME ?? default;
      set => _DIFFERENTIAL_VOLUME = value;
    }
    public bool ShouldSerializeDifferentialVolume() => _DIFFERENTIAL_VOLUME != null;
    public void ResetDifferentialVolume() => _DIFFERENTIAL_VOLUME = null;

    /// <summary>
    /// ExchSeg is carried verbatim. No trimming, case change or check against known values happens
    /// here.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private double? _HIGH_RATE;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"HIGH_RATE")]
    public double HighRate
    {
      get => _HIGH_RATE ?? default;
      set => _HIGH_RATE = value;
    }
    public bool ShouldSerializeHighRate() => _HIGH_RATE != null;
    public void ResetHighRate() => _HIGH_RATE = null;

    /// <summary>
    /// IntervalMinute is text rather than a number, so a value such as "5" is kept as a string.
    /// Parsing it into minutes is left to callers.
    /// </summary>
    private string _INTERVAL_MINUTE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"INTERVAL_MINUTE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IntervalMinute
    {
      get => _INTERVAL_MINUTE ?? string.Empty;
      set => _INTERVAL_MINUTE = value;
    }
    public bool ShouldSerializeIntervalMinute() => _INTERVAL_MINUTE != null;
    public void ResetIntervalMinute() => _INTERVAL_MINUTE = null;

    private double? _LOW_RATE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"LOW_RATE")]
    public double LowRate
    {
      get => _LOW_RATE ?? default;
      set => _LOW_RATE = value;
    }
    public bool ShouldSerializeLowRate() => _LOW_RATE != null;
    public void ResetLowRate() => _LOW_RATE = null;

    /// <summary>
    /// NorenNsecs and NorenTimeStamp are unsigned, so a negative value cannot be stored, and an
    /// unset one reads as 0. They are separate members and nothing in this class combines them into
    /// one time value.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private double? _OPEN_RATE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"OPEN_RATE")]
    public double OpenRate
    {
      get => _OPEN_RATE ?? default;
      set => _OPEN_RATE = value;
    }
    public bool ShouldSerializeOpenRate() => _OPEN_RATE != null;
    public void ResetOpenRate() => _OPEN_RATE = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// VwapValue is stored as assigned. It is not computed from the rates or volumes in this class,
    /// so it stays unset unless a caller sets it.
    /// </summary>
    private double? _VWAP_VALUE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"VWAP_VALUE")]
    public double VwapValue
    {
      get => _VWAP_VALUE ?? default;
      set => _VWAP_VALUE = value;
    }
    public bool ShouldSerializeVwapValue() => _VWAP_VALUE != null;
    public void ResetVwapValue() => _VWAP_VALUE = null;

    /// <summary>
    /// Keeps wire fields whose numbers match no member here, so they survive a read-then-write
    /// round trip. protobuf-net creates it lazily, only when asked with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
