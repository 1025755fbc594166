// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"cash_tran_data")]
  public class CashTranData : global::ProtoBuf.IExtensible
  {
    public CashTranData() {}
    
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

    private string _ADMIN_REMARKS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ADMIN_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AdminRemarks
    {
      get => _ADMIN_REMARKS ?? string.Empty;
      set => _ADMIN_REMARKS = value;
    }
    public bool ShouldSerializeAdminRemarks() => _ADMIN_REMARKS != null;
    public void ResetAdminRemarks() => _ADMIN_REMARKS = null;

    /// <summary>
    /// Amt is a binary double, so decimal amounts are approximate: 0.1 + 0.2 gives
    /// 0.30000000000000004. As with every nullable member here, Amt = 0 is still written, because
    /// the field is then non-null.
    /// </summary>
    private double? _AMT;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AMT")]
    public double Amt
    {
      get => _AMT ?? default;
      set => _AMT = value;
    }
    public bool ShouldSerializeAmt() => _AMT != null;
    public void ResetAmt() => _AMT = null;

    /// <summary>
    /// There is no range check: any int, negative included, is stored and written. An unset
    /// CashTranType and an explicit 0 both read as 0; only ShouldSerializeCashTranType tells them
    /// apart.
    /// </summary>
    private int? _CASH_TRAN_TYPE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CASH_TRAN_TYPE")]
    public int CashTranType
    {
      get => _CASH_TRAN_TYPE ?? default;
      set => _CASH_TRAN_TYPE = value;
    }
    public bool ShouldSerializeCashTranType() => _CASH_TRAN_TYPE != null;
    public void ResetCashTranType() => _CASH_TRAN_TYPE = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The explicit implementation keeps this off the public surface; protobuf-net reaches it
    /// through IExtensible. With createIfMissing false it returns null until unknown fields have
    /// been read.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
