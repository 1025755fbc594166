// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"byte_fields")]
  public class ByteFields : global::ProtoBuf.IExtensible
  {
    public ByteFields() {}
    
    /// <summary>
    /// Readonly and created with the instance, so Keys is never null; each byte array is written as
    /// its own field 1 entry, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<byte[]> _KEYS = new global::System.Collections.Generic.List<byte[]>();
    [global::ProtoBuf.ProtoMember(1, Name=@"KEYS")]
    public global::System.Collections.Generic.List<byte[]> Keys => _KEYS;

    /// <summary>
    /// Keeps fields with numbers this contract lacks, so they survive a read-then-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
