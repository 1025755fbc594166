// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Twelve fields numbered 1 to 12, and the strings and numbers follow the same unset-as-null
  /// pattern, with ShouldSerialize methods that protobuf-net consults to decide whether each field
  /// is written.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"login_response")]
  public class LoginResponse : global::ProtoBuf.IExtensible
  {
    public LoginResponse() {}
    
    /// <summary>
    /// Like every string member here, null marks the field absent and the getter returns an empty
    /// string instead, so test ShouldSerializeAccessType to see whether it was received or set.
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
    /// The repeated field is held in one readonly list that is never replaced, so decoding appends
    /// to it, and a message with no entries leaves it empty rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ADDL_SRC_INFOES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"ADDL_SRC_INFOES")]
    public global::System.Collections.Generic.List<string> AddlSrcInfoes => _ADDL_SRC_INFOES;

    private string _LOGIN_PROC_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"LOGIN_PROC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LoginProcId
    {
      get => _LOGIN_PROC_ID ?? string.Empty;
      set => _LOGIN_PROC_ID = value;
    }
    public bool ShouldSerializeLoginProcId() => _LOGIN_PROC_ID != null;
    public void ResetLoginProcId() => _LOGIN_PROC_ID = null;

    private string _MSG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Msg
    {
      get => _MSG ?? string.Empty;
      set => _MSG = value;
    }
    public bool ShouldSerializeMsg() => _MSG != null;
    public void ResetMsg() => _MSG = null;

    /// <summary>
    /// The nullable backing lets an absent timestamp be told apart from zero: the getter reports 0
    /// for both, but setting 0 explicitly makes ShouldSerializeNorenTimeStamp return true.
    /// </summary>
    private long? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public long NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    /// <summary>
    /// Returns the field to absent, and afterwards the getter still reads 0, the same as after
    /// construction.
    /// </summary>
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _REQ_STATUS;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"REQ_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ReqStatus
    {
      get => _REQ_STATUS ?? string.Empty;
      set => _REQ_STATUS = value;
    }
    public bool ShouldSerializeReqStatus() => _REQ_STATUS != null;
    public void ResetReqStatus() => _REQ_STATUS = null;

    private string _UI_DEV_CODE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"UI_DEV_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UiDevCode
    {
      get => _UI_DEV_CODE ?? string.Empty;
      set => _UI_DEV_CODE = value;
    }
    public bool ShouldSerializeUiDevCode() => _UI_DEV_CODE != null;
    public void ResetUiDevCode() => _UI_DEV_CODE = null;

    /// <summary>
    /// A nested message with no ShouldSerialize or Reset pair, whose absence is just null, and
    /// unlike the string members the getter returns null, so callers must check it before reading
    /// its fields.
    /// </summary>
    private UserDetails _USERDETAILS;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"USERDETAILS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserDetails Userdetails
    {
      get => _USERDETAILS;
      set => _USERDETAILS = value;
    }

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    private string _USER_LAN_IP_ADDR;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"USER_LAN_IP_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserLanIpAddr
    {
      get => _USER_LAN_IP_ADDR ?? string.Empty;
      set => _USER_LAN_IP_ADDR = value;
    }
    public bool ShouldSerializeUserLanIpAddr() => _USER_LAN_IP_ADDR != null;
    public void ResetUserLanIpAddr() => _USER_LAN_IP_ADDR = null;

    /// <summary>
    /// Same nullable pattern as the timestamp: unset reads as 0, and ResetUserPrivilege restores
    /// the unset state so the field is left out again.
    /// </summary>
    private uint? _USER_PRIVILEGE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"USER_PRIVILEGE")]
    public uint UserPrivilege
    {
      get => _USER_PRIVILEGE ?? default;
      set => _USER_PRIVILEGE = value;
    }
    public bool ShouldSerializeUserPrivilege() => _USER_PRIVILEGE != null;
    public void ResetUserPrivilege() => _USER_PRIVILEGE = null;

    private string _USER_SESS_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"USER_SESS_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserSessId
    {
      get => _USER_SESS_ID ?? string.Empty;
      set => _USER_SESS_ID = value;
    }
    public bool ShouldSerializeUserSessId() => _USER_SESS_ID != null;
    public void ResetUserSessId() => _USER_SESS_ID = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Store for unknown fields decoded from the wire, so they survive being read into this object
    /// and written out again, and it is allocated only when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
