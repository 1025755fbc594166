// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"entity_list")]
  public class EntityList : global::ProtoBuf.IExtensible
  {
    public EntityList() {}
    
    /// <summary>
    /// The list is readonly and getter-only, so the same instance lasts as long as the message.
    /// Decoding adds each ENTITIES item to it, and an empty list writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<EntityListItem> _ENTITIES = new global::System.Collections.Generic.List<EntityListItem>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ENTITIES")]
    public global::System.Collections.Generic.List<EntityListItem> Entities => _ENTITIES;

    /// <summary>
    /// Keeps unrecognised fields for re-encoding, the same way as in the other message types.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
