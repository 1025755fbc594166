// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Protobuf-net message with 38 optional members, and every one is built the same way. A nullable
  /// backing field sits behind a public property that turns null into "" or 0, and ShouldSerialize
  /// and Reset methods are keyed to that null. Unset and explicitly default are therefore separate
  /// states that survive a round trip. Only the numbers go on the wire, so renumbering or reusing
  /// one breaks reading data written earlier; the Name strings only label members in the contract.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"scripupdate")]
  public class Scripupdate : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Leaves every backing field and the extension object null, so a new instance writes no fields
    /// at all and every getter returns "" or 0.
    /// </summary>
    public Scripupdate() {}
    
    /// <summary>
    /// Null means the member is absent; storing "" makes it present, so it is written as a
    /// zero-length string under field 1.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      // The coalesce hides absence from readers: both unset and "" return "", so callers that must
      // tell them apart check ShouldSerializeTradingSymbol instead.
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    /// <summary>
    /// protobuf-net looks up a ShouldSerialize method by the property's name and writes the member
    /// only when it returns true, which here is exactly when the backing field is non-null.
    /// </summary>
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    /// <summary>
    /// Nulling the field drops TradingSymbol from the next serialization and sends the getter back
    /// to returning "", the same state as a new instance.
    /// </summary>
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// Example: on a new instance BoMaxPrice reads 0 and nothing is written for field 2; after
    /// BoMaxPrice = 0 it still reads 0, but ShouldSerializeBoMaxPrice returns true and field 2 is
    /// written with 0.
    /// </summary>
    private double? _BO_MAX_PRICE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BO_MAX_PRICE")]
    public double BoMaxPrice
    {
      get => _BO_MAX_PRICE ?? default;
      // The property type is plain double, so the setter can only make the member present;
      // ResetBoMaxPrice is how it becomes absent again.
      set => _BO_MAX_PRICE = value;
    }
    public bool ShouldSerializeBoMaxPrice() => _BO_MAX_PRICE != null;
    public void ResetBoMaxPrice() => _BO_MAX_PRICE = null;

    private double? _BO_MIN_PRICE;
    /// <summary>
    /// Kept independent of BoMaxPrice: nothing here checks that the minimum stays below the maximum
    /// or that both are set together.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BO_MIN_PRICE")]
    public double BoMinPrice
    {
      get => _BO_MIN_PRICE ?? default;
      set => _BO_MIN_PRICE = value;
    }
    public bool ShouldSerializeBoMinPrice() => _BO_MIN_PRICE != null;
    public void ResetBoMinPrice() => _BO_MIN_PRICE = null;

    private string _COMPANY_NAME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"COMPANY_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CompanyName
    {
      get => _COMPANY_NAME ?? string.Empty;
      set => _COMPANY_NAME = value;
    }
    public bool ShouldSerializeCompanyName() => _COMPANY_NAME != null;
    public void ResetCompanyName() => _COMPANY_NAME = null;

    /// <summary>
    /// Held as text; no date parsing or format check happens in this class, and ExchExpiryDate
    /// (field 32) is a separate member with its own presence.
    /// </summary>
    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    /// <summary>
    /// Same presence rules as BoMaxPrice: a 0 read back is ambiguous without
    /// ShouldSerializeHlMaxPrice.
    /// </summary>
    private double? _HL_MAX_PRICE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"HL_MAX_PRICE")]
    public double HlMaxPrice
    {
      get => _HL_MAX_PRICE ?? default;
      set => _HL_MAX_PRICE = value;
    }
    public bool ShouldSerializeHlMaxPrice() => _HL_MAX_PRICE != null;
    public void ResetHlMaxPrice() => _HL_MAX_PRICE = null;

    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// Isin is stored as given, with no length or check-digit validation.
    /// </summary>
    private string _ISIN;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ISIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Isin
    {
      get => _ISIN ?? string.Empty;
      set => _ISIN = value;
    }
    public bool ShouldSerializeIsin() => _ISIN != null;
    public void ResetIsin() => _ISIN = null;

    private string _MATURITY_DATE_STR;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"MATURITY_DATE_STR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MaturityDateStr
    {
      get => _MATURITY_DATE_STR ?? string.Empty;
      set => _MATURITY_DATE_STR = value;
    }
    public bool ShouldSerializeMaturityDateStr() => _MATURITY_DATE_STR != null;
    public void ResetMaturityDateStr() => _MATURITY_DATE_STR = null;

    /// <summary>
    /// MinLotSize is a long that accepts zero and negative values, and an unset one reads as 0, so
    /// a 0 read back can mean unset or an explicit 0.
    /// </summary>
    private long? _MIN_LOT_SIZE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MIN_LOT_SIZE")]
    public long MinLotSize
    {
      get => _MIN_LOT_SIZE ?? default;
      set => _MIN_LOT_SIZE = value;
    }
    public bool ShouldSerializeMinLotSize() => _MIN_LOT_SIZE != null;
    public void ResetMinLotSize() => _MIN_LOT_SIZE = null;

    /// <summary>
    /// MktInd and MsgFlag are plain ints; no set of allowed values is checked here, so any int
    /// round-trips unchanged.
    /// </summary>
    private int? _MKT_IND;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"MKT_IND")]
    public int MktInd
    {
      get => _MKT_IND ?? default;
      set => _MKT_IND = value;
    }
    public bool ShouldSerializeMktInd() => _MKT_IND != null;
    public void ResetMktInd() => _MKT_IND = null;

    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      get => _MSG_FLAG ?? default;
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    /// <summary>
    /// Multiplier is an int while PriceMultiplier (field 15) is a double; the two are separate
    /// members and neither is derived from the other here.
    /// </summary>
    private int? _MULTIPLIER;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"MULTIPLIER")]
    public int Multiplier
    {
      get => _MULTIPLIER ?? default;
      set => _MULTIPLIER = value;
    }
    public bool ShouldSerializeMultiplier() => _MULTIPLIER != null;
    public void ResetMultiplier() => _MULTIPLIER = null;

    /// <summary>
    /// OptionType is free text; no fixed set of values is checked here.
    /// </summary>
    private string _OPTION_TYPE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"OPTION_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OptionType
    {
      get => _OPTION_TYPE ?? string.Empty;
      set => _OPTION_TYPE = value;
    }
    public bool ShouldSerializeOptionType() => _OPTION_TYPE != null;
    public void ResetOptionType() => _OPTION_TYPE = null;

    /// <summary>
    /// A 0 read from PriceMultiplier may mean unset; code that multiplies by it gets 0 either way
    /// unless it checks ShouldSerializePriceMultiplier.
    /// </summary>
    private double? _PRICE_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"PRICE_MULTIPLIER")]
    public double PriceMultiplier
    {
      get => _PRICE_MULTIPLIER ?? default;
      set => _PRICE_MULTIPLIER = value;
    }
    public bool ShouldSerializePriceMultiplier() => _PRICE_MULTIPLIER != null;
    public void ResetPriceMultiplier() => _PRICE_MULTIPLIER = null;

    /// <summary>
    /// PricePrecision and QtyPrecision are plain ints with no range check, and they are not applied
    /// to any price or quantity inside this class.
    /// </summary>
    private int? _PRICE_PRECISION;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"PRICE_PRECISION")]
    public int PricePrecision
    {
      get => _PRICE_PRECISION ?? default;
      set => _PRICE_PRECISION = value;
    }
    public bool ShouldSerializePricePrecision() => _PRICE_PRECISION != null;
    public void ResetPricePrecision() => _PRICE_PRECISION = null;

    private int? _QTY_PRECISION;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"QTY_PRECISION")]
    public int QtyPrecision
    {
      get => _QTY_PRECISION ?? default;
      set => _QTY_PRECISION = value;
    }
    public bool ShouldSerializeQtyPrecision() => _QTY_PRECISION != null;
    public void ResetQtyPrecision() => _QTY_PRECISION = null;

    /// <summary>
    /// SipValDet is text while SipMaxAmt (field 26) is a long; nothing here ties one to the other.
    /// </summary>
    private string _SIP_VAL_DET;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"SIP_VAL_DET")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipValDet
    {
      get => _SIP_VAL_DET ?? string.Empty;
      set => _SIP_VAL_DET = value;
    }
    public bool ShouldSerializeSipValDet() => _SIP_VAL_DET != null;
    public void ResetSipValDet() => _SIP_VAL_DET = null;

    /// <summary>
    /// The leg 1 symbol is field 19 but the leg 2 symbol is field 33, and their expiry dates are 34
    /// and 35, so the numbers do not group the legs; each number must stay as it is if members are
    /// reordered.
    /// </summary>
    private string _SPREAD_TRADING_SYMBOL_LEG1;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"SPREAD_TRADING_SYMBOL_LEG1")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SpreadTradingSymbolLeg1
    {
      get => _SPREAD_TRADING_SYMBOL_LEG1 ?? string.Empty;
      set => _SPREAD_TRADING_SYMBOL_LEG1 = value;
    }
    public bool ShouldSerializeSpreadTradingSymbolLeg1() => _SPREAD_TRADING_SYMBOL_LEG1 != null;
    public void ResetSpreadTradingSymbolLeg1() => _SPREAD_TRADING_SYMBOL_LEG1 = null;

    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    /// <summary>
    /// TickSize, StrikePrice, IndClosePrice, CloseRefPrice and SipMaxAmt are longs, while the BO
    /// and HL limits and PriceMultiplier are doubles; no scaling between the two kinds happens in
    /// this class.
    /// </summary>
    private long? _TICK_SIZE;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"TICK_SIZE")]
    public long TickSize
    {
      get => _TICK_SIZE ?? default;
      set => _TICK_SIZE = value;
    }
    public bool ShouldSerializeTickSize() => _TICK_SIZE != null;
    public void ResetTickSize() => _TICK_SIZE = null;

    /// <summary>
    /// UpdateTime is unsigned 64-bit, so it cannot hold a negative value, and an unset one reads as
    /// 0.
    /// </summary>
    private ulong? _UPDATE_TIME;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"UPDATE_TIME")]
    public ulong UpdateTime
    {
      get => _UPDATE_TIME ?? default;
      set => _UPDATE_TIME = value;
    }
    public bool ShouldSerializeUpdateTime() => _UPDATE_TIME != null;
    public void ResetUpdateTime() => _UPDATE_TIME = null;

    private long? _STRIKE_PRICE;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"STRIKE_PRICE")]
    public long StrikePrice
    {
      get => _STRIKE_PRICE ?? default;
      set => _STRIKE_PRICE = value;
    }
    public bool ShouldSerializeStrikePrice() => _STRIKE_PRICE != null;
    public void ResetStrikePrice() => _STRIKE_PRICE = null;

    private long? _IND_CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"IND_CLOSE_PRICE")]
    public long IndClosePrice
    {
      get => _IND_CLOSE_PRICE ?? default;
      set => _IND_CLOSE_PRICE = value;
    }
    public bool ShouldSerializeIndClosePrice() => _IND_CLOSE_PRICE != null;
    public void ResetIndClosePrice() => _IND_CLOSE_PRICE = null;

    private long? _CLOSE_REF_PRICE;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"CLOSE_REF_PRICE")]
    public long CloseRefPrice
    {
      get => _CLOSE_REF_PRICE ?? default;
      set => _CLOSE_REF_PRICE = value;
    }
    public bool ShouldSerializeCloseRefPrice() => _CLOSE_REF_PRICE != null;
    public void ResetCloseRefPrice() => _CLOSE_REF_PRICE = null;

    private long? _SIP_MAX_AMT;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"SIP_MAX_AMT")]
    public long SipMaxAmt
    {
      get => _SIP_MAX_AMT ?? default;
      set => _SIP_MAX_AMT = value;
    }
    public bool ShouldSerializeSipMaxAmt() => _SIP_MAX_AMT != null;
    public void ResetSipMaxAmt() => _SIP_MAX_AMT = null;

    /// <summary>
    /// UniqueKey is an ordinary optional string; nothing in this class enforces that it is set or
    /// unique.
    /// </summary>
    private string _UNIQUE_KEY;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"UNIQUE_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UniqueKey
    {
      get => _UNIQUE_KEY ?? string.Empty;
      set => _UNIQUE_KEY = value;
    }
    public bool ShouldSerializeUniqueKey() => _UNIQUE_KEY != null;
    public void ResetUniqueKey() => _UNIQUE_KEY = null;

    /// <summary>
    /// InteropKey and InteropExchSeg, like UndToken and UndExchSeg below, are separate members with
    /// independent presence; nothing requires them to be set in pairs.
    /// </summary>
    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    private string _UND_TOKEN;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"UND_TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UndToken
    {
      get => _UND_TOKEN ?? string.Empty;
      set => _UND_TOKEN = value;
    }
    public bool ShouldSerializeUndToken() => _UND_TOKEN != null;
    public void ResetUndToken() => _UND_TOKEN = null;

    private string _UND_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"UND_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UndExchSeg
    {
      get => _UND_EXCH_SEG ?? string.Empty;
      set => _UND_EXCH_SEG = value;
    }
    public bool ShouldSerializeUndExchSeg() => _UND_EXCH_SEG != null;
    public void ResetUndExchSeg() => _UND_EXCH_SEG = null;

    private string _EXCH_EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"EXCH_EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchExpiryDate
    {
      get => _EXCH_EXPIRY_DATE ?? string.Empty;
      set => _EXCH_EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExchExpiryDate() => _EXCH_EXPIRY_DATE != null;
    public void ResetExchExpiryDate() => _EXCH_EXPIRY_DATE = null;

    private string _SPREAD_TRADING_SYMBOL_LEG2;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"SPREAD_TRADING_SYMBOL_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SpreadTradingSymbolLeg2
    {
      get => _SPREAD_TRADING_SYMBOL_LEG2 ?? string.Empty;
      set => _SPREAD_TRADING_SYMBOL_LEG2 = value;
    }
    public bool ShouldSerializeSpreadTradingSymbolLeg2() => _SPREAD_TRADING_SYMBOL_LEG2 != null;
    public void ResetSpreadTradingSymbolLeg2() => _SPREAD_TRADING_SYMBOL_LEG2 = null;

    private string _LEG1_EXP_DATE;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"LEG1_EXP_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Leg1ExpDate
    {
      get => _LEG1_EXP_DATE ?? string.Empty;
      set => _LEG1_EXP_DATE = value;
    }
    public bool ShouldSerializeLeg1ExpDate() => _LEG1_EXP_DATE != null;
    public void ResetLeg1ExpDate() => _LEG1_EXP_DATE = null;

    private string _LEG2_EXP_DATE;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"LEG2_EXP_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Leg2ExpDate
    {
      get => _LEG2_EXP_DATE ?? string.Empty;
      set => _LEG2_EXP_DATE = value;
    }
    public bool ShouldSerializeLeg2ExpDate() => _LEG2_EXP_DATE != null;
    public void ResetLeg2ExpDate() => _LEG2_EXP_DATE = null;

    /// <summary>
    /// Segment is independent of InteropExchSeg and UndExchSeg; setting one leaves the others
    /// unset.
    /// </summary>
    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    /// <summary>
    /// OrgSymbolName (37) and SymbolName (20) are separate strings; neither is filled from the
    /// other.
    /// </summary>
    private string _ORG_SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"ORG_SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgSymbolName
    {
      get => _ORG_SYMBOL_NAME ?? string.Empty;
      set => _ORG_SYMBOL_NAME = value;
    }
    public bool ShouldSerializeOrgSymbolName() => _ORG_SYMBOL_NAME != null;
    public void ResetOrgSymbolName() => _ORG_SYMBOL_NAME = null;

    /// <summary>
    /// OrderMessage holds the highest number, 38; a new member needs a number not already taken,
    /// such as 39, so existing messages still decode.
    /// </summary>
    private string _ORDER_MESSAGE;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"ORDER_MESSAGE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrderMessage
    {
      get => _ORDER_MESSAGE ?? string.Empty;
      set => _ORDER_MESSAGE = value;
    }
    public bool ShouldSerializeOrderMessage() => _ORDER_MESSAGE != null;
    public void ResetOrderMessage() => _ORDER_MESSAGE = null;

    /// <summary>
    /// Holds fields whose numbers this contract does not declare, so protobuf-net can keep them on
    /// read and write them back out; it stays null until first needed.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation: Extensible.GetExtensionObject creates the holder only
    /// when createIfMissing is true, and the ref argument lets it store that holder in
    /// extensionObject for later calls.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
