/*
 * Defines the reply to a VWAP request as protobuf-net contracts: a VWAPSummaryList holds the
 * echoed request id, a repeated list of per-instrument VWAPSummary entries and an optional
 * VWAPSummaryCombined sub-message. Scalar members keep nullable backing fields, so protobuf-net
 * writes only those that were assigned, while their getters report unset values as 0 or an empty
 * string. Each type keeps unknown fields in its extension object, so they survive a read and
 * re-write.
 */
namespace OmsProtos {
  /// <summary>
  /// The answer to one VWAPRequestList (same RequestId): one summary per instrument and, for a
  /// request over two exchanges, the combined figures.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"vwap_summary_list")]
  public class VWAPSummaryList : global::ProtoBuf.IExtensible
  {
    public VWAPSummaryList() {}
    
    private ulong? _REQUEST_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"REQUEST_ID")]
    public ulong RequestId
    {
      // An unset id reads as 0, so matching a reply to its request by RequestId treats a missing
      // id and an id of 0 alike unless ShouldSerializeRequestId() is checked.
      get => _REQUEST_ID ?? default;
      set => _REQUEST_ID = value;
    }
    public bool ShouldSerializeRequestId() => _REQUEST_ID != null;
    public void ResetRequestId() => _REQUEST_ID = null;

    /// <summary>
    /// Read-only and created once: protobuf-net appends entries on deserialization, so reading into
    /// an instance that already has summaries adds to them rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<VWAPSummary> _summaries = new global::System.Collections.Generic.List<VWAPSummary>();
    [global::ProtoBuf.ProtoMember(2, Name=@"summaries")]
    public global::System.Collections.Generic.List<VWAPSummary> Summaries => _summaries;

    /// <summary>
    /// Null unless the server sent combined figures.
    /// </summary>
    private VWAPSummaryCombined _COMBINED;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"COMBINED")]
    [global::System.ComponentModel.DefaultValue(null)]
    public VWAPSummaryCombined Combined
    {
      // Unlike the scalars, this has no ShouldSerialize or Reset pair: a null reference is simply
      // not written, and callers must test for null before reading its figures.
      get => _COMBINED;
      set => _COMBINED = value;
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Traded volume and VWAP of one instrument in the requested window.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"vwap_summary")]
  public class VWAPSummary : global::ProtoBuf.IExtensible
  {
    public VWAPSummary() {}
    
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

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    private long? _TOTAL_VOLUME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TOTAL_VOLUME")]
    public long TotalVolume
    {
      // A summary with no volume field reads TotalVolume as 0, which cannot be told from a
      // reported zero without ShouldSerializeTotalVolume().
      get => _TOTAL_VOLUME ?? default;
      set => _TOTAL_VOLUME = value;
    }
    public bool ShouldSerializeTotalVolume() => _TOTAL_VOLUME != null;
    public void ResetTotalVolume() => _TOTAL_VOLUME = null;

    /// <summary>
    /// In paisa, as a double.
    /// </summary>
    private double? _VWAP;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"VWAP")]
    public double Vwap
    {
      // Sent as a fixed 64-bit double. An unset value reads as 0.0, so a missing VWAP looks like a
      // price of zero paisa; a set value of 250075.5 paisa is 2500.755.
      get => _VWAP ?? default;
      set => _VWAP = value;
    }
    public bool ShouldSerializeVwap() => _VWAP != null;
    public void ResetVwap() => _VWAP = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Volume and VWAP over both exchanges together.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"vwap_summary_combined")]
  public class VWAPSummaryCombined : global::ProtoBuf.IExtensible
  {
    public VWAPSummaryCombined() {}
    
    private long? _TOTAL_VOLUME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TOTAL_VOLUME")]
    public long TotalVolume
    {
      // The combined volume reads 0 when the server did not send it; ShouldSerializeTotalVolume()
      // tells that case apart from a true 0.
      get => _TOTAL_VOLUME ?? default;
      set => _TOTAL_VOLUME = value;
    }
    public bool ShouldSerializeTotalVolume() => _TOTAL_VOLUME != null;
    public void ResetTotalVolume() => _TOTAL_VOLUME = null;

    private double? _VWAP;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"VWAP")]
    public double Vwap
    {
      get => _VWAP ?? default;
      set => _VWAP = value;
    }
    public bool ShouldSerializeVwap() => _VWAP != null;
    public void ResetVwap() => _VWAP = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
