// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"sip_internal")]
  public class SIPInternal : global::ProtoBuf.IExtensible
  {
    public SIPInternal() {}
    
    /// <summary>
    /// Each field in this class is a nullable number whose getter hides absence behind 0. DueDate
    /// uses the key byte 0x08 ((1 &lt;&lt; 3) | 0), so an explicitly set 0 still costs two bytes.
    /// </summary>
    private ulong? _DUE_DATE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DUE_DATE")]
    public ulong DueDate
    {
      get => _DUE_DATE ?? default;
      set => _DUE_DATE = value;
    }
    public bool ShouldSerializeDueDate() => _DUE_DATE != null;
    public void ResetDueDate() => _DUE_DATE = null;

    private ulong? _EXEC_DATE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXEC_DATE")]
    public ulong ExecDate
    {
      get => _EXEC_DATE ?? default;
      set => _EXEC_DATE = value;
    }
    public bool ShouldSerializeExecDate() => _EXEC_DATE != null;
    public void ResetExecDate() => _EXEC_DATE = null;

    /// <summary>
    /// Period is the only signed field here. A negative value is legal in the type and is written
    /// as a ten-byte varint.
    /// </summary>
    private int? _PERIOD;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PERIOD")]
    public int Period
    {
      get => _PERIOD ?? default;
      set => _PERIOD = value;
    }
    public bool ShouldSerializePeriod() => _PERIOD != null;
    public void ResetPeriod() => _PERIOD = null;

    private ulong? _PREV_EXEC_DATE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PREV_EXEC_DATE")]
    public ulong PrevExecDate
    {
      get => _PREV_EXEC_DATE ?? default;
      set => _PREV_EXEC_DATE = value;
    }
    public bool ShouldSerializePrevExecDate() => _PREV_EXEC_DATE != null;
    public void ResetPrevExecDate() => _PREV_EXEC_DATE = null;

    /// <summary>
    /// A Sipid set to 0 is still written, because presence comes from the backing field, not the
    /// value. ResetSipid is what drops it from the next message.
    /// </summary>
    private ulong? _SIPID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"SIPID")]
    public ulong Sipid
    {
      get => _SIPID ?? default;
      set => _SIPID = value;
    }
    public bool ShouldSerializeSipid() => _SIPID != null;
    public void ResetSipid() => _SIPID = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
