// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"sip_details")]
  public class SIPDetails : global::ProtoBuf.IExtensible
  {
    public SIPDetails() {}
    
    /// <summary>
    /// A nested message with no presence method: null is absence, which DefaultValue(null) also
    /// names. Unlike the string and number properties of this class, the getter returns null when
    /// the field was not sent, so readers must null-check it.
    /// </summary>
    private SIPInternal _INTERNAL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"INTERNAL")]
    [global::System.ComponentModel.DefaultValue(null)]
    public SIPInternal _Internal
    {
      get => _INTERNAL;
      set => _INTERNAL = value;
    }

    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// EndPeriod and Frequency are int32 varints without zigzag. Small positive values take one
    /// byte, but any negative value takes ten.
    /// </summary>
    private int? _END_PERIOD;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"END_PERIOD")]
    public int EndPeriod
    {
      get => _END_PERIOD ?? default;
      set => _END_PERIOD = value;
    }
    public bool ShouldSerializeEndPeriod() => _END_PERIOD != null;
    public void ResetEndPeriod() => _END_PERIOD = null;

    private int? _FREQUENCY;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FREQUENCY")]
    public int Frequency
    {
      get => _FREQUENCY ?? default;
      set => _FREQUENCY = value;
    }
    public bool ShouldSerializeFrequency() => _FREQUENCY != null;
    public void ResetFrequency() => _FREQUENCY = null;

    /// <summary>
    /// RegDate and StartDate read as 0 both when unset and when 0 was sent. ShouldSerializeRegDate
    /// and ShouldSerializeStartDate are the only way to tell the two cases apart.
    /// </summary>
    private ulong? _REG_DATE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"REG_DATE")]
    public ulong RegDate
    {
      get => _REG_DATE ?? default;
      set => _REG_DATE = value;
    }
    public bool ShouldSerializeRegDate() => _REG_DATE != null;
    public void ResetRegDate() => _REG_DATE = null;

    /// <summary>
    /// Created with the object and readonly, so Scrips is never null. With no setter, reading a
    /// stream appends each tag 7 entry to this list in stream order. An empty list writes nothing,
    /// so a reader sees it the same as a basket that was never sent.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SIPBasket> _SCRIPS = new global::System.Collections.Generic.List<SIPBasket>();
    [global::ProtoBuf.ProtoMember(7, Name=@"SCRIPS")]
    public global::System.Collections.Generic.List<SIPBasket> Scrips => _SCRIPS;

    private string _SIP_NAME;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SIP_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipName
    {
      get => _SIP_NAME ?? string.Empty;
      set => _SIP_NAME = value;
    }
    public bool ShouldSerializeSipName() => _SIP_NAME != null;
    public void ResetSipName() => _SIP_NAME = null;

    private ulong? _START_DATE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"START_DATE")]
    public ulong StartDate
    {
      get => _START_DATE ?? default;
      set => _START_DATE = value;
    }
    public bool ShouldSerializeStartDate() => _START_DATE != null;
    public void ResetStartDate() => _START_DATE = null;

    /// <summary>
    /// UserId is tag 10 here but tag 111 in SafBroadcastParams. Tag numbers are scoped to each
    /// message, so bytes from one contract cannot be read as the other.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Unknown tags read into this instance are kept here and written back on re-serialization. The
    /// Extensible helper creates the object lazily.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
