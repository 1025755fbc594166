/*
 * Holds protobuf-net message contracts for order legs, user lists, VWAP request and summary
 * batches, and login parameters; each class maps its properties to numbered protobuf fields. Every
 * optional scalar sits in a nullable backing field: its getter turns an unset field into "" or 0,
 * ShouldSerializeX reports whether the field is set, and ResetX clears it. protobuf-net finds
 * these ShouldSerialize and Reset methods by name, so a field is written only when it was set.
 * Repeated fields are get-only lists that protobuf-net fills in place. Each class also keeps an
 * extension object for fields it does not declare.
 */
namespace OmsProtos {
  /// <summary>
  /// Fields 1 (ExchSeg) and 2 (TradingSymbol) are the only required members; fields 3 to 17 are
  /// optional and each has its own presence check.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"trdcl_leg_details")]
  public class TrdclLegDetails : global::ProtoBuf.IExtensible
  {
    public TrdclLegDetails() {}
    
    /// <summary>
    /// A required field has no null fallback and no ShouldSerialize or Reset pair, so ExchSeg
    /// returns null until it is set or deserialized.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"EXCH_SEG")]
    public string ExchSeg
    {
      get => _EXCH_SEG;
      set => _EXCH_SEG = value;
    }
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"TRADING_SYMBOL")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL;
      set => _TRADING_SYMBOL = value;
    }
    private string _SYMBOL_NAME;
    /// <summary>
    /// The DefaultValue("") matches what the getter returns when the field is unset. Setting ""
    /// still counts as present, because ShouldSerializeSymbolName tests the backing field and not
    /// the value, so the empty string is written to the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    /// <summary>
    /// protobuf-net calls this by naming convention before writing field 3; returning false leaves
    /// the field out of the output.
    /// </summary>
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    /// <summary>
    /// Returns the field to the unset state, so later reads give "" and the next serialization
    /// skips field 3.
    /// </summary>
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    private string _OPTION_TYPE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"OPTION_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OptionType
    {
      get => _OPTION_TYPE ?? string.Empty;
      set => _OPTION_TYPE = value;
    }
    public bool ShouldSerializeOptionType() => _OPTION_TYPE != null;
    public void ResetOptionType() => _OPTION_TYPE = null;

    /// <summary>
    /// Numeric members carry no DefaultValue, so only the nullable field records presence. For
    /// example, setting StrikePrice = 0 writes a zero on field 5, while ResetStrikePrice() omits
    /// field 5 even though the getter still returns 0.
    /// </summary>
    private long? _STRIKE_PRICE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"STRIKE_PRICE")]
    public long StrikePrice
    {
      get => _STRIKE_PRICE ?? default;
      set => _STRIKE_PRICE = value;
    }
    public bool ShouldSerializeStrikePrice() => _STRIKE_PRICE != null;
    public void ResetStrikePrice() => _STRIKE_PRICE = null;

    private string _EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExpiryDate
    {
      get => _EXPIRY_DATE ?? string.Empty;
      set => _EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExpiryDate() => _EXPIRY_DATE != null;
    public void ResetExpiryDate() => _EXPIRY_DATE = null;

    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    private long? _MARKET_PRICE;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"MARKET_PRICE")]
    public long MarketPrice
    {
      get => _MARKET_PRICE ?? default;
      set => _MARKET_PRICE = value;
    }
    public bool ShouldSerializeMarketPrice() => _MARKET_PRICE != null;
    public void ResetMarketPrice() => _MARKET_PRICE = null;

    private long? _ENTRY_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ENTRY_PRICE")]
    public long EntryPrice
    {
      get => _ENTRY_PRICE ?? default;
      set => _ENTRY_PRICE = value;
    }
    public bool ShouldSerializeEntryPrice() => _ENTRY_PRICE != null;
    public void ResetEntryPrice() => _ENTRY_PRICE = null;

    private long? _TARGET_PRICE1;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"TARGET_PRICE1")]
    public long TargetPrice1
    {
      get => _TARGET_PRICE1 ?? default;
      set => _TARGET_PRICE1 = value;
    }
    public bool ShouldSerializeTargetPrice1() => _TARGET_PRICE1 != null;
    public void ResetTargetPrice1() => _TARGET_PRICE1 = null;

    private long? _TARGET_PRICE2;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"TARGET_PRICE2")]
    public long TargetPrice2
    {
      get => _TARGET_PRICE2 ?? default;
      set => _TARGET_PRICE2 = value;
    }
    public bool ShouldSerializeTargetPrice2() => _TARGET_PRICE2 != null;
    public void ResetTargetPrice2() => _TARGET_PRICE2 = null;

    private long? _STOPLOSS_PRICE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"STOPLOSS_PRICE")]
    public long StoplossPrice
    {
      get => _STOPLOSS_PRICE ?? default;
      set => _STOPLOSS_PRICE = value;
    }
    public bool ShouldSerializeStoplossPrice() => _STOPLOSS_PRICE != null;
    public void ResetStoplossPrice() => _STOPLOSS_PRICE = null;

    /// <summary>
    /// Same nullable pattern as the other longs: a deserialized message without field 13 reads
    /// QtyToFill as 0, and ShouldSerializeQtyToFill() then returns false.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    private long? _MARGIN;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"MARGIN")]
    public long Margin
    {
      get => _MARGIN ?? default;
      set => _MARGIN = value;
    }
    public bool ShouldSerializeMargin() => _MARGIN != null;
    public void ResetMargin() => _MARGIN = null;

    private string _LABEL;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"LABEL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Label
    {
      get => _LABEL ?? string.Empty;
      set => _LABEL = value;
    }
    public bool ShouldSerializeLabel() => _LABEL != null;
    public void ResetLabel() => _LABEL = null;

    private long? _CLOSING_PRICE;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"CLOSING_PRICE")]
    public long ClosingPrice
    {
      get => _CLOSING_PRICE ?? default;
      set => _CLOSING_PRICE = value;
    }
    public bool ShouldSerializeClosingPrice() => _CLOSING_PRICE != null;
    public void ResetClosingPrice() => _CLOSING_PRICE = null;

    /// <summary>
    /// Field 17 is the last member of this contract; any higher field number received on the wire
    /// goes into extensionObject.
    /// </summary>
    private long? _CLOSING_PNL;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"CLOSING_PNL")]
    public long ClosingPnl
    {
      get => _CLOSING_PNL ?? default;
      set => _CLOSING_PNL = value;
    }
    public bool ShouldSerializeClosingPnl() => _CLOSING_PNL != null;
    public void ResetClosingPnl() => _CLOSING_PNL = null;
    /// <summary>
    /// Holds unknown fields read during deserialization, so a message from a newer schema can be
    /// written back with them intact. It stays null until something asks for it with
    /// createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// This is an explicit interface implementation, so it is reachable only through IExtensible.
    /// Extensible.GetExtensionObject creates the backing object only when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Both members are optional strings, so an empty UserInfo serializes to no fields and reads back
  /// with UserId and UserName both "".
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_info")]
  public class UserInfo : global::ProtoBuf.IExtensible
  {
    public UserInfo() {}
    
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    private string _USER_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"USER_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserName
    {
      get => _USER_NAME ?? string.Empty;
      set => _USER_NAME = value;
    }
    public bool ShouldSerializeUserName() => _USER_NAME != null;
    public void ResetUserName() => _USER_NAME = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Wraps a repeated UserInfo field so a whole list can travel as one message.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_info_list")]
  public class UserInfoList : global::ProtoBuf.IExtensible
  {
    public UserInfoList() {}
    
    /// <summary>
    /// Created once and readonly, so Lists is never null. protobuf-net adds decoded entries to this
    /// same instance, and an empty list writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserInfo> _list = new global::System.Collections.Generic.List<UserInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"list")]
    public global::System.Collections.Generic.List<UserInfo> Lists => _list;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// With no Name in ProtoContract, the contract name falls back to the class name. Field 1 is a
  /// repeated list, and fields 2 and 3 are an optional pair of unsigned counters.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class VWAPMultiRequestList : global::ProtoBuf.IExtensible
  {
    public VWAPMultiRequestList() {}
    
    /// <summary>
    /// Get-only like the other lists: callers fill Requests in place with Add and cannot replace
    /// it, and deserialization appends to it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<VWAPRequestList> _requests = new global::System.Collections.Generic.List<VWAPRequestList>();
    [global::ProtoBuf.ProtoMember(1, Name=@"requests")]
    public global::System.Collections.Generic.List<VWAPRequestList> Requests => _requests;

    private ulong? _EVLERIA_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EVLERIA_TIME_STAMP")]
    public ulong EvleriaTimeStamp
    {
      // An absent value and an explicit 0 both read as 0, so use ShouldSerializeEvleriaTimeStamp
      // to tell them apart.
      get => _EVLERIA_TIME_STAMP ?? default;
      set => _EVLERIA_TIME_STAMP = value;
    }
    public bool ShouldSerializeEvleriaTimeStamp() => _EVLERIA_TIME_STAMP != null;
    public void ResetEvleriaTimeStamp() => _EVLERIA_TIME_STAMP = null;

    /// <summary>
    /// Its presence is tracked apart from EvleriaTimeStamp, so either field can be set without the
    /// other, and the code does not keep them in step.
    /// </summary>
    private ulong? _EVLERIA_NSECS;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EVLERIA_NSECS")]
    public ulong EvleriaNsecs
    {
      get => _EVLERIA_NSECS ?? default;
      set => _EVLERIA_NSECS = value;
    }
    public bool ShouldSerializeEvleriaNsecs() => _EVLERIA_NSECS != null;
    public void ResetEvleriaNsecs() => _EVLERIA_NSECS = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Has the same layout as VWAPMultiRequestList, with summaries in place of requests on field 1
  /// and the same fields 2 and 3, so both messages read their counter pair the same way.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class VWAPMultiSummaryList : global::ProtoBuf.IExtensible
  {
    public VWAPMultiSummaryList() {}
    
    /// <summary>
    /// Readonly and created with the object, so Summaries is empty rather than null when a message
    /// has no field 1 entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<VWAPSummaryList> _summaries = new global::System.Collections.Generic.List<VWAPSummaryList>();
    [global::ProtoBuf.ProtoMember(1, Name=@"summaries")]
    public global::System.Collections.Generic.List<VWAPSummaryList> Summaries => _summaries;

    private ulong? _EVLERIA_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EVLERIA_TIME_STAMP")]
    public ulong EvleriaTimeStamp
    {
      get => _EVLERIA_TIME_STAMP ?? default;
      set => _EVLERIA_TIME_STAMP = value;
    }
    public bool ShouldSerializeEvleriaTimeStamp() => _EVLERIA_TIME_STAMP != null;
    public void ResetEvleriaTimeStamp() => _EVLERIA_TIME_STAMP = null;

    private ulong? _EVLERIA_NSECS;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EVLERIA_NSECS")]
    public ulong EvleriaNsecs
    {
      get => _EVLERIA_NSECS ?? default;
      set => _EVLERIA_NSECS = value;
    }
    public bool ShouldSerializeEvleriaNsecs() => _EVLERIA_NSECS != null;
    public void ResetEvleriaNsecs() => _EVLERIA_NSECS = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// All five members are optional strings under the same presence scheme, so a sender sets only
  /// the fields a given request needs and leaves the rest off the wire.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"yel_login_params")]
  public class YelLoginParams : global::ProtoBuf.IExtensible
  {
    public YelLoginParams() {}
    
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

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// An unset LoginPassword reads as "" and is not written. Call ResetLoginPassword to drop a
    /// value that was set before the object is serialized again.
    /// </summary>
    private string _LOGIN_PASSWORD;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"LOGIN_PASSWORD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LoginPassword
    {
      get => _LOGIN_PASSWORD ?? string.Empty;
      set => _LOGIN_PASSWORD = value;
    }
    public bool ShouldSerializeLoginPassword() => _LOGIN_PASSWORD != null;
    public void ResetLoginPassword() => _LOGIN_PASSWORD = null;

    /// <summary>
    /// Field 4 is independent of field 3: each string has its own backing field and ShouldSerialize
    /// check.
    /// </summary>
    private string _NEW_PASSWORD;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NEW_PASSWORD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string NewPassword
    {
      get => _NEW_PASSWORD ?? string.Empty;
      set => _NEW_PASSWORD = value;
    }
    public bool ShouldSerializeNewPassword() => _NEW_PASSWORD != null;
    public void ResetNewPassword() => _NEW_PASSWORD = null;

    /// <summary>
    /// Field 5 follows the same rule: it is written only when LookupPassword was set to a non-null
    /// value.
    /// </summary>
    private string _LOOKUP_PASSWORD;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LOOKUP_PASSWORD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LookupPassword
    {
      get => _LOOKUP_PASSWORD ?? string.Empty;
      set => _LOOKUP_PASSWORD = value;
    }
    public bool ShouldSerializeLookupPassword() => _LOOKUP_PASSWORD != null;
    public void ResetLookupPassword() => _LOOKUP_PASSWORD = null;
    /// <summary>
    /// Keeps undeclared fields of a login message so they are written back out when the object is
    /// serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
