// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds a single optional string, ReqStatus. If it was never set, it is left out on write and
  /// reads as an empty string, so ShouldSerializeReqStatus is the only way to tell a missing status
  /// from an empty one.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_auth_key_response")]
  public class UserAuthKeyResponse : global::ProtoBuf.IExtensible
  {
    public UserAuthKeyResponse() {}
    
    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
