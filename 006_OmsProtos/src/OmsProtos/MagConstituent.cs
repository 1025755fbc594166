// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"mag_constituent")]
  public class MagConstituent : global::ProtoBuf.IExtensible
  {
    public MagConstituent() {}
    
    /// <summary>
    /// The nullable backing field records whether Direction was ever set; the getter hides this by
    /// returning 0, so only ShouldSerializeDirection can tell an unset value from an explicit 0.
    /// </summary>
    private long? _DIRECTION;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DIRECTION")]
    public long Direction
    {
      get => _DIRECTION ?? default;
      set => _DIRECTION = value;
    }
    /// <summary>
    /// protobuf-net pairs ShouldSerializeX and ResetX with property X by name, so renaming
    /// Direction means renaming both methods too, or protobuf-net stops consulting them for this
    /// member.
    /// </summary>
    public bool ShouldSerializeDirection() => _DIRECTION != null;
    public void ResetDirection() => _DIRECTION = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _SCRIP_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"SCRIP_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ScripId
    {
      get => _SCRIP_ID ?? string.Empty;
      set => _SCRIP_ID = value;
    }
    /// <summary>
    /// Setting ScripId to an empty string still counts as present and writes a zero-length field;
    /// assign null or call ResetScripId to leave it off the wire.
    /// </summary>
    public bool ShouldSerializeScripId() => _SCRIP_ID != null;
    public void ResetScripId() => _SCRIP_ID = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    private long? _WEIGHTAGE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"WEIGHTAGE")]
    public long Weightage
    {
      // Weightage = 0 is written under tag 7 as a one-byte zero value, whereas after
      // ResetWeightage nothing is written and a reader still sees 0, so receivers that need the
      // difference must check ShouldSerializeWeightage.
      get => _WEIGHTAGE ?? default;
      set => _WEIGHTAGE = value;
    }
    public bool ShouldSerializeWeightage() => _WEIGHTAGE != null;
    public void ResetWeightage() => _WEIGHTAGE = null;

    /// <summary>
    /// Holds any fields read from the wire whose numbers match no member here, so they are written
    /// back out when this object is serialized again; it stays null until protobuf-net asks for it
    /// with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
