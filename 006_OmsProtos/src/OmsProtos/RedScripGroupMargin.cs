// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_scrip_group_margin")]
  public class RedScripGroupMargin : global::ProtoBuf.IExtensible
  {
    public RedScripGroupMargin() {}
    
    /// <summary>
    /// The nullable backing field separates unset from zero. A fresh object reads BuyExposure as
    /// 0.0 and ShouldSerializeBuyExposure returns false, so field 1 is omitted; setting it to 0
    /// makes the check true and writes an explicit 0.0.
    /// </summary>
    private double? _BUY_EXPOSURE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BUY_EXPOSURE")]
    public double BuyExposure
    {
      get => _BUY_EXPOSURE ?? default;
      set => _BUY_EXPOSURE = value;
    }
    public bool ShouldSerializeBuyExposure() => _BUY_EXPOSURE != null;
    public void ResetBuyExposure() => _BUY_EXPOSURE = null;

    private double? _EXPOSURE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXPOSURE")]
    public double Exposure
    {
      get => _EXPOSURE ?? default;
      set => _EXPOSURE = value;
    }
    /// <summary>
    /// protobuf-net calls this ShouldSerialize method by name to decide whether to write field 2.
    /// Both doubles are sent as fixed eight-byte values.
    /// </summary>
    public bool ShouldSerializeExposure() => _EXPOSURE != null;
    public void ResetExposure() => _EXPOSURE = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
