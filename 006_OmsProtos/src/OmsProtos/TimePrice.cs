// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every field is carried as a string, including Epoch, and callers convert it. An unset field
  /// reads as "", which numeric parsing rejects, so check ShouldSerialize or emptiness before
  /// converting.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"time_price")]
  public class TimePrice : global::ProtoBuf.IExtensible
  {
    public TimePrice() {}
    
    private string _EPOCH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EPOCH")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Epoch
    {
      get => _EPOCH ?? string.Empty;
      set => _EPOCH = value;
    }
    public bool ShouldSerializeEpoch() => _EPOCH != null;
    public void ResetEpoch() => _EPOCH = null;

    /// <summary>
    /// Reset clears the field to null, so the field is left out. Setting "" still writes an empty
    /// value, which a receiver sees as present.
    /// </summary>
    private string _INC;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"INC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Inc
    {
      get => _INC ?? string.Empty;
      set => _INC = value;
    }
    public bool ShouldSerializeInc() => _INC != null;
    public void ResetInc() => _INC = null;

    private string _INTH;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"INTH")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Inth
    {
      get => _INTH ?? string.Empty;
      set => _INTH = value;
    }
    public bool ShouldSerializeInth() => _INTH != null;
    public void ResetInth() => _INTH = null;

    private string _INTL;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"INTL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Intl
    {
      get => _INTL ?? string.Empty;
      set => _INTL = value;
    }
    public bool ShouldSerializeIntl() => _INTL != null;
    public void ResetIntl() => _INTL = null;

    private string _INTO;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"INTO")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Into
    {
      get => _INTO ?? string.Empty;
      set => _INTO = value;
    }
    public bool ShouldSerializeInto() => _INTO != null;
    public void ResetInto() => _INTO = null;

    private string _INTVWAP;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"INTVWAP")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Intvwap
    {
      get => _INTVWAP ?? string.Empty;
      set => _INTVWAP = value;
    }
    public bool ShouldSerializeIntvwap() => _INTVWAP != null;
    public void ResetIntvwap() => _INTVWAP = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
