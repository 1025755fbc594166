// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_underlying_margin")]
  public class RedUnderlyingMargin : global::ProtoBuf.IExtensible
  {
    public RedUnderlyingMargin() {}
    
    /// <summary>
    /// Each element is a nested RedUnderlyingScripMargin message, written under field 1 with its
    /// own length prefix. The list is never null, and reading into an object that already holds
    /// entries adds to them in wire order rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RedUnderlyingScripMargin> _UNDERLYINGS = new global::System.Collections.Generic.List<RedUnderlyingScripMargin>();
    [global::ProtoBuf.ProtoMember(1, Name=@"UNDERLYINGS")]
    public global::System.Collections.Generic.List<RedUnderlyingScripMargin> Underlyings => _UNDERLYINGS;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
