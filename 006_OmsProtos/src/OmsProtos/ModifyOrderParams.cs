// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Each scalar here uses a nullable backing field as its presence flag. The getter hides the null
  /// behind a zero or empty default, the paired ShouldSerialize method tells protobuf-net whether
  /// to write the field, and the Reset method makes it absent again.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"modify_order_params")]
  public class ModifyOrderParams : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A new instance has every field unset, so serializing it untouched writes no fields at all.
    /// </summary>
    public ModifyOrderParams() {}
    
    private long? _BL_PRICE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BL_PRICE")]
    public long BlPrice
    {
      // Reads 0 when the price was never set. A caller that needs to know whether 0 was actually
      // sent must check ShouldSerializeBlPrice instead.
      get => _BL_PRICE ?? default;
      set => _BL_PRICE = value;
    }
    /// <summary>
    /// Tests presence, not value: after BlPrice = 0 this returns true and the zero is written.
    /// </summary>
    public bool ShouldSerializeBlPrice() => _BL_PRICE != null;
    /// <summary>
    /// This is the only way back to absent for a value-typed field, because the setter always
    /// stores a non-null number.
    /// </summary>
    public void ResetBlPrice() => _BL_PRICE = null;

    private long? _BP_PRICE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BP_PRICE")]
    public long BpPrice
    {
      get => _BP_PRICE ?? default;
      set => _BP_PRICE = value;
    }
    public bool ShouldSerializeBpPrice() => _BP_PRICE != null;
    public void ResetBpPrice() => _BP_PRICE = null;

    private long? _DISC_QTY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"DISC_QTY")]
    public long DiscQty
    {
      get => _DISC_QTY ?? default;
      set => _DISC_QTY = value;
    }
    public bool ShouldSerializeDiscQty() => _DISC_QTY != null;
    public void ResetDiscQty() => _DISC_QTY = null;

    /// <summary>
    /// Unlike the whole-number fields around it, this one is a double, so protobuf-net writes it in
    /// the fixed 64-bit double encoding rather than as a varint.
    /// </summary>
    private double? _MKT_PROTECTION;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MKT_PROTECTION")]
    public double MktProtection
    {
      get => _MKT_PROTECTION ?? default;
      set => _MKT_PROTECTION = value;
    }
    public bool ShouldSerializeMktProtection() => _MKT_PROTECTION != null;
    public void ResetMktProtection() => _MKT_PROTECTION = null;

    /// <summary>
    /// Held as ulong, so the full unsigned 64-bit range round-trips. Casting it to long wraps any
    /// value above long.MaxValue to a negative number.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      // String fields follow the same rule as the numbers: reads give "" when unset. Assigning
      // null through the setter clears presence, just as ResetOrdDuration does.
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private long? _TRAILING_PRICE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"TRAILING_PRICE")]
    public long TrailingPrice
    {
      get => _TRAILING_PRICE ?? default;
      set => _TRAILING_PRICE = value;
    }
    public bool ShouldSerializeTrailingPrice() => _TRAILING_PRICE != null;
    public void ResetTrailingPrice() => _TRAILING_PRICE = null;

    /// <summary>
    /// Holds fields that protobuf-net reads but finds no member for, so they are kept and written
    /// back on the next serialize. It stays null until something asks for it with createIfMissing
    /// set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The explicit interface implementation keeps the extension hook off the public surface. It
    /// delegates to Extensible.GetExtensionObject and passes the field by ref, so a newly created
    /// store is saved on this instance.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
