// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Mixes single-valued members with three repeated ulong[] members (fields 2, 5 and 15). Unlike
  /// the rest, the arrays have no presence methods and no empty fallback.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"algo_executor_status")]
  public class AlgoExecutorStatus : global::ProtoBuf.IExtensible
  {
    public AlgoExecutorStatus() {}
    
    private string _ALGO_STATUS;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ALGO_STATUS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoStatus
    {
      get => _ALGO_STATUS ?? string.Empty;
      set => _ALGO_STATUS = value;
    }
    public bool ShouldSerializeAlgoStatus() => _ALGO_STATUS != null;
    public void ResetAlgoStatus() => _ALGO_STATUS = null;

    /// <summary>
    /// May be null when never assigned; callers must null-check it before iterating.
    /// </summary>
    private ulong[] _BASKET_ORDER_IDS;
    /// <summary>
    /// There is no IsRequired and no ShouldSerialize here; each element of the array goes out under
    /// field 2, and a null array writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"BASKET_ORDER_IDS")]
    public ulong[] BasketOrderIds
    {
      get => _BASKET_ORDER_IDS;
      // The setter stores the caller's array reference, so later changes to that array show
      // through BasketOrderIds.
      set => _BASKET_ORDER_IDS = value;
    }

    /// <summary>
    /// ExchSeg and Legid are plain strings; neither is checked against or linked to the id arrays
    /// here.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _LEGID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LEGID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Legid
    {
      get => _LEGID ?? string.Empty;
      set => _LEGID = value;
    }
    public bool ShouldSerializeLegid() => _LEGID != null;
    public void ResetLegid() => _LEGID = null;

    /// <summary>
    /// LineOrderIds and SubLineOrderIds follow the same rules as BasketOrderIds. The three arrays
    /// are independent: nothing requires equal lengths or pairs elements by index.
    /// </summary>
    private ulong[] _LINE_ORDER_IDS;
    [global::ProtoBuf.ProtoMember(5, Name=@"LINE_ORDER_IDS")]
    public ulong[] LineOrderIds
    {
      get => _LINE_ORDER_IDS;
      set => _LINE_ORDER_IDS = value;
    }

    /// <summary>
    /// MsgFlag reads 0 when unset, the same as a flag sent as 0; ShouldSerializeMsgFlag tells them
    /// apart.
    /// </summary>
    private int? _MSG_FLAG;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"MSG_FLAG")]
    public int MsgFlag
    {
      get => _MSG_FLAG ?? default;
      set => _MSG_FLAG = value;
    }
    public bool ShouldSerializeMsgFlag() => _MSG_FLAG != null;
    public void ResetMsgFlag() => _MSG_FLAG = null;

    /// <summary>
    /// NorenNsecs and NorenTimeStamp are separate ulong fields 7 and 8; this class does not combine
    /// them into one time value.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    /// <summary>
    /// Pid reads 0 when absent; use ShouldSerializePid to know whether it was sent.
    /// </summary>
    private ulong? _PID;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"PID")]
    public ulong Pid
    {
      get => _PID ?? default;
      set => _PID = value;
    }
    public bool ShouldSerializePid() => _PID != null;
    public void ResetPid() => _PID = null;

    /// <summary>
    /// PriceToFill and QtyToFill are signed longs, so negative values can be stored; nothing here
    /// bounds them.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    /// <summary>
    /// PriceType and OrdDuration are free strings; when unset they read as "" and are left off the
    /// wire.
    /// </summary>
    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    /// <summary>
    /// False before any assignment or after ResetQtyToFill; QtyToFill then reads 0 and field 13 is
    /// skipped.
    /// </summary>
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    /// <summary>
    /// SrcUserId is written only once assigned; an assigned "" still goes out as field 14.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// Field 15 is the last declared member; like the other arrays, it may read null.
    /// </summary>
    private ulong[] _SUB_LINE_ORDER_IDS;
    [global::ProtoBuf.ProtoMember(15, Name=@"SUB_LINE_ORDER_IDS")]
    public ulong[] SubLineOrderIds
    {
      get => _SUB_LINE_ORDER_IDS;
      set => _SUB_LINE_ORDER_IDS = value;
    }

    /// <summary>
    /// Unknown fields read with this message are kept here and written back on output.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
