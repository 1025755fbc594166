// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Gathers one order's prices, quantities, segment and routing strings, plus a list of
  /// OrderMarginBasket entries, into a single protobuf-net message of 21 fields. Each scalar field
  /// pairs a nullable backing field with a ShouldSerialize method. An unset value is skipped on
  /// write and reads back as 0 or empty, while an explicitly set 0 or empty string is written. The
  /// basket list is the only repeated field and is never null. Fields 16 to 21 take two-byte tags
  /// on the wire, unlike fields 1 to 15.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"order_margin")]
  public class OrderMargin : global::ProtoBuf.IExtensible
  {
    public OrderMargin() {}
    
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// The list is created once with the instance and is readonly, so it is never null. Callers add
    /// or clear entries in place rather than replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<OrderMarginBasket> _BASKETLISTS = new global::System.Collections.Generic.List<OrderMarginBasket>();
    /// <summary>
    /// A repeated field with no ShouldSerialize method. An empty list writes nothing, while three
    /// baskets write field 2 three times, each as a length-prefixed nested message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"BASKETLISTS")]
    public global::System.Collections.Generic.List<OrderMarginBasket> Basketlists => _BASKETLISTS;

    /// <summary>
    /// These values are stored as 64-bit integers rather than decimals. This contract does not fix
    /// the scale they are held at.
    /// </summary>
    private long? _BL_PRICE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BL_PRICE")]
    public long BlPrice
    {
      get => _BL_PRICE ?? default;
      set => _BL_PRICE = value;
    }
    public bool ShouldSerializeBlPrice() => _BL_PRICE != null;
    public void ResetBlPrice() => _BL_PRICE = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    /// <summary>
    /// Unsigned 64-bit, unlike the signed fields around it. A value above 9223372036854775807 fits
    /// here but would not fit a long.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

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

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// An unset field costs no bytes. A set value such as 5 costs two bytes: the tag 0x60 and the
    /// varint 05.
    /// </summary>
    private long? _RED_ORG_BL_PRICE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"RED_ORG_BL_PRICE")]
    public long RedOrgBlPrice
    {
      get => _RED_ORG_BL_PRICE ?? default;
      set => _RED_ORG_BL_PRICE = value;
    }
    public bool ShouldSerializeRedOrgBlPrice() => _RED_ORG_BL_PRICE != null;
    public void ResetRedOrgBlPrice() => _RED_ORG_BL_PRICE = null;

    private long? _RED_ORG_PRICE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"RED_ORG_PRICE")]
    public long RedOrgPrice
    {
      get => _RED_ORG_PRICE ?? default;
      set => _RED_ORG_PRICE = value;
    }
    public bool ShouldSerializeRedOrgPrice() => _RED_ORG_PRICE != null;
    public void ResetRedOrgPrice() => _RED_ORG_PRICE = null;

    private long? _RED_ORG_QTY;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"RED_ORG_QTY")]
    public long RedOrgQty
    {
      get => _RED_ORG_QTY ?? default;
      set => _RED_ORG_QTY = value;
    }
    public bool ShouldSerializeRedOrgQty() => _RED_ORG_QTY != null;
    public void ResetRedOrgQty() => _RED_ORG_QTY = null;

    /// <summary>
    /// Field 15 is the last number with a one-byte tag, which is 0x78 for a varint.
    /// </summary>
    private long? _RED_ORG_TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"RED_ORG_TRIGGER_PRICE")]
    public long RedOrgTriggerPrice
    {
      get => _RED_ORG_TRIGGER_PRICE ?? default;
      set => _RED_ORG_TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeRedOrgTriggerPrice() => _RED_ORG_TRIGGER_PRICE != null;
    public void ResetRedOrgTriggerPrice() => _RED_ORG_TRIGGER_PRICE = null;

    /// <summary>
    /// Field 16 needs a two-byte tag, 0x80 0x01 for a varint. When set, this field and every later
    /// one costs one byte more than the fields above.
    /// </summary>
    private ulong? _SNO_NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"SNO_NOREN_ORD_NUM")]
    public ulong SnoNorenOrdNum
    {
      get => _SNO_NOREN_ORD_NUM ?? default;
      set => _SNO_NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeSnoNorenOrdNum() => _SNO_NOREN_ORD_NUM != null;
    public void ResetSnoNorenOrdNum() => _SNO_NOREN_ORD_NUM = null;

    /// <summary>
    /// A signed 32-bit value. As with the other integer fields, an unset one reads 0, so check
    /// ShouldSerializeSnoOrdType to know whether it was sent.
    /// </summary>
    private int? _SNO_ORD_TYPE;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"SNO_ORD_TYPE")]
    public int SnoOrdType
    {
      get => _SNO_ORD_TYPE ?? default;
      set => _SNO_ORD_TYPE = value;
    }
    public bool ShouldSerializeSnoOrdType() => _SNO_ORD_TYPE != null;
    public void ResetSnoOrdType() => _SNO_ORD_TYPE = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    /// <summary>
    /// As with every string here, assigning null through the setter has the same effect as
    /// ResetToken: the field becomes unset.
    /// </summary>
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// A 64-bit total kept separate from QtyToFill. Nothing in this class relates the two or checks
    /// them against each other.
    /// </summary>
    private long? _TOTAL_FILL_QTY;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"TOTAL_FILL_QTY")]
    public long TotalFillQty
    {
      get => _TOTAL_FILL_QTY ?? default;
      set => _TOTAL_FILL_QTY = value;
    }
    public bool ShouldSerializeTotalFillQty() => _TOTAL_FILL_QTY != null;
    public void ResetTotalFillQty() => _TOTAL_FILL_QTY = null;

    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    /// <summary>
    /// A lazily created store for fields read from the wire that match none of the 21 declared
    /// numbers. It is kept so that rewriting the message passes them on.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
