// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds 115 optional members numbered 1 to 115: 104 doubles, 8 strings, one long at 4, one ulong
  /// at 95 and one bool at 81. Each member has the same shape: a backing field where null means
  /// absent, a property that reads absent as 0, false or "", a ShouldSerialize method that reports
  /// presence, and a Reset method that restores absence. Members 1 to 113 are declared in ASCII
  /// name order, and 114 and 115 follow them. Inserting a member by name would shift numbers, and
  /// changing existing numbers alters what earlier bytes decode to.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"limits")]
  public class Limits : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The parameterless constructor lets protobuf-net create an instance before filling it from
    /// bytes. A new instance has all 115 backing fields null, so every getter reads 0, false or ""
    /// and serializing it writes no fields at all.
    /// </summary>
    public Limits() {}
    
    /// <summary>
    /// Null means field 1 was neither assigned nor read. Example: bytes without field 1 leave it
    /// null, so AuxBrokerCollateral reads 0.0 and ShouldSerializeAuxBrokerCollateral returns false.
    /// Bytes that carry 0.0 for field 1 give the same 0.0 from the getter but make that method
    /// return true.
    /// </summary>
    private double? _AUX_BROKER_COLLATERAL;
    /// <summary>
    /// A double is written as wire type 1, eight fixed bytes, after the tag (1 &lt;&lt; 3) | 1 = 9,
    /// the single byte 0x09. A present member here therefore costs 9 bytes whatever its value, 0.0
    /// included.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AUX_BROKER_COLLATERAL")]
    public double AuxBrokerCollateral
    {
      // ?? default gives 0.0 only for null. An assigned NaN or infinity is not null, so it is
      // returned as stored and written like any other value.
      get => _AUX_BROKER_COLLATERAL ?? default;
      set => _AUX_BROKER_COLLATERAL = value;
    }
    /// <summary>
    /// protobuf-net finds this method by the ShouldSerialize prefix followed by the property name,
    /// and leaves the member out when it returns false. Renaming a property without renaming its
    /// ShouldSerialize and Reset methods breaks that link for that member.
    /// </summary>
    public bool ShouldSerializeAuxBrokerCollateral() => _AUX_BROKER_COLLATERAL != null;
    /// <summary>
    /// Putting the backing field back to null is the only way to drop presence, because the
    /// property type is not nullable. Assigning 0 through the setter keeps field 1 present and
    /// written.
    /// </summary>
    public void ResetAuxBrokerCollateral() => _AUX_BROKER_COLLATERAL = null;

    private double? _AUX_DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"AUX_DAYLONG_CASH")]
    public double AuxDaylongCash
    {
      get => _AUX_DAYLONG_CASH ?? default;
      set => _AUX_DAYLONG_CASH = value;
    }
    public bool ShouldSerializeAuxDaylongCash() => _AUX_DAYLONG_CASH != null;
    public void ResetAuxDaylongCash() => _AUX_DAYLONG_CASH = null;

    /// <summary>
    /// AuxUnclearedCash here and UnclearedCash at 113 have separate backing fields and separate
    /// presence, as do AuxDaylongCash at 2 and DaylongCash at 68. Setting or resetting one leaves
    /// the other as it was.
    /// </summary>
    private double? _AUX_UNCLEARED_CASH;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AUX_UNCLEARED_CASH")]
    public double AuxUnclearedCash
    {
      get => _AUX_UNCLEARED_CASH ?? default;
      set => _AUX_UNCLEARED_CASH = value;
    }
    public bool ShouldSerializeAuxUnclearedCash() => _AUX_UNCLEARED_CASH != null;
    public void ResetAuxUnclearedCash() => _AUX_UNCLEARED_CASH = null;

    /// <summary>
    /// Field 4 is the only signed 64-bit integer member, so it cannot hold a fractional amount;
    /// converting from a double is left to the caller.
    /// </summary>
    private long? _BLOCK_AMT;
    /// <summary>
    /// Encoded as a varint after the tag (4 &lt;&lt; 3) | 0 = 32, byte 0x20. Example: 100 is the
    /// single byte 0x64, two bytes in all. Under protobuf-net's default two's-complement format, a
    /// negative value such as -1 takes ten varint bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BLOCK_AMT")]
    public long BlockAmt
    {
      get => _BLOCK_AMT ?? default;
      set => _BLOCK_AMT = value;
    }
    public bool ShouldSerializeBlockAmt() => _BLOCK_AMT != null;
    /// <summary>
    /// After ResetBlockAmt the getter reads 0 and field 4 is left out. Assigning 0 instead keeps it
    /// present and writes the two bytes 0x20 0x00.
    /// </summary>
    public void ResetBlockAmt() => _BLOCK_AMT = null;

    /// <summary>
    /// Members 5 to 62 are 58 doubles whose names start with BROKERAGE. Nothing here ties them
    /// together, checks a range or makes any of them required. Each is present or absent on its
    /// own, and any value, negative included, is kept as given.
    /// </summary>
    private double? _BROKERAGE_FLAT_PERC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"BROKERAGE_FLAT_PERC")]
    public double BrokerageFlatPerc
    {
      get => _BROKERAGE_FLAT_PERC ?? default;
      set => _BROKERAGE_FLAT_PERC = value;
    }
    public bool ShouldSerializeBrokerageFlatPerc() => _BROKERAGE_FLAT_PERC != null;
    public void ResetBrokerageFlatPerc() => _BROKERAGE_FLAT_PERC = null;

    /// <summary>
    /// Members 6 to 21 carry sixteen suffixes in a fixed order. Members 22 to 37 repeat that order
    /// at an offset of 16, and members 47 to 62 at an offset of 41. Example: BrokeragePercComMargin
    /// is 13, BrokeragePercDerMargin is 13 + 16 = 29 and BrokeragePercFxMargin is 13 + 41 = 54. The
    /// equity members at 38 to 46 use a different suffix set.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_BO;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"BROKERAGE_PERC_COM_BO")]
    public double BrokeragePercComBo
    {
      get => _BROKERAGE_PERC_COM_BO ?? default;
      // The setter stores any double without checks and marks the member present. Code that copies
      // values by assigning every property therefore makes all members present, even those that
      // were absent on the source and read as 0.0.
      set => _BROKERAGE_PERC_COM_BO = value;
    }
    public bool ShouldSerializeBrokeragePercComBo() => _BROKERAGE_PERC_COM_BO != null;
    public void ResetBrokeragePercComBo() => _BROKERAGE_PERC_COM_BO = null;

    /// <summary>
    /// Doubles travel as their eight IEEE 754 bytes, so a value written and read back is bit for
    /// bit the same. For example, 0.1 comes back equal to 0.1; any rounding comes from the double
    /// type itself, not from the encoding.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY")]
    public double BrokeragePercComFutureBuyDelivery
    {
      get => _BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercComFutureBuyDelivery() => _BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY != null;
    public void ResetBrokeragePercComFutureBuyDelivery() => _BROKERAGE_PERC_COM_FUTURE_BUY_DELIVERY = null;

    /// <summary>
    /// When bytes are read into an existing instance, a field present in the input replaces the
    /// member's value and makes it present. A member absent from the input keeps its earlier value
    /// and presence. Only a fresh instance starts with every member absent.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY")]
    public double BrokeragePercComFutureBuyIntraday
    {
      get => _BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercComFutureBuyIntraday() => _BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY != null;
    public void ResetBrokeragePercComFutureBuyIntraday() => _BROKERAGE_PERC_COM_FUTURE_BUY_INTRADAY = null;

    /// <summary>
    /// If one number appears more than once in a single input, the last value read is the one kept
    /// for these single-valued members, following protobuf's rule for scalar fields.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY")]
    public double BrokeragePercComFutureSellDelivery
    {
      get => _BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercComFutureSellDelivery() => _BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY != null;
    public void ResetBrokeragePercComFutureSellDelivery() => _BROKERAGE_PERC_COM_FUTURE_SELL_DELIVERY = null;

    /// <summary>
    /// ProtoMember sits on the property, so protobuf-net reads and writes through the getter and
    /// setter. After reading into a fresh instance, ShouldSerialize is true exactly for the members
    /// whose numbers were in the input, because each decoded value passes through the setter.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY")]
    public double BrokeragePercComFutureSellIntraday
    {
      get => _BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercComFutureSellIntraday() => _BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY != null;
    public void ResetBrokeragePercComFutureSellIntraday() => _BROKERAGE_PERC_COM_FUTURE_SELL_INTRADAY = null;

    /// <summary>
    /// No member takes a lock or uses volatile access. Reading and writing one instance from
    /// several threads at once gets no coordination from this class.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_HL;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"BROKERAGE_PERC_COM_HL")]
    public double BrokeragePercComHl
    {
      get => _BROKERAGE_PERC_COM_HL ?? default;
      set => _BROKERAGE_PERC_COM_HL = value;
    }
    public bool ShouldSerializeBrokeragePercComHl() => _BROKERAGE_PERC_COM_HL != null;
    public void ResetBrokeragePercComHl() => _BROKERAGE_PERC_COM_HL = null;

    /// <summary>
    /// Nothing checks members against each other. This general intraday member and the buy and sell
    /// intraday members at 8 and 10 may hold any mix of values and presence.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"BROKERAGE_PERC_COM_INTRADAY")]
    public double BrokeragePercComIntraday
    {
      get => _BROKERAGE_PERC_COM_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_INTRADAY = value;
    }
    /// <summary>
    /// The ShouldSerialize methods are public, so callers can use them as has-value checks; the
    /// getters never report absence on their own.
    /// </summary>
    public bool ShouldSerializeBrokeragePercComIntraday() => _BROKERAGE_PERC_COM_INTRADAY != null;
    public void ResetBrokeragePercComIntraday() => _BROKERAGE_PERC_COM_INTRADAY = null;

    private double? _BROKERAGE_PERC_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"BROKERAGE_PERC_COM_MARGIN")]
    public double BrokeragePercComMargin
    {
      get => _BROKERAGE_PERC_COM_MARGIN ?? default;
      set => _BROKERAGE_PERC_COM_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercComMargin() => _BROKERAGE_PERC_COM_MARGIN != null;
    public void ResetBrokeragePercComMargin() => _BROKERAGE_PERC_COM_MARGIN = null;

    /// <summary>
    /// The class does not override Equals or GetHashCode. Two instances holding the same values are
    /// therefore different objects to equality checks and to hash-based collections.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_OPTION_BO;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_BO")]
    public double BrokeragePercComOptionBo
    {
      get => _BROKERAGE_PERC_COM_OPTION_BO ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_BO = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionBo() => _BROKERAGE_PERC_COM_OPTION_BO != null;
    public void ResetBrokeragePercComOptionBo() => _BROKERAGE_PERC_COM_OPTION_BO = null;

    /// <summary>
    /// Field 15 is the last number with a one-byte tag: (15 &lt;&lt; 3) | 1 = 121, byte 0x79.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY")]
    public double BrokeragePercComOptionBuyDelivery
    {
      get => _BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionBuyDelivery() => _BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY != null;
    public void ResetBrokeragePercComOptionBuyDelivery() => _BROKERAGE_PERC_COM_OPTION_BUY_DELIVERY = null;

    /// <summary>
    /// From field 16 on, tags take two varint bytes: (16 &lt;&lt; 3) | 1 = 129 gives 0x81 0x01.
    /// Each present double from here costs 10 bytes. Every number in this message is at most 115,
    /// well under 2047, the largest number that still fits a two-byte tag.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY")]
    public double BrokeragePercComOptionBuyIntraday
    {
      get => _BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionBuyIntraday() => _BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY != null;
    public void ResetBrokeragePercComOptionBuyIntraday() => _BROKERAGE_PERC_COM_OPTION_BUY_INTRADAY = null;

    /// <summary>
    /// No clone or copy method exists. Assigning an instance to another variable shares it, so a
    /// change made through either is seen by both.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_OPTION_HL;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_HL")]
    public double BrokeragePercComOptionHl
    {
      get => _BROKERAGE_PERC_COM_OPTION_HL ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_HL = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionHl() => _BROKERAGE_PERC_COM_OPTION_HL != null;
    public void ResetBrokeragePercComOptionHl() => _BROKERAGE_PERC_COM_OPTION_HL = null;

    /// <summary>
    /// Within each sixteen-member block, the FUTURE members come only in buy and sell delivery and
    /// intraday forms. The OPTION members also have BO, HL, INTRADAY and MARGIN forms, so 14 to 21
    /// span eight numbers while 7 to 10 span four.
    /// </summary>
    private double? _BROKERAGE_PERC_COM_OPTION_INTRADAY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_INTRADAY")]
    public double BrokeragePercComOptionIntraday
    {
      get => _BROKERAGE_PERC_COM_OPTION_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionIntraday() => _BROKERAGE_PERC_COM_OPTION_INTRADAY != null;
    public void ResetBrokeragePercComOptionIntraday() => _BROKERAGE_PERC_COM_OPTION_INTRADAY = null;

    private double? _BROKERAGE_PERC_COM_OPTION_MARGIN;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_MARGIN")]
    public double BrokeragePercComOptionMargin
    {
      get => _BROKERAGE_PERC_COM_OPTION_MARGIN ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionMargin() => _BROKERAGE_PERC_COM_OPTION_MARGIN != null;
    public void ResetBrokeragePercComOptionMargin() => _BROKERAGE_PERC_COM_OPTION_MARGIN = null;

    private double? _BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY")]
    public double BrokeragePercComOptionSellDelivery
    {
      get => _BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionSellDelivery() => _BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY != null;
    public void ResetBrokeragePercComOptionSellDelivery() => _BROKERAGE_PERC_COM_OPTION_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY")]
    public double BrokeragePercComOptionSellIntraday
    {
      get => _BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercComOptionSellIntraday() => _BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY != null;
    public void ResetBrokeragePercComOptionSellIntraday() => _BROKERAGE_PERC_COM_OPTION_SELL_INTRADAY = null;

    /// <summary>
    /// Field 22 opens the second block; its tag is (22 &lt;&lt; 3) | 1 = 177, written 0xB1 0x01.
    /// </summary>
    private double? _BROKERAGE_PERC_DER_BO;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"BROKERAGE_PERC_DER_BO")]
    public double BrokeragePercDerBo
    {
      get => _BROKERAGE_PERC_DER_BO ?? default;
      set => _BROKERAGE_PERC_DER_BO = value;
    }
    public bool ShouldSerializeBrokeragePercDerBo() => _BROKERAGE_PERC_DER_BO != null;
    public void ResetBrokeragePercDerBo() => _BROKERAGE_PERC_DER_BO = null;

    private double? _BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY")]
    public double BrokeragePercDerFutureBuyDelivery
    {
      get => _BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercDerFutureBuyDelivery() => _BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY != null;
    public void ResetBrokeragePercDerFutureBuyDelivery() => _BROKERAGE_PERC_DER_FUTURE_BUY_DELIVERY = null;

    private double? _BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY")]
    public double BrokeragePercDerFutureBuyIntraday
    {
      get => _BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerFutureBuyIntraday() => _BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY != null;
    public void ResetBrokeragePercDerFutureBuyIntraday() => _BROKERAGE_PERC_DER_FUTURE_BUY_INTRADAY = null;

    private double? _BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY")]
    public double BrokeragePercDerFutureSellDelivery
    {
      get => _BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercDerFutureSellDelivery() => _BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY != null;
    public void ResetBrokeragePercDerFutureSellDelivery() => _BROKERAGE_PERC_DER_FUTURE_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY")]
    public double BrokeragePercDerFutureSellIntraday
    {
      get => _BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerFutureSellIntraday() => _BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY != null;
    public void ResetBrokeragePercDerFutureSellIntraday() => _BROKERAGE_PERC_DER_FUTURE_SELL_INTRADAY = null;

    private double? _BROKERAGE_PERC_DER_HL;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"BROKERAGE_PERC_DER_HL")]
    public double BrokeragePercDerHl
    {
      get => _BROKERAGE_PERC_DER_HL ?? default;
      set => _BROKERAGE_PERC_DER_HL = value;
    }
    public bool ShouldSerializeBrokeragePercDerHl() => _BROKERAGE_PERC_DER_HL != null;
    public void ResetBrokeragePercDerHl() => _BROKERAGE_PERC_DER_HL = null;

    private double? _BROKERAGE_PERC_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"BROKERAGE_PERC_DER_INTRADAY")]
    public double BrokeragePercDerIntraday
    {
      get => _BROKERAGE_PERC_DER_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerIntraday() => _BROKERAGE_PERC_DER_INTRADAY != null;
    public void ResetBrokeragePercDerIntraday() => _BROKERAGE_PERC_DER_INTRADAY = null;

    /// <summary>
    /// With all sixteen members from 22 to 37 assigned, this block adds 16 × 10 = 160 bytes to the
    /// message, since each pays a two-byte tag and eight value bytes.
    /// </summary>
    private double? _BROKERAGE_PERC_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"BROKERAGE_PERC_DER_MARGIN")]
    public double BrokeragePercDerMargin
    {
      get => _BROKERAGE_PERC_DER_MARGIN ?? default;
      set => _BROKERAGE_PERC_DER_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercDerMargin() => _BROKERAGE_PERC_DER_MARGIN != null;
    public void ResetBrokeragePercDerMargin() => _BROKERAGE_PERC_DER_MARGIN = null;

    private double? _BROKERAGE_PERC_DER_OPTION_BO;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_BO")]
    public double BrokeragePercDerOptionBo
    {
      get => _BROKERAGE_PERC_DER_OPTION_BO ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_BO = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionBo() => _BROKERAGE_PERC_DER_OPTION_BO != null;
    public void ResetBrokeragePercDerOptionBo() => _BROKERAGE_PERC_DER_OPTION_BO = null;

    /// <summary>
    /// Number 31 lines up with 15 in the first block, but its two-byte tag makes it cost 10 bytes
    /// instead of 9.
    /// </summary>
    private double? _BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY")]
    public double BrokeragePercDerOptionBuyDelivery
    {
      get => _BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionBuyDelivery() => _BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY != null;
    public void ResetBrokeragePercDerOptionBuyDelivery() => _BROKERAGE_PERC_DER_OPTION_BUY_DELIVERY = null;

    private double? _BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY")]
    public double BrokeragePercDerOptionBuyIntraday
    {
      get => _BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionBuyIntraday() => _BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY != null;
    public void ResetBrokeragePercDerOptionBuyIntraday() => _BROKERAGE_PERC_DER_OPTION_BUY_INTRADAY = null;

    private double? _BROKERAGE_PERC_DER_OPTION_HL;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_HL")]
    public double BrokeragePercDerOptionHl
    {
      get => _BROKERAGE_PERC_DER_OPTION_HL ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_HL = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionHl() => _BROKERAGE_PERC_DER_OPTION_HL != null;
    public void ResetBrokeragePercDerOptionHl() => _BROKERAGE_PERC_DER_OPTION_HL = null;

    private double? _BROKERAGE_PERC_DER_OPTION_INTRADAY;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_INTRADAY")]
    public double BrokeragePercDerOptionIntraday
    {
      get => _BROKERAGE_PERC_DER_OPTION_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionIntraday() => _BROKERAGE_PERC_DER_OPTION_INTRADAY != null;
    public void ResetBrokeragePercDerOptionIntraday() => _BROKERAGE_PERC_DER_OPTION_INTRADAY = null;

    private double? _BROKERAGE_PERC_DER_OPTION_MARGIN;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_MARGIN")]
    public double BrokeragePercDerOptionMargin
    {
      get => _BROKERAGE_PERC_DER_OPTION_MARGIN ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionMargin() => _BROKERAGE_PERC_DER_OPTION_MARGIN != null;
    public void ResetBrokeragePercDerOptionMargin() => _BROKERAGE_PERC_DER_OPTION_MARGIN = null;

    private double? _BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY")]
    public double BrokeragePercDerOptionSellDelivery
    {
      get => _BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionSellDelivery() => _BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY != null;
    public void ResetBrokeragePercDerOptionSellDelivery() => _BROKERAGE_PERC_DER_OPTION_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY")]
    public double BrokeragePercDerOptionSellIntraday
    {
      get => _BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercDerOptionSellIntraday() => _BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY != null;
    public void ResetBrokeragePercDerOptionSellIntraday() => _BROKERAGE_PERC_DER_OPTION_SELL_INTRADAY = null;

    /// <summary>
    /// The equity block, 38 to 46, has nine members: BO, buy and sell delivery and intraday, HL,
    /// INTRADAY, MARGIN, and a CAC member at 41 that no other block has. It has no FUTURE or OPTION
    /// members, so the offsets that line up the other three blocks do not apply to it.
    /// </summary>
    private double? _BROKERAGE_PERC_EQ_BO;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_BO")]
    public double BrokeragePercEqBo
    {
      get => _BROKERAGE_PERC_EQ_BO ?? default;
      set => _BROKERAGE_PERC_EQ_BO = value;
    }
    public bool ShouldSerializeBrokeragePercEqBo() => _BROKERAGE_PERC_EQ_BO != null;
    public void ResetBrokeragePercEqBo() => _BROKERAGE_PERC_EQ_BO = null;

    private double? _BROKERAGE_PERC_EQ_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_BUY_DELIVERY")]
    public double BrokeragePercEqBuyDelivery
    {
      get => _BROKERAGE_PERC_EQ_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_EQ_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercEqBuyDelivery() => _BROKERAGE_PERC_EQ_BUY_DELIVERY != null;
    public void ResetBrokeragePercEqBuyDelivery() => _BROKERAGE_PERC_EQ_BUY_DELIVERY = null;

    /// <summary>
    /// Field 40's tag, (40 &lt;&lt; 3) | 1 = 321, is written 0xC1 0x02: the low seven bits with the
    /// continuation bit set, then 321 &gt;&gt; 7 = 2.
    /// </summary>
    private double? _BROKERAGE_PERC_EQ_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_BUY_INTRADAY")]
    public double BrokeragePercEqBuyIntraday
    {
      get => _BROKERAGE_PERC_EQ_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_EQ_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercEqBuyIntraday() => _BROKERAGE_PERC_EQ_BUY_INTRADAY != null;
    public void ResetBrokeragePercEqBuyIntraday() => _BROKERAGE_PERC_EQ_BUY_INTRADAY = null;

    private double? _BROKERAGE_PERC_EQ_CAC;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_CAC")]
    public double BrokeragePercEqCac
    {
      get => _BROKERAGE_PERC_EQ_CAC ?? default;
      set => _BROKERAGE_PERC_EQ_CAC = value;
    }
    public bool ShouldSerializeBrokeragePercEqCac() => _BROKERAGE_PERC_EQ_CAC != null;
    public void ResetBrokeragePercEqCac() => _BROKERAGE_PERC_EQ_CAC = null;

    private double? _BROKERAGE_PERC_EQ_HL;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_HL")]
    public double BrokeragePercEqHl
    {
      get => _BROKERAGE_PERC_EQ_HL ?? default;
      set => _BROKERAGE_PERC_EQ_HL = value;
    }
    public bool ShouldSerializeBrokeragePercEqHl() => _BROKERAGE_PERC_EQ_HL != null;
    public void ResetBrokeragePercEqHl() => _BROKERAGE_PERC_EQ_HL = null;

    private double? _BROKERAGE_PERC_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_INTRADAY")]
    public double BrokeragePercEqIntraday
    {
      get => _BROKERAGE_PERC_EQ_INTRADAY ?? default;
      set => _BROKERAGE_PERC_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercEqIntraday() => _BROKERAGE_PERC_EQ_INTRADAY != null;
    public void ResetBrokeragePercEqIntraday() => _BROKERAGE_PERC_EQ_INTRADAY = null;

    private double? _BROKERAGE_PERC_EQ_MARGIN;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_MARGIN")]
    public double BrokeragePercEqMargin
    {
      get => _BROKERAGE_PERC_EQ_MARGIN ?? default;
      set => _BROKERAGE_PERC_EQ_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercEqMargin() => _BROKERAGE_PERC_EQ_MARGIN != null;
    public void ResetBrokeragePercEqMargin() => _BROKERAGE_PERC_EQ_MARGIN = null;

    private double? _BROKERAGE_PERC_EQ_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_SELL_DELIVERY")]
    public double BrokeragePercEqSellDelivery
    {
      get => _BROKERAGE_PERC_EQ_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_EQ_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercEqSellDelivery() => _BROKERAGE_PERC_EQ_SELL_DELIVERY != null;
    public void ResetBrokeragePercEqSellDelivery() => _BROKERAGE_PERC_EQ_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_EQ_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"BROKERAGE_PERC_EQ_SELL_INTRADAY")]
    public double BrokeragePercEqSellIntraday
    {
      get => _BROKERAGE_PERC_EQ_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_EQ_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercEqSellIntraday() => _BROKERAGE_PERC_EQ_SELL_INTRADAY != null;
    public void ResetBrokeragePercEqSellIntraday() => _BROKERAGE_PERC_EQ_SELL_INTRADAY = null;

    /// <summary>
    /// Field 47 starts the last block, which mirrors 6 to 21 at an offset of 41. Its final member,
    /// BrokeragePercFxOptionSellIntraday at 62, matches BrokeragePercComOptionSellIntraday at 21.
    /// </summary>
    private double? _BROKERAGE_PERC_FX_BO;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"BROKERAGE_PERC_FX_BO")]
    public double BrokeragePercFxBo
    {
      get => _BROKERAGE_PERC_FX_BO ?? default;
      set => _BROKERAGE_PERC_FX_BO = value;
    }
    public bool ShouldSerializeBrokeragePercFxBo() => _BROKERAGE_PERC_FX_BO != null;
    public void ResetBrokeragePercFxBo() => _BROKERAGE_PERC_FX_BO = null;

    private double? _BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY")]
    public double BrokeragePercFxFutureBuyDelivery
    {
      get => _BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercFxFutureBuyDelivery() => _BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY != null;
    public void ResetBrokeragePercFxFutureBuyDelivery() => _BROKERAGE_PERC_FX_FUTURE_BUY_DELIVERY = null;

    private double? _BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY")]
    public double BrokeragePercFxFutureBuyIntraday
    {
      get => _BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxFutureBuyIntraday() => _BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY != null;
    public void ResetBrokeragePercFxFutureBuyIntraday() => _BROKERAGE_PERC_FX_FUTURE_BUY_INTRADAY = null;

    private double? _BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY")]
    public double BrokeragePercFxFutureSellDelivery
    {
      get => _BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercFxFutureSellDelivery() => _BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY != null;
    public void ResetBrokeragePercFxFutureSellDelivery() => _BROKERAGE_PERC_FX_FUTURE_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY")]
    public double BrokeragePercFxFutureSellIntraday
    {
      get => _BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxFutureSellIntraday() => _BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY != null;
    public void ResetBrokeragePercFxFutureSellIntraday() => _BROKERAGE_PERC_FX_FUTURE_SELL_INTRADAY = null;

    private double? _BROKERAGE_PERC_FX_HL;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"BROKERAGE_PERC_FX_HL")]
    public double BrokeragePercFxHl
    {
      get => _BROKERAGE_PERC_FX_HL ?? default;
      set => _BROKERAGE_PERC_FX_HL = value;
    }
    public bool ShouldSerializeBrokeragePercFxHl() => _BROKERAGE_PERC_FX_HL != null;
    public void ResetBrokeragePercFxHl() => _BROKERAGE_PERC_FX_HL = null;

    private double? _BROKERAGE_PERC_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"BROKERAGE_PERC_FX_INTRADAY")]
    public double BrokeragePercFxIntraday
    {
      get => _BROKERAGE_PERC_FX_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxIntraday() => _BROKERAGE_PERC_FX_INTRADAY != null;
    public void ResetBrokeragePercFxIntraday() => _BROKERAGE_PERC_FX_INTRADAY = null;

    private double? _BROKERAGE_PERC_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"BROKERAGE_PERC_FX_MARGIN")]
    public double BrokeragePercFxMargin
    {
      get => _BROKERAGE_PERC_FX_MARGIN ?? default;
      set => _BROKERAGE_PERC_FX_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercFxMargin() => _BROKERAGE_PERC_FX_MARGIN != null;
    public void ResetBrokeragePercFxMargin() => _BROKERAGE_PERC_FX_MARGIN = null;

    private double? _BROKERAGE_PERC_FX_OPTION_BO;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_BO")]
    public double BrokeragePercFxOptionBo
    {
      get => _BROKERAGE_PERC_FX_OPTION_BO ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_BO = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionBo() => _BROKERAGE_PERC_FX_OPTION_BO != null;
    public void ResetBrokeragePercFxOptionBo() => _BROKERAGE_PERC_FX_OPTION_BO = null;

    private double? _BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY")]
    public double BrokeragePercFxOptionBuyDelivery
    {
      get => _BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionBuyDelivery() => _BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY != null;
    public void ResetBrokeragePercFxOptionBuyDelivery() => _BROKERAGE_PERC_FX_OPTION_BUY_DELIVERY = null;

    private double? _BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY")]
    public double BrokeragePercFxOptionBuyIntraday
    {
      get => _BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionBuyIntraday() => _BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY != null;
    public void ResetBrokeragePercFxOptionBuyIntraday() => _BROKERAGE_PERC_FX_OPTION_BUY_INTRADAY = null;

    private double? _BROKERAGE_PERC_FX_OPTION_HL;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_HL")]
    public double BrokeragePercFxOptionHl
    {
      get => _BROKERAGE_PERC_FX_OPTION_HL ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_HL = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionHl() => _BROKERAGE_PERC_FX_OPTION_HL != null;
    public void ResetBrokeragePercFxOptionHl() => _BROKERAGE_PERC_FX_OPTION_HL = null;

    private double? _BROKERAGE_PERC_FX_OPTION_INTRADAY;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_INTRADAY")]
    public double BrokeragePercFxOptionIntraday
    {
      get => _BROKERAGE_PERC_FX_OPTION_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionIntraday() => _BROKERAGE_PERC_FX_OPTION_INTRADAY != null;
    public void ResetBrokeragePercFxOptionIntraday() => _BROKERAGE_PERC_FX_OPTION_INTRADAY = null;

    private double? _BROKERAGE_PERC_FX_OPTION_MARGIN;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_MARGIN")]
    public double BrokeragePercFxOptionMargin
    {
      get => _BROKERAGE_PERC_FX_OPTION_MARGIN ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_MARGIN = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionMargin() => _BROKERAGE_PERC_FX_OPTION_MARGIN != null;
    public void ResetBrokeragePercFxOptionMargin() => _BROKERAGE_PERC_FX_OPTION_MARGIN = null;

    private double? _BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY")]
    public double BrokeragePercFxOptionSellDelivery
    {
      get => _BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionSellDelivery() => _BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY != null;
    public void ResetBrokeragePercFxOptionSellDelivery() => _BROKERAGE_PERC_FX_OPTION_SELL_DELIVERY = null;

    private double? _BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY")]
    public double BrokeragePercFxOptionSellIntraday
    {
      get => _BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY ?? default;
      set => _BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY = value;
    }
    public bool ShouldSerializeBrokeragePercFxOptionSellIntraday() => _BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY != null;
    public void ResetBrokeragePercFxOptionSellIntraday() => _BROKERAGE_PERC_FX_OPTION_SELL_INTRADAY = null;

    /// <summary>
    /// The collateral-named doubles sit at 1, 63, 67, 69, 71 and 82 only because of name order.
    /// Each is its own slot, and the class keeps no total across them.
    /// </summary>
    private double? _BROKER_COLLATERAL;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"BROKER_COLLATERAL")]
    public double BrokerCollateral
    {
      get => _BROKER_COLLATERAL ?? default;
      set => _BROKER_COLLATERAL = value;
    }
    public bool ShouldSerializeBrokerCollateral() => _BROKER_COLLATERAL != null;
    public void ResetBrokerCollateral() => _BROKER_COLLATERAL = null;

    /// <summary>
    /// BuySecurityLimit at 64 and SellSecurityLimit at 105 sit far apart because of name order.
    /// They are independent, so either may be present without the other.
    /// </summary>
    private double? _BUY_SECURITY_LIMIT;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"BUY_SECURITY_LIMIT")]
    public double BuySecurityLimit
    {
      get => _BUY_SECURITY_LIMIT ?? default;
      set => _BUY_SECURITY_LIMIT = value;
    }
    public bool ShouldSerializeBuySecurityLimit() => _BUY_SECURITY_LIMIT != null;
    public void ResetBuySecurityLimit() => _BUY_SECURITY_LIMIT = null;

    private double? _CAC_DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"CAC_DAYLONG_CASH")]
    public double CacDaylongCash
    {
      get => _CAC_DAYLONG_CASH ?? default;
      set => _CAC_DAYLONG_CASH = value;
    }
    public bool ShouldSerializeCacDaylongCash() => _CAC_DAYLONG_CASH != null;
    public void ResetCacDaylongCash() => _CAC_DAYLONG_CASH = null;

    /// <summary>
    /// Field 66's tag is (66 &lt;&lt; 3) | 1 = 529, written 0x91 0x04. With Cash assigned, for
    /// example 2500.0, the member takes 2 + 8 = 10 bytes.
    /// </summary>
    private double? _CASH;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"CASH")]
    public double Cash
    {
      get => _CASH ?? default;
      set => _CASH = value;
    }
    public bool ShouldSerializeCash() => _CASH != null;
    public void ResetCash() => _CASH = null;

    private double? _COM_COLLATERAL;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"COM_COLLATERAL")]
    public double ComCollateral
    {
      get => _COM_COLLATERAL ?? default;
      set => _COM_COLLATERAL = value;
    }
    public bool ShouldSerializeComCollateral() => _COM_COLLATERAL != null;
    public void ResetComCollateral() => _COM_COLLATERAL = null;

    /// <summary>
    /// DaylongCash at 68 is separate from AuxDaylongCash at 2, CacDaylongCash at 65 and
    /// MtfDaylongCash at 90. Nothing here derives one from the others.
    /// </summary>
    private double? _DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"DAYLONG_CASH")]
    public double DaylongCash
    {
      get => _DAYLONG_CASH ?? default;
      set => _DAYLONG_CASH = value;
    }
    public bool ShouldSerializeDaylongCash() => _DAYLONG_CASH != null;
    public void ResetDaylongCash() => _DAYLONG_CASH = null;

    private double? _DER_COLLATERAL;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"DER_COLLATERAL")]
    public double DerCollateral
    {
      get => _DER_COLLATERAL ?? default;
      set => _DER_COLLATERAL = value;
    }
    public bool ShouldSerializeDerCollateral() => _DER_COLLATERAL != null;
    public void ResetDerCollateral() => _DER_COLLATERAL = null;

    /// <summary>
    /// EntityId at 70 is the first string member. Its getter returns "" when absent, and its setter
    /// accepts null, which leaves the member in the same state as ResetEntityId.
    /// </summary>
    private string _ENTITY_ID;
    /// <summary>
    /// Strings use wire type 2: the tag (70 &lt;&lt; 3) | 2 = 562, written 0xB2 0x04, then a varint
    /// byte count and the UTF-8 bytes. Example: "ABC" costs 2 + 1 + 3 = 6 bytes, and an assigned ""
    /// still costs 3 bytes, the tag plus a zero length.
    /// </summary>
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"ENTITY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EntityId
    {
      get => _ENTITY_ID ?? string.Empty;
      set => _ENTITY_ID = value;
    }
    public bool ShouldSerializeEntityId() => _ENTITY_ID != null;
    public void ResetEntityId() => _ENTITY_ID = null;

    private double? _EQT_COLLATERAL;
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"EQT_COLLATERAL")]
    public double EqtCollateral
    {
      get => _EQT_COLLATERAL ?? default;
      set => _EQT_COLLATERAL = value;
    }
    public bool ShouldSerializeEqtCollateral() => _EQT_COLLATERAL != null;
    public void ResetEqtCollateral() => _EQT_COLLATERAL = null;

    /// <summary>
    /// ExchSeg at 72 and Segment at 103 are separate strings, and nothing keeps them consistent
    /// with each other.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// Ten limit members are each followed, at the next number, by a member of the same name plus
    /// MULTIPLIER: 73/74, 75/76, 77/78, 79/80, 83/84, 85/86, 87/88, 92/93, 96/97 and 111/112.
    /// Nothing in the class multiplies one by the other. Each half has its own presence, so a
    /// message may carry a multiplier without its limit.
    /// </summary>
    private double? _EXPOSURE_FUT_BUY_LIMIT;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"EXPOSURE_FUT_BUY_LIMIT")]
    public double ExposureFutBuyLimit
    {
      get => _EXPOSURE_FUT_BUY_LIMIT ?? default;
      set => _EXPOSURE_FUT_BUY_LIMIT = value;
    }
    public bool ShouldSerializeExposureFutBuyLimit() => _EXPOSURE_FUT_BUY_LIMIT != null;
    public void ResetExposureFutBuyLimit() => _EXPOSURE_FUT_BUY_LIMIT = null;

    private double? _EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER")]
    public double ExposureFutBuyLimitMultiplier
    {
      get => _EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER ?? default;
      set => _EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeExposureFutBuyLimitMultiplier() => _EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER != null;
    public void ResetExposureFutBuyLimitMultiplier() => _EXPOSURE_FUT_BUY_LIMIT_MULTIPLIER = null;

    private double? _EXPOSURE_FUT_SELL_LIMIT;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"EXPOSURE_FUT_SELL_LIMIT")]
    public double ExposureFutSellLimit
    {
      get => _EXPOSURE_FUT_SELL_LIMIT ?? default;
      set => _EXPOSURE_FUT_SELL_LIMIT = value;
    }
    public bool ShouldSerializeExposureFutSellLimit() => _EXPOSURE_FUT_SELL_LIMIT != null;
    public void ResetExposureFutSellLimit() => _EXPOSURE_FUT_SELL_LIMIT = null;

    private double? _EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER")]
    public double ExposureFutSellLimitMultiplier
    {
      get => _EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER ?? default;
      set => _EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeExposureFutSellLimitMultiplier() => _EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER != null;
    public void ResetExposureFutSellLimitMultiplier() => _EXPOSURE_FUT_SELL_LIMIT_MULTIPLIER = null;

    /// <summary>
    /// The option exposure members, 77 to 80, repeat the buy, buy multiplier, sell, sell multiplier
    /// order of 73 to 76.
    /// </summary>
    private double? _EXPOSURE_OPT_BUY_LIMIT;
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"EXPOSURE_OPT_BUY_LIMIT")]
    public double ExposureOptBuyLimit
    {
      get => _EXPOSURE_OPT_BUY_LIMIT ?? default;
      set => _EXPOSURE_OPT_BUY_LIMIT = value;
    }
    public bool ShouldSerializeExposureOptBuyLimit() => _EXPOSURE_OPT_BUY_LIMIT != null;
    public void ResetExposureOptBuyLimit() => _EXPOSURE_OPT_BUY_LIMIT = null;

    private double? _EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER")]
    public double ExposureOptBuyLimitMultiplier
    {
      get => _EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER ?? default;
      set => _EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeExposureOptBuyLimitMultiplier() => _EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER != null;
    public void ResetExposureOptBuyLimitMultiplier() => _EXPOSURE_OPT_BUY_LIMIT_MULTIPLIER = null;

    private double? _EXPOSURE_OPT_SELL_LIMIT;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"EXPOSURE_OPT_SELL_LIMIT")]
    public double ExposureOptSellLimit
    {
      get => _EXPOSURE_OPT_SELL_LIMIT ?? default;
      set => _EXPOSURE_OPT_SELL_LIMIT = value;
    }
    public bool ShouldSerializeExposureOptSellLimit() => _EXPOSURE_OPT_SELL_LIMIT != null;
    public void ResetExposureOptSellLimit() => _EXPOSURE_OPT_SELL_LIMIT = null;

    private double? _EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER")]
    public double ExposureOptSellLimitMultiplier
    {
      get => _EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER ?? default;
      set => _EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeExposureOptSellLimitMultiplier() => _EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER != null;
    public void ResetExposureOptSellLimitMultiplier() => _EXPOSURE_OPT_SELL_LIMIT_MULTIPLIER = null;

    /// <summary>
    /// Field 81 is the only bool. Its tag, (81 &lt;&lt; 3) | 0 = 648, is written 0x88 0x05, and the
    /// value is one varint byte: 0x01 for true and 0x00 for an assigned false. A present member
    /// therefore costs 3 bytes either way.
    /// </summary>
    private bool? _FAMILY_RISK;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"FAMILY_RISK")]
    public bool FamilyRisk
    {
      // An absent member and an assigned false both read false here; ShouldSerializeFamilyRisk is
      // the only way to tell them apart.
      get => _FAMILY_RISK ?? default;
      set => _FAMILY_RISK = value;
    }
    public bool ShouldSerializeFamilyRisk() => _FAMILY_RISK != null;
    public void ResetFamilyRisk() => _FAMILY_RISK = null;

    private double? _FX_COLLATERAL;
    [global::ProtoBuf.ProtoMember(82, IsRequired = false, Name=@"FX_COLLATERAL")]
    public double FxCollateral
    {
      get => _FX_COLLATERAL ?? default;
      set => _FX_COLLATERAL = value;
    }
    public bool ShouldSerializeFxCollateral() => _FX_COLLATERAL != null;
    public void ResetFxCollateral() => _FX_COLLATERAL = null;

    /// <summary>
    /// Three gross exposure pairs, 83 to 88, cover an EQT limit, an EQT sell limit and a general
    /// limit, each followed by its multiplier.
    /// </summary>
    private double? _GROSS_EXPOSURE_EQT_LIMIT;
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"GROSS_EXPOSURE_EQT_LIMIT")]
    public double GrossExposureEqtLimit
    {
      get => _GROSS_EXPOSURE_EQT_LIMIT ?? default;
      set => _GROSS_EXPOSURE_EQT_LIMIT = value;
    }
    public bool ShouldSerializeGrossExposureEqtLimit() => _GROSS_EXPOSURE_EQT_LIMIT != null;
    public void ResetGrossExposureEqtLimit() => _GROSS_EXPOSURE_EQT_LIMIT = null;

    private double? _GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER")]
    public double GrossExposureEqtLimitMultiplier
    {
      get => _GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER ?? default;
      set => _GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeGrossExposureEqtLimitMultiplier() => _GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER != null;
    public void ResetGrossExposureEqtLimitMultiplier() => _GROSS_EXPOSURE_EQT_LIMIT_MULTIPLIER = null;

    private double? _GROSS_EXPOSURE_EQT_SELL_LIMIT;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"GROSS_EXPOSURE_EQT_SELL_LIMIT")]
    public double GrossExposureEqtSellLimit
    {
      get => _GROSS_EXPOSURE_EQT_SELL_LIMIT ?? default;
      set => _GROSS_EXPOSURE_EQT_SELL_LIMIT = value;
    }
    public bool ShouldSerializeGrossExposureEqtSellLimit() => _GROSS_EXPOSURE_EQT_SELL_LIMIT != null;
    public void ResetGrossExposureEqtSellLimit() => _GROSS_EXPOSURE_EQT_SELL_LIMIT = null;

    private double? _GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER")]
    public double GrossExposureEqtSellLimitMultiplier
    {
      get => _GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER ?? default;
      set => _GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeGrossExposureEqtSellLimitMultiplier() => _GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER != null;
    public void ResetGrossExposureEqtSellLimitMultiplier() => _GROSS_EXPOSURE_EQT_SELL_LIMIT_MULTIPLIER = null;

    private double? _GROSS_EXPOSURE_LIMIT;
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"GROSS_EXPOSURE_LIMIT")]
    public double GrossExposureLimit
    {
      get => _GROSS_EXPOSURE_LIMIT ?? default;
      set => _GROSS_EXPOSURE_LIMIT = value;
    }
    public bool ShouldSerializeGrossExposureLimit() => _GROSS_EXPOSURE_LIMIT != null;
    public void ResetGrossExposureLimit() => _GROSS_EXPOSURE_LIMIT = null;

    private double? _GROSS_EXPOSURE_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(88, IsRequired = false, Name=@"GROSS_EXPOSURE_LIMIT_MULTIPLIER")]
    public double GrossExposureLimitMultiplier
    {
      get => _GROSS_EXPOSURE_LIMIT_MULTIPLIER ?? default;
      set => _GROSS_EXPOSURE_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeGrossExposureLimitMultiplier() => _GROSS_EXPOSURE_LIMIT_MULTIPLIER != null;
    public void ResetGrossExposureLimitMultiplier() => _GROSS_EXPOSURE_LIMIT_MULTIPLIER = null;

    /// <summary>
    /// MtfBuyExposureLimit, MtfDaylongCash and MtfExposureLimit, at 89 to 91, are independent
    /// doubles; nothing compares the buy limit with the general one.
    /// </summary>
    private double? _MTF_BUY_EXPOSURE_LIMIT;
    [global::ProtoBuf.ProtoMember(89, IsRequired = false, Name=@"MTF_BUY_EXPOSURE_LIMIT")]
    public double MtfBuyExposureLimit
    {
      get => _MTF_BUY_EXPOSURE_LIMIT ?? default;
      set => _MTF_BUY_EXPOSURE_LIMIT = value;
    }
    public bool ShouldSerializeMtfBuyExposureLimit() => _MTF_BUY_EXPOSURE_LIMIT != null;
    public void ResetMtfBuyExposureLimit() => _MTF_BUY_EXPOSURE_LIMIT = null;

    private double? _MTF_DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(90, IsRequired = false, Name=@"MTF_DAYLONG_CASH")]
    public double MtfDaylongCash
    {
      get => _MTF_DAYLONG_CASH ?? default;
      set => _MTF_DAYLONG_CASH = value;
    }
    public bool ShouldSerializeMtfDaylongCash() => _MTF_DAYLONG_CASH != null;
    public void ResetMtfDaylongCash() => _MTF_DAYLONG_CASH = null;

    private double? _MTF_EXPOSURE_LIMIT;
    [global::ProtoBuf.ProtoMember(91, IsRequired = false, Name=@"MTF_EXPOSURE_LIMIT")]
    public double MtfExposureLimit
    {
      get => _MTF_EXPOSURE_LIMIT ?? default;
      set => _MTF_EXPOSURE_LIMIT = value;
    }
    public bool ShouldSerializeMtfExposureLimit() => _MTF_EXPOSURE_LIMIT != null;
    public void ResetMtfExposureLimit() => _MTF_EXPOSURE_LIMIT = null;

    /// <summary>
    /// Stored as given, sign included. The class does not decide whether a loss limit is written as
    /// a positive or a negative number.
    /// </summary>
    private double? _MTM_LOSS_LIMIT;
    [global::ProtoBuf.ProtoMember(92, IsRequired = false, Name=@"MTM_LOSS_LIMIT")]
    public double MtmLossLimit
    {
      get => _MTM_LOSS_LIMIT ?? default;
      set => _MTM_LOSS_LIMIT = value;
    }
    public bool ShouldSerializeMtmLossLimit() => _MTM_LOSS_LIMIT != null;
    public void ResetMtmLossLimit() => _MTM_LOSS_LIMIT = null;

    private double? _MTM_LOSS_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(93, IsRequired = false, Name=@"MTM_LOSS_LIMIT_MULTIPLIER")]
    public double MtmLossLimitMultiplier
    {
      get => _MTM_LOSS_LIMIT_MULTIPLIER ?? default;
      set => _MTM_LOSS_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeMtmLossLimitMultiplier() => _MTM_LOSS_LIMIT_MULTIPLIER != null;
    public void ResetMtmLossLimitMultiplier() => _MTM_LOSS_LIMIT_MULTIPLIER = null;

    private double? _MTOM_ALERT_CASH;
    [global::ProtoBuf.ProtoMember(94, IsRequired = false, Name=@"MTOM_ALERT_CASH")]
    public double MtomAlertCash
    {
      get => _MTOM_ALERT_CASH ?? default;
      set => _MTOM_ALERT_CASH = value;
    }
    public bool ShouldSerializeMtomAlertCash() => _MTOM_ALERT_CASH != null;
    public void ResetMtomAlertCash() => _MTOM_ALERT_CASH = null;

    /// <summary>
    /// Field 95 is the only unsigned 64-bit member. It is written as a varint after the tag (95
    /// &lt;&lt; 3) | 0 = 760, which is 0xF8 0x05. Small values take one byte, and values of 2^63 or
    /// more take ten. It cannot hold a negative number, and an absent member reads 0.
    /// </summary>
    private ulong? _NOREN_TIME_STAMP;
    [global::ProtoBuf.ProtoMember(95, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private double? _PENDING_ORDER_LIMIT;
    [global::ProtoBuf.ProtoMember(96, IsRequired = false, Name=@"PENDING_ORDER_LIMIT")]
    public double PendingOrderLimit
    {
      get => _PENDING_ORDER_LIMIT ?? default;
      set => _PENDING_ORDER_LIMIT = value;
    }
    public bool ShouldSerializePendingOrderLimit() => _PENDING_ORDER_LIMIT != null;
    public void ResetPendingOrderLimit() => _PENDING_ORDER_LIMIT = null;

    private double? _PENDING_ORDER_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(97, IsRequired = false, Name=@"PENDING_ORDER_LIMIT_MULTIPLIER")]
    public double PendingOrderLimitMultiplier
    {
      get => _PENDING_ORDER_LIMIT_MULTIPLIER ?? default;
      set => _PENDING_ORDER_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializePendingOrderLimitMultiplier() => _PENDING_ORDER_LIMIT_MULTIPLIER != null;
    public void ResetPendingOrderLimitMultiplier() => _PENDING_ORDER_LIMIT_MULTIPLIER = null;

    private double? _PREMIUM_BUY_LIMIT;
    [global::ProtoBuf.ProtoMember(98, IsRequired = false, Name=@"PREMIUM_BUY_LIMIT")]
    public double PremiumBuyLimit
    {
      get => _PREMIUM_BUY_LIMIT ?? default;
      set => _PREMIUM_BUY_LIMIT = value;
    }
    public bool ShouldSerializePremiumBuyLimit() => _PREMIUM_BUY_LIMIT != null;
    public void ResetPremiumBuyLimit() => _PREMIUM_BUY_LIMIT = null;

    /// <summary>
    /// Product at 99 and ProfileName at 100 are plain strings, with no check on content or case.
    /// </summary>
    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(99, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    /// <summary>
    /// Field 100's tag is (100 &lt;&lt; 3) | 2 = 802, written 0xA2 0x06 ahead of the length and the
    /// UTF-8 bytes.
    /// </summary>
    private string _PROFILE_NAME;
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"PROFILE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProfileName
    {
      get => _PROFILE_NAME ?? string.Empty;
      set => _PROFILE_NAME = value;
    }
    public bool ShouldSerializeProfileName() => _PROFILE_NAME != null;
    public void ResetProfileName() => _PROFILE_NAME = null;

    /// <summary>
    /// RemarksAmt at 101 and RemarksText at 102 have separate presence, so a message can carry the
    /// amount without the text or the reverse.
    /// </summary>
    private double? _REMARKS_AMT;
    [global::ProtoBuf.ProtoMember(101, IsRequired = false, Name=@"REMARKS_AMT")]
    public double RemarksAmt
    {
      get => _REMARKS_AMT ?? default;
      set => _REMARKS_AMT = value;
    }
    public bool ShouldSerializeRemarksAmt() => _REMARKS_AMT != null;
    public void ResetRemarksAmt() => _REMARKS_AMT = null;

    private string _REMARKS_TEXT;
    [global::ProtoBuf.ProtoMember(102, IsRequired = false, Name=@"REMARKS_TEXT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RemarksText
    {
      get => _REMARKS_TEXT ?? string.Empty;
      set => _REMARKS_TEXT = value;
    }
    public bool ShouldSerializeRemarksText() => _REMARKS_TEXT != null;
    public void ResetRemarksText() => _REMARKS_TEXT = null;

    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    private double? _SELL_CREDIT_CAP;
    [global::ProtoBuf.ProtoMember(104, IsRequired = false, Name=@"SELL_CREDIT_CAP")]
    public double SellCreditCap
    {
      get => _SELL_CREDIT_CAP ?? default;
      set => _SELL_CREDIT_CAP = value;
    }
    public bool ShouldSerializeSellCreditCap() => _SELL_CREDIT_CAP != null;
    public void ResetSellCreditCap() => _SELL_CREDIT_CAP = null;

    private double? _SELL_SECURITY_LIMIT;
    [global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"SELL_SECURITY_LIMIT")]
    public double SellSecurityLimit
    {
      get => _SELL_SECURITY_LIMIT ?? default;
      set => _SELL_SECURITY_LIMIT = value;
    }
    public bool ShouldSerializeSellSecurityLimit() => _SELL_SECURITY_LIMIT != null;
    public void ResetSellSecurityLimit() => _SELL_SECURITY_LIMIT = null;

    /// <summary>
    /// Held as a double, so a fractional quantity such as 2.5 is stored and written as is; nothing
    /// here rounds it.
    /// </summary>
    private double? _SINGLE_ORDER_QTY;
    [global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"SINGLE_ORDER_QTY")]
    public double SingleOrderQty
    {
      get => _SINGLE_ORDER_QTY ?? default;
      set => _SINGLE_ORDER_QTY = value;
    }
    public bool ShouldSerializeSingleOrderQty() => _SINGLE_ORDER_QTY != null;
    public void ResetSingleOrderQty() => _SINGLE_ORDER_QTY = null;

    /// <summary>
    /// Nothing checks SingleOrderValue against SingleOrderQty; each is stored on its own.
    /// </summary>
    private double? _SINGLE_ORDER_VALUE;
    [global::ProtoBuf.ProtoMember(107, IsRequired = false, Name=@"SINGLE_ORDER_VALUE")]
    public double SingleOrderValue
    {
      get => _SINGLE_ORDER_VALUE ?? default;
      set => _SINGLE_ORDER_VALUE = value;
    }
    public bool ShouldSerializeSingleOrderValue() => _SINGLE_ORDER_VALUE != null;
    public void ResetSingleOrderValue() => _SINGLE_ORDER_VALUE = null;

    private double? _SLBM_LIMIT;
    [global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"SLBM_LIMIT")]
    public double SlbmLimit
    {
      get => _SLBM_LIMIT ?? default;
      set => _SLBM_LIMIT = value;
    }
    public bool ShouldSerializeSlbmLimit() => _SLBM_LIMIT != null;
    public void ResetSlbmLimit() => _SLBM_LIMIT = null;

    private string _SRC_BROKER_ID;
    [global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"SRC_BROKER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcBrokerId
    {
      get => _SRC_BROKER_ID ?? string.Empty;
      set => _SRC_BROKER_ID = value;
    }
    public bool ShouldSerializeSrcBrokerId() => _SRC_BROKER_ID != null;
    public void ResetSrcBrokerId() => _SRC_BROKER_ID = null;

    /// <summary>
    /// SrcUserId is number 110 here but number 2 in KeyFields. Numbers belong to each message, so
    /// the two never clash, and moving a value between the classes goes through the properties
    /// rather than the numbers.
    /// </summary>
    private string _SRC_USER_ID;
    [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"SRC_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SrcUserId
    {
      get => _SRC_USER_ID ?? string.Empty;
      set => _SRC_USER_ID = value;
    }
    public bool ShouldSerializeSrcUserId() => _SRC_USER_ID != null;
    public void ResetSrcUserId() => _SRC_USER_ID = null;

    /// <summary>
    /// TurnoverLimit and its multiplier, 111 and 112, form the last limit pair.
    /// </summary>
    private double? _TURNOVER_LIMIT;
    [global::ProtoBuf.ProtoMember(111, IsRequired = false, Name=@"TURNOVER_LIMIT")]
    public double TurnoverLimit
    {
      get => _TURNOVER_LIMIT ?? default;
      set => _TURNOVER_LIMIT = value;
    }
    public bool ShouldSerializeTurnoverLimit() => _TURNOVER_LIMIT != null;
    public void ResetTurnoverLimit() => _TURNOVER_LIMIT = null;

    private double? _TURNOVER_LIMIT_MULTIPLIER;
    [global::ProtoBuf.ProtoMember(112, IsRequired = false, Name=@"TURNOVER_LIMIT_MULTIPLIER")]
    public double TurnoverLimitMultiplier
    {
      get => _TURNOVER_LIMIT_MULTIPLIER ?? default;
      set => _TURNOVER_LIMIT_MULTIPLIER = value;
    }
    public bool ShouldSerializeTurnoverLimitMultiplier() => _TURNOVER_LIMIT_MULTIPLIER != null;
    public void ResetTurnoverLimitMultiplier() => _TURNOVER_LIMIT_MULTIPLIER = null;

    /// <summary>
    /// UnclearedCash, at 113, is last in name order. With every non-string member assigned, the
    /// fixed-size part of the message reaches at most 1,052 bytes: 14 doubles numbered 15 or below
    /// at 9 bytes each (126), 90 higher doubles at 10 bytes each (900), up to 11 for the long at 4,
    /// up to 12 for the ulong at 95, and 3 for the bool.
    /// </summary>
    private double? _UNCLEARED_CASH;
    [global::ProtoBuf.ProtoMember(113, IsRequired = false, Name=@"UNCLEARED_CASH")]
    public double UnclearedCash
    {
      get => _UNCLEARED_CASH ?? default;
      set => _UNCLEARED_CASH = value;
    }
    public bool ShouldSerializeUnclearedCash() => _UNCLEARED_CASH != null;
    public void ResetUnclearedCash() => _UNCLEARED_CASH = null;

    /// <summary>
    /// Payin at 114 and Payout at 115 come after UnclearedCash, out of name order. Field 114's tag
    /// is (114 &lt;&lt; 3) | 1 = 913, written 0x91 0x07.
    /// </summary>
    private double? _PAYIN;
    [global::ProtoBuf.ProtoMember(114, IsRequired = false, Name=@"PAYIN")]
    public double Payin
    {
      get => _PAYIN ?? default;
      set => _PAYIN = value;
    }
    public bool ShouldSerializePayin() => _PAYIN != null;
    public void ResetPayin() => _PAYIN = null;

    /// <summary>
    /// 115 is the highest number here; its tag, (115 &lt;&lt; 3) | 1 = 921, is written 0x99 0x07.
    /// </summary>
    private double? _PAYOUT;
    [global::ProtoBuf.ProtoMember(115, IsRequired = false, Name=@"PAYOUT")]
    public double Payout
    {
      get => _PAYOUT ?? default;
      set => _PAYOUT = value;
    }
    public bool ShouldSerializePayout() => _PAYOUT != null;
    public void ResetPayout() => _PAYOUT = null;

    /// <summary>
    /// Fields with numbers this class does not declare are kept here when read and written back on
    /// the next write, so bytes from a peer that knows more members survive a read and re-write.
    /// The field stays null until protobuf-net calls GetExtensionObject with createIfMissing true.
    /// The method is an explicit interface implementation, so it is reached only through
    /// IExtensible.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
