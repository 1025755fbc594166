// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Message of six optional doubles in BID, ASK and LTP groups, each with CASH and FUT variants.
  /// Every field is independent and reads 0.0 when absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"impvol")]
  public class Impvol : global::ProtoBuf.IExtensible
  {
    public Impvol() {}
    
    /// <summary>
    /// Example: a sender that sets only AskIvCash = 12.5 writes field 1 alone. The receiver reads
    /// AskIvCash as 12.5 and the other five as 0.0, with each of their ShouldSerialize methods
    /// returning false.
    /// </summary>
    private double? _ASK_IV_CASH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ASK_IV_CASH")]
    public double AskIvCash
    {
      get => _ASK_IV_CASH ?? default;
      set => _ASK_IV_CASH = value;
    }
    public bool ShouldSerializeAskIvCash() => _ASK_IV_CASH != null;
    public void ResetAskIvCash() => _ASK_IV_CASH = null;

    private double? _ASK_IV_FUT;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ASK_IV_FUT")]
    public double AskIvFut
    {
      get => _ASK_IV_FUT ?? default;
      set => _ASK_IV_FUT = value;
    }
    public bool ShouldSerializeAskIvFut() => _ASK_IV_FUT != null;
    public void ResetAskIvFut() => _ASK_IV_FUT = null;

    private double? _BID_IV_CASH;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BID_IV_CASH")]
    public double BidIvCash
    {
      get => _BID_IV_CASH ?? default;
      set => _BID_IV_CASH = value;
    }
    public bool ShouldSerializeBidIvCash() => _BID_IV_CASH != null;
    public void ResetBidIvCash() => _BID_IV_CASH = null;

    private double? _BID_IV_FUT;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BID_IV_FUT")]
    public double BidIvFut
    {
      get => _BID_IV_FUT ?? default;
      set => _BID_IV_FUT = value;
    }
    public bool ShouldSerializeBidIvFut() => _BID_IV_FUT != null;
    public void ResetBidIvFut() => _BID_IV_FUT = null;

    private double? _LTP_IV_CASH;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LTP_IV_CASH")]
    public double LtpIvCash
    {
      get => _LTP_IV_CASH ?? default;
      set => _LTP_IV_CASH = value;
    }
    public bool ShouldSerializeLtpIvCash() => _LTP_IV_CASH != null;
    public void ResetLtpIvCash() => _LTP_IV_CASH = null;

    /// <summary>
    /// protobuf-net writes a double as a fixed eight-byte value, so each present field here costs
    /// nine bytes with its tag, whatever its magnitude.
    /// </summary>
    private double? _LTP_IV_FUT;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LTP_IV_FUT")]
    public double LtpIvFut
    {
      get => _LTP_IV_FUT ?? default;
      set => _LTP_IV_FUT = value;
    }
    public bool ShouldSerializeLtpIvFut() => _LTP_IV_FUT != null;
    public void ResetLtpIvFut() => _LTP_IV_FUT = null;

    /// <summary>
    /// Unknown fields from a richer sender land here on decode and are emitted again on encode,
    /// keeping them across a relay through this type.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
