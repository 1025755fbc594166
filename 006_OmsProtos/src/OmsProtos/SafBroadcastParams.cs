// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// The Name is the message name protobuf-net uses in schema output; the wire bytes carry only tag
  /// numbers. A field key is (tag &lt;&lt; 3) | wire type as a varint, so tags 1 to 15 fit in one
  /// key byte and every member from tag 16 up to 111 costs two.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"saf_broadcast_params")]
  public class SafBroadcastParams : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Parameterless so protobuf-net can build the instance before filling it from a stream. No
    /// member is given a value here, so every field starts unset.
    /// </summary>
    public SafBroadcastParams() {}
    
    /// <summary>
    /// Tag 1 with the length-delimited wire type gives the key byte 0x0A. An explicit empty AcctId
    /// serialises as 0x0A 0x00, while an unset one writes nothing.
    /// </summary>
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// The setter accepts null, which leaves the field in the same state as ResetAlgoCategory, so
    /// the property can be cleared either way.
    /// </summary>
    private string _ALGO_CATEGORY;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ALGO_CATEGORY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoCategory
    {
      get => _ALGO_CATEGORY ?? string.Empty;
      set => _ALGO_CATEGORY = value;
    }
    public bool ShouldSerializeAlgoCategory() => _ALGO_CATEGORY != null;
    public void ResetAlgoCategory() => _ALGO_CATEGORY = null;

    /// <summary>
    /// Strings go out as UTF-8 with a varint byte-length prefix. An AlgoId of three ASCII
    /// characters therefore costs five bytes: the key 0x1A, the length 3, then the text.
    /// </summary>
    private string _ALGO_ID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ALGO_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoId
    {
      get => _ALGO_ID ?? string.Empty;
      set => _ALGO_ID = value;
    }
    public bool ShouldSerializeAlgoId() => _ALGO_ID != null;
    public void ResetAlgoId() => _ALGO_ID = null;

    /// <summary>
    /// Nothing in this class checks string length or content; AlgoName, like every text member, is
    /// stored and sent exactly as assigned.
    /// </summary>
    private string _ALGO_NAME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ALGO_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AlgoName
    {
      get => _ALGO_NAME ?? string.Empty;
      set => _ALGO_NAME = value;
    }
    public bool ShouldSerializeAlgoName() => _ALGO_NAME != null;
    public void ResetAlgoName() => _ALGO_NAME = null;

    /// <summary>
    /// A bool? backing field lets false and unset differ. Reading an unset Amo yields false, yet
    /// only an assigned false makes ShouldSerializeAmo true and writes the key 0x28 with the value
    /// 0x00.
    /// </summary>
    private bool? _AMO;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"AMO")]
    public bool Amo
    {
      get => _AMO ?? default;
      set => _AMO = value;
    }
    /// <summary>
    /// protobuf-net finds this method by name, ShouldSerialize plus the property name. Renaming Amo
    /// without renaming this method and ResetAmo loses the presence check.
    /// </summary>
    public bool ShouldSerializeAmo() => _AMO != null;
    public void ResetAmo() => _AMO = null;

    private string _AU_NUM;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"AU_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AuNum
    {
      // AuNum is declared as a string, so leading zeros or any other characters are kept exactly
      // as assigned.
      get => _AU_NUM ?? string.Empty;
      set => _AU_NUM = value;
    }
    public bool ShouldSerializeAuNum() => _AU_NUM != null;
    public void ResetAuNum() => _AU_NUM = null;

    /// <summary>
    /// BasketOrderId is an unsigned varint: values under 128 take one byte. For example, 300 is
    /// written as 0xAC 0x02 after the key 0x38 ((7 &lt;&lt; 3) | 0).
    /// </summary>
    private ulong? _BASKET_ORDER_ID;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BASKET_ORDER_ID")]
    public ulong BasketOrderId
    {
      get => _BASKET_ORDER_ID ?? default;
      set => _BASKET_ORDER_ID = value;
    }
    public bool ShouldSerializeBasketOrderId() => _BASKET_ORDER_ID != null;
    public void ResetBasketOrderId() => _BASKET_ORDER_ID = null;

    /// <summary>
    /// Key byte 0x40 ((8 &lt;&lt; 3) | 0). Once assigned, true and false each take one value byte
    /// after it.
    /// </summary>
    private bool? _BLOCK_DEAL;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BLOCK_DEAL")]
    public bool BlockDeal
    {
      get => _BLOCK_DEAL ?? default;
      set => _BLOCK_DEAL = value;
    }
    public bool ShouldSerializeBlockDeal() => _BLOCK_DEAL != null;
    public void ResetBlockDeal() => _BLOCK_DEAL = null;

    /// <summary>
    /// Price and quantity members of type long use the plain int64 varint, not zigzag. A small
    /// positive BlPrice takes one or two bytes, but any negative value takes ten.
    /// </summary>
    private long? _BL_PRICE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BL_PRICE")]
    public long BlPrice
    {
      get => _BL_PRICE ?? default;
      set => _BL_PRICE = value;
    }
    public bool ShouldSerializeBlPrice() => _BL_PRICE != null;
    public void ResetBlPrice() => _BL_PRICE = null;

    private long? _BP_PRICE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"BP_PRICE")]
    public long BpPrice
    {
      get => _BP_PRICE ?? default;
      set => _BP_PRICE = value;
    }
    public bool ShouldSerializeBpPrice() => _BP_PRICE != null;
    /// <summary>
    /// Sets the backing field back to null, so the next serialization omits tag 10 and the getter
    /// returns 0 again. The setter takes a non-nullable long, so this is the only way to undo an
    /// assignment short of a new object.
    /// </summary>
    public void ResetBpPrice() => _BP_PRICE = null;

    /// <summary>
    /// Brokerage holds whatever integer the caller assigns. No scaling or rounding happens in this
    /// class, so any unit convention lives with the callers.
    /// </summary>
    private long? _BROKERAGE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BROKERAGE")]
    public long Brokerage
    {
      get => _BROKERAGE ?? default;
      set => _BROKERAGE = value;
    }
    public bool ShouldSerializeBrokerage() => _BROKERAGE != null;
    public void ResetBrokerage() => _BROKERAGE = null;

    /// <summary>
    /// Tag 12 here, while the same BROKER_ID name is tag 3 in SIPDetails. Copying between the
    /// contracts must use the properties, not raw bytes.
    /// </summary>
    private string _BROKER_ID;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BrokerId
    {
      get => _BROKER_ID ?? string.Empty;
      set => _BROKER_ID = value;
    }
    public bool ShouldSerializeBrokerId() => _BROKER_ID != null;
    public void ResetBrokerId() => _BROKER_ID = null;

    /// <summary>
    /// Holds three states in memory (unset, false, true) but shows two on read, because the getter
    /// folds unset into false.
    /// </summary>
    private bool? _BUST_IND;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"BUST_IND")]
    public bool BustInd
    {
      get => _BUST_IND ?? default;
      set => _BUST_IND = value;
    }
    public bool ShouldSerializeBustInd() => _BUST_IND != null;
    public void ResetBustInd() => _BUST_IND = null;

    /// <summary>
    /// CancelledQty is stored as given; nothing here checks it against QtyToFill or FillQty.
    /// </summary>
    private long? _CANCELLED_QTY;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"CANCELLED_QTY")]
    public long CancelledQty
    {
      get => _CANCELLED_QTY ?? default;
      set => _CANCELLED_QTY = value;
    }
    public bool ShouldSerializeCancelledQty() => _CANCELLED_QTY != null;
    public void ResetCancelledQty() => _CANCELLED_QTY = null;

    /// <summary>
    /// Tag 15 gives the key 0x7A ((15 &lt;&lt; 3) | 2), the last single-byte key in this message.
    /// Every later member starts with a two-byte key.
    /// </summary>
    private string _CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClOrdId
    {
      get => _CL_ORD_ID ?? string.Empty;
      set => _CL_ORD_ID = value;
    }
    public bool ShouldSerializeClOrdId() => _CL_ORD_ID != null;
    public void ResetClOrdId() => _CL_ORD_ID = null;

    /// <summary>
    /// Tag 16 is the first two-byte key: (16 &lt;&lt; 3) | 2 = 130, written as the varint 0x82
    /// 0x01.
    /// </summary>
    private string _CUST_FIRM;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"CUST_FIRM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CustFirm
    {
      get => _CUST_FIRM ?? string.Empty;
      set => _CUST_FIRM = value;
    }
    public bool ShouldSerializeCustFirm() => _CUST_FIRM != null;
    public void ResetCustFirm() => _CUST_FIRM = null;

    /// <summary>
    /// DiscQty is the unsuffixed first leg, and tags 18 to 20 repeat it for legs 2 to 4. Each leg
    /// keeps its own presence flag, so a reader may find leg 3 set while leg 2 is absent.
    /// </summary>
    private long? _DISC_QTY;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"DISC_QTY")]
    public long DiscQty
    {
      get => _DISC_QTY ?? default;
      set => _DISC_QTY = value;
    }
    public bool ShouldSerializeDiscQty() => _DISC_QTY != null;
    public void ResetDiscQty() => _DISC_QTY = null;

    /// <summary>
    /// The leg 2, 3 and 4 copies are independent fields. Nothing here keeps them consistent with
    /// DiscQty or with each other.
    /// </summary>
    private long? _DISC_QTY_LEG2;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"DISC_QTY_LEG2")]
    public long DiscQtyLeg2
    {
      get => _DISC_QTY_LEG2 ?? default;
      set => _DISC_QTY_LEG2 = value;
    }
    public bool ShouldSerializeDiscQtyLeg2() => _DISC_QTY_LEG2 != null;
    public void ResetDiscQtyLeg2() => _DISC_QTY_LEG2 = null;

    private long? _DISC_QTY_LEG3;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"DISC_QTY_LEG3")]
    public long DiscQtyLeg3
    {
      get => _DISC_QTY_LEG3 ?? default;
      set => _DISC_QTY_LEG3 = value;
    }
    public bool ShouldSerializeDiscQtyLeg3() => _DISC_QTY_LEG3 != null;
    public void ResetDiscQtyLeg3() => _DISC_QTY_LEG3 = null;

    private long? _DISC_QTY_LEG4;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"DISC_QTY_LEG4")]
    public long DiscQtyLeg4
    {
      get => _DISC_QTY_LEG4 ?? default;
      set => _DISC_QTY_LEG4 = value;
    }
    public bool ShouldSerializeDiscQtyLeg4() => _DISC_QTY_LEG4 != null;
    public void ResetDiscQtyLeg4() => _DISC_QTY_LEG4 = null;

    /// <summary>
    /// DpTrans is a free string; this class enforces no set of values.
    /// </summary>
    private string _DP_TRANS;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"DP_TRANS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DpTrans
    {
      get => _DP_TRANS ?? string.Empty;
      set => _DP_TRANS = value;
    }
    public bool ShouldSerializeDpTrans() => _DP_TRANS != null;
    public void ResetDpTrans() => _DP_TRANS = null;

    /// <summary>
    /// Like the other string members, Euin is never null when read, so callers test for absence
    /// with ShouldSerializeEuin rather than a null check.
    /// </summary>
    private string _EUIN;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"EUIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Euin
    {
      get => _EUIN ?? string.Empty;
      set => _EUIN = value;
    }
    public bool ShouldSerializeEuin() => _EUIN != null;
    public void ResetEuin() => _EUIN = null;

    /// <summary>
    /// ExchNsecs is a ulong and cannot hold negative values. Assigning 0 marks it present and
    /// writes the key 0xB8 0x01 ((23 &lt;&lt; 3) | 0 = 184) followed by 0x00.
    /// </summary>
    private ulong? _EXCH_NSECS;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"EXCH_NSECS")]
    public ulong ExchNsecs
    {
      get => _EXCH_NSECS ?? default;
      set => _EXCH_NSECS = value;
    }
    public bool ShouldSerializeExchNsecs() => _EXCH_NSECS != null;
    public void ResetExchNsecs() => _EXCH_NSECS = null;

    /// <summary>
    /// The exchange order number is kept as text, while NorenOrdNum at tag 51 is a ulong. The two
    /// are separate fields, and nothing here converts between them.
    /// </summary>
    private string _EXCH_ORD_NUM;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"EXCH_ORD_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchOrdNum
    {
      get => _EXCH_ORD_NUM ?? string.Empty;
      set => _EXCH_ORD_NUM = value;
    }
    public bool ShouldSerializeExchOrdNum() => _EXCH_ORD_NUM != null;
    public void ResetExchOrdNum() => _EXCH_ORD_NUM = null;

    /// <summary>
    /// EXCH_SEG is tag 25 here but tag 1 in SIPBasket, so a segment copied between the two
    /// contracts has to go through the properties.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// ExchSegAcctId is a separate field from AcctId at tag 1; the class does not fill one from the
    /// other.
    /// </summary>
    private string _EXCH_SEG_ACCT_ID;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"EXCH_SEG_ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSegAcctId
    {
      get => _EXCH_SEG_ACCT_ID ?? string.Empty;
      set => _EXCH_SEG_ACCT_ID = value;
    }
    public bool ShouldSerializeExchSegAcctId() => _EXCH_SEG_ACCT_ID != null;
    public void ResetExchSegAcctId() => _EXCH_SEG_ACCT_ID = null;

    /// <summary>
    /// A numeric timestamp, unlike FillTime at tag 35, which is a string. The class attaches no
    /// unit or epoch to either.
    /// </summary>
    private ulong? _EXCH_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"EXCH_TIME_STAMP")]
    public ulong ExchTimeStamp
    {
      get => _EXCH_TIME_STAMP ?? default;
      set => _EXCH_TIME_STAMP = value;
    }
    public bool ShouldSerializeExchTimeStamp() => _EXCH_TIME_STAMP != null;
    public void ResetExchTimeStamp() => _EXCH_TIME_STAMP = null;

    private string _EXCH_USER_ID;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"EXCH_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchUserId
    {
      get => _EXCH_USER_ID ?? string.Empty;
      set => _EXCH_USER_ID = value;
    }
    public bool ShouldSerializeExchUserId() => _EXCH_USER_ID != null;
    public void ResetExchUserId() => _EXCH_USER_ID = null;

    private string _EXCH_USER_INFO;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"EXCH_USER_INFO")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchUserInfo
    {
      get => _EXCH_USER_INFO ?? string.Empty;
      set => _EXCH_USER_INFO = value;
    }
    public bool ShouldSerializeExchUserInfo() => _EXCH_USER_INFO != null;
    public void ResetExchUserInfo() => _EXCH_USER_INFO = null;

    /// <summary>
    /// FillAvgPrice is not computed from FillPrice and FillQty anywhere in this class; whoever
    /// builds the message must set it.
    /// </summary>
    private long? _FILL_AVG_PRICE;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"FILL_AVG_PRICE")]
    public long FillAvgPrice
    {
      get => _FILL_AVG_PRICE ?? default;
      set => _FILL_AVG_PRICE = value;
    }
    public bool ShouldSerializeFillAvgPrice() => _FILL_AVG_PRICE != null;
    public void ResetFillAvgPrice() => _FILL_AVG_PRICE = null;

    private string _FILL_ID;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"FILL_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillId
    {
      get => _FILL_ID ?? string.Empty;
      set => _FILL_ID = value;
    }
    public bool ShouldSerializeFillId() => _FILL_ID != null;
    public void ResetFillId() => _FILL_ID = null;

    /// <summary>
    /// FillLeg is an integer field of its own. No code here ties its value to the leg-suffixed
    /// members.
    /// </summary>
    private long? _FILL_LEG;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"FILL_LEG")]
    public long FillLeg
    {
      get => _FILL_LEG ?? default;
      set => _FILL_LEG = value;
    }
    public bool ShouldSerializeFillLeg() => _FILL_LEG != null;
    public void ResetFillLeg() => _FILL_LEG = null;

    private long? _FILL_PRICE;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"FILL_PRICE")]
    public long FillPrice
    {
      get => _FILL_PRICE ?? default;
      set => _FILL_PRICE = value;
    }
    public bool ShouldSerializeFillPrice() => _FILL_PRICE != null;
    public void ResetFillPrice() => _FILL_PRICE = null;

    /// <summary>
    /// FillQty and TotalFillQty at tag 94 are separate fields; the class does not add one into the
    /// other.
    /// </summary>
    private long? _FILL_QTY;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"FILL_QTY")]
    public long FillQty
    {
      get => _FILL_QTY ?? default;
      set => _FILL_QTY = value;
    }
    public bool ShouldSerializeFillQty() => _FILL_QTY != null;
    public void ResetFillQty() => _FILL_QTY = null;

    /// <summary>
    /// FillTime is text, so its format is whatever the sender wrote. An empty string and an unset
    /// field both read as "".
    /// </summary>
    private string _FILL_TIME;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"FILL_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FillTime
    {
      get => _FILL_TIME ?? string.Empty;
      set => _FILL_TIME = value;
    }
    public bool ShouldSerializeFillTime() => _FILL_TIME != null;
    public void ResetFillTime() => _FILL_TIME = null;

    /// <summary>
    /// Key 0xA0 0x02 ((36 &lt;&lt; 3) | 0 = 288). Once Firstorderflag is assigned, even as false,
    /// three bytes go out.
    /// </summary>
    private bool? _FIRSTORDERFLAG;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"FIRSTORDERFLAG")]
    public bool Firstorderflag
    {
      get => _FIRSTORDERFLAG ?? default;
      set => _FIRSTORDERFLAG = value;
    }
    public bool ShouldSerializeFirstorderflag() => _FIRSTORDERFLAG != null;
    public void ResetFirstorderflag() => _FIRSTORDERFLAG = null;

    private string _FIX_REMARKS;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"FIX_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string FixRemarks
    {
      get => _FIX_REMARKS ?? string.Empty;
      set => _FIX_REMARKS = value;
    }
    public bool ShouldSerializeFixRemarks() => _FIX_REMARKS != null;
    public void ResetFixRemarks() => _FIX_REMARKS = null;

    /// <summary>
    /// Foliono is text under that name as declared. An empty value and an unset one are told apart
    /// only by ShouldSerializeFoliono.
    /// </summary>
    private string _FOLIONO;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"FOLIONO")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Foliono
    {
      get => _FOLIONO ?? string.Empty;
      set => _FOLIONO = value;
    }
    public bool ShouldSerializeFoliono() => _FOLIONO != null;
    public void ResetFoliono() => _FOLIONO = null;

    private bool? _GIVEUP_IND;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"GIVEUP_IND")]
    public bool GiveupInd
    {
      get => _GIVEUP_IND ?? default;
      set => _GIVEUP_IND = value;
    }
    public bool ShouldSerializeGiveupInd() => _GIVEUP_IND != null;
    public void ResetGiveupInd() => _GIVEUP_IND = null;

    /// <summary>
    /// GuiStatus, OrdStatus and ReportType are plain int fields, not enums, so any int is accepted
    /// when writing and when reading. Negative values cost ten bytes on the wire.
    /// </summary>
    private int? _GUI_STATUS;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"GUI_STATUS")]
    public int GuiStatus
    {
      get => _GUI_STATUS ?? default;
      set => _GUI_STATUS = value;
    }
    public bool ShouldSerializeGuiStatus() => _GUI_STATUS != null;
    public void ResetGuiStatus() => _GUI_STATUS = null;

    private string _INTEROP_EXCH_SEG;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"INTEROP_EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InteropExchSeg
    {
      get => _INTEROP_EXCH_SEG ?? string.Empty;
      set => _INTEROP_EXCH_SEG = value;
    }
    public bool ShouldSerializeInteropExchSeg() => _INTEROP_EXCH_SEG != null;
    public void ResetInteropExchSeg() => _INTEROP_EXCH_SEG = null;

    /// <summary>
    /// IpAddr is a string, not a parsed address, and the class does no format checking.
    /// </summary>
    private string _IP_ADDR;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"IP_ADDR")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IpAddr
    {
      get => _IP_ADDR ?? string.Empty;
      set => _IP_ADDR = value;
    }
    public bool ShouldSerializeIpAddr() => _IP_ADDR != null;
    public void ResetIpAddr() => _IP_ADDR = null;

    private bool? _KYC_STATUS;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"KYC_STATUS")]
    public bool KycStatus
    {
      get => _KYC_STATUS ?? default;
      set => _KYC_STATUS = value;
    }
    public bool ShouldSerializeKycStatus() => _KYC_STATUS != null;
    public void ResetKycStatus() => _KYC_STATUS = null;

    /// <summary>
    /// LineOrderId and SubLineOrderId at tag 90 are independent ulongs; nothing here links a
    /// sub-line to its line.
    /// </summary>
    private ulong? _LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"LINE_ORDER_ID")]
    public ulong LineOrderId
    {
      get => _LINE_ORDER_ID ?? default;
      set => _LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeLineOrderId() => _LINE_ORDER_ID != null;
    public void ResetLineOrderId() => _LINE_ORDER_ID = null;

    private string _LOC_ID;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"LOC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string LocId
    {
      get => _LOC_ID ?? string.Empty;
      set => _LOC_ID = value;
    }
    public bool ShouldSerializeLocId() => _LOC_ID != null;
    public void ResetLocId() => _LOC_ID = null;

    private bool? _MIN_REDEM_FLAG;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"MIN_REDEM_FLAG")]
    public bool MinRedemFlag
    {
      get => _MIN_REDEM_FLAG ?? default;
      set => _MIN_REDEM_FLAG = value;
    }
    public bool ShouldSerializeMinRedemFlag() => _MIN_REDEM_FLAG != null;
    public void ResetMinRedemFlag() => _MIN_REDEM_FLAG = null;

    /// <summary>
    /// A double is written as fixed64 (wire type 1), eight bytes whatever the value, after the key
    /// 0xF9 0x02 ((47 &lt;&lt; 3) | 1 = 377). An assigned 0.0 is still sent.
    /// </summary>
    private double? _MKT_PROTECTION;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"MKT_PROTECTION")]
    public double MktProtection
    {
      get => _MKT_PROTECTION ?? default;
      set => _MKT_PROTECTION = value;
    }
    public bool ShouldSerializeMktProtection() => _MKT_PROTECTION != null;
    public void ResetMktProtection() => _MKT_PROTECTION = null;

    /// <summary>
    /// There is no range check, so a zero or negative count is stored as given. The key for tag 48
    /// is 0x80 0x03 ((48 &lt;&lt; 3) | 0 = 384).
    /// </summary>
    private long? _NO_OF_INSTALMENTS;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"NO_OF_INSTALMENTS")]
    public long NoOfInstalments
    {
      get => _NO_OF_INSTALMENTS ?? default;
      set => _NO_OF_INSTALMENTS = value;
    }
    public bool ShouldSerializeNoOfInstalments() => _NO_OF_INSTALMENTS != null;
    public void ResetNoOfInstalments() => _NO_OF_INSTALMENTS = null;

    /// <summary>
    /// The only uint member: its range is 0 to 4294967295, and it is written as an unsigned varint
    /// of at most five bytes.
    /// </summary>
    private uint? _NOREN_KID_ID;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"NOREN_KID_ID")]
    public uint NorenKidId
    {
      get => _NOREN_KID_ID ?? default;
      set => _NOREN_KID_ID = value;
    }
    public bool ShouldSerializeNorenKidId() => _NOREN_KID_ID != null;
    public void ResetNorenKidId() => _NOREN_KID_ID = null;

    /// <summary>
    /// NorenNsecs and the Noren timestamp fields are separate ulongs; none is derived from another
    /// in this class.
    /// </summary>
    private ulong? _NOREN_NSECS;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"NOREN_NSECS")]
    public ulong NorenNsecs
    {
      get => _NOREN_NSECS ?? default;
      set => _NOREN_NSECS = value;
    }
    public bool ShouldSerializeNorenNsecs() => _NOREN_NSECS != null;
    public void ResetNorenNsecs() => _NOREN_NSECS = null;

    private ulong? _NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"NOREN_ORD_NUM")]
    public ulong NorenOrdNum
    {
      get => _NOREN_ORD_NUM ?? default;
      set => _NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeNorenOrdNum() => _NOREN_ORD_NUM != null;
    public void ResetNorenOrdNum() => _NOREN_ORD_NUM = null;

    /// <summary>
    /// NorenOrgTimeStamp and NorenTimeStamp at tag 53 are kept apart, so one message can carry both
    /// values.
    /// </summary>
    private ulong? _NOREN_ORG_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"NOREN_ORG_TIME_STAMP")]
    public ulong NorenOrgTimeStamp
    {
      get => _NOREN_ORG_TIME_STAMP ?? default;
      set => _NOREN_ORG_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenOrgTimeStamp() => _NOREN_ORG_TIME_STAMP != null;
    public void ResetNorenOrgTimeStamp() => _NOREN_ORG_TIME_STAMP = null;

    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private string _ORD_DURATION;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"ORD_DURATION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdDuration
    {
      get => _ORD_DURATION ?? string.Empty;
      set => _ORD_DURATION = value;
    }
    public bool ShouldSerializeOrdDuration() => _ORD_DURATION != null;
    public void ResetOrdDuration() => _ORD_DURATION = null;

    /// <summary>
    /// OrdRemarks and FixRemarks at tag 37 are separate fields, and both may be set in one message.
    /// </summary>
    private string _ORD_REMARKS;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"ORD_REMARKS")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdRemarks
    {
      get => _ORD_REMARKS ?? string.Empty;
      set => _ORD_REMARKS = value;
    }
    public bool ShouldSerializeOrdRemarks() => _ORD_REMARKS != null;
    public void ResetOrdRemarks() => _ORD_REMARKS = null;

    /// <summary>
    /// OrdSrc and OrgOrdSrc at tag 59 are independent strings; the class does not copy OrdSrc into
    /// OrgOrdSrc.
    /// </summary>
    private string _ORD_SRC;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrdSrc
    {
      get => _ORD_SRC ?? string.Empty;
      set => _ORD_SRC = value;
    }
    public bool ShouldSerializeOrdSrc() => _ORD_SRC != null;
    public void ResetOrdSrc() => _ORD_SRC = null;

    /// <summary>
    /// An explicitly set OrdStatus of 0 goes out as 0xC8 0x03 0x00 ((57 &lt;&lt; 3) | 0 = 456 for
    /// the key), while an unset one writes nothing.
    /// </summary>
    private int? _ORD_STATUS;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"ORD_STATUS")]
    public int OrdStatus
    {
      get => _ORD_STATUS ?? default;
      set => _ORD_STATUS = value;
    }
    public bool ShouldSerializeOrdStatus() => _ORD_STATUS != null;
    public void ResetOrdStatus() => _ORD_STATUS = null;

    /// <summary>
    /// OrgClOrdId and ClOrdId (tag 15) are separate strings; setting either does not copy it into
    /// the other.
    /// </summary>
    private string _ORG_CL_ORD_ID;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"ORG_CL_ORD_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgClOrdId
    {
      get => _ORG_CL_ORD_ID ?? string.Empty;
      set => _ORG_CL_ORD_ID = value;
    }
    public bool ShouldSerializeOrgClOrdId() => _ORG_CL_ORD_ID != null;
    public void ResetOrgClOrdId() => _ORG_CL_ORD_ID = null;

    private string _ORG_ORD_SRC;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"ORG_ORD_SRC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string OrgOrdSrc
    {
      get => _ORG_ORD_SRC ?? string.Empty;
      set => _ORG_ORD_SRC = value;
    }
    public bool ShouldSerializeOrgOrdSrc() => _ORG_ORD_SRC != null;
    public void ResetOrgOrdSrc() => _ORG_ORD_SRC = null;

    private string _PAN_NUM;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"PAN_NUM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PanNum
    {
      get => _PAN_NUM ?? string.Empty;
      set => _PAN_NUM = value;
    }
    public bool ShouldSerializePanNum() => _PAN_NUM != null;
    public void ResetPanNum() => _PAN_NUM = null;

    private string _PARTIC_ID;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"PARTIC_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ParticId
    {
      get => _PARTIC_ID ?? string.Empty;
      set => _PARTIC_ID = value;
    }
    public bool ShouldSerializeParticId() => _PARTIC_ID != null;
    public void ResetParticId() => _PARTIC_ID = null;

    /// <summary>
    /// PRICE_TO_FILL is tag 62 here and tag 2 in SIPBasket, so the two contracts are not
    /// byte-compatible even for the fields they share.
    /// </summary>
    private long? _PRICE_TO_FILL;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"PRICE_TO_FILL")]
    public long PriceToFill
    {
      get => _PRICE_TO_FILL ?? default;
      set => _PRICE_TO_FILL = value;
    }
    public bool ShouldSerializePriceToFill() => _PRICE_TO_FILL != null;
    public void ResetPriceToFill() => _PRICE_TO_FILL = null;

    /// <summary>
    /// Leg prices 2 to 4 sit at tags 63 to 65, right after the first-leg price. The first leg's
    /// token, symbol and transaction type sit far away, at tags 108 to 110.
    /// </summary>
    private long? _PRICE_TO_FILL_LEG2;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"PRICE_TO_FILL_LEG2")]
    public long PriceToFillLeg2
    {
      get => _PRICE_TO_FILL_LEG2 ?? default;
      set => _PRICE_TO_FILL_LEG2 = value;
    }
    public bool ShouldSerializePriceToFillLeg2() => _PRICE_TO_FILL_LEG2 != null;
    public void ResetPriceToFillLeg2() => _PRICE_TO_FILL_LEG2 = null;

    private long? _PRICE_TO_FILL_LEG3;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"PRICE_TO_FILL_LEG3")]
    public long PriceToFillLeg3
    {
      get => _PRICE_TO_FILL_LEG3 ?? default;
      set => _PRICE_TO_FILL_LEG3 = value;
    }
    public bool ShouldSerializePriceToFillLeg3() => _PRICE_TO_FILL_LEG3 != null;
    public void ResetPriceToFillLeg3() => _PRICE_TO_FILL_LEG3 = null;

    private long? _PRICE_TO_FILL_LEG4;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"PRICE_TO_FILL_LEG4")]
    public long PriceToFillLeg4
    {
      get => _PRICE_TO_FILL_LEG4 ?? default;
      set => _PRICE_TO_FILL_LEG4 = value;
    }
    public bool ShouldSerializePriceToFillLeg4() => _PRICE_TO_FILL_LEG4 != null;
    public void ResetPriceToFillLeg4() => _PRICE_TO_FILL_LEG4 = null;

    /// <summary>
    /// PriceType is a string rather than an enum, so any text assigned is written and any text
    /// received is accepted.
    /// </summary>
    private string _PRICE_TYPE;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"PRICE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PriceType
    {
      get => _PRICE_TYPE ?? string.Empty;
      set => _PRICE_TYPE = value;
    }
    public bool ShouldSerializePriceType() => _PRICE_TYPE != null;
    public void ResetPriceType() => _PRICE_TYPE = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// PurchseType keeps that spelling in both the property and the wire Name. Changing the Name
    /// alters only schema output, but renaming the property must be matched in its ShouldSerialize
    /// and Reset methods.
    /// </summary>
    private string _PURCHSE_TYPE;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"PURCHSE_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string PurchseType
    {
      get => _PURCHSE_TYPE ?? string.Empty;
      set => _PURCHSE_TYPE = value;
    }
    public bool ShouldSerializePurchseType() => _PURCHSE_TYPE != null;
    public void ResetPurchseType() => _PURCHSE_TYPE = null;

    /// <summary>
    /// QtyToFill at tag 69 opens the quantity leg family. Legs 2 to 4 are tags 70 to 72 and follow
    /// the same unset-reads-as-0 rule.
    /// </summary>
    private long? _QTY_TO_FILL;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"QTY_TO_FILL")]
    public long QtyToFill
    {
      get => _QTY_TO_FILL ?? default;
      set => _QTY_TO_FILL = value;
    }
    public bool ShouldSerializeQtyToFill() => _QTY_TO_FILL != null;
    public void ResetQtyToFill() => _QTY_TO_FILL = null;

    private long? _QTY_TO_FILL_LEG2;
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"QTY_TO_FILL_LEG2")]
    public long QtyToFillLeg2
    {
      get => _QTY_TO_FILL_LEG2 ?? default;
      set => _QTY_TO_FILL_LEG2 = value;
    }
    public bool ShouldSerializeQtyToFillLeg2() => _QTY_TO_FILL_LEG2 != null;
    public void ResetQtyToFillLeg2() => _QTY_TO_FILL_LEG2 = null;

    private long? _QTY_TO_FILL_LEG3;
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"QTY_TO_FILL_LEG3")]
    public long QtyToFillLeg3
    {
      get => _QTY_TO_FILL_LEG3 ?? default;
      set => _QTY_TO_FILL_LEG3 = value;
    }
    public bool ShouldSerializeQtyToFillLeg3() => _QTY_TO_FILL_LEG3 != null;
    public void ResetQtyToFillLeg3() => _QTY_TO_FILL_LEG3 = null;

    private long? _QTY_TO_FILL_LEG4;
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"QTY_TO_FILL_LEG4")]
    public long QtyToFillLeg4
    {
      get => _QTY_TO_FILL_LEG4 ?? default;
      set => _QTY_TO_FILL_LEG4 = value;
    }
    /// <summary>
    /// Returns true as soon as the setter runs, even with 0, so a leg-4 quantity of 0 is
    /// transmitted.
    /// </summary>
    public bool ShouldSerializeQtyToFillLeg4() => _QTY_TO_FILL_LEG4 != null;
    public void ResetQtyToFillLeg4() => _QTY_TO_FILL_LEG4 = null;

    private string _REGION;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"REGION")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Region
    {
      get => _REGION ?? string.Empty;
      set => _REGION = value;
    }
    public bool ShouldSerializeRegion() => _REGION != null;
    public void ResetRegion() => _REGION = null;

    /// <summary>
    /// RejBy and RejReason are plain strings with no link to OrdStatus in this class; setting one
    /// does not change the others.
    /// </summary>
    private string _REJ_BY;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"REJ_BY")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejBy
    {
      get => _REJ_BY ?? string.Empty;
      set => _REJ_BY = value;
    }
    public bool ShouldSerializeRejBy() => _REJ_BY != null;
    public void ResetRejBy() => _REJ_BY = null;

    private string _REJ_REASON;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"REJ_REASON")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RejReason
    {
      get => _REJ_REASON ?? string.Empty;
      set => _REJ_REASON = value;
    }
    public bool ShouldSerializeRejReason() => _REJ_REASON != null;
    public void ResetRejReason() => _REJ_REASON = null;

    private int? _REPORT_TYPE;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"REPORT_TYPE")]
    public int ReportType
    {
      get => _REPORT_TYPE ?? default;
      set => _REPORT_TYPE = value;
    }
    public bool ShouldSerializeReportType() => _REPORT_TYPE != null;
    public void ResetReportType() => _REPORT_TYPE = null;

    /// <summary>
    /// A nested message with no presence method: null is absence. When set, it goes out
    /// length-prefixed after the key 0xEA 0x04 ((77 &lt;&lt; 3) | 2 = 618).
    /// </summary>
    private Scripupdate _SCRIPUPDATE;
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"SCRIPUPDATE")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate Scripupdate
    {
      get => _SCRIPUPDATE;
      set => _SCRIPUPDATE = value;
    }

    /// <summary>
    /// The leg copies keep the property names scripupdateLEG2 to scripupdateLEG4 as declared. Each
    /// is null until assigned or read from a stream, so callers must null-check every leg
    /// separately.
    /// </summary>
    private Scripupdate _SCRIPUPDATE_LEG2;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"SCRIPUPDATE_LEG2")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate scripupdateLEG2
    {
      get => _SCRIPUPDATE_LEG2;
      set => _SCRIPUPDATE_LEG2 = value;
    }

    private Scripupdate _SCRIPUPDATE_LEG3;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"SCRIPUPDATE_LEG3")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate scripupdateLEG3
    {
      get => _SCRIPUPDATE_LEG3;
      set => _SCRIPUPDATE_LEG3 = value;
    }

    private Scripupdate _SCRIPUPDATE_LEG4;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"SCRIPUPDATE_LEG4")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate scripupdateLEG4
    {
      get => _SCRIPUPDATE_LEG4;
      set => _SCRIPUPDATE_LEG4 = value;
    }

    /// <summary>
    /// The SIP dates here are strings, while SIPDetails keeps START_DATE as a ulong. No conversion
    /// between the two forms exists in these classes.
    /// </summary>
    private string _SIP_END_DATE;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"SIP_END_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipEndDate
    {
      get => _SIP_END_DATE ?? string.Empty;
      set => _SIP_END_DATE = value;
    }
    public bool ShouldSerializeSipEndDate() => _SIP_END_DATE != null;
    public void ResetSipEndDate() => _SIP_END_DATE = null;

    /// <summary>
    /// SipFrequencyType is text, while SIPDetails holds FREQUENCY as an int; the two forms are not
    /// converted here.
    /// </summary>
    private string _SIP_FREQUENCY_TYPE;
    [global::ProtoBuf.ProtoMember(82, IsRequired = false, Name=@"SIP_FREQUENCY_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipFrequencyType
    {
      get => _SIP_FREQUENCY_TYPE ?? string.Empty;
      set => _SIP_FREQUENCY_TYPE = value;
    }
    public bool ShouldSerializeSipFrequencyType() => _SIP_FREQUENCY_TYPE != null;
    public void ResetSipFrequencyType() => _SIP_FREQUENCY_TYPE = null;

    private string _SIP_START_DATE;
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"SIP_START_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SipStartDate
    {
      get => _SIP_START_DATE ?? string.Empty;
      set => _SIP_START_DATE = value;
    }
    public bool ShouldSerializeSipStartDate() => _SIP_START_DATE != null;
    public void ResetSipStartDate() => _SIP_START_DATE = null;

    /// <summary>
    /// SnoNorenOrdNum is a ulong separate from NorenOrdNum. An unset value and an order number of 0
    /// read the same.
    /// </summary>
    private ulong? _SNO_NOREN_ORD_NUM;
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"SNO_NOREN_ORD_NUM")]
    public ulong SnoNorenOrdNum
    {
      get => _SNO_NOREN_ORD_NUM ?? default;
      set => _SNO_NOREN_ORD_NUM = value;
    }
    public bool ShouldSerializeSnoNorenOrdNum() => _SNO_NOREN_ORD_NUM != null;
    public void ResetSnoNorenOrdNum() => _SNO_NOREN_ORD_NUM = null;

    /// <summary>
    /// SnoOrdType is an int, not an enum, so unknown values pass through unchanged.
    /// </summary>
    private int? _SNO_ORD_TYPE;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"SNO_ORD_TYPE")]
    public int SnoOrdType
    {
      get => _SNO_ORD_TYPE ?? default;
      set => _SNO_ORD_TYPE = value;
    }
    public bool ShouldSerializeSnoOrdType() => _SNO_ORD_TYPE != null;
    public void ResetSnoOrdType() => _SNO_ORD_TYPE = null;

    /// <summary>
    /// SpreadToken and SpreadTradingSymbol are separate from Token and TradingSymbol at tags 108
    /// and 109, so setting one pair leaves the other unset.
    /// </summary>
    private string _SPREAD_TOKEN;
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"SPREAD_TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SpreadToken
    {
      get => _SPREAD_TOKEN ?? string.Empty;
      set => _SPREAD_TOKEN = value;
    }
    public bool ShouldSerializeSpreadToken() => _SPREAD_TOKEN != null;
    public void ResetSpreadToken() => _SPREAD_TOKEN = null;

    private string _SPREAD_TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"SPREAD_TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SpreadTradingSymbol
    {
      get => _SPREAD_TRADING_SYMBOL ?? string.Empty;
      set => _SPREAD_TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeSpreadTradingSymbol() => _SPREAD_TRADING_SYMBOL != null;
    public void ResetSpreadTradingSymbol() => _SPREAD_TRADING_SYMBOL = null;

    /// <summary>
    /// SrcUserId and UserId at tag 111 are separate strings; neither falls back to the other when
    /// unset.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(88, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    private string _STREAM_ID;
    [global::ProtoBuf.ProtoMember(89, IsRequired = false, Name=@"STREAM_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StreamId
    {
      get => _STREAM_ID ?? string.Empty;
      set => _STREAM_ID = value;
    }
    public bool ShouldSerializeStreamId() => _STREAM_ID != null;
    public void ResetStreamId() => _STREAM_ID = null;

    private ulong? _SUB_LINE_ORDER_ID;
    [global::ProtoBuf.ProtoMember(90, IsRequired = false, Name=@"SUB_LINE_ORDER_ID")]
    public ulong SubLineOrderId
    {
      get => _SUB_LINE_ORDER_ID ?? default;
      set => _SUB_LINE_ORDER_ID = value;
    }
    public bool ShouldSerializeSubLineOrderId() => _SUB_LINE_ORDER_ID != null;
    public void ResetSubLineOrderId() => _SUB_LINE_ORDER_ID = null;

    /// <summary>
    /// TokenLeg2 to TokenLeg4 pair with TradingSymbolLeg2 to TradingSymbolLeg4 at tags 98 to 100
    /// and TransTypeLeg2 to TransTypeLeg4 at tags 102 to 104. Nothing ensures a leg is filled in
    /// every family.
    /// </summary>
    private string _TOKEN_LEG2;
    [global::ProtoBuf.ProtoMember(91, IsRequired = false, Name=@"TOKEN_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TokenLeg2
    {
      get => _TOKEN_LEG2 ?? string.Empty;
      set => _TOKEN_LEG2 = value;
    }
    public bool ShouldSerializeTokenLeg2() => _TOKEN_LEG2 != null;
    public void ResetTokenLeg2() => _TOKEN_LEG2 = null;

    private string _TOKEN_LEG3;
    [global::ProtoBuf.ProtoMember(92, IsRequired = false, Name=@"TOKEN_LEG3")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TokenLeg3
    {
      get => _TOKEN_LEG3 ?? string.Empty;
      set => _TOKEN_LEG3 = value;
    }
    public bool ShouldSerializeTokenLeg3() => _TOKEN_LEG3 != null;
    public void ResetTokenLeg3() => _TOKEN_LEG3 = null;

    private string _TOKEN_LEG4;
    [global::ProtoBuf.ProtoMember(93, IsRequired = false, Name=@"TOKEN_LEG4")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TokenLeg4
    {
      get => _TOKEN_LEG4 ?? string.Empty;
      set => _TOKEN_LEG4 = value;
    }
    public bool ShouldSerializeTokenLeg4() => _TOKEN_LEG4 != null;
    public void ResetTokenLeg4() => _TOKEN_LEG4 = null;

    /// <summary>
    /// TotalFillQty and its legs at tags 95 to 97 are stored values, not sums, and the class keeps
    /// no running total. The key for tag 94 is 0xF0 0x05 ((94 &lt;&lt; 3) | 0 = 752).
    /// </summary>
    private long? _TOTAL_FILL_QTY;
    [global::ProtoBuf.ProtoMember(94, IsRequired = false, Name=@"TOTAL_FILL_QTY")]
    public long TotalFillQty
    {
      get => _TOTAL_FILL_QTY ?? default;
      set => _TOTAL_FILL_QTY = value;
    }
    public bool ShouldSerializeTotalFillQty() => _TOTAL_FILL_QTY != null;
    public void ResetTotalFillQty() => _TOTAL_FILL_QTY = null;

    private long? _TOTAL_FILL_QTY_LEG2;
    [global::ProtoBuf.ProtoMember(95, IsRequired = false, Name=@"TOTAL_FILL_QTY_LEG2")]
    public long TotalFillQtyLeg2
    {
      get => _TOTAL_FILL_QTY_LEG2 ?? default;
      set => _TOTAL_FILL_QTY_LEG2 = value;
    }
    public bool ShouldSerializeTotalFillQtyLeg2() => _TOTAL_FILL_QTY_LEG2 != null;
    public void ResetTotalFillQtyLeg2() => _TOTAL_FILL_QTY_LEG2 = null;

    private long? _TOTAL_FILL_QTY_LEG3;
    [global::ProtoBuf.ProtoMember(96, IsRequired = false, Name=@"TOTAL_FILL_QTY_LEG3")]
    public long TotalFillQtyLeg3
    {
      get => _TOTAL_FILL_QTY_LEG3 ?? default;
      set => _TOTAL_FILL_QTY_LEG3 = value;
    }
    public bool ShouldSerializeTotalFillQtyLeg3() => _TOTAL_FILL_QTY_LEG3 != null;
    public void ResetTotalFillQtyLeg3() => _TOTAL_FILL_QTY_LEG3 = null;

    private long? _TOTAL_FILL_QTY_LEG4;
    [global::ProtoBuf.ProtoMember(97, IsRequired = false, Name=@"TOTAL_FILL_QTY_LEG4")]
    public long TotalFillQtyLeg4
    {
      get => _TOTAL_FILL_QTY_LEG4 ?? default;
      set => _TOTAL_FILL_QTY_LEG4 = value;
    }
    public bool ShouldSerializeTotalFillQtyLeg4() => _TOTAL_FILL_QTY_LEG4 != null;
    public void ResetTotalFillQtyLeg4() => _TOTAL_FILL_QTY_LEG4 = null;

    private string _TRADING_SYMBOL_LEG2;
    [global::ProtoBuf.ProtoMember(98, IsRequired = false, Name=@"TRADING_SYMBOL_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbolLeg2
    {
      get => _TRADING_SYMBOL_LEG2 ?? string.Empty;
      set => _TRADING_SYMBOL_LEG2 = value;
    }
    public bool ShouldSerializeTradingSymbolLeg2() => _TRADING_SYMBOL_LEG2 != null;
    public void ResetTradingSymbolLeg2() => _TRADING_SYMBOL_LEG2 = null;

    private string _TRADING_SYMBOL_LEG3;
    [global::ProtoBuf.ProtoMember(99, IsRequired = false, Name=@"TRADING_SYMBOL_LEG3")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbolLeg3
    {
      get => _TRADING_SYMBOL_LEG3 ?? string.Empty;
      set => _TRADING_SYMBOL_LEG3 = value;
    }
    public bool ShouldSerializeTradingSymbolLeg3() => _TRADING_SYMBOL_LEG3 != null;
    public void ResetTradingSymbolLeg3() => _TRADING_SYMBOL_LEG3 = null;

    private string _TRADING_SYMBOL_LEG4;
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"TRADING_SYMBOL_LEG4")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbolLeg4
    {
      get => _TRADING_SYMBOL_LEG4 ?? string.Empty;
      set => _TRADING_SYMBOL_LEG4 = value;
    }
    public bool ShouldSerializeTradingSymbolLeg4() => _TRADING_SYMBOL_LEG4 != null;
    public void ResetTradingSymbolLeg4() => _TRADING_SYMBOL_LEG4 = null;

    /// <summary>
    /// TrailingPrice and TriggerPrice at tag 105 are independent longs. A negative value is legal
    /// in the type and takes ten bytes.
    /// </summary>
    private long? _TRAILING_PRICE;
    [global::ProtoBuf.ProtoMember(101, IsRequired = false, Name=@"TRAILING_PRICE")]
    public long TrailingPrice
    {
      get => _TRAILING_PRICE ?? default;
      set => _TRAILING_PRICE = value;
    }
    public bool ShouldSerializeTrailingPrice() => _TRAILING_PRICE != null;
    public void ResetTrailingPrice() => _TRAILING_PRICE = null;

    private string _TRANS_TYPE_LEG2;
    [global::ProtoBuf.ProtoMember(102, IsRequired = false, Name=@"TRANS_TYPE_LEG2")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransTypeLeg2
    {
      get => _TRANS_TYPE_LEG2 ?? string.Empty;
      set => _TRANS_TYPE_LEG2 = value;
    }
    public bool ShouldSerializeTransTypeLeg2() => _TRANS_TYPE_LEG2 != null;
    public void ResetTransTypeLeg2() => _TRANS_TYPE_LEG2 = null;

    private string _TRANS_TYPE_LEG3;
    [global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"TRANS_TYPE_LEG3")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransTypeLeg3
    {
      get => _TRANS_TYPE_LEG3 ?? string.Empty;
      set => _TRANS_TYPE_LEG3 = value;
    }
    public bool ShouldSerializeTransTypeLeg3() => _TRANS_TYPE_LEG3 != null;
    public void ResetTransTypeLeg3() => _TRANS_TYPE_LEG3 = null;

    private string _TRANS_TYPE_LEG4;
    [global::ProtoBuf.ProtoMember(104, IsRequired = false, Name=@"TRANS_TYPE_LEG4")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransTypeLeg4
    {
      get => _TRANS_TYPE_LEG4 ?? string.Empty;
      set => _TRANS_TYPE_LEG4 = value;
    }
    public bool ShouldSerializeTransTypeLeg4() => _TRANS_TYPE_LEG4 != null;
    public void ResetTransTypeLeg4() => _TRANS_TYPE_LEG4 = null;

    /// <summary>
    /// An explicit TriggerPrice of 100 costs three bytes: the key 0xC8 0x06 ((105 &lt;&lt; 3) | 0 =
    /// 840), then 0x64.
    /// </summary>
    private long? _TRIGGER_PRICE;
    [global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"TRIGGER_PRICE")]
    public long TriggerPrice
    {
      get => _TRIGGER_PRICE ?? default;
      set => _TRIGGER_PRICE = value;
    }
    public bool ShouldSerializeTriggerPrice() => _TRIGGER_PRICE != null;
    public void ResetTriggerPrice() => _TRIGGER_PRICE = null;

    private string _UI_DEV_CODE;
    [global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"UI_DEV_CODE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UiDevCode
    {
      get => _UI_DEV_CODE ?? string.Empty;
      set => _UI_DEV_CODE = value;
    }
    public bool ShouldSerializeUiDevCode() => _UI_DEV_CODE != null;
    public void ResetUiDevCode() => _UI_DEV_CODE = null;

    /// <summary>
    /// XsipMandateId is the last string before the first-leg instrument fields. Its key is (107
    /// &lt;&lt; 3) | 2 = 858, written as 0xDA 0x06.
    /// </summary>
    private string _XSIP_MANDATE_ID;
    [global::ProtoBuf.ProtoMember(107, IsRequired = false, Name=@"XSIP_MANDATE_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string XsipMandateId
    {
      get => _XSIP_MANDATE_ID ?? string.Empty;
      set => _XSIP_MANDATE_ID = value;
    }
    public bool ShouldSerializeXsipMandateId() => _XSIP_MANDATE_ID != null;
    public void ResetXsipMandateId() => _XSIP_MANDATE_ID = null;

    /// <summary>
    /// The unsuffixed Token is tag 108, not a number next to TokenLeg2 at 91, so the first leg and
    /// legs 2 to 4 are spread across the message.
    /// </summary>
    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// TradingSymbol at tag 109 is the first-leg counterpart of TradingSymbolLeg2 to
    /// TradingSymbolLeg4.
    /// </summary>
    private string _TRADING_SYMBOL;
    [global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"TRADING_SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TradingSymbol
    {
      get => _TRADING_SYMBOL ?? string.Empty;
      set => _TRADING_SYMBOL = value;
    }
    public bool ShouldSerializeTradingSymbol() => _TRADING_SYMBOL != null;
    public void ResetTradingSymbol() => _TRADING_SYMBOL = null;

    /// <summary>
    /// TransType at tag 110 completes the first-leg fields; like every string here, it reads as ""
    /// when unset.
    /// </summary>
    private string _TRANS_TYPE;
    [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"TRANS_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string TransType
    {
      get => _TRANS_TYPE ?? string.Empty;
      set => _TRANS_TYPE = value;
    }
    public bool ShouldSerializeTransType() => _TRANS_TYPE != null;
    public void ResetTransType() => _TRANS_TYPE = null;

    /// <summary>
    /// Tag 111 is the highest number in this message. Giving an existing number to a different
    /// field would make peers read the old type under it.
    /// </summary>
    private string _USER_ID;
    [global::ProtoBuf.ProtoMember(111, IsRequired = false, Name=@"USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string UserId
    {
      get => _USER_ID ?? string.Empty;
      set => _USER_ID = value;
    }
    public bool ShouldSerializeUserId() => _USER_ID != null;
    /// <summary>
    /// ResetUserId and assigning null have the same effect: afterwards UserId reads as "" and tag
    /// 111 is left out.
    /// </summary>
    public void ResetUserId() => _USER_ID = null;

    /// <summary>
    /// Collects any tags a stream sends that this class does not declare, so they are written back
    /// on re-serialization instead of being lost. The Extensible helper creates it on first need.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
