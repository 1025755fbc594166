// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds four optional members, two strings and two signed 64-bit integers. Each may be sent
  /// alone.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"pos_ltp")]
  public class PosLtp : global::ProtoBuf.IExtensible
  {
    public PosLtp() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Stored as a long, unlike the double prices in PayoffPositionData. No conversion between the
    /// two shapes happens here.
    /// </summary>
    private long? _IND_CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IND_CLOSE_PRICE")]
    public long IndClosePrice
    {
      get => _IND_CLOSE_PRICE ?? default;
      set => _IND_CLOSE_PRICE = value;
    }
    public bool ShouldSerializeIndClosePrice() => _IND_CLOSE_PRICE != null;
    public void ResetIndClosePrice() => _IND_CLOSE_PRICE = null;

    private long? _LTP;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"LTP")]
    public long Ltp
    {
      get => _LTP ?? default;
      set => _LTP = value;
    }
    /// <summary>
    /// If only Ltp is set, this returns true and ShouldSerializeIndClosePrice returns false. Only
    /// field 3 is written, and a reader then gets IndClosePrice as 0.
    /// </summary>
    public bool ShouldSerializeLtp() => _LTP != null;
    public void ResetLtp() => _LTP = null;

    /// <summary>
    /// A string key with the usual null-to-empty getter, so an entry with no token reads as ""
    /// rather than null.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
