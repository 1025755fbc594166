// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds three repeated string lists. Each list is created with the object and has no setter, so
  /// callers fill it with Add and empty it with Clear.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"otr_param")]
  public class OtrParam : global::ProtoBuf.IExtensible
  {
    public OtrParam() {}
    
    /// <summary>
    /// The list is readonly, so deserializing into an instance that already holds items adds to
    /// them rather than replacing them. An empty list puts nothing on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ALGO_IDS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ALGO_IDS")]
    public global::System.Collections.Generic.List<string> AlgoIds => _ALGO_IDS;

    private readonly global::System.Collections.Generic.List<string> _SYMBOL_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"SYMBOL_NAMES")]
    public global::System.Collections.Generic.List<string> SymbolNames => _SYMBOL_NAMES;

    private readonly global::System.Collections.Generic.List<string> _USER_IDS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(3, Name=@"USER_IDS")]
    public global::System.Collections.Generic.List<string> UserIds => _USER_IDS;

    /// <summary>
    /// Keeps fields read from the wire that match no member here, so they can be written back out.
    /// It is created lazily, only when asked for with createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
