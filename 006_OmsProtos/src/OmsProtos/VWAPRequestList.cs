/*
 * Defines a VWAP request and its instrument entries as protobuf-net contracts: a VWAPRequestList
 * carries a repeated list of VWAPInstruments plus scalar fields whose nullable backing values
 * record whether each was set. Only set scalars reach the wire, because protobuf-net consults each
 * ShouldSerialize method, and getters report an unset value as 0 or an empty string. Fields the
 * contract does not declare survive a read and re-write through each type's extension object.
 */
namespace OmsProtos {
  /// <summary>
  /// One VWAP request: the instruments, one time window (Unix seconds) and an optional price
  /// filter in paisa. RequestId is echoed back in the VWAPSummaryList that answers it.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"vwap_request_list")]
  public class VWAPRequestList : global::ProtoBuf.IExtensible
  {
    public VWAPRequestList() {}
    
    /// <summary>
    /// The list is created once and never replaced. protobuf-net adds to it when reading, so
    /// deserializing into an instance that already holds instruments appends to them, and an empty
    /// list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<VWAPInstruments> _instruments = new global::System.Collections.Generic.List<VWAPInstruments>();
    [global::ProtoBuf.ProtoMember(1, Name=@"instruments")]
    public global::System.Collections.Generic.List<VWAPInstruments> Instruments => _instruments;

    private ulong? _START_TIME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"START_TIME")]
    public ulong StartTime
    {
      get => _START_TIME ?? default;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    /// <summary>
    /// Left unset for a window with no upper bound.
    /// </summary>
    private ulong? _END_TIME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"END_TIME")]
    public ulong EndTime
    {
      // An unset END_TIME reads as 0, the same as an explicit 0, so a caller testing for the
      // open-ended window must use ShouldSerializeEndTime(). For example, StartTime = 1000 with
      // EndTime never assigned sends field 2 and no field 3.
      get => _END_TIME ?? default;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    private ulong? _REQUEST_ID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"REQUEST_ID")]
    public ulong RequestId
    {
      get => _REQUEST_ID ?? default;
      set => _REQUEST_ID = value;
    }
    public bool ShouldSerializeRequestId() => _REQUEST_ID != null;
    public void ResetRequestId() => _REQUEST_ID = null;

    /// <summary>
    /// Prices are in paisa, so 150050 stands for 1500.50. With the default encoding, a negative
    /// long is written as a ten-byte varint.
    /// </summary>
    private long? _MIN_PRICE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"MIN_PRICE")]
    public long MinPrice
    {
      get => _MIN_PRICE ?? default;
      set => _MIN_PRICE = value;
    }
    /// <summary>
    /// A filter bound is only sent once assigned, so leaving MinPrice unset is distinct from
    /// setting a floor of 0.
    /// </summary>
    public bool ShouldSerializeMinPrice() => _MIN_PRICE != null;
    public void ResetMinPrice() => _MIN_PRICE = null;

    private long? _MAX_PRICE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MAX_PRICE")]
    public long MaxPrice
    {
      get => _MAX_PRICE ?? default;
      set => _MAX_PRICE = value;
    }
    public bool ShouldSerializeMaxPrice() => _MAX_PRICE != null;
    public void ResetMaxPrice() => _MAX_PRICE = null;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// One instrument of a VWAP request: exchange segment and token.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"vwap_instruments")]
  public class VWAPInstruments : global::ProtoBuf.IExtensible
  {
    public VWAPInstruments() {}
    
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
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
