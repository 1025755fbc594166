// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Single-member contract: with LoginPassword unset an instance writes no bytes, while an empty
  /// string is still written as a present field 1.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"set_user_auth_key")]
  public class SetUserAuthKey : global::ProtoBuf.IExtensible
  {
    public SetUserAuthKey() {}
    
    private string _LOGIN_PASSWORD;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LOGIN_PASSWORD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LoginPassword
    {
      get => _LOGIN_PASSWORD ?? string.Empty;
      // The setter stores the value as assigned and the getter returns it unchanged, or "" when
      // unset.
      set => _LOGIN_PASSWORD = value;
    }
    public bool ShouldSerializeLoginPassword() => _LOGIN_PASSWORD != null;
    public void ResetLoginPassword() => _LOGIN_PASSWORD = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
