// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Each member keeps a nullable or reference backing field that stays null until assigned.
  /// Getters report null as an empty string or 0, and protobuf-net writes a member only when its
  /// ShouldSerialize method returns true, so unset members are left off the wire; Reset returns a
  /// member to unset. Field numbers 1 to 10 identify the members on the wire, so renumbering or
  /// reusing one changes what the other side reads.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"tea_algo_executor")]
  public class teaAlgoExecutor : global::ProtoBuf.IExtensible
  {
    public teaAlgoExecutor() {}
    
    private string _ALGO_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALGO_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoName
    {
      get => _ALGO_NAME ?? string.Empty;
      // Assigning null has the same effect as ResetAlgoName(), since the setter stores the value
      // as it is.
      set => _ALGO_NAME = value;
    }
    public bool ShouldSerializeAlgoName() => _ALGO_NAME != null;
    public void ResetAlgoName() => _ALGO_NAME = null;

    private long? _TOTAL_ORD_QTY;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TOTAL_ORD_QTY")]
    public long TotalOrdQty
    {
      // TotalOrdQty reads 0 both when unset and when sent as 0; check ShouldSerializeTotalOrdQty()
      // before treating 0 as a real quantity.
      get => _TOTAL_ORD_QTY ?? default;
      set => _TOTAL_ORD_QTY = value;
    }
    public bool ShouldSerializeTotalOrdQty() => _TOTAL_ORD_QTY != null;
    public void ResetTotalOrdQty() => _TOTAL_ORD_QTY = null;

    private string _ALGO_SOURCE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ALGO_SOURCE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoSource
    {
      get => _ALGO_SOURCE ?? string.Empty;
      set => _ALGO_SOURCE = value;
    }
    public bool ShouldSerializeAlgoSource() => _ALGO_SOURCE != null;
    public void ResetAlgoSource() => _ALGO_SOURCE = null;

    private string _ALGO_STATUS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALGO_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoStatus
    {
      get => _ALGO_STATUS ?? string.Empty;
      set => _ALGO_STATUS = value;
    }
    public bool ShouldSerializeAlgoStatus() => _ALGO_STATUS != null;
    public void ResetAlgoStatus() => _ALGO_STATUS = null;

    private string _ALGO_VARIANT;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ALGO_VARIANT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoVariant
    {
      get => _ALGO_VARIANT ?? string.Empty;
      set => _ALGO_VARIANT = value;
    }
    public bool ShouldSerializeAlgoVariant() => _ALGO_VARIANT != null;
    public void ResetAlgoVariant() => _ALGO_VARIANT = null;

    private string _EXEC_VENUE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EXEC_VENUE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExecVenue
    {
      get => _EXEC_VENUE ?? string.Empty;
      set => _EXEC_VENUE = value;
    }
    public bool ShouldSerializeExecVenue() => _EXEC_VENUE != null;
    public void ResetExecVenue() => _EXEC_VENUE = null;

    private string _LEGID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"LEGID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Legid
    {
      get => _LEGID ?? string.Empty;
      set => _LEGID = value;
    }
    public bool ShouldSerializeLegid() => _LEGID != null;
    public void ResetLegid() => _LEGID = null;

    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      // MsgFlag is an int written with the default encoding, so a negative value takes ten bytes
      // on the wire, while an unset flag reads as 0.
      get => _MSG_FLAG ?? default;
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    private ulong? _PID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PID")]
    public ulong Pid
    {
      // Pid is unsigned; an unset value reads as 0, which ShouldSerializePid() separates from an
      // assigned 0.
      get => _PID ?? default;
      set => _PID = value;
    }
    public bool ShouldSerializePid() => _PID != null;
    public void ResetPid() => _PID = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// Stores fields received with numbers this contract does not declare, so they are written back
    /// when the object is serialized again. The object is created only when protobuf-net calls with
    /// createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
