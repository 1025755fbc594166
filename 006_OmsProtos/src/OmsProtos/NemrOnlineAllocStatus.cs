// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Three bool flags, each with three states inside: unset, false or true. The getters fold unset
  /// into false.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"nemr_online_alloc_status")]
  public class NemrOnlineAllocStatus : global::ProtoBuf.IExtensible
  {
    public NemrOnlineAllocStatus() {}
    
    private bool? _CD_STATUS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CD_STATUS")]
    public bool CdStatus
    {
      // Returns false both when the flag was sent as false and when it was never sent.
      // ShouldSerializeCdStatus separates the two cases.
      get => _CD_STATUS ?? default;
      set => _CD_STATUS = value;
    }
    public bool ShouldSerializeCdStatus() => _CD_STATUS != null;
    /// <summary>
    /// Once set, a flag can become absent again only through its Reset method, because the bool
    /// setter never stores null.
    /// </summary>
    public void ResetCdStatus() => _CD_STATUS = null;

    private bool? _CM_STATUS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CM_STATUS")]
    public bool CmStatus
    {
      get => _CM_STATUS ?? default;
      set => _CM_STATUS = value;
    }
    public bool ShouldSerializeCmStatus() => _CM_STATUS != null;
    public void ResetCmStatus() => _CM_STATUS = null;

    private bool? _FO_STATUS;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FO_STATUS")]
    public bool FoStatus
    {
      get => _FO_STATUS ?? default;
      set => _FO_STATUS = value;
    }
    public bool ShouldSerializeFoStatus() => _FO_STATUS != null;
    public void ResetFoStatus() => _FO_STATUS = null;

    /// <summary>
    /// protobuf-net keeps fields with unknown tags here; the store is null until first requested.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
