// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_exclution_list")]
  public class RedExclutionList : global::ProtoBuf.IExtensible
  {
    public RedExclutionList() {}
    
    /// <summary>
    /// Never null and never replaced; protobuf-net appends each incoming ENTITY_IDS string to this
    /// same list, and writes one 0x0A key before every element it sends.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ENTITY_IDS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ENTITY_IDS")]
    public global::System.Collections.Generic.List<string> EntityIds => _ENTITY_IDS;

    /// <summary>
    /// Holds fields read off the wire that match no member here, so they survive a re-serialize.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
