// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Describes one user record in thirty-seven members: five repeated members held in readonly
  /// lists and thirty-two optional scalars, each scalar with a ShouldSerialize and a Reset method.
  /// Member 23 is the only one that nests other messages, as a list of UserExchDetails.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_details")]
  public class UserDetails : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net uses this public parameterless constructor to make an empty record before
    /// filling members from the wire. Every scalar then starts unset and every list starts empty.
    /// </summary>
    public UserDetails() {}
    
    /// <summary>
    /// Account identifiers are kept in insertion order. Duplicates are allowed, nothing sorts them,
    /// and merging wire data into a filled instance appends to the list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ACCT_IDS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ACCT_IDS")]
    public global::System.Collections.Generic.List<string> AcctIds => _ACCT_IDS;

    /// <summary>
    /// A nullable bool gives three states: unset, false and true. The property folds unset into
    /// false.
    /// </summary>
    private bool? _ACCT_OVERVIEW;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ACCT_OVERVIEW")]
    public bool AcctOverview
    {
      get => _ACCT_OVERVIEW ?? default;
      set => _ACCT_OVERVIEW = value;
    }
    /// <summary>
    /// For example, after AcctOverview = false the property reads false and this method returns
    /// true. After ResetAcctOverview it still reads false but returns false, so the member is left
    /// out.
    /// </summary>
    public bool ShouldSerializeAcctOverview() => _ACCT_OVERVIEW != null;
    public void ResetAcctOverview() => _ACCT_OVERVIEW = null;

    private string _ADDR;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Addr
    {
      get => _ADDR ?? string.Empty;
      set => _ADDR = value;
    }
    public bool ShouldSerializeAddr() => _ADDR != null;
    public void ResetAddr() => _ADDR = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// CreationDate is an unsigned long with no unit or epoch attached in this class. An unset
    /// value reads as 0.
    /// </summary>
    private ulong? _CREATION_DATE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CREATION_DATE")]
    public ulong CreationDate
    {
      get => _CREATION_DATE ?? default;
      set => _CREATION_DATE = value;
    }
    public bool ShouldSerializeCreationDate() => _CREATION_DATE != null;
    public void ResetCreationDate() => _CREATION_DATE = null;

    /// <summary>
    /// An unset DisplayPrecision reads as 0, the same as an explicit precision of 0. Check
    /// ShouldSerializeDisplayPrecision before relying on it.
    /// </summary>
    private uint? _DISPLAY_PRECISION;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"DISPLAY_PRECISION")]
    public uint DisplayPrecision
    {
      get => _DISPLAY_PRECISION ?? default;
      set => _DISPLAY_PRECISION = value;
    }
    public bool ShouldSerializeDisplayPrecision() => _DISPLAY_PRECISION != null;
    public void ResetDisplayPrecision() => _DISPLAY_PRECISION = null;

    /// <summary>
    /// Dob is kept as text, so no date format is enforced here and any string is accepted.
    /// </summary>
    private string _DOB;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"DOB")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Dob
    {
      get => _DOB ?? string.Empty;
      set => _DOB = value;
    }
    public bool ShouldSerializeDob() => _DOB != null;
    public void ResetDob() => _DOB = null;

    private string _EMAIL_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"EMAIL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EmailId
    {
      get => _EMAIL_ID ?? string.Empty;
      set => _EMAIL_ID = value;
    }
    public bool ShouldSerializeEmailId() => _EMAIL_ID != null;
    public void ResetEmailId() => _EMAIL_ID = null;

    /// <summary>
    /// LastAttemptCount is signed. Nothing in this class increments, caps or resets it, so its
    /// value is whatever the last assignment or read left.
    /// </summary>
    private long? _LAST_ATTEMPT_COUNT;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"LAST_ATTEMPT_COUNT")]
    public long LastAttemptCount
    {
      get => _LAST_ATTEMPT_COUNT ?? default;
      set => _LAST_ATTEMPT_COUNT = value;
    }
    public bool ShouldSerializeLastAttemptCount() => _LAST_ATTEMPT_COUNT != null;
    public void ResetLastAttemptCount() => _LAST_ATTEMPT_COUNT = null;

    /// <summary>
    /// LoginPassword is kept and written exactly as assigned, like the other strings. To leave it
    /// out of a message, call ResetLoginPassword or assign null; afterwards it reads as an empty
    /// string.
    /// </summary>
    private string _LOGIN_PASSWORD;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"LOGIN_PASSWORD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LoginPassword
    {
      get => _LOGIN_PASSWORD ?? string.Empty;
      set => _LOGIN_PASSWORD = value;
    }
    public bool ShouldSerializeLoginPassword() => _LOGIN_PASSWORD != null;
    public void ResetLoginPassword() => _LOGIN_PASSWORD = null;

    /// <summary>
    /// MaxContractSub is only stored here. Nothing in this class compares it with any list or
    /// count.
    /// </summary>
    private uint? _MAX_CONTRACT_SUB;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"MAX_CONTRACT_SUB")]
    public uint MaxContractSub
    {
      get => _MAX_CONTRACT_SUB ?? default;
      set => _MAX_CONTRACT_SUB = value;
    }
    public bool ShouldSerializeMaxContractSub() => _MAX_CONTRACT_SUB != null;
    public void ResetMaxContractSub() => _MAX_CONTRACT_SUB = null;

    /// <summary>
    /// MobNum is an unsigned long, so leading zeros in a written form of the number are not kept,
    /// and text with non-digit characters cannot be stored. An unset value reads as 0.
    /// </summary>
    private ulong? _MOB_NUM;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"MOB_NUM")]
    public ulong MobNum
    {
      get => _MOB_NUM ?? default;
      set => _MOB_NUM = value;
    }
    public bool ShouldSerializeMobNum() => _MOB_NUM != null;
    public void ResetMobNum() => _MOB_NUM = null;

    /// <summary>
    /// PanNum is plain text with no format check.
    /// </summary>
    private string _PAN_NUM;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"PAN_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PanNum
    {
      get => _PAN_NUM ?? string.Empty;
      set => _PAN_NUM = value;
    }
    public bool ShouldSerializePanNum() => _PAN_NUM != null;
    public void ResetPanNum() => _PAN_NUM = null;

    private bool? _PASSWORD_RESET;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"PASSWORD_RESET")]
    public bool PasswordReset
    {
      get => _PASSWORD_RESET ?? default;
      set => _PASSWORD_RESET = value;
    }
    public bool ShouldSerializePasswordReset() => _PASSWORD_RESET != null;
    public void ResetPasswordReset() => _PASSWORD_RESET = null;

    /// <summary>
    /// Products holds strings in insertion order, keeps duplicates, and appends on merge like the
    /// other lists.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _PRODUCTS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(15, Name=@"PRODUCTS")]
    public global::System.Collections.Generic.List<string> Products => _PRODUCTS;

    private bool? _PROP_ORD_FLAG;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"PROP_ORD_FLAG")]
    public bool PropOrdFlag
    {
      get => _PROP_ORD_FLAG ?? default;
      set => _PROP_ORD_FLAG = value;
    }
    public bool ShouldSerializePropOrdFlag() => _PROP_ORD_FLAG != null;
    public void ResetPropOrdFlag() => _PROP_ORD_FLAG = null;

    /// <summary>
    /// Like the other flags, RedSuperUser reads false both when unset and when explicitly false.
    /// Only ShouldSerializeRedSuperUser separates the two.
    /// </summary>
    private bool? _RED_SUPER_USER;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"RED_SUPER_USER")]
    public bool RedSuperUser
    {
      get => _RED_SUPER_USER ?? default;
      set => _RED_SUPER_USER = value;
    }
    public bool ShouldSerializeRedSuperUser() => _RED_SUPER_USER != null;
    public void ResetRedSuperUser() => _RED_SUPER_USER = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    private string _REMARKS;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Remarks
    {
      get => _REMARKS ?? string.Empty;
      set => _REMARKS = value;
    }
    public bool ShouldSerializeRemarks() => _REMARKS != null;
    public void ResetRemarks() => _REMARKS = null;

    /// <summary>
    /// Status is free text. No set of allowed values is checked here.
    /// </summary>
    private string _STATUS;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Status
    {
      get => _STATUS ?? string.Empty;
      set => _STATUS = value;
    }
    public bool ShouldSerializeStatus() => _STATUS != null;
    public void ResetStatus() => _STATUS = null;

    private string _USER_ACCESS_GRP;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"USER_ACCESS_GRP")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserAccessGrp
    {
      get => _USER_ACCESS_GRP ?? string.Empty;
      set => _USER_ACCESS_GRP = value;
    }
    public bool ShouldSerializeUserAccessGrp() => _USER_ACCESS_GRP != null;
    public void ResetUserAccessGrp() => _USER_ACCESS_GRP = null;

    /// <summary>
    /// UserAccessTypes and UserOrdTypes are string lists with no fixed set of allowed values in
    /// this class. Empty strings and duplicates are kept as added.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _USER_ACCESS_TYPES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(22, Name=@"USER_ACCESS_TYPES")]
    public global::System.Collections.Generic.List<string> UserAccessTypes => _USER_ACCESS_TYPES;

    /// <summary>
    /// Each element is a full UserExchDetails message, written as its own nested, length-prefixed
    /// entry under member 23. Because the list is readonly, callers add or remove elements but
    /// never replace the list itself.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserExchDetails> _USER_EXCH_DETAILS = new global::System.Collections.Generic.List<UserExchDetails>();
    [global::ProtoBuf.ProtoMember(23, Name=@"USER_EXCH_DETAILS")]
    public global::System.Collections.Generic.List<UserExchDetails> UserExchDetails => _USER_EXCH_DETAILS;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// UserIpAddr and UserMacAddr are stored as text without parsing or validation. They are
    /// separate from LastLoginIp and LastLoginMac, and nothing here copies the current values into
    /// the last-login members.
    /// </summary>
    private string _USER_IP_ADDR;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"USER_IP_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserIpAddr
    {
      get => _USER_IP_ADDR ?? string.Empty;
      set => _USER_IP_ADDR = value;
    }
    public bool ShouldSerializeUserIpAddr() => _USER_IP_ADDR != null;
    public void ResetUserIpAddr() => _USER_IP_ADDR = null;

    private string _USER_MAC_ADDR;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"USER_MAC_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserMacAddr
    {
      get => _USER_MAC_ADDR ?? string.Empty;
      set => _USER_MAC_ADDR = value;
    }
    public bool ShouldSerializeUserMacAddr() => _USER_MAC_ADDR != null;
    public void ResetUserMacAddr() => _USER_MAC_ADDR = null;

    private string _USER_MWS;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"USER_MWS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserMws
    {
      get => _USER_MWS ?? string.Empty;
      set => _USER_MWS = value;
    }
    public bool ShouldSerializeUserMws() => _USER_MWS != null;
    public void ResetUserMws() => _USER_MWS = null;

    private string _USER_NAME;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"USER_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserName
    {
      get => _USER_NAME ?? string.Empty;
      set => _USER_NAME = value;
    }
    public bool ShouldSerializeUserName() => _USER_NAME != null;
    public void ResetUserName() => _USER_NAME = null;

    private readonly global::System.Collections.Generic.List<string> _USER_ORD_TYPES = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(29, Name=@"USER_ORD_TYPES")]
    public global::System.Collections.Generic.List<string> UserOrdTypes => _USER_ORD_TYPES;

    /// <summary>
    /// UserPrivilege is unsigned, and an unset value reads as 0. ShouldSerializeUserPrivilege tells
    /// an explicit 0 from a missing one.
    /// </summary>
    private uint? _USER_PRIVILEGE;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"USER_PRIVILEGE")]
    public uint UserPrivilege
    {
      get => _USER_PRIVILEGE ?? default;
      set => _USER_PRIVILEGE = value;
    }
    public bool ShouldSerializeUserPrivilege() => _USER_PRIVILEGE != null;
    public void ResetUserPrivilege() => _USER_PRIVILEGE = null;

    /// <summary>
    /// UserSessId and UserSessOtp are plain strings carried with the record. Like every string
    /// member, each is written whenever it is non-null.
    /// </summary>
    private string _USER_SESS_ID;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"USER_SESS_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserSessId
    {
      get => _USER_SESS_ID ?? string.Empty;
      set => _USER_SESS_ID = value;
    }
    public bool ShouldSerializeUserSessId() => _USER_SESS_ID != null;
    public void ResetUserSessId() => _USER_SESS_ID = null;

    private string _USER_SESS_OTP;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"USER_SESS_OTP")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserSessOtp
    {
      get => _USER_SESS_OTP ?? string.Empty;
      set => _USER_SESS_OTP = value;
    }
    public bool ShouldSerializeUserSessOtp() => _USER_SESS_OTP != null;
    public void ResetUserSessOtp() => _USER_SESS_OTP = null;

    private string _USER_TAG;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"USER_TAG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserTag
    {
      get => _USER_TAG ?? string.Empty;
      set => _USER_TAG = value;
    }
    public bool ShouldSerializeUserTag() => _USER_TAG != null;
    public void ResetUserTag() => _USER_TAG = null;

    /// <summary>
    /// ViewOnly follows the same three-state pattern as the other flags: it reads false until set
    /// to true, whatever its presence.
    /// </summary>
    private bool? _VIEW_ONLY;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"VIEW_ONLY")]
    public bool ViewOnly
    {
      get => _VIEW_ONLY ?? default;
      set => _VIEW_ONLY = value;
    }
    public bool ShouldSerializeViewOnly() => _VIEW_ONLY != null;
    public void ResetViewOnly() => _VIEW_ONLY = null;

    private string _LAST_LOGIN_IP;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"LAST_LOGIN_IP")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LastLoginIp
    {
      get => _LAST_LOGIN_IP ?? string.Empty;
      set => _LAST_LOGIN_IP = value;
    }
    public bool ShouldSerializeLastLoginIp() => _LAST_LOGIN_IP != null;
    public void ResetLastLoginIp() => _LAST_LOGIN_IP = null;

    private string _LAST_LOGIN_MAC;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"LAST_LOGIN_MAC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LastLoginMac
    {
      get => _LAST_LOGIN_MAC ?? string.Empty;
      set => _LAST_LOGIN_MAC = value;
    }
    public bool ShouldSerializeLastLoginMac() => _LAST_LOGIN_MAC != null;
    public void ResetLastLoginMac() => _LAST_LOGIN_MAC = null;

    /// <summary>
    /// LastLoginTime is a signed long while CreationDate is unsigned. The class does no conversion
    /// between them and accepts negative values here.
    /// </summary>
    private long? _LAST_LOGIN_TIME;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"LAST_LOGIN_TIME")]
    public long LastLoginTime
    {
      get => _LAST_LOGIN_TIME ?? default;
      set => _LAST_LOGIN_TIME = value;
    }
    public bool ShouldSerializeLastLoginTime() => _LAST_LOGIN_TIME != null;
    public void ResetLastLoginTime() => _LAST_LOGIN_TIME = null;

    /// <summary>
    /// Keeps wire fields this contract does not know, so a record read and written back loses none
    /// of them. It is created lazily on the first request with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
