// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message describing one holding: an account id, many double quantities and figures, an int, a
  /// long, a bool, several strings and two repeated string lists. Scalars use the nullable-backing
  /// pattern so presence is tracked. The lists are never null and record only their contents.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"holdings")]
  public class Holdings : global::ProtoBuf.IExtensible
  {
    public Holdings() {}
    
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
    /// Every *_QTY property here is a double. A getter returning 0.0 may mean an explicit zero or
    /// an absent field, and only the matching ShouldSerialize method tells them apart.
    /// </summary>
    private double? _BENF_HOLDING_QTY;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BENF_HOLDING_QTY")]
    public double BenfHoldingQty
    {
      get => _BENF_HOLDING_QTY ?? default;
      set => _BENF_HOLDING_QTY = value;
    }
    public bool ShouldSerializeBenfHoldingQty() => _BENF_HOLDING_QTY != null;
    public void ResetBenfHoldingQty() => _BENF_HOLDING_QTY = null;

    private double? _BROKER_COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BROKER_COLLATERAL_QTY")]
    public double BrokerCollateralQty
    {
      get => _BROKER_COLLATERAL_QTY ?? default;
      set => _BROKER_COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeBrokerCollateralQty() => _BROKER_COLLATERAL_QTY != null;
    public void ResetBrokerCollateralQty() => _BROKER_COLLATERAL_QTY = null;

    /// <summary>
    /// Both hair-cut fields are raw doubles with no scaling or range applied by this class;
    /// whatever the sender wrote is returned unchanged.
    /// </summary>
    private double? _BROKER_HAIR_CUT;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BROKER_HAIR_CUT")]
    public double BrokerHairCut
    {
      get => _BROKER_HAIR_CUT ?? default;
      set => _BROKER_HAIR_CUT = value;
    }
    public bool ShouldSerializeBrokerHairCut() => _BROKER_HAIR_CUT != null;
    public void ResetBrokerHairCut() => _BROKER_HAIR_CUT = null;

    /// <summary>
    /// ClosePrice is a double while UploadPrice at field 20 is a long. Comparing the two prices
    /// requires the caller to choose a conversion.
    /// </summary>
    private double? _CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CLOSE_PRICE")]
    public double ClosePrice
    {
      get => _CLOSE_PRICE ?? default;
      set => _CLOSE_PRICE = value;
    }
    public bool ShouldSerializeClosePrice() => _CLOSE_PRICE != null;
    public void ResetClosePrice() => _CLOSE_PRICE = null;

    private double? _COLLATERAL_CAP;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"COLLATERAL_CAP")]
    public double CollateralCap
    {
      get => _COLLATERAL_CAP ?? default;
      set => _COLLATERAL_CAP = value;
    }
    public bool ShouldSerializeCollateralCap() => _COLLATERAL_CAP != null;
    public void ResetCollateralCap() => _COLLATERAL_CAP = null;

    /// <summary>
    /// The int is encoded as a varint. Under protobuf-net's default a negative mode takes ten bytes
    /// on the wire, and an unset mode reads as 0.
    /// </summary>
    private int? _COLLATERAL_MODE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"COLLATERAL_MODE")]
    public int CollateralMode
    {
      get => _COLLATERAL_MODE ?? default;
      set => _COLLATERAL_MODE = value;
    }
    public bool ShouldSerializeCollateralMode() => _COLLATERAL_MODE != null;
    public void ResetCollateralMode() => _COLLATERAL_MODE = null;

    private double? _COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"COLLATERAL_QTY")]
    public double CollateralQty
    {
      get => _COLLATERAL_QTY ?? default;
      set => _COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeCollateralQty() => _COLLATERAL_QTY != null;
    public void ResetCollateralQty() => _COLLATERAL_QTY = null;

    /// <summary>
    /// The COM, DER, EQT and FX broker collateral quantities at fields 9, 10, 12 and 13 are
    /// separate fields. Nothing here sums them or checks them against BrokerCollateralQty at field
    /// 3.
    /// </summary>
    private double? _COM_BROKER_COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"COM_BROKER_COLLATERAL_QTY")]
    public double ComBrokerCollateralQty
    {
      get => _COM_BROKER_COLLATERAL_QTY ?? default;
      set => _COM_BROKER_COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeComBrokerCollateralQty() => _COM_BROKER_COLLATERAL_QTY != null;
    public void ResetComBrokerCollateralQty() => _COM_BROKER_COLLATERAL_QTY = null;

    private double? _DER_BROKER_COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"DER_BROKER_COLLATERAL_QTY")]
    public double DerBrokerCollateralQty
    {
      get => _DER_BROKER_COLLATERAL_QTY ?? default;
      set => _DER_BROKER_COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeDerBrokerCollateralQty() => _DER_BROKER_COLLATERAL_QTY != null;
    public void ResetDerBrokerCollateralQty() => _DER_BROKER_COLLATERAL_QTY = null;

    private double? _DP_HOLDING_QTY;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"DP_HOLDING_QTY")]
    public double DpHoldingQty
    {
      get => _DP_HOLDING_QTY ?? default;
      set => _DP_HOLDING_QTY = value;
    }
    public bool ShouldSerializeDpHoldingQty() => _DP_HOLDING_QTY != null;
    public void ResetDpHoldingQty() => _DP_HOLDING_QTY = null;

    private double? _EQT_BROKER_COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"EQT_BROKER_COLLATERAL_QTY")]
    public double EqtBrokerCollateralQty
    {
      get => _EQT_BROKER_COLLATERAL_QTY ?? default;
      set => _EQT_BROKER_COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeEqtBrokerCollateralQty() => _EQT_BROKER_COLLATERAL_QTY != null;
    public void ResetEqtBrokerCollateralQty() => _EQT_BROKER_COLLATERAL_QTY = null;

    private double? _FX_BROKER_COLLATERAL_QTY;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"FX_BROKER_COLLATERAL_QTY")]
    public double FxBrokerCollateralQty
    {
      get => _FX_BROKER_COLLATERAL_QTY ?? default;
      set => _FX_BROKER_COLLATERAL_QTY = value;
    }
    public bool ShouldSerializeFxBrokerCollateralQty() => _FX_BROKER_COLLATERAL_QTY != null;
    public void ResetFxBrokerCollateralQty() => _FX_BROKER_COLLATERAL_QTY = null;

    private double? _HAIR_CUT;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"HAIR_CUT")]
    public double HairCut
    {
      get => _HAIR_CUT ?? default;
      set => _HAIR_CUT = value;
    }
    public bool ShouldSerializeHairCut() => _HAIR_CUT != null;
    public void ResetHairCut() => _HAIR_CUT = null;

    private double? _HOLDING_QTY;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"HOLDING_QTY")]
    public double HoldingQty
    {
      get => _HOLDING_QTY ?? default;
      set => _HOLDING_QTY = value;
    }
    public bool ShouldSerializeHoldingQty() => _HOLDING_QTY != null;
    public void ResetHoldingQty() => _HOLDING_QTY = null;

    /// <summary>
    /// Example: a fresh instance reads IsCollateral as false, with ShouldSerializeIsCollateral
    /// false. Setting IsCollateral = false flips the latter to true and writes field 16 as zero.
    /// </summary>
    private bool? _IS_COLLATERAL;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"IS_COLLATERAL")]
    public bool IsCollateral
    {
      get => _IS_COLLATERAL ?? default;
      set => _IS_COLLATERAL = value;
    }
    public bool ShouldSerializeIsCollateral() => _IS_COLLATERAL != null;
    public void ResetIsCollateral() => _IS_COLLATERAL = null;

    private string _ISIN;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"ISIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Isin
    {
      get => _ISIN ?? string.Empty;
      set => _ISIN = value;
    }
    public bool ShouldSerializeIsin() => _ISIN != null;
    public void ResetIsin() => _ISIN = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private double? _UNPLGD_HOLDING_QTY;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"UNPLGD_HOLDING_QTY")]
    public double UnplgdHoldingQty
    {
      get => _UNPLGD_HOLDING_QTY ?? default;
      set => _UNPLGD_HOLDING_QTY = value;
    }
    public bool ShouldSerializeUnplgdHoldingQty() => _UNPLGD_HOLDING_QTY != null;
    public void ResetUnplgdHoldingQty() => _UNPLGD_HOLDING_QTY = null;

    private long? _UPLOAD_PRICE;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"UPLOAD_PRICE")]
    public long UploadPrice
    {
      get => _UPLOAD_PRICE ?? default;
      set => _UPLOAD_PRICE = value;
    }
    public bool ShouldSerializeUploadPrice() => _UPLOAD_PRICE != null;
    public void ResetUploadPrice() => _UPLOAD_PRICE = null;

    /// <summary>
    /// Repeated field: the list is created with the instance and never replaced, so it is never
    /// null. Decoding adds each incoming EXCH_SEGS item to it, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _EXCH_SEGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(21, Name=@"EXCH_SEGS")]
    public global::System.Collections.Generic.List<string> ExchSegs => _EXCH_SEGS;

    /// <summary>
    /// Tokens is independent of ExchSegs. Nothing enforces equal lengths or index pairing, so code
    /// that pairs them by index must check both counts.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _TOKENS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(22, Name=@"TOKENS")]
    public global::System.Collections.Generic.List<string> Tokens => _TOKENS;

    /// <summary>
    /// Fields 23 to 28 come after the lists at 21 and 22, outside the alphabetical run of 1 to 20.
    /// Their numbers, not their position in the file, fix their identity on the wire.
    /// </summary>
    private double? _EPI_QTY;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"EPI_QTY")]
    public double EpiQty
    {
      get => _EPI_QTY ?? default;
      set => _EPI_QTY = value;
    }
    public bool ShouldSerializeEpiQty() => _EPI_QTY != null;
    public void ResetEpiQty() => _EPI_QTY = null;

    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    private double? _NPOA_DISP_QTY;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"NPOA_DISP_QTY")]
    public double NpoaDispQty
    {
      get => _NPOA_DISP_QTY ?? default;
      set => _NPOA_DISP_QTY = value;
    }
    public bool ShouldSerializeNpoaDispQty() => _NPOA_DISP_QTY != null;
    public void ResetNpoaDispQty() => _NPOA_DISP_QTY = null;

    /// <summary>
    /// Setting SrcUserId to null has the same effect as ResetSrcUserId: the getter returns "" and
    /// field 27 stops being written.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"SRC_USER_ID")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"SRC_BROKER_ID")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    /// <summary>
    /// Keeps undeclared fields of a decoded holding so they are written back on re-encode. It is
    /// only allocated when protobuf-net asks with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
