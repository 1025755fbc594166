// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message pairing two Holdings sub-messages with three double figures. The sub-messages are
  /// plain references with no ShouldSerialize method, so null alone means absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"holding_info_param")]
  public class HoldingInfoParam : global::ProtoBuf.IExtensible
  {
    public HoldingInfoParam() {}
    
    /// <summary>
    /// Null on a new instance. protobuf-net writes nothing for a null reference and creates a
    /// Holdings on decode only when field 1 is present, so callers must null-check before reading
    /// its members.
    /// </summary>
    private Holdings _BTSTHOLDINGDATA;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BTSTHOLDINGDATA")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Holdings Btstholdingdata
    {
      get => _BTSTHOLDINGDATA;
      set => _BTSTHOLDINGDATA = value;
    }

    /// <summary>
    /// Independent of field 1: either, both or neither holding may be present. Assigning the same
    /// Holdings object to both encodes it twice.
    /// </summary>
    private Holdings _HOLDINGDATA;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"HOLDINGDATA")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Holdings Holdingdata
    {
      get => _HOLDINGDATA;
      set => _HOLDINGDATA = value;
    }

    private double? _SELL_AMT_TRADE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SELL_AMT_TRADE")]
    public double SellAmtTrade
    {
      get => _SELL_AMT_TRADE ?? default;
      set => _SELL_AMT_TRADE = value;
    }
    public bool ShouldSerializeSellAmtTrade() => _SELL_AMT_TRADE != null;
    public void ResetSellAmtTrade() => _SELL_AMT_TRADE = null;

    /// <summary>
    /// These quantities are doubles, unlike the long quantities in GetSlbmPositions, so fractional
    /// values survive the round trip.
    /// </summary>
    private double? _USED_QTY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"USED_QTY")]
    public double UsedQty
    {
      get => _USED_QTY ?? default;
      set => _USED_QTY = value;
    }
    public bool ShouldSerializeUsedQty() => _USED_QTY != null;
    public void ResetUsedQty() => _USED_QTY = null;

    private double? _USED_QTY_TRADE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"USED_QTY_TRADE")]
    public double UsedQtyTrade
    {
      get => _USED_QTY_TRADE ?? default;
      set => _USED_QTY_TRADE = value;
    }
    public bool ShouldSerializeUsedQtyTrade() => _USED_QTY_TRADE != null;
    public void ResetUsedQtyTrade() => _USED_QTY_TRADE = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
