// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds sixteen optional members: twelve strings, two unsigned longs, one int and one uint. A
  /// member left unset is skipped by its ShouldSerialize method on write and reads back as an empty
  /// string or zero. Presence therefore has to be checked through ShouldSerialize, not through the
  /// property value.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ui_msg_data")]
  public class UiMsgData : global::ProtoBuf.IExtensible
  {
    public UiMsgData() {}
    
    /// <summary>
    /// The disclaimer text passes through untouched. No length limit, trimming or encoding change
    /// is applied here.
    /// </summary>
    private string _DISCLAIMER_STR;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DISCLAIMER_STR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DisclaimerStr
    {
      get => _DISCLAIMER_STR ?? string.Empty;
      set => _DISCLAIMER_STR = value;
    }
    public bool ShouldSerializeDisclaimerStr() => _DISCLAIMER_STR != null;
    /// <summary>
    /// Returns the member to unset so it is skipped on the next write. This class has no method
    /// that clears every member at once, so reusing an instance for a new message needs one Reset
    /// call per member that was set.
    /// </summary>
    public void ResetDisclaimerStr() => _DISCLAIMER_STR = null;

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private string _MSG_STR;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MSG_STR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MsgStr
    {
      get => _MSG_STR ?? string.Empty;
      set => _MSG_STR = value;
    }
    public bool ShouldSerializeMsgStr() => _MSG_STR != null;
    public void ResetMsgStr() => _MSG_STR = null;

    /// <summary>
    /// An unset NorenNsecs reads as 0, the same as an explicit 0. Use ShouldSerializeNorenNsecs to
    /// tell them apart.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    /// <summary>
    /// Prices here are strings, so a value such as "101.50" is stored and sent character for
    /// character. Parsing, rounding and comparing these prices are left to callers, and a
    /// non-numeric string is accepted just the same.
    /// </summary>
    private string _PROFIT_PRICE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"PROFIT_PRICE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProfitPrice
    {
      get => _PROFIT_PRICE ?? string.Empty;
      set => _PROFIT_PRICE = value;
    }
    public bool ShouldSerializeProfitPrice() => _PROFIT_PRICE != null;
    public void ResetProfitPrice() => _PROFIT_PRICE = null;

    private string _RECO_PRICE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"RECO_PRICE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RecoPrice
    {
      get => _RECO_PRICE ?? string.Empty;
      set => _RECO_PRICE = value;
    }
    public bool ShouldSerializeRecoPrice() => _RECO_PRICE != null;
    public void ResetRecoPrice() => _RECO_PRICE = null;

    private string _REMARKS_TEXT;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"REMARKS_TEXT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RemarksText
    {
      get => _REMARKS_TEXT ?? string.Empty;
      set => _REMARKS_TEXT = value;
    }
    public bool ShouldSerializeRemarksText() => _REMARKS_TEXT != null;
    public void ResetRemarksText() => _REMARKS_TEXT = null;

    private string _STOP_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"STOP_PRICE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StopPrice
    {
      get => _STOP_PRICE ?? string.Empty;
      set => _STOP_PRICE = value;
    }
    public bool ShouldSerializeStopPrice() => _STOP_PRICE != null;
    public void ResetStopPrice() => _STOP_PRICE = null;

    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// TransType is free text here, and no set of allowed values is checked. Any string, including
    /// an empty one, is accepted and counts as set.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// SrcUserId (member 12) and UserId (member 15) are independent. Nothing here copies one into
    /// the other or checks that they differ.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// SubType, like TransType, is plain text with no validation in this class.
    /// </summary>
    private string _SUB_TYPE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"SUB_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SubType
    {
      get => _SUB_TYPE ?? string.Empty;
      set => _SUB_TYPE = value;
    }
    public bool ShouldSerializeSubType() => _SUB_TYPE != null;
    public void ResetSubType() => _SUB_TYPE = null;

    /// <summary>
    /// UiMsgType is a plain int with no enum behind it in this class, so any value round-trips,
    /// including ones a reader may not recognise. With protobuf-net's default encoding a negative
    /// value takes ten bytes on the wire.
    /// </summary>
    private int? _UI_MSG_TYPE;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"UI_MSG_TYPE")]
    public int UiMsgType
    {
      get => _UI_MSG_TYPE ?? default;
      set => _UI_MSG_TYPE = value;
    }
    public bool ShouldSerializeUiMsgType() => _UI_MSG_TYPE != null;
    public void ResetUiMsgType() => _UI_MSG_TYPE = null;

    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// UserPrivilege is unsigned, so 0 is both what an unset member reads as and a legal set value.
    /// ShouldSerializeUserPrivilege tells the two apart.
    /// </summary>
    private uint? _USER_PRIVILEGE;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"USER_PRIVILEGE")]
    public uint UserPrivilege
    {
      get => _USER_PRIVILEGE ?? default;
      set => _USER_PRIVILEGE = value;
    }
    public bool ShouldSerializeUserPrivilege() => _USER_PRIVILEGE != null;
    public void ResetUserPrivilege() => _USER_PRIVILEGE = null;

    /// <summary>
    /// Keeps unrecognised wire fields so they are written back out unchanged. It is created lazily
    /// on first request with createIfMissing true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
