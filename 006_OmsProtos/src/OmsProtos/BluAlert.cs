// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Fifteen optional scalar members make up this class, with no lists or nested messages. Each
  /// member's presence is tracked by a null backing field and reported to protobuf-net through its
  /// ShouldSerialize method, so only assigned members reach the wire.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"blu_alert")]
  public class BluAlert : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Every member starts absent, so an unmodified instance serializes to an empty payload.
    /// </summary>
    public BluAlert() {}
    
    /// <summary>
    /// Any string is accepted, including "". Only null, whether assigned through the setter or set
    /// by ResetAlertName, makes the member absent.
    /// </summary>
    private string _ALERT_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALERT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlertName
    {
      get => _ALERT_NAME ?? string.Empty;
      set => _ALERT_NAME = value;
    }
    public bool ShouldSerializeAlertName() => _ALERT_NAME != null;
    public void ResetAlertName() => _ALERT_NAME = null;

    private string _ALERT_TEXT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALERT_TEXT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlertText
    {
      get => _ALERT_TEXT ?? string.Empty;
      set => _ALERT_TEXT = value;
    }
    public bool ShouldSerializeAlertText() => _ALERT_TEXT != null;
    public void ResetAlertText() => _ALERT_TEXT = null;

    /// <summary>
    /// A double is written as a fixed eight bytes after a one-byte key (field 3 gives 0x19), so a
    /// present AlertValue1 always costs nine bytes whatever its value, 0.0 included. NaN and the
    /// infinities count as present and are stored as given.
    /// </summary>
    private double? _ALERT_VALUE1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ALERT_VALUE1")]
    public double AlertValue1
    {
      get => _ALERT_VALUE1 ?? default;
      set => _ALERT_VALUE1 = value;
    }
    public bool ShouldSerializeAlertValue1() => _ALERT_VALUE1 != null;
    public void ResetAlertValue1() => _ALERT_VALUE1 = null;

    /// <summary>
    /// The four AlertValue members are independent. Setting one does not mark the others present,
    /// and an unset one reads back as 0.0, exactly like an explicit 0.0.
    /// </summary>
    private double? _ALERT_VALUE2;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALERT_VALUE2")]
    public double AlertValue2
    {
      get => _ALERT_VALUE2 ?? default;
      set => _ALERT_VALUE2 = value;
    }
    public bool ShouldSerializeAlertValue2() => _ALERT_VALUE2 != null;
    public void ResetAlertValue2() => _ALERT_VALUE2 = null;

    private double? _ALERT_VALUE3;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ALERT_VALUE3")]
    public double AlertValue3
    {
      get => _ALERT_VALUE3 ?? default;
      set => _ALERT_VALUE3 = value;
    }
    public bool ShouldSerializeAlertValue3() => _ALERT_VALUE3 != null;
    public void ResetAlertValue3() => _ALERT_VALUE3 = null;

    private double? _ALERT_VALUE4;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ALERT_VALUE4")]
    public double AlertValue4
    {
      get => _ALERT_VALUE4 ?? default;
      set => _ALERT_VALUE4 = value;
    }
    public bool ShouldSerializeAlertValue4() => _ALERT_VALUE4 != null;
    public void ResetAlertValue4() => _ALERT_VALUE4 = null;

    /// <summary>
    /// This member is typed long, while the other three classes here use ulong for BasketOrderId. A
    /// negative value cannot move into those classes without conversion, and any negative value is
    /// written here as a ten-byte varint.
    /// </summary>
    private long? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public long BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    /// <summary>
    /// No range is enforced; negative or zero offsets are stored and written as they are, and an
    /// unset offset reads as 0.0.
    /// </summary>
    private double? _BREACH_OFFSET;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BREACH_OFFSET")]
    public double BreachOffset
    {
      get => _BREACH_OFFSET ?? default;
      set => _BREACH_OFFSET = value;
    }
    public bool ShouldSerializeBreachOffset() => _BREACH_OFFSET != null;
    public void ResetBreachOffset() => _BREACH_OFFSET = null;

    private string _EXCHANGE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EXCHANGE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Exchange
    {
      get => _EXCHANGE ?? string.Empty;
      set => _EXCHANGE = value;
    }
    public bool ShouldSerializeExchange() => _EXCHANGE != null;
    public void ResetExchange() => _EXCHANGE = null;

    /// <summary>
    /// LineOrderId and SubLineOrderId are signed here but ulong in BluBroadcastParams, so moving an
    /// id between the two classes needs an explicit cast.
    /// </summary>
    private long? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public long LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    /// <summary>
    /// Like every string member here, an unset OiId reads as "", and only ShouldSerializeOiId shows
    /// whether it was sent.
    /// </summary>
    private string _OI_ID;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"OI_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OiId
    {
      get => _OI_ID ?? string.Empty;
      set => _OI_ID = value;
    }
    public bool ShouldSerializeOiId() => _OI_ID != null;
    public void ResetOiId() => _OI_ID = null;

    private long? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public long SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    /// <summary>
    /// The token is stored as an arbitrary string, with no length or format check before it is
    /// written as UTF-8.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// Any TransType value is accepted and written unchanged; the class compares it against no list
    /// of allowed values.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// Field 15 is the last number whose key fits in one byte: 15 shifted left three bits plus wire
    /// type 2 is 0x7A. A member added with number 16 or above costs a two-byte key.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Keeps fields whose numbers this class does not declare, so re-serializing a message that was
    /// read keeps them. The object is created only when requested with createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
