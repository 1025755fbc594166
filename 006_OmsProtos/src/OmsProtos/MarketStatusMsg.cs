// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Each of the three optional strings is written only when its backing field is non-null, so a
  /// message with none set and no stored unknown fields encodes as zero bytes.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"market_status_msg")]
  public class MarketStatusMsg : global::ProtoBuf.IExtensible
  {
    public MarketStatusMsg() {}
    
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// MktStatus is free text, not an enum, so any status string the sender uses is carried through
    /// unchanged and comparison is left to callers; an unset status reads as the empty string.
    /// </summary>
    private string _MKT_STATUS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MKT_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MktStatus
    {
      get => _MKT_STATUS ?? string.Empty;
      set => _MKT_STATUS = value;
    }
    public bool ShouldSerializeMktStatus() => _MKT_STATUS != null;
    public void ResetMktStatus() => _MKT_STATUS = null;

    private string _MKT_TYPE_S;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MKT_TYPE_S")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MktTypeS
    {
      get => _MKT_TYPE_S ?? string.Empty;
      set => _MKT_TYPE_S = value;
    }
    public bool ShouldSerializeMktTypeS() => _MKT_TYPE_S != null;
    public void ResetMktTypeS() => _MKT_TYPE_S = null;

    /// <summary>
    /// Created lazily by Extensible.GetExtensionObject when createIfMissing is true; with false it
    /// returns the current value, which is null if no unknown fields were ever read.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
