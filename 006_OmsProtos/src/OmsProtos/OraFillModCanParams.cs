// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Bundles an account id, a fill id, an order number and an order source string into one
  /// protobuf-net message, all four optional. Each property reads a null backing field as its
  /// default. A matching ShouldSerialize method keeps unset fields off the wire, so a reader can
  /// tell what was actually sent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ora_fill_mod_can_params")]
  public class OraFillModCanParams : global::ProtoBuf.IExtensible
  {
    public OraFillModCanParams() {}
    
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

    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    /// <summary>
    /// An unsigned 64-bit number, so the full range from 0 to 18446744073709551615 fits. The
    /// nullable field keeps an explicit 0 apart from a value that was never set.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    /// <summary>
    /// Holds fields read from the wire that no member here declares, so they survive a read
    /// followed by a rewrite. The object is created only when asked for with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
