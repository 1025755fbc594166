// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Optional strings plus one nested UserDetails message. The strings track presence through their
  /// nullable backing fields, while the nested message is present exactly when its reference is
  /// non-null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"oauth2_response")]
  public class Oauth2Response : global::ProtoBuf.IExtensible
  {
    public Oauth2Response() {}
    
    private string _ACCESS_TOKEN;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCESS_TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AccessToken
    {
      // Returns "" rather than null when no token was received, so an empty result may mean the
      // field was missing. Check ShouldSerializeAccessToken to tell.
      get => _ACCESS_TOKEN ?? string.Empty;
      set => _ACCESS_TOKEN = value;
    }
    public bool ShouldSerializeAccessToken() => _ACCESS_TOKEN != null;
    public void ResetAccessToken() => _ACCESS_TOKEN = null;

    private string _ACCESS_TYPE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ACCESS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AccessType
    {
      get => _ACCESS_TYPE ?? string.Empty;
      set => _ACCESS_TYPE = value;
    }
    public bool ShouldSerializeAccessType() => _ACCESS_TYPE != null;
    public void ResetAccessType() => _ACCESS_TYPE = null;

    private string _APP_KEY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"APP_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AppKey
    {
      get => _APP_KEY ?? string.Empty;
      set => _APP_KEY = value;
    }
    public bool ShouldSerializeAppKey() => _APP_KEY != null;
    public void ResetAppKey() => _APP_KEY = null;

    private string _IP_ADDR;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"IP_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IpAddr
    {
      get => _IP_ADDR ?? string.Empty;
      set => _IP_ADDR = value;
    }
    public bool ShouldSerializeIpAddr() => _IP_ADDR != null;
    public void ResetIpAddr() => _IP_ADDR = null;

    /// <summary>
    /// A nested message with no ShouldSerialize or Reset pair: null means absent. The getter passes
    /// null straight through, so callers must null-check before reading its members.
    /// </summary>
    private UserDetails _USERDETAILS;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"USERDETAILS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserDetails Userdetails
    {
      get => _USERDETAILS;
      // The setter stores the reference itself, so later changes to that UserDetails object appear
      // when this message is serialized.
      set => _USERDETAILS = value;
    }

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Keeps fields with undeclared tags so they are written back out. It is created only when
    /// requested with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
