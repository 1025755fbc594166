// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_holding_info carries five optional strings and two repeated string lists. The
  /// lists are always present as objects, and each string has a null-means-absent backing field.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_holding_info")]
  public class GetHoldingInfo : global::ProtoBuf.IExtensible
  {
    public GetHoldingInfo() {}
    
    /// <summary>
    /// Setting AcctId to "" still marks field 1 present, so ShouldSerializeAcctId returns true.
    /// Only ResetAcctId, or assigning null, removes the field.
    /// </summary>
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
    /// Get-only and never null, so callers fill it with Add. Duplicate entries are neither removed
    /// nor checked, and each one is written in list order as its own field 2 entry.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _EXCH_SEGS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"EXCH_SEGS")]
    public global::System.Collections.Generic.List<string> ExchSegs => _EXCH_SEGS;

    /// <summary>
    /// InteropExchSeg (field 3) and InteropKey (field 4) have separate presence flags. Either can
    /// be sent without the other, and nothing in this class requires them to be set together.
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

    private string _INTEROP_KEY;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"INTEROP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropKey
    {
      get => _INTEROP_KEY ?? string.Empty;
      set => _INTEROP_KEY = value;
    }
    public bool ShouldSerializeInteropKey() => _INTEROP_KEY != null;
    public void ResetInteropKey() => _INTEROP_KEY = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// SrcUserId follows the same rule: it reads as empty when unset and is written only when
    /// ShouldSerializeSrcUserId is true.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// Tokens is the last declared field, number 7. Like ExchSegs, an empty list writes nothing, so
    /// a receiver cannot tell an empty list from one that was never filled.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _TOKENS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(7, Name=@"TOKENS")]
    public global::System.Collections.Generic.List<string> Tokens => _TOKENS;

    /// <summary>
    /// Stores wire fields this contract does not declare, so they survive re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
