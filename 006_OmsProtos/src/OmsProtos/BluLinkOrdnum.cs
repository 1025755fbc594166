// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Numeric tags below are what travels on the wire; the Name strings here and on each member only
  /// label the contract, so renumbering breaks existing data while renaming does not.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"blu_link_ordnum")]
  public class BluLinkOrdnum : global::ProtoBuf.IExtensible
  {
    public BluLinkOrdnum() {}
    
    /// <summary>
    /// Nullable storage records presence: the getter maps null to 0, so reading BasketOrderId
    /// cannot tell an unset field from an explicit 0.
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    /// <summary>
    /// protobuf-net finds this method by its name pattern and writes tag 1 only when it returns
    /// true; assigning 0 makes it true, so 0 is then sent rather than skipped.
    /// </summary>
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    /// <summary>
    /// Clears presence so the next serialization omits tag 1.
    /// </summary>
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private ulong? _ORG_SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ORG_SUB_LINE_ORDER_ID")]
    public ulong OrgSubLineOrderId
    {
      get => _ORG_SUB_LINE_ORDER_ID ?? default;
      set => _ORG_SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeOrgSubLineOrderId() => _ORG_SUB_LINE_ORDER_ID != null;
    public void ResetOrgSubLineOrderId() => _ORG_SUB_LINE_ORDER_ID = null;

    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    /// <summary>
    /// Keeps fields read from incoming data whose tags this class does not declare, so they are
    /// written back on reserialization; it stays null until the library asks with createIfMissing
    /// true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
