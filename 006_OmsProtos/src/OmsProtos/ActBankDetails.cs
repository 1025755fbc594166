// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Six optional string fields, numbered 1 to 6; renumbering any of them breaks reading messages
  /// that were written with the old numbers.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"act_bank_details")]
  public class ActBankDetails : global::ProtoBuf.IExtensible
  {
    public ActBankDetails() {}
    
    /// <summary>
    /// The backing field holds null until set or after Reset. The public getter never returns null,
    /// so test presence through ShouldSerializeBankAcctNum rather than by comparing with "".
    /// </summary>
    private string _BANK_ACCT_NUM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BANK_ACCT_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankAcctNum
    {
      get => _BANK_ACCT_NUM ?? string.Empty;
      // Assigning null is allowed and has the same effect as ResetBankAcctNum.
      set => _BANK_ACCT_NUM = value;
    }
    /// <summary>
    /// Trace: a new instance gives BankAcctNum "" and this false, so nothing is written for field
    /// 1. After BankAcctNum = "" the getter still gives "", but this turns true and an empty field
    /// 1 is written.
    /// </summary>
    public bool ShouldSerializeBankAcctNum() => _BANK_ACCT_NUM != null;
    public void ResetBankAcctNum() => _BANK_ACCT_NUM = null;

    private string _BANK_ACCT_TYPE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"BANK_ACCT_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankAcctType
    {
      get => _BANK_ACCT_TYPE ?? string.Empty;
      set => _BANK_ACCT_TYPE = value;
    }
    public bool ShouldSerializeBankAcctType() => _BANK_ACCT_TYPE != null;
    public void ResetBankAcctType() => _BANK_ACCT_TYPE = null;

    private string _BANK_ADDR;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BANK_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankAddr
    {
      get => _BANK_ADDR ?? string.Empty;
      set => _BANK_ADDR = value;
    }
    public bool ShouldSerializeBankAddr() => _BANK_ADDR != null;
    public void ResetBankAddr() => _BANK_ADDR = null;

    private string _BANK_BRANCH_NAME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BANK_BRANCH_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankBranchName
    {
      get => _BANK_BRANCH_NAME ?? string.Empty;
      set => _BANK_BRANCH_NAME = value;
    }
    public bool ShouldSerializeBankBranchName() => _BANK_BRANCH_NAME != null;
    public void ResetBankBranchName() => _BANK_BRANCH_NAME = null;

    private string _BANK_IFSC_CODE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"BANK_IFSC_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankIfscCode
    {
      get => _BANK_IFSC_CODE ?? string.Empty;
      set => _BANK_IFSC_CODE = value;
    }
    public bool ShouldSerializeBankIfscCode() => _BANK_IFSC_CODE != null;
    public void ResetBankIfscCode() => _BANK_IFSC_CODE = null;

    private string _BANK_NAME;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BANK_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BankName
    {
      get => _BANK_NAME ?? string.Empty;
      set => _BANK_NAME = value;
    }
    public bool ShouldSerializeBankName() => _BANK_NAME != null;
    public void ResetBankName() => _BANK_NAME = null;

    /// <summary>
    /// Holds fields whose numbers this class does not declare, so protobuf-net can keep them when
    /// reading and write them back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation that protobuf-net reaches through IExtensible; with
    /// createIfMissing false it returns null when nothing has been stored.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
