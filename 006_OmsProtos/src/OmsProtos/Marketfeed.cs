// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every member is optional and independent, so a sender can publish only the fields that
  /// changed; a receiver merging into an existing object keeps its old values for absent fields,
  /// while a freshly created object reads them all as 0 or the empty string.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"marketfeed")]
  public class Marketfeed : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The constructor sets nothing, so a new instance has no member present and serializes to zero
    /// bytes until a property is assigned.
    /// </summary>
    public Marketfeed() {}
    
    /// <summary>
    /// Bid and ask data are flattened into five numbered tiers with sequential tags: ask orders
    /// 1–5, ask prices 6–10, ask quantities 11–15, then bid orders 17–21, bid prices 22–26 and bid
    /// quantities 27–31, so tier n of a group sits at its first tag plus n−1.
    /// </summary>
    private long? _ASK_ORDERS1;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ASK_ORDERS1")]
    public long AskOrders1
    {
      // Reading an unset tier gives 0, which looks the same as a real 0; check
      // ShouldSerializeAskOrders1 when an absent tier must be handled differently.
      get => _ASK_ORDERS1 ?? default;
      set => _ASK_ORDERS1 = value;
    }
    /// <summary>
    /// protobuf-net calls this before writing tag 1; it returns true after any assignment,
    /// including 0, and false only on a new instance or after ResetAskOrders1.
    /// </summary>
    public bool ShouldSerializeAskOrders1() => _ASK_ORDERS1 != null;
    public void ResetAskOrders1() => _ASK_ORDERS1 = null;

    private long? _ASK_ORDERS2;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ASK_ORDERS2")]
    public long AskOrders2
    {
      get => _ASK_ORDERS2 ?? default;
      set => _ASK_ORDERS2 = value;
    }
    public bool ShouldSerializeAskOrders2() => _ASK_ORDERS2 != null;
    public void ResetAskOrders2() => _ASK_ORDERS2 = null;

    private long? _ASK_ORDERS3;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ASK_ORDERS3")]
    public long AskOrders3
    {
      get => _ASK_ORDERS3 ?? default;
      set => _ASK_ORDERS3 = value;
    }
    public bool ShouldSerializeAskOrders3() => _ASK_ORDERS3 != null;
    public void ResetAskOrders3() => _ASK_ORDERS3 = null;

    private long? _ASK_ORDERS4;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ASK_ORDERS4")]
    public long AskOrders4
    {
      get => _ASK_ORDERS4 ?? default;
      set => _ASK_ORDERS4 = value;
    }
    public bool ShouldSerializeAskOrders4() => _ASK_ORDERS4 != null;
    public void ResetAskOrders4() => _ASK_ORDERS4 = null;

    private long? _ASK_ORDERS5;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ASK_ORDERS5")]
    public long AskOrders5
    {
      get => _ASK_ORDERS5 ?? default;
      set => _ASK_ORDERS5 = value;
    }
    public bool ShouldSerializeAskOrders5() => _ASK_ORDERS5 != null;
    public void ResetAskOrders5() => _ASK_ORDERS5 = null;

    /// <summary>
    /// AskPrice1 uses tag 6, so its key is (6 &lt;&lt; 3) | 0 = 48, a single byte; the value
    /// follows as a varint, so a price of 150 takes two more bytes because 150 is above 127.
    /// </summary>
    private long? _ASK_PRICE1;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ASK_PRICE1")]
    public long AskPrice1
    {
      get => _ASK_PRICE1 ?? default;
      set => _ASK_PRICE1 = value;
    }
    public bool ShouldSerializeAskPrice1() => _ASK_PRICE1 != null;
    public void ResetAskPrice1() => _ASK_PRICE1 = null;

    private long? _ASK_PRICE2;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ASK_PRICE2")]
    public long AskPrice2
    {
      get => _ASK_PRICE2 ?? default;
      set => _ASK_PRICE2 = value;
    }
    public bool ShouldSerializeAskPrice2() => _ASK_PRICE2 != null;
    public void ResetAskPrice2() => _ASK_PRICE2 = null;

    private long? _ASK_PRICE3;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ASK_PRICE3")]
    public long AskPrice3
    {
      get => _ASK_PRICE3 ?? default;
      set => _ASK_PRICE3 = value;
    }
    public bool ShouldSerializeAskPrice3() => _ASK_PRICE3 != null;
    public void ResetAskPrice3() => _ASK_PRICE3 = null;

    private long? _ASK_PRICE4;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ASK_PRICE4")]
    public long AskPrice4
    {
      get => _ASK_PRICE4 ?? default;
      set => _ASK_PRICE4 = value;
    }
    public bool ShouldSerializeAskPrice4() => _ASK_PRICE4 != null;
    public void ResetAskPrice4() => _ASK_PRICE4 = null;

    private long? _ASK_PRICE5;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ASK_PRICE5")]
    public long AskPrice5
    {
      get => _ASK_PRICE5 ?? default;
      set => _ASK_PRICE5 = value;
    }
    public bool ShouldSerializeAskPrice5() => _ASK_PRICE5 != null;
    public void ResetAskPrice5() => _ASK_PRICE5 = null;

    private long? _ASK_QTY1;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"ASK_QTY1")]
    public long AskQty1
    {
      get => _ASK_QTY1 ?? default;
      set => _ASK_QTY1 = value;
    }
    public bool ShouldSerializeAskQty1() => _ASK_QTY1 != null;
    public void ResetAskQty1() => _ASK_QTY1 = null;

    private long? _ASK_QTY2;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"ASK_QTY2")]
    public long AskQty2
    {
      get => _ASK_QTY2 ?? default;
      set => _ASK_QTY2 = value;
    }
    public bool ShouldSerializeAskQty2() => _ASK_QTY2 != null;
    public void ResetAskQty2() => _ASK_QTY2 = null;

    private long? _ASK_QTY3;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"ASK_QTY3")]
    public long AskQty3
    {
      get => _ASK_QTY3 ?? default;
      set => _ASK_QTY3 = value;
    }
    public bool ShouldSerializeAskQty3() => _ASK_QTY3 != null;
    public void ResetAskQty3() => _ASK_QTY3 = null;

    private long? _ASK_QTY4;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"ASK_QTY4")]
    public long AskQty4
    {
      get => _ASK_QTY4 ?? default;
      set => _ASK_QTY4 = value;
    }
    public bool ShouldSerializeAskQty4() => _ASK_QTY4 != null;
    public void ResetAskQty4() => _ASK_QTY4 = null;

    /// <summary>
    /// AskQty5 holds tag 15, the last number whose field key fits in one byte.
    /// </summary>
    private long? _ASK_QTY5;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"ASK_QTY5")]
    public long AskQty5
    {
      get => _ASK_QTY5 ?? default;
      set => _ASK_QTY5 = value;
    }
    public bool ShouldSerializeAskQty5() => _ASK_QTY5 != null;
    public void ResetAskQty5() => _ASK_QTY5 = null;

    /// <summary>
    /// Atp at tag 16 needs a two-byte key, since (16 &lt;&lt; 3) = 128 is above the one-byte varint
    /// limit of 127; every later key is two bytes too, up to Volume at (65 &lt;&lt; 3) = 520, well
    /// under the two-byte limit of 16383.
    /// </summary>
    private long? _ATP;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"ATP")]
    public long Atp
    {
      get => _ATP ?? default;
      set => _ATP = value;
    }
    public bool ShouldSerializeAtp() => _ATP != null;
    public void ResetAtp() => _ATP = null;

    /// <summary>
    /// BidOrders1 starts the bid groups at tag 17, one past Atp, so the bid tiers are not
    /// contiguous with the ask tiers; code that derives a tag from a tier number has to allow for
    /// this gap.
    /// </summary>
    private long? _BID_ORDERS1;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"BID_ORDERS1")]
    public long BidOrders1
    {
      get => _BID_ORDERS1 ?? default;
      set => _BID_ORDERS1 = value;
    }
    public bool ShouldSerializeBidOrders1() => _BID_ORDERS1 != null;
    public void ResetBidOrders1() => _BID_ORDERS1 = null;

    private long? _BID_ORDERS2;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"BID_ORDERS2")]
    public long BidOrders2
    {
      get => _BID_ORDERS2 ?? default;
      set => _BID_ORDERS2 = value;
    }
    public bool ShouldSerializeBidOrders2() => _BID_ORDERS2 != null;
    public void ResetBidOrders2() => _BID_ORDERS2 = null;

    private long? _BID_ORDERS3;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"BID_ORDERS3")]
    public long BidOrders3
    {
      get => _BID_ORDERS3 ?? default;
      set => _BID_ORDERS3 = value;
    }
    public bool ShouldSerializeBidOrders3() => _BID_ORDERS3 != null;
    public void ResetBidOrders3() => _BID_ORDERS3 = null;

    private long? _BID_ORDERS4;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"BID_ORDERS4")]
    public long BidOrders4
    {
      get => _BID_ORDERS4 ?? default;
      set => _BID_ORDERS4 = value;
    }
    public bool ShouldSerializeBidOrders4() => _BID_ORDERS4 != null;
    public void ResetBidOrders4() => _BID_ORDERS4 = null;

    private long? _BID_ORDERS5;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"BID_ORDERS5")]
    public long BidOrders5
    {
      get => _BID_ORDERS5 ?? default;
      set => _BID_ORDERS5 = value;
    }
    public bool ShouldSerializeBidOrders5() => _BID_ORDERS5 != null;
    public void ResetBidOrders5() => _BID_ORDERS5 = null;

    /// <summary>
    /// BidPrice1 through BidPrice5 mirror AskPrice1–5 in type and presence handling; a tier set on
    /// one side and unset on the other is encoded with only the set side on the wire.
    /// </summary>
    private long? _BID_PRICE1;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"BID_PRICE1")]
    public long BidPrice1
    {
      get => _BID_PRICE1 ?? default;
      set => _BID_PRICE1 = value;
    }
    public bool ShouldSerializeBidPrice1() => _BID_PRICE1 != null;
    public void ResetBidPrice1() => _BID_PRICE1 = null;

    private long? _BID_PRICE2;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"BID_PRICE2")]
    public long BidPrice2
    {
      get => _BID_PRICE2 ?? default;
      set => _BID_PRICE2 = value;
    }
    public bool ShouldSerializeBidPrice2() => _BID_PRICE2 != null;
    public void ResetBidPrice2() => _BID_PRICE2 = null;

    private long? _BID_PRICE3;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"BID_PRICE3")]
    public long BidPrice3
    {
      get => _BID_PRICE3 ?? default;
      set => _BID_PRICE3 = value;
    }
    public bool ShouldSerializeBidPrice3() => _BID_PRICE3 != null;
    public void ResetBidPrice3() => _BID_PRICE3 = null;

    private long? _BID_PRICE4;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"BID_PRICE4")]
    public long BidPrice4
    {
      get => _BID_PRICE4 ?? default;
      set => _BID_PRICE4 = value;
    }
    public bool ShouldSerializeBidPrice4() => _BID_PRICE4 != null;
    public void ResetBidPrice4() => _BID_PRICE4 = null;

    private long? _BID_PRICE5;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"BID_PRICE5")]
    public long BidPrice5
    {
      get => _BID_PRICE5 ?? default;
      set => _BID_PRICE5 = value;
    }
    public bool ShouldSerializeBidPrice5() => _BID_PRICE5 != null;
    public void ResetBidPrice5() => _BID_PRICE5 = null;

    /// <summary>
    /// An explicit BidQty1 = 0 costs three bytes: the key (27 &lt;&lt; 3) = 216 needs two varint
    /// bytes and the zero value one more, while ResetBidQty1 removes it entirely.
    /// </summary>
    private long? _BID_QTY1;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"BID_QTY1")]
    public long BidQty1
    {
      get => _BID_QTY1 ?? default;
      set => _BID_QTY1 = value;
    }
    public bool ShouldSerializeBidQty1() => _BID_QTY1 != null;
    public void ResetBidQty1() => _BID_QTY1 = null;

    private long? _BID_QTY2;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"BID_QTY2")]
    public long BidQty2
    {
      get => _BID_QTY2 ?? default;
      set => _BID_QTY2 = value;
    }
    public bool ShouldSerializeBidQty2() => _BID_QTY2 != null;
    public void ResetBidQty2() => _BID_QTY2 = null;

    private long? _BID_QTY3;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"BID_QTY3")]
    public long BidQty3
    {
      get => _BID_QTY3 ?? default;
      set => _BID_QTY3 = value;
    }
    public bool ShouldSerializeBidQty3() => _BID_QTY3 != null;
    public void ResetBidQty3() => _BID_QTY3 = null;

    private long? _BID_QTY4;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"BID_QTY4")]
    public long BidQty4
    {
      get => _BID_QTY4 ?? default;
      set => _BID_QTY4 = value;
    }
    public bool ShouldSerializeBidQty4() => _BID_QTY4 != null;
    public void ResetBidQty4() => _BID_QTY4 = null;

    private long? _BID_QTY5;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"BID_QTY5")]
    public long BidQty5
    {
      get => _BID_QTY5 ?? default;
      set => _BID_QTY5 = value;
    }
    public bool ShouldSerializeBidQty5() => _BID_QTY5 != null;
    public void ResetBidQty5() => _BID_QTY5 = null;

    private long? _BRP;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"BRP")]
    public long Brp
    {
      get => _BRP ?? default;
      set => _BRP = value;
    }
    public bool ShouldSerializeBrp() => _BRP != null;
    public void ResetBrp() => _BRP = null;

    /// <summary>
    /// CaMsg is the first string member; unlike the long members it is written with wire type 2 as
    /// a length prefix plus UTF-8 bytes, so an explicitly empty string costs a two-byte key, (33
    /// &lt;&lt; 3) | 2 = 266, plus one zero-length byte.
    /// </summary>
    private string _CA_MSG;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"CA_MSG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CaMsg
    {
      get => _CA_MSG ?? string.Empty;
      set => _CA_MSG = value;
    }
    /// <summary>
    /// True after CaMsg = "" and false after CaMsg = null, even though the getter returns an empty
    /// string in both cases.
    /// </summary>
    public bool ShouldSerializeCaMsg() => _CA_MSG != null;
    public void ResetCaMsg() => _CA_MSG = null;

    private long? _CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"CLOSE_PRICE")]
    public long ClosePrice
    {
      get => _CLOSE_PRICE ?? default;
      set => _CLOSE_PRICE = value;
    }
    public bool ShouldSerializeClosePrice() => _CLOSE_PRICE != null;
    public void ResetClosePrice() => _CLOSE_PRICE = null;

    /// <summary>
    /// ClosePrice, CloseRefPrc and IndClosePrice are separate members with separate presence, so
    /// setting one never fills in another; a receiver that wants a fallback must choose it
    /// explicitly.
    /// </summary>
    private long? _CLOSE_REF_PRC;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"CLOSE_REF_PRC")]
    public long CloseRefPrc
    {
      get => _CLOSE_REF_PRC ?? default;
      set => _CLOSE_REF_PRC = value;
    }
    public bool ShouldSerializeCloseRefPrc() => _CLOSE_REF_PRC != null;
    public void ResetCloseRefPrc() => _CLOSE_REF_PRC = null;

    /// <summary>
    /// No relation between DayHighPrice and DayLowPrice is enforced here; a high below the low, or
    /// either left unset and read as 0, is serialized exactly as given.
    /// </summary>
    private long? _DAY_HIGH_PRICE;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"DAY_HIGH_PRICE")]
    public long DayHighPrice
    {
      get => _DAY_HIGH_PRICE ?? default;
      set => _DAY_HIGH_PRICE = value;
    }
    public bool ShouldSerializeDayHighPrice() => _DAY_HIGH_PRICE != null;
    public void ResetDayHighPrice() => _DAY_HIGH_PRICE = null;

    private long? _DAY_LOW_PRICE;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"DAY_LOW_PRICE")]
    public long DayLowPrice
    {
      get => _DAY_LOW_PRICE ?? default;
      set => _DAY_LOW_PRICE = value;
    }
    public bool ShouldSerializeDayLowPrice() => _DAY_LOW_PRICE != null;
    public void ResetDayLowPrice() => _DAY_LOW_PRICE = null;

    /// <summary>
    /// ExcHighRange and ExcLowRange likewise carry no range check, and an unset bound reads as 0,
    /// which a consumer comparing against both bounds would take as a real limit unless it checks
    /// ShouldSerializeExcLowRange first.
    /// </summary>
    private long? _EXC_HIGH_RANGE;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"EXC_HIGH_RANGE")]
    public long ExcHighRange
    {
      get => _EXC_HIGH_RANGE ?? default;
      set => _EXC_HIGH_RANGE = value;
    }
    public bool ShouldSerializeExcHighRange() => _EXC_HIGH_RANGE != null;
    public void ResetExcHighRange() => _EXC_HIGH_RANGE = null;

    private long? _EXC_LOW_RANGE;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"EXC_LOW_RANGE")]
    public long ExcLowRange
    {
      get => _EXC_LOW_RANGE ?? default;
      set => _EXC_LOW_RANGE = value;
    }
    public bool ShouldSerializeExcLowRange() => _EXC_LOW_RANGE != null;
    public void ResetExcLowRange() => _EXC_LOW_RANGE = null;

    /// <summary>
    /// ExDate is a long while High52wDate and Low52wDate are strings, so the two kinds of date need
    /// different handling by callers; none of them is parsed or validated in this class.
    /// </summary>
    private long? _EX_DATE;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"EX_DATE")]
    public long ExDate
    {
      get => _EX_DATE ?? default;
      set => _EX_DATE = value;
    }
    public bool ShouldSerializeExDate() => _EX_DATE != null;
    public void ResetExDate() => _EX_DATE = null;

    private long? _FACE_VALUE;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"FACE_VALUE")]
    public long FaceValue
    {
      get => _FACE_VALUE ?? default;
      set => _FACE_VALUE = value;
    }
    public bool ShouldSerializeFaceValue() => _FACE_VALUE != null;
    public void ResetFaceValue() => _FACE_VALUE = null;

    /// <summary>
    /// FeedTime is carried as a raw long with no unit fixed by this class; as with every long here,
    /// a value set to 0 is still written and marked present.
    /// </summary>
    private long? _FEED_TIME;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"FEED_TIME")]
    public long FeedTime
    {
      get => _FEED_TIME ?? default;
      set => _FEED_TIME = value;
    }
    public bool ShouldSerializeFeedTime() => _FEED_TIME != null;
    public void ResetFeedTime() => _FEED_TIME = null;

    /// <summary>
    /// High52w and High52wDate are independent members, so a message can carry the value without
    /// the date or the reverse, each with its own ShouldSerialize check.
    /// </summary>
    private long? _HIGH52W;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"HIGH52W")]
    public long High52w
    {
      get => _HIGH52W ?? default;
      set => _HIGH52W = value;
    }
    public bool ShouldSerializeHigh52w() => _HIGH52W != null;
    public void ResetHigh52w() => _HIGH52W = null;

    private string _HIGH52W_DATE;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"HIGH52W_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string High52wDate
    {
      get => _HIGH52W_DATE ?? string.Empty;
      set => _HIGH52W_DATE = value;
    }
    public bool ShouldSerializeHigh52wDate() => _HIGH52W_DATE != null;
    public void ResetHigh52wDate() => _HIGH52W_DATE = null;

    /// <summary>
    /// Both imbalance quantities are signed longs, so negative values are accepted; under the
    /// default encoding a negative long such as -1 is written as a ten-byte varint.
    /// </summary>
    private long? _IMBAL_QTY_AT_EQ_PRC;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"IMBAL_QTY_AT_EQ_PRC")]
    public long ImbalQtyAtEqPrc
    {
      get => _IMBAL_QTY_AT_EQ_PRC ?? default;
      set => _IMBAL_QTY_AT_EQ_PRC = value;
    }
    public bool ShouldSerializeImbalQtyAtEqPrc() => _IMBAL_QTY_AT_EQ_PRC != null;
    public void ResetImbalQtyAtEqPrc() => _IMBAL_QTY_AT_EQ_PRC = null;

    private long? _IMBAL_QTY_MKT_AT_EQ_PRC;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"IMBAL_QTY_MKT_AT_EQ_PRC")]
    public long ImbalQtyMktAtEqPrc
    {
      get => _IMBAL_QTY_MKT_AT_EQ_PRC ?? default;
      set => _IMBAL_QTY_MKT_AT_EQ_PRC = value;
    }
    public bool ShouldSerializeImbalQtyMktAtEqPrc() => _IMBAL_QTY_MKT_AT_EQ_PRC != null;
    public void ResetImbalQtyMktAtEqPrc() => _IMBAL_QTY_MKT_AT_EQ_PRC = null;

    private long? _IND_CLOSE_PRICE;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"IND_CLOSE_PRICE")]
    public long IndClosePrice
    {
      get => _IND_CLOSE_PRICE ?? default;
      set => _IND_CLOSE_PRICE = value;
    }
    public bool ShouldSerializeIndClosePrice() => _IND_CLOSE_PRICE != null;
    public void ResetIndClosePrice() => _IND_CLOSE_PRICE = null;

    /// <summary>
    /// IssueCapital is kept as a string rather than a number, so it passes through untouched and
    /// any numeric use requires the caller to parse it.
    /// </summary>
    private string _ISSUE_CAPITAL;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"ISSUE_CAPITAL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string IssueCapital
    {
      get => _ISSUE_CAPITAL ?? string.Empty;
      set => _ISSUE_CAPITAL = value;
    }
    public bool ShouldSerializeIssueCapital() => _ISSUE_CAPITAL != null;
    public void ResetIssueCapital() => _ISSUE_CAPITAL = null;

    private long? _LOW52W;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"LOW52W")]
    public long Low52w
    {
      get => _LOW52W ?? default;
      set => _LOW52W = value;
    }
    public bool ShouldSerializeLow52w() => _LOW52W != null;
    public void ResetLow52w() => _LOW52W = null;

    private string _LOW52W_DATE;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"LOW52W_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Low52wDate
    {
      get => _LOW52W_DATE ?? string.Empty;
      set => _LOW52W_DATE = value;
    }
    public bool ShouldSerializeLow52wDate() => _LOW52W_DATE != null;
    public void ResetLow52wDate() => _LOW52W_DATE = null;

    /// <summary>
    /// LowerCkt and UpperCkt sit at tags 51 and 64, far apart although they form a pair; nothing
    /// here checks that the lower value is below the upper.
    /// </summary>
    private long? _LOWER_CKT;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"LOWER_CKT")]
    public long LowerCkt
    {
      get => _LOWER_CKT ?? default;
      set => _LOWER_CKT = value;
    }
    public bool ShouldSerializeLowerCkt() => _LOWER_CKT != null;
    public void ResetLowerCkt() => _LOWER_CKT = null;

    /// <summary>
    /// Ltp, Ltq and Ltt are independent members; a sender can update one without the others, and a
    /// receiver merging into an existing object keeps the previous values of those not sent.
    /// </summary>
    private long? _LTP;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"LTP")]
    public long Ltp
    {
      get => _LTP ?? default;
      set => _LTP = value;
    }
    public bool ShouldSerializeLtp() => _LTP != null;
    public void ResetLtp() => _LTP = null;

    private long? _LTQ;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"LTQ")]
    public long Ltq
    {
      get => _LTQ ?? default;
      set => _LTQ = value;
    }
    public bool ShouldSerializeLtq() => _LTQ != null;
    public void ResetLtq() => _LTQ = null;

    private long? _LTT;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"LTT")]
    public long Ltt
    {
      get => _LTT ?? default;
      set => _LTT = value;
    }
    public bool ShouldSerializeLtt() => _LTT != null;
    public void ResetLtt() => _LTT = null;

    /// <summary>
    /// Nav is the only double in the message: it is written as a fixed eight-byte value with wire
    /// type 1, and its key (55 &lt;&lt; 3) | 1 = 441 takes two bytes, so a present Nav always costs
    /// ten bytes whatever its value; NaN and infinity are stored like any other double.
    /// </summary>
    private double? _NAV;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"NAV")]
    public double Nav
    {
      get => _NAV ?? default;
      set => _NAV = value;
    }
    public bool ShouldSerializeNav() => _NAV != null;
    public void ResetNav() => _NAV = null;

    /// <summary>
    /// Oi, PrevOi and TotalOi are kept separately with no derived link; nothing computes one from
    /// the others, so a change between Oi and PrevOi must be worked out by the caller.
    /// </summary>
    private long? _OI;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"OI")]
    public long Oi
    {
      get => _OI ?? default;
      set => _OI = value;
    }
    public bool ShouldSerializeOi() => _OI != null;
    public void ResetOi() => _OI = null;

    /// <summary>
    /// The price members here are all longs and hold only whole numbers; Nav is the sole member
    /// that can carry a fraction.
    /// </summary>
    private long? _OPEN_PRICE;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"OPEN_PRICE")]
    public long OpenPrice
    {
      get => _OPEN_PRICE ?? default;
      set => _OPEN_PRICE = value;
    }
    public bool ShouldSerializeOpenPrice() => _OPEN_PRICE != null;
    public void ResetOpenPrice() => _OPEN_PRICE = null;

    /// <summary>
    /// PrevClose reads as 0 when absent, so with Ltp = 105 and no PrevClose on the wire, Ltp −
    /// PrevClose gives 105 rather than a real change; check ShouldSerializePrevClose before using
    /// it as a base.
    /// </summary>
    private long? _PREV_CLOSE;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"PREV_CLOSE")]
    public long PrevClose
    {
      get => _PREV_CLOSE ?? default;
      set => _PREV_CLOSE = value;
    }
    public bool ShouldSerializePrevClose() => _PREV_CLOSE != null;
    public void ResetPrevClose() => _PREV_CLOSE = null;

    private long? _PREV_OI;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"PREV_OI")]
    public long PrevOi
    {
      get => _PREV_OI ?? default;
      set => _PREV_OI = value;
    }
    public bool ShouldSerializePrevOi() => _PREV_OI != null;
    public void ResetPrevOi() => _PREV_OI = null;

    private long? _SETMNT_PRICE;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"SETMNT_PRICE")]
    public long SetmntPrice
    {
      get => _SETMNT_PRICE ?? default;
      set => _SETMNT_PRICE = value;
    }
    public bool ShouldSerializeSetmntPrice() => _SETMNT_PRICE != null;
    public void ResetSetmntPrice() => _SETMNT_PRICE = null;

    /// <summary>
    /// TotalBuyQty and TotalSellQty are not checked against the five bid and ask quantity tiers;
    /// they need not equal the sum of BidQty1–5 or AskQty1–5.
    /// </summary>
    private long? _TOTAL_BUY_QTY;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"TOTAL_BUY_QTY")]
    public long TotalBuyQty
    {
      get => _TOTAL_BUY_QTY ?? default;
      set => _TOTAL_BUY_QTY = value;
    }
    public bool ShouldSerializeTotalBuyQty() => _TOTAL_BUY_QTY != null;
    public void ResetTotalBuyQty() => _TOTAL_BUY_QTY = null;

    private long? _TOTAL_OI;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"TOTAL_OI")]
    public long TotalOi
    {
      get => _TOTAL_OI ?? default;
      set => _TOTAL_OI = value;
    }
    public bool ShouldSerializeTotalOi() => _TOTAL_OI != null;
    public void ResetTotalOi() => _TOTAL_OI = null;

    private long? _TOTAL_SELL_QTY;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"TOTAL_SELL_QTY")]
    public long TotalSellQty
    {
      get => _TOTAL_SELL_QTY ?? default;
      set => _TOTAL_SELL_QTY = value;
    }
    public bool ShouldSerializeTotalSellQty() => _TOTAL_SELL_QTY != null;
    public void ResetTotalSellQty() => _TOTAL_SELL_QTY = null;

    private long? _UPPER_CKT;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"UPPER_CKT")]
    public long UpperCkt
    {
      get => _UPPER_CKT ?? default;
      set => _UPPER_CKT = value;
    }
    public bool ShouldSerializeUpperCkt() => _UPPER_CKT != null;
    public void ResetUpperCkt() => _UPPER_CKT = null;

    /// <summary>
    /// Volume has the highest tag, 65; a member appended after it should take 66 and leave every
    /// existing number alone, so previously encoded marketfeed messages still decode into the same
    /// properties.
    /// </summary>
    private long? _VOLUME;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"VOLUME")]
    public long Volume
    {
      get => _VOLUME ?? default;
      set => _VOLUME = value;
    }
    public bool ShouldSerializeVolume() => _VOLUME != null;
    public void ResetVolume() => _VOLUME = null;

    /// <summary>
    /// Unknown fields land here on read, so a receiver built from this contract can forward a
    /// marketfeed with tags above 65 without losing them, as long as it serializes the same object
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
