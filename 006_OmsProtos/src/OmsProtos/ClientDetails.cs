// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Mixes scalar strings with repeated members: fields 3, 4 and 9 hold lists of nested messages,
  /// and field 7 holds a list of strings.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"client_details")]
  public class ClientDetails : global::ProtoBuf.IExtensible
  {
    public ClientDetails() {}
    
    /// <summary>
    /// AcctId is optional like the other strings; nothing here requires it to be set before
    /// serialization.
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

    private string _ACCT_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ACCT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctName
    {
      get => _ACCT_NAME ?? string.Empty;
      set => _ACCT_NAME = value;
    }
    public bool ShouldSerializeAcctName() => _ACCT_NAME != null;
    public void ResetAcctName() => _ACCT_NAME = null;

    /// <summary>
    /// The list fields are readonly and created with the instance, so they are never null and start
    /// empty. Callers and protobuf-net both fill them with Add, and an empty list writes nothing
    /// for its field.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ActBankDetails> _ACT_BANK_DETAILS = new global::System.Collections.Generic.List<ActBankDetails>();
    [global::ProtoBuf.ProtoMember(3, Name=@"ACT_BANK_DETAILS")]
    public global::System.Collections.Generic.List<ActBankDetails> ActBankDetails => _ACT_BANK_DETAILS;

    /// <summary>
    /// Deserializing into an instance that already holds items appends to these lists rather than
    /// replacing them, so reusing an instance can leave old and new entries side by side.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ActExchDetails> _ACT_EXCH_DETAILS = new global::System.Collections.Generic.List<ActExchDetails>();
    [global::ProtoBuf.ProtoMember(4, Name=@"ACT_EXCH_DETAILS")]
    public global::System.Collections.Generic.List<ActExchDetails> ActExchDetails => _ACT_EXCH_DETAILS;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    private string _CUST_FIRM;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CUST_FIRM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CustFirm
    {
      get => _CUST_FIRM ?? string.Empty;
      set => _CUST_FIRM = value;
    }
    public bool ShouldSerializeCustFirm() => _CUST_FIRM != null;
    public void ResetCustFirm() => _CUST_FIRM = null;

    /// <summary>
    /// DpAcctNums keeps order and duplicates: {"A", "A"} is written as two field 7 entries and
    /// reads back as two.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _DP_ACCT_NUMS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(7, Name=@"DP_ACCT_NUMS")]
    public global::System.Collections.Generic.List<string> DpAcctNums => _DP_ACCT_NUMS;

    private string _FAMILY_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"FAMILY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FamilyId
    {
      get => _FAMILY_ID ?? string.Empty;
      set => _FAMILY_ID = value;
    }
    public bool ShouldSerializeFamilyId() => _FAMILY_ID != null;
    public void ResetFamilyId() => _FAMILY_ID = null;

    /// <summary>
    /// MandateParams entries are nested messages serialized through their own contract; this class
    /// only holds the list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MandateParams> _MANDATE_PARAMS = new global::System.Collections.Generic.List<MandateParams>();
    [global::ProtoBuf.ProtoMember(9, Name=@"MANDATE_PARAMS")]
    public global::System.Collections.Generic.List<MandateParams> MandateParams => _MANDATE_PARAMS;

    /// <summary>
    /// PanNum is stored and written as the exact string given; no format or length is checked.
    /// </summary>
    private string _PAN_NUM;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PAN_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PanNum
    {
      get => _PAN_NUM ?? string.Empty;
      set => _PAN_NUM = value;
    }
    public bool ShouldSerializePanNum() => _PAN_NUM != null;
    public void ResetPanNum() => _PAN_NUM = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// Tpin follows the null-means-unset rule: after ResetTpin, field 12 is dropped from output,
    /// while Tpin = "" still writes an empty value.
    /// </summary>
    private string _TPIN;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"TPIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Tpin
    {
      get => _TPIN ?? string.Empty;
      set => _TPIN = value;
    }
    public bool ShouldSerializeTpin() => _TPIN != null;
    public void ResetTpin() => _TPIN = null;

    /// <summary>
    /// Status is free text with no allowed-value check. Unset and "" both read back as "", and only
    /// ShouldSerializeStatus tells them apart.
    /// </summary>
    private string _STATUS;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Status
    {
      get => _STATUS ?? string.Empty;
      set => _STATUS = value;
    }
    public bool ShouldSerializeStatus() => _STATUS != null;
    public void ResetStatus() => _STATUS = null;

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Unknown fields read into this instance are held through extensionObject and emitted again
    /// when it is serialized.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
