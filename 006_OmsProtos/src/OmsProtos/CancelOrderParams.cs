// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"cancel_order_params")]
  public class CancelOrderParams : global::ProtoBuf.IExtensible
  {
    public CancelOrderParams() {}
    
    /// <summary>
    /// The nullable field tells "never set" apart from zero. After NorenOrdNum = 0 the field holds
    /// 0, ShouldSerializeNorenOrdNum returns true and a 0 goes on the wire. A fresh instance writes
    /// nothing, yet its getter still returns 0.
    /// </summary>
    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      // Null is shown as "", so only ShouldSerializeOrdSrc tells an unset OrdSrc from an empty
      // one; assigning null does the same as ResetOrdSrc.
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// Holds fields this contract does not declare, so they are written back unchanged when a read
    /// message is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
