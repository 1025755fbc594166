// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every scalar follows one pattern: a nullable or reference backing field, a getter that
  /// substitutes a default when the field is unset, and a ShouldSerialize/Reset pair that
  /// protobuf-net finds by name to skip unset fields on write.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"red_sqroff")]
  public class RedSqroff : global::ProtoBuf.IExtensible
  {
    public RedSqroff() {}
    
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      // Assigning null has the same effect as ResetAcctId: the getter then returns an empty string
      // and ShouldSerializeAcctId is false, so the field is not written.
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// This field is stored separately from ExchSeg. When unset it reads as an empty string, just
    /// like an unset ExchSeg, so only ShouldSerializeInteropExchSeg tells unset apart from an
    /// explicit empty value.
    /// </summary>
    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    /// <summary>
    /// Sent as a plain int32 varint, so values 0 to 127 take one byte and any negative MktInd takes
    /// ten bytes on the wire.
    /// </summary>
    private int? _MKT_IND;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MKT_IND")]
    public int MktInd
    {
      get => _MKT_IND ?? default;
      set => _MKT_IND = value;
    }
    public bool ShouldSerializeMktInd() => _MKT_IND != null;
    public void ResetMktInd() => _MKT_IND = null;

    private double? _MKT_PROTECTION;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"MKT_PROTECTION")]
    public double MktProtection
    {
      get => _MKT_PROTECTION ?? default;
      set => _MKT_PROTECTION = value;
    }
    public bool ShouldSerializeMktProtection() => _MKT_PROTECTION != null;
    public void ResetMktProtection() => _MKT_PROTECTION = null;

    /// <summary>
    /// As with MktInd, a negative value takes ten bytes. An unset value reads back as 0, and only
    /// ShouldSerializeNavDate tells it apart from an explicit 0.
    /// </summary>
    private long? _NAV_DATE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"NAV_DATE")]
    public long NavDate
    {
      get => _NAV_DATE ?? default;
      set => _NAV_DATE = value;
    }
    public bool ShouldSerializeNavDate() => _NAV_DATE != null;
    public void ResetNavDate() => _NAV_DATE = null;

    /// <summary>
    /// Covers the full unsigned 64-bit range; values above long.MaxValue still round-trip because
    /// the varint carries all 64 bits.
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

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// Unknown fields from a read are kept here and written out again on write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
