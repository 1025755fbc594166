// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// All seven members are optional int64 fields numbered 1 to 7. Those numbers are below 16, so
  /// each tag fits in one byte: PivotPoint is field 1 with varint wire type 0, giving tag byte (1
  /// &lt;&lt; 3) | 0 = 0x08.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"content_analysis_data_points")]
  public class ContentAnalysisDataPoints : global::ProtoBuf.IExtensible
  {
    public ContentAnalysisDataPoints() {}
    
    /// <summary>
    /// The long? backing field records presence. The getter maps null to 0, so a caller reading
    /// PivotPoint cannot tell unset from an explicit 0, but ShouldSerializePivotPoint can.
    /// </summary>
    private long? _PIVOT_POINT;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PIVOT_POINT")]
    public long PivotPoint
    {
      get => _PIVOT_POINT ?? default;
      set => _PIVOT_POINT = value;
    }
    public bool ShouldSerializePivotPoint() => _PIVOT_POINT != null;
    /// <summary>
    /// Nulling the backing field is the only way to make the value absent again. Assigning 0 leaves
    /// it present.
    /// </summary>
    public void ResetPivotPoint() => _PIVOT_POINT = null;

    private long? _RESISTANCE1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"RESISTANCE1")]
    public long Resistance1
    {
      get => _RESISTANCE1 ?? default;
      set => _RESISTANCE1 = value;
    }
    public bool ShouldSerializeResistance1() => _RESISTANCE1 != null;
    public void ResetResistance1() => _RESISTANCE1 = null;

    private long? _RESISTANCE2;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RESISTANCE2")]
    public long Resistance2
    {
      get => _RESISTANCE2 ?? default;
      set => _RESISTANCE2 = value;
    }
    public bool ShouldSerializeResistance2() => _RESISTANCE2 != null;
    public void ResetResistance2() => _RESISTANCE2 = null;

    private long? _RESISTANCE3;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"RESISTANCE3")]
    public long Resistance3
    {
      get => _RESISTANCE3 ?? default;
      set => _RESISTANCE3 = value;
    }
    public bool ShouldSerializeResistance3() => _RESISTANCE3 != null;
    public void ResetResistance3() => _RESISTANCE3 = null;

    /// <summary>
    /// Supports use fields 5 to 7, after the resistances at 2 to 4. Each number is written out in
    /// its attribute, so moving a member within the class leaves its wire number alone.
    /// </summary>
    private long? _SUPPORT1;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"SUPPORT1")]
    public long Support1
    {
      get => _SUPPORT1 ?? default;
      set => _SUPPORT1 = value;
    }
    public bool ShouldSerializeSupport1() => _SUPPORT1 != null;
    public void ResetSupport1() => _SUPPORT1 = null;

    private long? _SUPPORT2;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SUPPORT2")]
    public long Support2
    {
      get => _SUPPORT2 ?? default;
      set => _SUPPORT2 = value;
    }
    public bool ShouldSerializeSupport2() => _SUPPORT2 != null;
    public void ResetSupport2() => _SUPPORT2 = null;

    private long? _SUPPORT3;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SUPPORT3")]
    public long Support3
    {
      get => _SUPPORT3 ?? default;
      set => _SUPPORT3 = value;
    }
    public bool ShouldSerializeSupport3() => _SUPPORT3 != null;
    public void ResetSupport3() => _SUPPORT3 = null;

    /// <summary>
    /// Unknown field numbers met while reading are kept here and written back on serialization. The
    /// explicit interface implementation keeps this accessor off the public surface of the class.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
