// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Serialized by protobuf-net under the contract name fix_rejection_params. Each scalar keeps a
  /// nullable backing field, so a value that was never set can be told apart from one set to empty
  /// or zero.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"fix_rejection_params")]
  public class FixRejectionParams : global::ProtoBuf.IExtensible
  {
    public FixRejectionParams() {}
    
    /// <summary>
    /// A null backing field means absent. The getter still reports an empty string, but
    /// ShouldSerializeAcctId returns false and field 1 is left off the wire. Assigning "" makes the
    /// field present, so it is written as an empty string. ResetAcctId returns it to absent.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClOrdId
    {
      get => _CL_ORD_ID ?? string.Empty;
      set => _CL_ORD_ID = value;
    }
    public bool ShouldSerializeClOrdId() => _CL_ORD_ID != null;
    public void ResetClOrdId() => _CL_ORD_ID = null;

    /// <summary>
    /// OrderId reads 0 both when the field is unset and when 0 was received. Call
    /// ShouldSerializeOrderId to tell the two apart.
    /// </summary>
    private ulong? _ORDER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ORDER_ID")]
    public ulong OrderId
    {
      get => _ORDER_ID ?? default;
      set => _ORDER_ID = value;
    }
    public bool ShouldSerializeOrderId() => _ORDER_ID != null;
    public void ResetOrderId() => _ORDER_ID = null;

    /// <summary>
    /// RejStatus is signed, so negative values are kept as sent. The same unset-reads-as-0 rule
    /// applies.
    /// </summary>
    private long? _REJ_STATUS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"REJ_STATUS")]
    public long RejStatus
    {
      get => _REJ_STATUS ?? default;
      set => _REJ_STATUS = value;
    }
    public bool ShouldSerializeRejStatus() => _REJ_STATUS != null;
    public void ResetRejStatus() => _REJ_STATUS = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Holds fields read from the wire whose numbers this contract does not declare, so they are
    /// carried along when the message is written again. The library creates it only when it asks
    /// with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
