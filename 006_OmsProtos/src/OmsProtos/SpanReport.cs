// Contract written from its callers (field numbers are ours, in declaration order): the report grid sorts
// LastUpdateTime; the other fields carry one scrip's margins, named as SpanAndExposureMargin and PositionDataSpan name them.
namespace OmsProtos {
  /// <summary>
  /// Five optional members, numbered 1 to 5; an instance with none set serializes to no bytes. Span
  /// and Exposure are doubles like their namesakes in SpanAndExposureMargin but carry numbers 3 and
  /// 4 rather than 8 and 6.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"span_report")]
  public class SpanReport : global::ProtoBuf.IExtensible
  {
    public SpanReport() {}
    
    /// <summary>
    /// TradingSymbol and ExpiryDate are plain strings; unset and empty both read as "".
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    private double? _SPAN;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SPAN")]
    public double Span
    {
      // Unset and 0 both read 0; ShouldSerializeSpan is the way to tell a reported zero from a
      // missing value.
      get => _SPAN ?? default;
      set => _SPAN = value;
    }
    public bool ShouldSerializeSpan() => _SPAN != null;
    public void ResetSpan() => _SPAN = null;

    private double? _EXPOSURE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXPOSURE")]
    public double Exposure
    {
      get => _EXPOSURE ?? default;
      set => _EXPOSURE = value;
    }
    public bool ShouldSerializeExposure() => _EXPOSURE != null;
    public void ResetExposure() => _EXPOSURE = null;

    /// <summary>
    /// LastUpdateTime is text, not the ulong used by Scripupdate.UpdateTime, so this class offers
    /// no numeric time to compare; unset and empty both come back as "".
    /// </summary>
    private string _LAST_UPDATE_TIME;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LAST_UPDATE_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LastUpdateTime
    {
      get => _LAST_UPDATE_TIME ?? string.Empty;
      set => _LAST_UPDATE_TIME = value;
    }
    public bool ShouldSerializeLastUpdateTime() => _LAST_UPDATE_TIME != null;
    public void ResetLastUpdateTime() => _LAST_UPDATE_TIME = null;

    /// <summary>
    /// Extension holder for unrecognised fields, filled lazily by the method below.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
