// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message holding an exchange segment string and two string lists. The lists are separate
  /// repeated fields, so their counts need not match.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"indexdata")]
  public class Indexdata : global::ProtoBuf.IExtensible
  {
    public Indexdata() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private readonly global::System.Collections.Generic.List<string> _INDEX_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"INDEX_NAMES")]
    public global::System.Collections.Generic.List<string> IndexNames => _INDEX_NAMES;

    /// <summary>
    /// Index i of IndexNames and IndexTokens lines up only if the sender kept them aligned. A
    /// missing or extra entry in one list shifts every later pairing, and nothing here detects it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _INDEX_TOKENS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(3, Name=@"INDEX_TOKENS")]
    public global::System.Collections.Generic.List<string> IndexTokens => _INDEX_TOKENS;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
