// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Member numbers 1 to 15 set the wire layout. Each scalar field repeats one pattern: a backing
  /// field that can be null, a getter that falls back to a default, and ShouldSerialize and Reset
  /// methods that protobuf-net finds by name.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"scrip_group_data")]
  public class ScripGroupData : global::ProtoBuf.IExtensible
  {
    public ScripGroupData() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    /// <summary>
    /// True only once a value has been assigned, even an empty string. Reset puts the field back to
    /// null, so it reads as empty again and counts as unset.
    /// </summary>
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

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

    /// <summary>
    /// The nullable backing store keeps presence. Assigning 0 marks the field as set, while a field
    /// that was never assigned also reads as 0 through the getter.
    /// </summary>
    private double? _EXPOSURE_BUY_LIMIT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXPOSURE_BUY_LIMIT")]
    public double ExposureBuyLimit
    {
      // Example: after ResetExposureBuyLimit the getter returns 0 and
      // ShouldSerializeExposureBuyLimit is false. After setting 0 the getter still returns 0, but
      // ShouldSerializeExposureBuyLimit is true.
      get => _EXPOSURE_BUY_LIMIT ?? default;
      set => _EXPOSURE_BUY_LIMIT = value;
    }
    public bool ShouldSerializeExposureBuyLimit() => _EXPOSURE_BUY_LIMIT != null;
    public void ResetExposureBuyLimit() => _EXPOSURE_BUY_LIMIT = null;

    private double? _EXPOSURE_LIMIT;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXPOSURE_LIMIT")]
    public double ExposureLimit
    {
      // Same presence rule as ExposureBuyLimit: check ShouldSerializeExposureLimit, not the value,
      // to tell an assigned 0 from a field never set.
      get => _EXPOSURE_LIMIT ?? default;
      set => _EXPOSURE_LIMIT = value;
    }
    public bool ShouldSerializeExposureLimit() => _EXPOSURE_LIMIT != null;
    public void ResetExposureLimit() => _EXPOSURE_LIMIT = null;

    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    private string _OPTION_TYPE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"OPTION_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OptionType
    {
      get => _OPTION_TYPE ?? string.Empty;
      set => _OPTION_TYPE = value;
    }
    public bool ShouldSerializeOptionType() => _OPTION_TYPE != null;
    public void ResetOptionType() => _OPTION_TYPE = null;

    private double? _POSITION_LIMIT;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"POSITION_LIMIT")]
    public double PositionLimit
    {
      // PositionLimit follows the same nullable pattern, so a 0 returned here may mean unset.
      get => _POSITION_LIMIT ?? default;
      set => _POSITION_LIMIT = value;
    }
    public bool ShouldSerializePositionLimit() => _POSITION_LIMIT != null;
    public void ResetPositionLimit() => _POSITION_LIMIT = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private long? _STRIKE_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"STRIKE_PRICE")]
    public long StrikePrice
    {
      // Held as a 64-bit integer, not a double like the limits; the getter yields 0 when unset.
      get => _STRIKE_PRICE ?? default;
      set => _STRIKE_PRICE = value;
    }
    public bool ShouldSerializeStrikePrice() => _STRIKE_PRICE != null;
    public void ResetStrikePrice() => _STRIKE_PRICE = null;

    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    /// <summary>
    /// Repeated unsigned values with no presence methods. The property can be null, and a null
    /// array writes no values when serialized.
    /// </summary>
    private uint[] _RULE_IDS;
    [global::ProtoBuf.ProtoMember(11, Name=@"RULE_IDS")]
    public uint[] RuleIds
    {
      get => _RULE_IDS;
      set => _RULE_IDS = value;
    }

    private string _SCRIP_GROUP_NAME;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SCRIP_GROUP_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ScripGroupName
    {
      get => _SCRIP_GROUP_NAME ?? string.Empty;
      set => _SCRIP_GROUP_NAME = value;
    }
    public bool ShouldSerializeScripGroupName() => _SCRIP_GROUP_NAME != null;
    public void ResetScripGroupName() => _SCRIP_GROUP_NAME = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      // SrcBrokerId and SrcUserId are plain optional strings whose getters hide null as empty, so
      // use their ShouldSerialize methods to test whether a value arrived.
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// Last member, number 15. Any added field needs a number not already used in this class.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Holds fields read from the wire that this class has no member for, so they can be written
    /// back out. protobuf-net creates it on demand only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
