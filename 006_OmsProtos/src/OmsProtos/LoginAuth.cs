// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Wire numbers 1 to 3 below identify the fields in encoded bytes, so renumbering or reusing one
  /// breaks reading data encoded with the old numbers.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"login_auth")]
  public class LoginAuth : global::ProtoBuf.IExtensible
  {
    public LoginAuth() {}
    
    /// <summary>
    /// Null means never set, but the getter hides this by returning an empty string, so only
    /// ShouldSerializeAccessType tells an unset field from one set to empty.
    /// </summary>
    private string _ACCESS_TYPE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCESS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AccessType
    {
      get => _ACCESS_TYPE ?? string.Empty;
      set => _ACCESS_TYPE = value;
    }
    public bool ShouldSerializeAccessType() => _ACCESS_TYPE != null;
    public void ResetAccessType() => _ACCESS_TYPE = null;

    /// <summary>
    /// Readonly and exposed without a setter, so deserialization and callers add to this same list,
    /// and it is never null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ADDL_SRC_INFOES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"ADDL_SRC_INFOES")]
    public global::System.Collections.Generic.List<string> AddlSrcInfoes => _ADDL_SRC_INFOES;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Keeps fields read from the wire that match no member here, and is created lazily only when
    /// asked with createIfMissing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
