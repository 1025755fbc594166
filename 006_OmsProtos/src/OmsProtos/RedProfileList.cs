// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_profile_list")]
  public class RedProfileList : global::ProtoBuf.IExtensible
  {
    public RedProfileList() {}
    
    /// <summary>
    /// The list is get-only and created empty, so it is never null. Deserializing adds each name to
    /// this same list in wire order, and an empty list puts nothing on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _PROFILE_NAMES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"PROFILE_NAMES")]
    public global::System.Collections.Generic.List<string> ProfileNames => _PROFILE_NAMES;

    /// <summary>
    /// Keeps undeclared fields from a read, so writing the object back carries them along.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
