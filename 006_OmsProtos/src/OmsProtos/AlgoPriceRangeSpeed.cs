// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Two optional members, a double and a long; either, both or neither may be present in a
  /// message.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_price_range_speed")]
  public class AlgoPriceRangeSpeed : global::ProtoBuf.IExtensible
  {
    public AlgoPriceRangeSpeed() {}
    
    private double? _PERC;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PERC")]
    public double Perc
    {
      // An absent value reads as 0.0, so a sent 0.0 and a missing Perc look alike here;
      // ShouldSerializePerc separates them.
      get => _PERC ?? default;
      set => _PERC = value;
    }
    public bool ShouldSerializePerc() => _PERC != null;
    public void ResetPerc() => _PERC = null;

    private long? _VALUE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"VALUE")]
    public long Value
    {
      get => _VALUE ?? default;
      set => _VALUE = value;
    }
    /// <summary>
    /// True once Value is assigned, 0 included; for example, Value = 0 makes field 2 go out with
    /// value 0.
    /// </summary>
    public bool ShouldSerializeValue() => _VALUE != null;
    public void ResetValue() => _VALUE = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
