// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Wraps a basketlist protobuf message whose only declared field is a repeated list of
  /// BluMultiScripData. protobuf-net fills the readonly, never-null list in place on read and
  /// writes each element under field 1, so an empty list writes nothing.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"basketlist")]
  public class Basketlist : global::ProtoBuf.IExtensible
  {
    public Basketlist() {}
    
    private readonly global::System.Collections.Generic.List<BluMultiScripData> _MULTI_SCRIP_DATAS = new global::System.Collections.Generic.List<BluMultiScripData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"MULTI_SCRIP_DATAS")]
    public global::System.Collections.Generic.List<BluMultiScripData> MultiScripDatas => _MULTI_SCRIP_DATAS;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
