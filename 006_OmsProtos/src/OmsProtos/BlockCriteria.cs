// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds a block_criteria protobuf message of 26 optional fields. They cover account, broker,
  /// user and family ids, two profile names, exchange segment, instrument and symbol strings,
  /// expiry dates for two legs, option type and strike, product and price type, two flags and a
  /// user privilege number. Every scalar uses the same presence scheme: a null backing field means
  /// absent, getters return empty, false or zero for absent fields, and only fields that were set
  /// are written. Unknown wire fields are kept in the extension object.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"block_criteria")]
  public class BlockCriteria : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net needs this public parameterless constructor to create the instance before
    /// filling members. Every field starts absent.
    /// </summary>
    public BlockCriteria() {}
    
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    /// <summary>
    /// protobuf-net calls ShouldSerializeAcctId to decide whether field 1 is written. It is true
    /// for any non-null value, including an empty string, and ResetAcctId or assigning null makes
    /// it false again.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _BLOCK_TYPE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BLOCK_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BlockType
    {
      get => _BLOCK_TYPE ?? string.Empty;
      set => _BLOCK_TYPE = value;
    }
    public bool ShouldSerializeBlockType() => _BLOCK_TYPE != null;
    public void ResetBlockType() => _BLOCK_TYPE = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// ComProfileName (field 4) and ProfileName (field 17) are separate strings, and setting one
    /// leaves the other absent.
    /// </summary>
    private string _COM_PROFILE_NAME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"COM_PROFILE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ComProfileName
    {
      get => _COM_PROFILE_NAME ?? string.Empty;
      set => _COM_PROFILE_NAME = value;
    }
    public bool ShouldSerializeComProfileName() => _COM_PROFILE_NAME != null;
    public void ResetComProfileName() => _COM_PROFILE_NAME = null;

    /// <summary>
    /// DaySetting follows the bool? pattern: absent and an explicit false both read as false
    /// through the getter, and only ShouldSerializeDaySetting separates them.
    /// </summary>
    private bool? _DAY_SETTING;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DAY_SETTING")]
    public bool DaySetting
    {
      get => _DAY_SETTING ?? default;
      set => _DAY_SETTING = value;
    }
    public bool ShouldSerializeDaySetting() => _DAY_SETTING != null;
    public void ResetDaySetting() => _DAY_SETTING = null;

    /// <summary>
    /// Field numbers 1 to 15 take a one-byte key, so ExchSeg at 6 costs one key byte, while fields
    /// numbered 16 and above cost two.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Expiry dates travel as strings rather than DateTime, so the class neither parses nor
    /// validates them. Whatever text is set is passed through, and an unset date reads as an empty
    /// string.
    /// </summary>
    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    /// <summary>
    /// The second-leg expiry is an independent field 8. It can be sent without ExpiryDate, since
    /// each has its own presence flag.
    /// </summary>
    private string _EXPIRY_DATE_LEG2;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"EXPIRY_DATE_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDateLeg2
    {
      get => _EXPIRY_DATE_LEG2 ?? string.Empty;
      set => _EXPIRY_DATE_LEG2 = value;
    }
    public bool ShouldSerializeExpiryDateLeg2() => _EXPIRY_DATE_LEG2 != null;
    public void ResetExpiryDateLeg2() => _EXPIRY_DATE_LEG2 = null;

    private string _FAMILY_ID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"FAMILY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FamilyId
    {
      get => _FAMILY_ID ?? string.Empty;
      set => _FAMILY_ID = value;
    }
    public bool ShouldSerializeFamilyId() => _FAMILY_ID != null;
    public void ResetFamilyId() => _FAMILY_ID = null;

    /// <summary>
    /// A GsmInd set to true is written as field 10, with key byte 80 and value 1. A false that was
    /// set explicitly is still written, with value 0.
    /// </summary>
    private bool? _GSM_IND;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"GSM_IND")]
    public bool GsmInd
    {
      get => _GSM_IND ?? default;
      set => _GSM_IND = value;
    }
    public bool ShouldSerializeGsmInd() => _GSM_IND != null;
    public void ResetGsmInd() => _GSM_IND = null;

    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// InteropKey is an opaque string here, and nothing in this class builds or checks it from the
    /// other fields.
    /// </summary>
    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    private string _OPTION_TYPE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"OPTION_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OptionType
    {
      get => _OPTION_TYPE ?? string.Empty;
      set => _OPTION_TYPE = value;
    }
    public bool ShouldSerializeOptionType() => _OPTION_TYPE != null;
    public void ResetOptionType() => _OPTION_TYPE = null;

    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _PROFILE_NAME;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"PROFILE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProfileName
    {
      get => _PROFILE_NAME ?? string.Empty;
      set => _PROFILE_NAME = value;
    }
    public bool ShouldSerializeProfileName() => _PROFILE_NAME != null;
    public void ResetProfileName() => _PROFILE_NAME = null;

    /// <summary>
    /// RedDeleteExpired is a string field, so any text in it is passed through without
    /// interpretation.
    /// </summary>
    private string _RED_DELETE_EXPIRED;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"RED_DELETE_EXPIRED")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RedDeleteExpired
    {
      get => _RED_DELETE_EXPIRED ?? string.Empty;
      set => _RED_DELETE_EXPIRED = value;
    }
    public bool ShouldSerializeRedDeleteExpired() => _RED_DELETE_EXPIRED != null;
    public void ResetRedDeleteExpired() => _RED_DELETE_EXPIRED = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// StrikePrice is a long with no scale field beside it in this message, so a fractional strike
    /// can only be carried as a scaled integer. A 0 from the getter may mean absent or an explicit
    /// 0.
    /// </summary>
    private long? _STRIKE_PRICE;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"STRIKE_PRICE")]
    public long StrikePrice
    {
      get => _STRIKE_PRICE ?? default;
      set => _STRIKE_PRICE = value;
    }
    public bool ShouldSerializeStrikePrice() => _STRIKE_PRICE != null;
    public void ResetStrikePrice() => _STRIKE_PRICE = null;

    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// A uint encodes as an unsigned varint, so a privilege of 200 takes two bytes and no value is
    /// negative. The class does not interpret its bits.
    /// </summary>
    private uint? _USER_PRIVILEGE;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"USER_PRIVILEGE")]
    public uint UserPrivilege
    {
      get => _USER_PRIVILEGE ?? default;
      set => _USER_PRIVILEGE = value;
    }
    public bool ShouldSerializeUserPrivilege() => _USER_PRIVILEGE != null;
    public void ResetUserPrivilege() => _USER_PRIVILEGE = null;

    /// <summary>
    /// Token is field 24 and is declared after UserPrivilege. Only the ProtoMember number matters
    /// on the wire, so these numbers must not change once data has been written.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// TradingSymbol and SymbolName are separate strings, and neither is derived from the other.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// TransType is free text, and this class does not restrict it to any set of values.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// This holds wire fields this contract does not declare. protobuf-net writes them back on
    /// serialization, so they are not lost when a message is read and rewritten.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The explicit interface implementation keeps this off the public surface. With
    /// createIfMissing false it returns null when no unknown fields were stored.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
