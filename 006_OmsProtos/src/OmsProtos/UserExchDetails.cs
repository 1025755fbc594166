// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every string member here follows one pattern: the backing field stays null until set, the
  /// getter turns null into an empty string, and protobuf-net writes a member only when its
  /// ShouldSerialize method returns true. So an unset field is left off the wire, while one set to
  /// "" is sent. Reset puts a member back to unset.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_exch_details")]
  public class UserExchDetails : global::ProtoBuf.IExtensible
  {
    public UserExchDetails() {}
    
    private string _ENABLE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ENABLE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Enable
    {
      // Reading gives "" both when ENABLE was never received and when it arrived empty; only
      // ShouldSerializeEnable() tells the two apart.
      get => _ENABLE ?? string.Empty;
      // Assigning null has the same effect as ResetEnable(): the field is dropped from the next
      // serialization.
      set => _ENABLE = value;
    }
    public bool ShouldSerializeEnable() => _ENABLE != null;
    public void ResetEnable() => _ENABLE = null;

    private string _EXCH_EXPIRY_DATE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_EXPIRY_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchExpiryDate
    {
      get => _EXCH_EXPIRY_DATE ?? string.Empty;
      set => _EXCH_EXPIRY_DATE = value;
    }
    public bool ShouldSerializeExchExpiryDate() => _EXCH_EXPIRY_DATE != null;
    public void ResetExchExpiryDate() => _EXCH_EXPIRY_DATE = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _EXCH_USER_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXCH_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchUserId
    {
      get => _EXCH_USER_ID ?? string.Empty;
      set => _EXCH_USER_ID = value;
    }
    public bool ShouldSerializeExchUserId() => _EXCH_USER_ID != null;
    public void ResetExchUserId() => _EXCH_USER_ID = null;

    private string _EXCH_USER_INFO;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCH_USER_INFO")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchUserInfo
    {
      get => _EXCH_USER_INFO ?? string.Empty;
      set => _EXCH_USER_INFO = value;
    }
    public bool ShouldSerializeExchUserInfo() => _EXCH_USER_INFO != null;
    public void ResetExchUserInfo() => _EXCH_USER_INFO = null;

    private string _RED_CHECK;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"RED_CHECK")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RedCheck
    {
      get => _RED_CHECK ?? string.Empty;
      set => _RED_CHECK = value;
    }
    public bool ShouldSerializeRedCheck() => _RED_CHECK != null;
    public void ResetRedCheck() => _RED_CHECK = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers this contract does not declare, so they are
    /// kept and written back when the object is serialized again. The object is created only when
    /// protobuf-net asks for it with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
