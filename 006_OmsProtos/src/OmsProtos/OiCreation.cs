// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Twenty-two fields in three forms. Optional scalars use nullable presence fields, two nested
  /// PlaceOrderParams messages are present when their reference is non-null, and one repeated
  /// OiVariable list is never null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"oi_creation")]
  public class OiCreation : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A fresh instance has an empty OiVariable list and every other field absent, so it serializes
    /// to zero bytes.
    /// </summary>
    public OiCreation() {}
    
    private string _AL_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlName
    {
      get => _AL_NAME ?? string.Empty;
      set => _AL_NAME = value;
    }
    public bool ShouldSerializeAlName() => _AL_NAME != null;
    public void ResetAlName() => _AL_NAME = null;

    private string _CLIENT_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CLIENT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClientId
    {
      get => _CLIENT_ID ?? string.Empty;
      set => _CLIENT_ID = value;
    }
    public bool ShouldSerializeClientId() => _CLIENT_ID != null;
    public void ResetClientId() => _CLIENT_ID = null;

    /// <summary>
    /// Email is a bool flag, not an address. The getter folds unset into false.
    /// </summary>
    private bool? _EMAIL;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EMAIL")]
    public bool Email
    {
      get => _EMAIL ?? default;
      set => _EMAIL = value;
    }
    public bool ShouldSerializeEmail() => _EMAIL != null;
    public void ResetEmail() => _EMAIL = null;

    /// <summary>
    /// Two separate ulong fields, EvleriaTimeStamp and NorenTimeStamp, sit side by side. Each reads
    /// 0 when absent, and nothing in this class relates one to the other.
    /// </summary>
    private ulong? _EVLERIA_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EVLERIA_TIME_STAMP")]
    public ulong EvleriaTimeStamp
    {
      get => _EVLERIA_TIME_STAMP ?? default;
      set => _EVLERIA_TIME_STAMP = value;
    }
    public bool ShouldSerializeEvleriaTimeStamp() => _EVLERIA_TIME_STAMP != null;
    public void ResetEvleriaTimeStamp() => _EVLERIA_TIME_STAMP = null;

    private string _EXCHANGE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCHANGE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Exchange
    {
      get => _EXCHANGE ?? string.Empty;
      set => _EXCHANGE = value;
    }
    public bool ShouldSerializeExchange() => _EXCHANGE != null;
    public void ResetExchange() => _EXCHANGE = null;

    /// <summary>
    /// Multiplier reads 0 when absent. Code that multiplies by it without checking
    /// ShouldSerializeMultiplier gets 0 rather than an error.
    /// </summary>
    private long? _MULTIPLIER;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MULTIPLIER")]
    public long Multiplier
    {
      get => _MULTIPLIER ?? default;
      set => _MULTIPLIER = value;
    }
    public bool ShouldSerializeMultiplier() => _MULTIPLIER != null;
    public void ResetMultiplier() => _MULTIPLIER = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _OI_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"OI_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OiId
    {
      get => _OI_ID ?? string.Empty;
      set => _OI_ID = value;
    }
    public bool ShouldSerializeOiId() => _OI_ID != null;
    public void ResetOiId() => _OI_ID = null;

    /// <summary>
    /// Readonly and created with the object, so Oivariables is never null; callers add to it rather
    /// than assign it. protobuf-net appends the items it reads, so an instance that already holds
    /// items keeps them: two items plus three read gives five.
    /// </summary>
    private readonly global::System.Collections.Generic.List<OiVariable> _OIVARIABLES = new global::System.Collections.Generic.List<OiVariable>();
    /// <summary>
    /// There is no IsRequired or DefaultValue here; an empty list simply writes no OIVARIABLES
    /// entries.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, Name=@"OIVARIABLES")]
    public global::System.Collections.Generic.List<OiVariable> Oivariables => _OIVARIABLES;

    /// <summary>
    /// A nested message: null means absent, and the getter returns null as it is, so check before
    /// use.
    /// </summary>
    private PlaceOrderParams _PLACE_ORDER_PARAMS;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PLACE_ORDER_PARAMS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlaceOrderParams PlaceOrderParams
    {
      get => _PLACE_ORDER_PARAMS;
      set => _PLACE_ORDER_PARAMS = value;
    }

    /// <summary>
    /// Same type as PlaceOrderParams but tag 11, so the two are separate values on the wire.
    /// Setting one never fills the other, though both hold the same object if a caller assigns one
    /// reference to both.
    /// </summary>
    private PlaceOrderParams _PLACE_ORDER_PARAMS_LEG2;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"PLACE_ORDER_PARAMS_LEG2")]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlaceOrderParams PlaceOrderParamsLeg2
    {
      get => _PLACE_ORDER_PARAMS_LEG2;
      set => _PLACE_ORDER_PARAMS_LEG2 = value;
    }

    /// <summary>
    /// Stored as int rather than long. It returns 0 when absent, which is also a possible
    /// precision, so ShouldSerializePricePrecision is the way to tell the two apart.
    /// </summary>
    private int? _PRICE_PRECISION;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"PRICE_PRECISION")]
    public int PricePrecision
    {
      get => _PRICE_PRECISION ?? default;
      set => _PRICE_PRECISION = value;
    }
    public bool ShouldSerializePricePrecision() => _PRICE_PRECISION != null;
    public void ResetPricePrecision() => _PRICE_PRECISION = null;

    private string _REMARKS_TEXT;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"REMARKS_TEXT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RemarksText
    {
      get => _REMARKS_TEXT ?? string.Empty;
      set => _REMARKS_TEXT = value;
    }
    public bool ShouldSerializeRemarksText() => _REMARKS_TEXT != null;
    public void ResetRemarksText() => _REMARKS_TEXT = null;

    /// <summary>
    /// Like Email, a bool whose absence reads as false.
    /// </summary>
    private bool? _SMS;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"SMS")]
    public bool Sms
    {
      get => _SMS ?? default;
      set => _SMS = value;
    }
    public bool ShouldSerializeSms() => _SMS != null;
    public void ResetSms() => _SMS = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _STATUS;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Status
    {
      // Status is a free string that accepts any value. Assigning null clears it, as ResetStatus
      // does.
      get => _STATUS ?? string.Empty;
      set => _STATUS = value;
    }
    public bool ShouldSerializeStatus() => _STATUS != null;
    public void ResetStatus() => _STATUS = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Unsigned, so values up to ulong.MaxValue round-trip; the getter gives 0 when none was sent.
    /// </summary>
    private ulong? _UPDATE_TIME;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"UPDATE_TIME")]
    public ulong UpdateTime
    {
      get => _UPDATE_TIME ?? default;
      set => _UPDATE_TIME = value;
    }
    public bool ShouldSerializeUpdateTime() => _UPDATE_TIME != null;
    public void ResetUpdateTime() => _UPDATE_TIME = null;

    /// <summary>
    /// Validity and ValidityTime are independent fields; setting one leaves the other's presence
    /// unchanged.
    /// </summary>
    private string _VALIDITY;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"VALIDITY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Validity
    {
      get => _VALIDITY ?? string.Empty;
      set => _VALIDITY = value;
    }
    public bool ShouldSerializeValidity() => _VALIDITY != null;
    public void ResetValidity() => _VALIDITY = null;

    /// <summary>
    /// ValidityTime is a signed long while UpdateTime is unsigned, so negative values can be held
    /// here but not there.
    /// </summary>
    private long? _VALIDITY_TIME;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"VALIDITY_TIME")]
    public long ValidityTime
    {
      get => _VALIDITY_TIME ?? default;
      set => _VALIDITY_TIME = value;
    }
    public bool ShouldSerializeValidityTime() => _VALIDITY_TIME != null;
    public void ResetValidityTime() => _VALIDITY_TIME = null;

    /// <summary>
    /// Unknown-field store. protobuf-net puts any tag outside 1 to 22 here while reading, so such
    /// fields are kept rather than dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// An explicit interface method that creates the store lazily through
    /// Extensible.GetExtensionObject when createIfMissing is true. Otherwise it may return null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
