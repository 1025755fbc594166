// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds a basket_order_ack protobuf message with eleven optional fields: basket, line and
  /// sub-line order ids, owner, broker, family and region strings, a status string, rejection text,
  /// and two flags. Each field has a nullable or null-able backing field, so presence is tracked
  /// apart from the value. The getters fold absence into false, zero or empty string, and
  /// protobuf-net writes only the fields whose ShouldSerialize method returns true. Unknown wire
  /// fields are kept in the extension object.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"basket_order_ack")]
  public class BasketOrderAck : global::ProtoBuf.IExtensible
  {
    public BasketOrderAck() {}
    
    /// <summary>
    /// A bool? rather than a bool lets the message tell an ALERT_IND of false that was sent apart
    /// from one that was never sent. The AlertInd getter hides that difference, so check
    /// ShouldSerializeAlertInd when it matters.
    /// </summary>
    private bool? _ALERT_IND;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALERT_IND")]
    public bool AlertInd
    {
      get => _ALERT_IND ?? default;
      set => _ALERT_IND = value;
    }
    /// <summary>
    /// protobuf-net calls this method by name to decide whether to write field 1. Assigning false
    /// still makes it return true.
    /// </summary>
    public bool ShouldSerializeAlertInd() => _ALERT_IND != null;
    /// <summary>
    /// Reset is the only way to make a value-type field absent again, because the setter always
    /// stores a non-null value.
    /// </summary>
    public void ResetAlertInd() => _ALERT_IND = null;

    /// <summary>
    /// A ulong is written as an unsigned varint. An id of 300 takes two bytes, and an id of 0 that
    /// was set explicitly still takes one value byte plus the key.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private string _BASKET_OWNER_USER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BASKET_OWNER_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BasketOwnerUserId
    {
      get => _BASKET_OWNER_USER_ID ?? string.Empty;
      set => _BASKET_OWNER_USER_ID = value;
    }
    public bool ShouldSerializeBasketOwnerUserId() => _BASKET_OWNER_USER_ID != null;
    public void ResetBasketOwnerUserId() => _BASKET_OWNER_USER_ID = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    private string _FAMILY_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FAMILY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FamilyId
    {
      get => _FAMILY_ID ?? string.Empty;
      set => _FAMILY_ID = value;
    }
    public bool ShouldSerializeFamilyId() => _FAMILY_ID != null;
    public void ResetFamilyId() => _FAMILY_ID = null;

    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// RejReason and ReqStatus are free-form strings, and this class neither checks nor relates
    /// their contents. An unset value reads as empty, so an empty RejReason alone does not show
    /// whether the field was sent.
    /// </summary>
    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    private bool? _TRANCHE_IND;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"TRANCHE_IND")]
    public bool TrancheInd
    {
      get => _TRANCHE_IND ?? default;
      set => _TRANCHE_IND = value;
    }
    public bool ShouldSerializeTrancheInd() => _TRANCHE_IND != null;
    public void ResetTrancheInd() => _TRANCHE_IND = null;

    /// <summary>
    /// This holds fields read from the wire that this class does not declare. protobuf-net writes
    /// them back on serialization, so a message passing through keeps numbers this contract lacks.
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
