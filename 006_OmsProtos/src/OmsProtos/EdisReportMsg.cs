// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message type exchanged through protobuf-net under the schema name edis_report_msg. Each field
  /// keeps a nullable backing value, so a field that was never set can be told apart from one set
  /// to its default.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"edis_report_msg")]
  public class EdisReportMsg : global::ProtoBuf.IExtensible
  {
    public EdisReportMsg() {}
    
    /// <summary>
    /// Null here means the field was never set or was reset. The getter turns that into "" so
    /// callers never see null, and ShouldSerializeAcctId returns false so the field is left out of
    /// the encoded message.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    /// <summary>
    /// protobuf-net finds ShouldSerialize&lt;Property&gt; methods by name and asks them whether to
    /// write the field. Presence follows the backing field, not the visible value: AcctId = "" is
    /// written as an empty string, while an unset AcctId writes nothing.
    /// </summary>
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    /// <summary>
    /// Has the same effect as assigning null through the setter. Afterwards the getter returns ""
    /// and field 1 is no longer written.
    /// </summary>
    public void ResetAcctId() => _ACCT_ID = null;

    private string _DATE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Date
    {
      get => _DATE ?? string.Empty;
      set => _DATE = value;
    }
    public bool ShouldSerializeDate() => _DATE != null;
    public void ResetDate() => _DATE = null;

    private string _DP_ACCT_NUM;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"DP_ACCT_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DpAcctNum
    {
      get => _DP_ACCT_NUM ?? string.Empty;
      set => _DP_ACCT_NUM = value;
    }
    public bool ShouldSerializeDpAcctNum() => _DP_ACCT_NUM != null;
    public void ResetDpAcctNum() => _DP_ACCT_NUM = null;

    private string _EDIS_TRAN_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EDIS_TRAN_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EdisTranId
    {
      get => _EDIS_TRAN_ID ?? string.Empty;
      set => _EDIS_TRAN_ID = value;
    }
    public bool ShouldSerializeEdisTranId() => _EDIS_TRAN_ID != null;
    public void ResetEdisTranId() => _EDIS_TRAN_ID = null;

    private string _EDIS_TRAN_RESP_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EDIS_TRAN_RESP_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EdisTranRespId
    {
      get => _EDIS_TRAN_RESP_ID ?? string.Empty;
      set => _EDIS_TRAN_RESP_ID = value;
    }
    public bool ShouldSerializeEdisTranRespId() => _EDIS_TRAN_RESP_ID != null;
    public void ResetEdisTranRespId() => _EDIS_TRAN_RESP_ID = null;

    /// <summary>
    /// The field number, not the property or schema name, identifies ISIN on the wire. Renaming the
    /// property is harmless, but changing 6 would make earlier encoded messages decode into the
    /// wrong member.
    /// </summary>
    private string _ISIN;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ISIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Isin
    {
      get => _ISIN ?? string.Empty;
      set => _ISIN = value;
    }
    public bool ShouldSerializeIsin() => _ISIN != null;
    public void ResetIsin() => _ISIN = null;

    /// <summary>
    /// Numeric fields carry no DefaultValue attribute, and the getter falls back to 0 when nothing
    /// was set.
    /// </summary>
    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// A nullable long lets zero and absence differ on the wire. Qty = 0 writes field 8 with value
    /// 0, while an unset Qty writes nothing. Both read back as 0 through the getter, so only
    /// ShouldSerializeQty shows which case holds.
    /// </summary>
    private long? _QTY;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"QTY")]
    public long Qty
    {
      get => _QTY ?? default;
      set => _QTY = value;
    }
    public bool ShouldSerializeQty() => _QTY != null;
    public void ResetQty() => _QTY = null;

    private string _SETL_DATE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"SETL_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SetlDate
    {
      get => _SETL_DATE ?? string.Empty;
      set => _SETL_DATE = value;
    }
    public bool ShouldSerializeSetlDate() => _SETL_DATE != null;
    public void ResetSetlDate() => _SETL_DATE = null;

    /// <summary>
    /// Stores fields found on the wire that match no member here. protobuf-net creates it on demand
    /// when createIfMissing is true, so unknown field numbers survive a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
