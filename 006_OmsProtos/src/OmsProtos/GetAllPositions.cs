// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_all_positions combines two repeated string lists with five optional scalars, each
  /// scalar with its own presence flag.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_all_positions")]
  public class GetAllPositions : global::ProtoBuf.IExtensible
  {
    public GetAllPositions() {}
    
    /// <summary>
    /// Repeated field 1 has no setter. The list is created with the object and is never null, so
    /// callers add to it in place and deserialization fills this same instance. An empty list puts
    /// nothing on the wire, so the receiver sees empty and absent the same way.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _AUX_EXCH_SEGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"AUX_EXCH_SEGS")]
    public global::System.Collections.Generic.List<string> AuxExchSegs => _AUX_EXCH_SEGS;

    /// <summary>
    /// Handled like AuxExchSegs, under field 2. The two lists are separate, and entries are written
    /// in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _AUX_PRODUCTS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"AUX_PRODUCTS")]
    public global::System.Collections.Generic.List<string> AuxProducts => _AUX_PRODUCTS;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Unset and false read the same through IsLtp. ShouldSerializeIsLtp becomes true once any
    /// value is assigned, false included, and only then is field 4 written.
    /// </summary>
    private bool? _IS_LTP;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"IS_LTP")]
    public bool IsLtp
    {
      get => _IS_LTP ?? default;
      set => _IS_LTP = value;
    }
    public bool ShouldSerializeIsLtp() => _IS_LTP != null;
    public void ResetIsLtp() => _IS_LTP = null;

    /// <summary>
    /// Although named like a quantity, NetQty is stored as a bool? and follows the same presence
    /// rule as IsLtp, on field 5.
    /// </summary>
    private bool? _NET_QTY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NET_QTY")]
    public bool NetQty
    {
      get => _NET_QTY ?? default;
      set => _NET_QTY = value;
    }
    public bool ShouldSerializeNetQty() => _NET_QTY != null;
    public void ResetNetQty() => _NET_QTY = null;

    /// <summary>
    /// Product reads as an empty string until set. ResetProduct drops field 6 from the output
    /// again.
    /// </summary>
    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// UpdateTime is unsigned and reads 0 when unset. Use ShouldSerializeUpdateTime, not a zero
    /// check, to learn whether field 7 was sent.
    /// </summary>
    private ulong? _UPDATE_TIME;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"UPDATE_TIME")]
    public ulong UpdateTime
    {
      get => _UPDATE_TIME ?? default;
      set => _UPDATE_TIME = value;
    }
    public bool ShouldSerializeUpdateTime() => _UPDATE_TIME != null;
    public void ResetUpdateTime() => _UPDATE_TIME = null;

    /// <summary>
    /// Keeps unknown wire fields so a read-then-write round trip does not drop them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
