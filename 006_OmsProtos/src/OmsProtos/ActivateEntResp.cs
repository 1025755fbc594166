// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"activate_ent_resp")]
  public class ActivateEntResp : global::ProtoBuf.IExtensible
  {
    public ActivateEntResp() {}
    
    /// <summary>
    /// This is the only field of the message; with it unset and no unknown fields kept,
    /// serialization writes an empty message.
    /// </summary>
    private string _STATUS_MSG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"STATUS_MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StatusMsg
    {
      get => _STATUS_MSG ?? string.Empty;
      set => _STATUS_MSG = value;
    }
    /// <summary>
    /// Presence check used by protobuf-net; StatusMsg itself reads "" whether it is absent or was
    /// sent empty.
    /// </summary>
    public bool ShouldSerializeStatusMsg() => _STATUS_MSG != null;
    /// <summary>
    /// Makes StatusMsg absent again, the same as assigning null.
    /// </summary>
    public void ResetStatusMsg() => _STATUS_MSG = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
