// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Maps the class to the protobuf-net contract named in the attribute. Each property below
  /// travels as a numbered field, so peers reading the same bytes depend on the tag numbers, not
  /// the C# names; the numbers must stay fixed.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"message_stream_alerts")]
  public class MessageStreamAlerts : global::ProtoBuf.IExtensible
  {
    public MessageStreamAlerts() {}
    
    private string _MESSAGE_STRING;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MESSAGE_STRING")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MessageString
    {
      // Returns "" when the field is unset, so a caller cannot tell an absent value from an empty
      // one here. ShouldSerializeMessageString below is the presence test.
      get => _MESSAGE_STRING ?? string.Empty;
      set => _MESSAGE_STRING = value;
    }
    public bool ShouldSerializeMessageString() => _MESSAGE_STRING != null;
    public void ResetMessageString() => _MESSAGE_STRING = null;

    private string _MSG_TYPE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MSG_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MsgType
    {
      get => _MSG_TYPE ?? string.Empty;
      set => _MSG_TYPE = value;
    }
    public bool ShouldSerializeMsgType() => _MSG_TYPE != null;
    public void ResetMsgType() => _MSG_TYPE = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
