// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every member follows one pattern. A nullable backing field records whether a value was set,
  /// the getter hides that by returning empty or zero, and the ShouldSerialize/Reset pair exposes
  /// and clears it.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"payoff_position_data")]
  public class PayoffPositionData : global::ProtoBuf.IExtensible
  {
    public PayoffPositionData() {}
    
    private string _AC_INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AC_INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string acInstrumentName
    {
      // Unset and explicitly empty both read as empty here; only ShouldSerializeacInstrumentName
      // tells them apart.
      get => _AC_INSTRUMENT_NAME ?? string.Empty;
      set => _AC_INSTRUMENT_NAME = value;
    }
    /// <summary>
    /// The serializer finds this method by "ShouldSerialize" plus the exact property name. If
    /// acInstrumentName is renamed, this method and Reset must be renamed with it, lower-case start
    /// included.
    /// </summary>
    public bool ShouldSerializeacInstrumentName() => _AC_INSTRUMENT_NAME != null;
    public void ResetacInstrumentName() => _AC_INSTRUMENT_NAME = null;

    private string _AC_TYPE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AC_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string acType
    {
      get => _AC_TYPE ?? string.Empty;
      set => _AC_TYPE = value;
    }
    public bool ShouldSerializeacType() => _AC_TYPE != null;
    public void ResetacType() => _AC_TYPE = null;

    private double? _D_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"D_AVG_PRICE")]
    public double dAvgPrice
    {
      // A price never set reads 0.0, the same as one set to 0.0. For example, after ResetdAvgPrice
      // the getter gives 0 and ShouldSerializedAvgPrice gives false, so field 3 is left off the
      // wire.
      get => _D_AVG_PRICE ?? default;
      set => _D_AVG_PRICE = value;
    }
    public bool ShouldSerializedAvgPrice() => _D_AVG_PRICE != null;
    public void ResetdAvgPrice() => _D_AVG_PRICE = null;

    private double? _D_LTP;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"D_LTP")]
    public double dLTP
    {
      get => _D_LTP ?? default;
      set => _D_LTP = value;
    }
    public bool ShouldSerializedLTP() => _D_LTP != null;
    public void ResetdLTP() => _D_LTP = null;

    private double? _D_STK_PRC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"D_STK_PRC")]
    public double dStkPrc
    {
      get => _D_STK_PRC ?? default;
      set => _D_STK_PRC = value;
    }
    public bool ShouldSerializedStkPrc() => _D_STK_PRC != null;
    public void ResetdStkPrc() => _D_STK_PRC = null;

    private double? _D_UND_PRC;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"D_UND_PRC")]
    public double dUndPrc
    {
      get => _D_UND_PRC ?? default;
      set => _D_UND_PRC = value;
    }
    public bool ShouldSerializedUndPrc() => _D_UND_PRC != null;
    public void ResetdUndPrc() => _D_UND_PRC = null;

    /// <summary>
    /// A plain int, so under protobuf's int32 varint encoding a negative quantity such as -5 costs
    /// ten bytes on the wire, while 5 costs one.
    /// </summary>
    private int? _I_NET_QUANTITY;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"I_NET_QUANTITY")]
    public int iNetQuantity
    {
      get => _I_NET_QUANTITY ?? default;
      set => _I_NET_QUANTITY = value;
    }
    public bool ShouldSerializeiNetQuantity() => _I_NET_QUANTITY != null;
    public void ResetiNetQuantity() => _I_NET_QUANTITY = null;

    /// <summary>
    /// Carries unknown fields from a newer sender through a read-and-rewrite cycle here unchanged.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
