// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"mandate_params")]
  public class MandateParams : global::ProtoBuf.IExtensible
  {
    public MandateParams() {}
    
    /// <summary>
    /// This sub-message member has no ShouldSerialize or Reset pair: presence is simply whether the
    /// reference is non-null, and the getter returns null when unset, so callers must null-check
    /// before reading its fields.
    /// </summary>
    private ActBankDetails _ACT_BANK_DETAILS;
    /// <summary>
    /// With DefaultValue(null) and a null reference, nothing is written under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACT_BANK_DETAILS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public ActBankDetails ActBankDetails
    {
      get => _ACT_BANK_DETAILS;
      set => _ACT_BANK_DETAILS = value;
    }

    /// <summary>
    /// A negative Amount is encoded as a ten-byte varint under the default long format, while a
    /// present 0 takes a single value byte.
    /// </summary>
    private long? _AMOUNT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AMOUNT")]
    public long Amount
    {
      get => _AMOUNT ?? default;
      set => _AMOUNT = value;
    }
    public bool ShouldSerializeAmount() => _AMOUNT != null;
    public void ResetAmount() => _AMOUNT = null;

    /// <summary>
    /// ClientId, SrcBrokerId and SrcUserId all read as empty when absent, so an empty result cannot
    /// be told apart from a missing one without calling the matching ShouldSerialize method.
    /// </summary>
    private string _CLIENT_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CLIENT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClientId
    {
      get => _CLIENT_ID ?? string.Empty;
      set => _CLIENT_ID = value;
    }
    public bool ShouldSerializeClientId() => _CLIENT_ID != null;
    public void ResetClientId() => _CLIENT_ID = null;

    /// <summary>
    /// EndDate and StartDate are plain strings, so no format or ordering is checked here; an end
    /// before the start, or an unparseable value, passes through serialization unchanged.
    /// </summary>
    private string _END_DATE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"END_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndDate
    {
      get => _END_DATE ?? string.Empty;
      set => _END_DATE = value;
    }
    public bool ShouldSerializeEndDate() => _END_DATE != null;
    public void ResetEndDate() => _END_DATE = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _MANDATE_TYPE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MANDATE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MandateType
    {
      get => _MANDATE_TYPE ?? string.Empty;
      set => _MANDATE_TYPE = value;
    }
    public bool ShouldSerializeMandateType() => _MANDATE_TYPE != null;
    public void ResetMandateType() => _MANDATE_TYPE = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _START_DATE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"START_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartDate
    {
      get => _START_DATE ?? string.Empty;
      set => _START_DATE = value;
    }
    public bool ShouldSerializeStartDate() => _START_DATE != null;
    public void ResetStartDate() => _START_DATE = null;

    /// <summary>
    /// MandateId takes tag 10 as the last member declared; a new member must use a fresh number
    /// such as 11 rather than shifting existing ones, since changing a tag breaks compatibility
    /// with already-encoded messages, whose old value would then land in the extension object.
    /// </summary>
    private string _MANDATE_ID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MANDATE_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MandateId
    {
      get => _MANDATE_ID ?? string.Empty;
      set => _MANDATE_ID = value;
    }
    public bool ShouldSerializeMandateId() => _MANDATE_ID != null;
    public void ResetMandateId() => _MANDATE_ID = null;

    /// <summary>
    /// Unknown fields from a received mandate_params are kept here and written back when the same
    /// object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
