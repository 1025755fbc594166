// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds three optional numbers: two long bounds and one double. Nothing here checks that Low is
  /// at most High, so values pass through exactly as set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"price_band")]
  public class PriceBand : global::ProtoBuf.IExtensible
  {
    public PriceBand() {}
    
    private long? _HIGH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"HIGH")]
    public long High
    {
      get => _HIGH ?? default;
      set => _HIGH = value;
    }
    public bool ShouldSerializeHigh() => _HIGH != null;
    public void ResetHigh() => _HIGH = null;

    private long? _LOW;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"LOW")]
    public long Low
    {
      get => _LOW ?? default;
      set => _LOW = value;
    }
    public bool ShouldSerializeLow() => _LOW != null;
    public void ResetLow() => _LOW = null;

    /// <summary>
    /// A fixed eight-byte double on the wire. A getter result of 0.0 may mean unset, so
    /// ShouldSerializePerc is the presence check.
    /// </summary>
    private double? _PERC;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PERC")]
    public double Perc
    {
      get => _PERC ?? default;
      set => _PERC = value;
    }
    public bool ShouldSerializePerc() => _PERC != null;
    public void ResetPerc() => _PERC = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
