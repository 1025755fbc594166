// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"add_holdings")]
  public class AddHoldings : global::ProtoBuf.IExtensible
  {
    public AddHoldings() {}
    
    /// <summary>
    /// Unlike the string members, the two Holdings members have no ShouldSerialize or Reset pair
    /// and no empty fallback. They read null until assigned, so callers must null-check them before
    /// use.
    /// </summary>
    private Holdings _BTSTHOLDINGS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BTSTHOLDINGS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Holdings Btstholdings
    {
      get => _BTSTHOLDINGS;
      // Presence is the reference itself; assigning null removes field 1 from the output.
      set => _BTSTHOLDINGS = value;
    }

    /// <summary>
    /// Field 2 is read and written independently of Btstholdings at field 1, so both, either or
    /// neither may be present.
    /// </summary>
    private Holdings _HOLDINGS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"HOLDINGS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Holdings Holdings
    {
      get => _HOLDINGS;
      set => _HOLDINGS = value;
    }

    private string _SCRIP_UNIQ_KEY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SCRIP_UNIQ_KEY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ScripUniqKey
    {
      get => _SCRIP_UNIQ_KEY ?? string.Empty;
      set => _SCRIP_UNIQ_KEY = value;
    }
    public bool ShouldSerializeScripUniqKey() => _SCRIP_UNIQ_KEY != null;
    public void ResetScripUniqKey() => _SCRIP_UNIQ_KEY = null;

    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    /// <summary>
    /// Segment is sent only when assigned, even when it is assigned "".
    /// </summary>
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    /// <summary>
    /// Keeps unrecognized fields across a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
