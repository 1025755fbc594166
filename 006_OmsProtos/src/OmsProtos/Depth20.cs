// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds order-book levels 6 through 20 for both sides. For each of the fifteen levels there are
  /// orders, price and qty members on the ask and the bid side, 90 optional int64 fields in all.
  /// Numbers follow the text order of the names, so level 10 comes before level 6. Ask orders 10 to
  /// 20 are fields 1 to 11 and ask orders 6 to 9 are fields 12 to 15, and the same pattern repeats
  /// every fifteen fields for each later group.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"depth20")]
  public class Depth20 : global::ProtoBuf.IExtensible
  {
    public Depth20() {}
    
    /// <summary>
    /// Field 1 with varint wire type 0 gives tag byte (1 &lt;&lt; 3) | 0 = 0x08. AskOrders10 = 5 is
    /// written as the two bytes 08 05, and an unset value costs nothing.
    /// </summary>
    private long? _ASK_ORDERS10;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ASK_ORDERS10")]
    public long AskOrders10
    {
      get => _ASK_ORDERS10 ?? default;
      set => _ASK_ORDERS10 = value;
    }
    public bool ShouldSerializeAskOrders10() => _ASK_ORDERS10 != null;
    /// <summary>
    /// Reset is the only way back to absent. Assigning 0 keeps the level present and
    /// ShouldSerializeAskOrders10 true, while Reset makes it false.
    /// </summary>
    public void ResetAskOrders10() => _ASK_ORDERS10 = null;

    /// <summary>
    /// Reading AskOrders11 for a level the sender left out yields 0, the same as a level sent with
    /// zero orders. Check ShouldSerializeAskOrders11 when the two must be told apart.
    /// </summary>
    private long? _ASK_ORDERS11;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ASK_ORDERS11")]
    public long AskOrders11
    {
      get => _ASK_ORDERS11 ?? default;
      set => _ASK_ORDERS11 = value;
    }
    public bool ShouldSerializeAskOrders11() => _ASK_ORDERS11 != null;
    public void ResetAskOrders11() => _ASK_ORDERS11 = null;

    /// <summary>
    /// AskOrders12 is field 3, tag byte 0x18. Like every ask-order member up to field 15, its tag
    /// takes one byte.
    /// </summary>
    private long? _ASK_ORDERS12;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ASK_ORDERS12")]
    public long AskOrders12
    {
      get => _ASK_ORDERS12 ?? default;
      set => _ASK_ORDERS12 = value;
    }
    public bool ShouldSerializeAskOrders12() => _ASK_ORDERS12 != null;
    public void ResetAskOrders12() => _ASK_ORDERS12 = null;

    /// <summary>
    /// AskOrders13 is field 4, tag byte 0x20. A count of 127 is the largest that fits in a single
    /// varint byte, 7F.
    /// </summary>
    private long? _ASK_ORDERS13;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ASK_ORDERS13")]
    public long AskOrders13
    {
      get => _ASK_ORDERS13 ?? default;
      set => _ASK_ORDERS13 = value;
    }
    public bool ShouldSerializeAskOrders13() => _ASK_ORDERS13 != null;
    public void ResetAskOrders13() => _ASK_ORDERS13 = null;

    /// <summary>
    /// Every member here follows the same pattern: nullable storage, a ShouldSerialize method that
    /// protobuf-net matches by the exact property name, and a Reset method that nulls the storage.
    /// </summary>
    private long? _ASK_ORDERS14;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ASK_ORDERS14")]
    public long AskOrders14
    {
      get => _ASK_ORDERS14 ?? default;
      set => _ASK_ORDERS14 = value;
    }
    public bool ShouldSerializeAskOrders14() => _ASK_ORDERS14 != null;
    public void ResetAskOrders14() => _ASK_ORDERS14 = null;

    private long? _ASK_ORDERS15;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ASK_ORDERS15")]
    public long AskOrders15
    {
      get => _ASK_ORDERS15 ?? default;
      set => _ASK_ORDERS15 = value;
    }
    public bool ShouldSerializeAskOrders15() => _ASK_ORDERS15 != null;
    public void ResetAskOrders15() => _ASK_ORDERS15 = null;

    /// <summary>
    /// Duplicate occurrences of field 7 in one input follow the protobuf rule for scalars: the last
    /// one read is the value AskOrders16 ends up with.
    /// </summary>
    private long? _ASK_ORDERS16;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"ASK_ORDERS16")]
    public long AskOrders16
    {
      get => _ASK_ORDERS16 ?? default;
      set => _ASK_ORDERS16 = value;
    }
    public bool ShouldSerializeAskOrders16() => _ASK_ORDERS16 != null;
    public void ResetAskOrders16() => _ASK_ORDERS16 = null;

    /// <summary>
    /// When a message is merged into an instance that already holds data, only fields present in
    /// the input overwrite. An AskOrders17 absent from the input keeps its earlier value.
    /// </summary>
    private long? _ASK_ORDERS17;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ASK_ORDERS17")]
    public long AskOrders17
    {
      get => _ASK_ORDERS17 ?? default;
      set => _ASK_ORDERS17 = value;
    }
    public bool ShouldSerializeAskOrders17() => _ASK_ORDERS17 != null;
    public void ResetAskOrders17() => _ASK_ORDERS17 = null;

    /// <summary>
    /// AskOrders18 is field 9. The level number in a name does not give the field number, so match
    /// a peer's schema by the attribute, not by the name.
    /// </summary>
    private long? _ASK_ORDERS18;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ASK_ORDERS18")]
    public long AskOrders18
    {
      get => _ASK_ORDERS18 ?? default;
      set => _ASK_ORDERS18 = value;
    }
    public bool ShouldSerializeAskOrders18() => _ASK_ORDERS18 != null;
    public void ResetAskOrders18() => _ASK_ORDERS18 = null;

    /// <summary>
    /// AskOrders19 is field 10, tag byte 0x50. Field numbers are written out in each attribute, so
    /// moving this member within the class leaves its wire number unchanged.
    /// </summary>
    private long? _ASK_ORDERS19;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ASK_ORDERS19")]
    public long AskOrders19
    {
      get => _ASK_ORDERS19 ?? default;
      set => _ASK_ORDERS19 = value;
    }
    public bool ShouldSerializeAskOrders19() => _ASK_ORDERS19 != null;
    public void ResetAskOrders19() => _ASK_ORDERS19 = null;

    /// <summary>
    /// AskOrders20 at field 11 is the last two-digit ask-order level. Numbering then returns to
    /// level 6 at field 12.
    /// </summary>
    private long? _ASK_ORDERS20;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"ASK_ORDERS20")]
    public long AskOrders20
    {
      get => _ASK_ORDERS20 ?? default;
      set => _ASK_ORDERS20 = value;
    }
    public bool ShouldSerializeAskOrders20() => _ASK_ORDERS20 != null;
    public void ResetAskOrders20() => _ASK_ORDERS20 = null;

    /// <summary>
    /// AskOrders6 is field 12, not 1, because the levels sort as text and 10 to 20 come before 6 to
    /// 9. Its tag byte is 12 &lt;&lt; 3 = 0x60.
    /// </summary>
    private long? _ASK_ORDERS6;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"ASK_ORDERS6")]
    public long AskOrders6
    {
      get => _ASK_ORDERS6 ?? default;
      set => _ASK_ORDERS6 = value;
    }
    public bool ShouldSerializeAskOrders6() => _ASK_ORDERS6 != null;
    public void ResetAskOrders6() => _ASK_ORDERS6 = null;

    /// <summary>
    /// AskOrders7, field 13, tag 0x68, is read and written independently of AskOrders6 and
    /// AskOrders8. The class keeps no count of how many levels are filled.
    /// </summary>
    private long? _ASK_ORDERS7;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"ASK_ORDERS7")]
    public long AskOrders7
    {
      get => _ASK_ORDERS7 ?? default;
      set => _ASK_ORDERS7 = value;
    }
    public bool ShouldSerializeAskOrders7() => _ASK_ORDERS7 != null;
    public void ResetAskOrders7() => _ASK_ORDERS7 = null;

    /// <summary>
    /// AskOrders8 is field 14, tag byte 0x70. A count of 128 already needs two varint bytes, 80 01.
    /// </summary>
    private long? _ASK_ORDERS8;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"ASK_ORDERS8")]
    public long AskOrders8
    {
      get => _ASK_ORDERS8 ?? default;
      set => _ASK_ORDERS8 = value;
    }
    public bool ShouldSerializeAskOrders8() => _ASK_ORDERS8 != null;
    public void ResetAskOrders8() => _ASK_ORDERS8 = null;

    /// <summary>
    /// AskOrders9 at field 15 is the last member whose tag fits in one byte: 15 &lt;&lt; 3 = 120 =
    /// 0x78. From field 16 on, every tag takes two bytes.
    /// </summary>
    private long? _ASK_ORDERS9;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"ASK_ORDERS9")]
    public long AskOrders9
    {
      get => _ASK_ORDERS9 ?? default;
      set => _ASK_ORDERS9 = value;
    }
    public bool ShouldSerializeAskOrders9() => _ASK_ORDERS9 != null;
    public void ResetAskOrders9() => _ASK_ORDERS9 = null;

    /// <summary>
    /// Prices begin at field 16, whose tag 16 &lt;&lt; 3 = 128 is the varint 80 01. So AskPrice10 =
    /// 1 is written as 80 01 01, three bytes.
    /// </summary>
    private long? _ASK_PRICE10;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"ASK_PRICE10")]
    public long AskPrice10
    {
      get => _ASK_PRICE10 ?? default;
      set => _ASK_PRICE10 = value;
    }
    public bool ShouldSerializeAskPrice10() => _ASK_PRICE10 != null;
    public void ResetAskPrice10() => _ASK_PRICE10 = null;

    /// <summary>
    /// Prices are held as long, so no fraction can be stored here, and this class applies no
    /// scaling on read or write.
    /// </summary>
    private long? _ASK_PRICE11;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"ASK_PRICE11")]
    public long AskPrice11
    {
      get => _ASK_PRICE11 ?? default;
      set => _ASK_PRICE11 = value;
    }
    public bool ShouldSerializeAskPrice11() => _ASK_PRICE11 != null;
    public void ResetAskPrice11() => _ASK_PRICE11 = null;

    /// <summary>
    /// AskPrice12 is field 18, tag 144, written 90 01.
    /// </summary>
    private long? _ASK_PRICE12;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"ASK_PRICE12")]
    public long AskPrice12
    {
      get => _ASK_PRICE12 ?? default;
      set => _ASK_PRICE12 = value;
    }
    public bool ShouldSerializeAskPrice12() => _ASK_PRICE12 != null;
    public void ResetAskPrice12() => _ASK_PRICE12 = null;

    private long? _ASK_PRICE13;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"ASK_PRICE13")]
    public long AskPrice13
    {
      get => _ASK_PRICE13 ?? default;
      set => _ASK_PRICE13 = value;
    }
    public bool ShouldSerializeAskPrice13() => _ASK_PRICE13 != null;
    public void ResetAskPrice13() => _ASK_PRICE13 = null;

    /// <summary>
    /// AskPrice14 is field 20, tag 160, written A0 01. A value of 150000 becomes the varint F0 93
    /// 09, so the whole field takes five bytes.
    /// </summary>
    private long? _ASK_PRICE14;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"ASK_PRICE14")]
    public long AskPrice14
    {
      get => _ASK_PRICE14 ?? default;
      set => _ASK_PRICE14 = value;
    }
    public bool ShouldSerializeAskPrice14() => _ASK_PRICE14 != null;
    public void ResetAskPrice14() => _ASK_PRICE14 = null;

    /// <summary>
    /// Because of the two-byte tags, each price field costs one byte more than an order count at
    /// fields 1 to 15 holding the same value.
    /// </summary>
    private long? _ASK_PRICE15;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"ASK_PRICE15")]
    public long AskPrice15
    {
      get => _ASK_PRICE15 ?? default;
      set => _ASK_PRICE15 = value;
    }
    public bool ShouldSerializeAskPrice15() => _ASK_PRICE15 != null;
    public void ResetAskPrice15() => _ASK_PRICE15 = null;

    private long? _ASK_PRICE16;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"ASK_PRICE16")]
    public long AskPrice16
    {
      get => _ASK_PRICE16 ?? default;
      set => _ASK_PRICE16 = value;
    }
    public bool ShouldSerializeAskPrice16() => _ASK_PRICE16 != null;
    public void ResetAskPrice16() => _ASK_PRICE16 = null;

    /// <summary>
    /// A positive long needs at most nine varint bytes, since 63 value bits at seven per byte round
    /// up to nine. long.MaxValue in AskPrice17 therefore costs two tag bytes plus nine.
    /// </summary>
    private long? _ASK_PRICE17;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"ASK_PRICE17")]
    public long AskPrice17
    {
      get => _ASK_PRICE17 ?? default;
      set => _ASK_PRICE17 = value;
    }
    public bool ShouldSerializeAskPrice17() => _ASK_PRICE17 != null;
    public void ResetAskPrice17() => _ASK_PRICE17 = null;

    /// <summary>
    /// AskPrice18 is field 24, tag 192, written C0 01.
    /// </summary>
    private long? _ASK_PRICE18;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"ASK_PRICE18")]
    public long AskPrice18
    {
      get => _ASK_PRICE18 ?? default;
      set => _ASK_PRICE18 = value;
    }
    public bool ShouldSerializeAskPrice18() => _ASK_PRICE18 != null;
    public void ResetAskPrice18() => _ASK_PRICE18 = null;

    /// <summary>
    /// A negative price here would be written as a ten-byte varint, because int64 uses two's
    /// complement rather than zigzag. For -1 that is nine FF bytes followed by 01.
    /// </summary>
    private long? _ASK_PRICE19;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"ASK_PRICE19")]
    public long AskPrice19
    {
      get => _ASK_PRICE19 ?? default;
      set => _ASK_PRICE19 = value;
    }
    public bool ShouldSerializeAskPrice19() => _ASK_PRICE19 != null;
    public void ResetAskPrice19() => _ASK_PRICE19 = null;

    /// <summary>
    /// AskPrice20 is field 26. AskPrice6 through AskPrice9 follow at fields 27 to 30.
    /// </summary>
    private long? _ASK_PRICE20;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"ASK_PRICE20")]
    public long AskPrice20
    {
      get => _ASK_PRICE20 ?? default;
      set => _ASK_PRICE20 = value;
    }
    public bool ShouldSerializeAskPrice20() => _ASK_PRICE20 != null;
    public void ResetAskPrice20() => _ASK_PRICE20 = null;

    /// <summary>
    /// AskPrice6 is field 27, tag 216, written D8 01.
    /// </summary>
    private long? _ASK_PRICE6;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"ASK_PRICE6")]
    public long AskPrice6
    {
      get => _ASK_PRICE6 ?? default;
      set => _ASK_PRICE6 = value;
    }
    public bool ShouldSerializeAskPrice6() => _ASK_PRICE6 != null;
    public void ResetAskPrice6() => _ASK_PRICE6 = null;

    private long? _ASK_PRICE7;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"ASK_PRICE7")]
    public long AskPrice7
    {
      get => _ASK_PRICE7 ?? default;
      set => _ASK_PRICE7 = value;
    }
    public bool ShouldSerializeAskPrice7() => _ASK_PRICE7 != null;
    public void ResetAskPrice7() => _ASK_PRICE7 = null;

    /// <summary>
    /// AskPrice8 is field 29, tag 232, written E8 01. As with every price here, reading it while
    /// unset gives 0.
    /// </summary>
    private long? _ASK_PRICE8;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"ASK_PRICE8")]
    public long AskPrice8
    {
      get => _ASK_PRICE8 ?? default;
      set => _ASK_PRICE8 = value;
    }
    public bool ShouldSerializeAskPrice8() => _ASK_PRICE8 != null;
    public void ResetAskPrice8() => _ASK_PRICE8 = null;

    /// <summary>
    /// AskPrice9 closes the ask prices at field 30, tag 240, written F0 01.
    /// </summary>
    private long? _ASK_PRICE9;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"ASK_PRICE9")]
    public long AskPrice9
    {
      get => _ASK_PRICE9 ?? default;
      set => _ASK_PRICE9 = value;
    }
    public bool ShouldSerializeAskPrice9() => _ASK_PRICE9 != null;
    public void ResetAskPrice9() => _ASK_PRICE9 = null;

    /// <summary>
    /// Ask quantities start at field 31, tag 248, written F8 01. They repeat the same text order of
    /// levels: 10 to 20 at fields 31 to 41, then 6 to 9 at 42 to 45.
    /// </summary>
    private long? _ASK_QTY10;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"ASK_QTY10")]
    public long AskQty10
    {
      get => _ASK_QTY10 ?? default;
      set => _ASK_QTY10 = value;
    }
    public bool ShouldSerializeAskQty10() => _ASK_QTY10 != null;
    /// <summary>
    /// Resetting one quantity leaves the other members of level 10, AskOrders10 and AskPrice10, as
    /// they were, because each member tracks its own presence.
    /// </summary>
    public void ResetAskQty10() => _ASK_QTY10 = null;

    private long? _ASK_QTY11;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"ASK_QTY11")]
    public long AskQty11
    {
      get => _ASK_QTY11 ?? default;
      set => _ASK_QTY11 = value;
    }
    public bool ShouldSerializeAskQty11() => _ASK_QTY11 != null;
    public void ResetAskQty11() => _ASK_QTY11 = null;

    /// <summary>
    /// AskQty12 is field 33, tag 264, written 88 02.
    /// </summary>
    private long? _ASK_QTY12;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"ASK_QTY12")]
    public long AskQty12
    {
      get => _ASK_QTY12 ?? default;
      set => _ASK_QTY12 = value;
    }
    public bool ShouldSerializeAskQty12() => _ASK_QTY12 != null;
    public void ResetAskQty12() => _ASK_QTY12 = null;

    private long? _ASK_QTY13;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"ASK_QTY13")]
    public long AskQty13
    {
      get => _ASK_QTY13 ?? default;
      set => _ASK_QTY13 = value;
    }
    public bool ShouldSerializeAskQty13() => _ASK_QTY13 != null;
    public void ResetAskQty13() => _ASK_QTY13 = null;

    private long? _ASK_QTY14;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"ASK_QTY14")]
    public long AskQty14
    {
      get => _ASK_QTY14 ?? default;
      set => _ASK_QTY14 = value;
    }
    public bool ShouldSerializeAskQty14() => _ASK_QTY14 != null;
    public void ResetAskQty14() => _ASK_QTY14 = null;

    /// <summary>
    /// Nothing ties a level's price, quantity and orders together. AskQty15 can be present while
    /// AskPrice15 is absent, and this class neither checks nor fills such gaps.
    /// </summary>
    private long? _ASK_QTY15;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"ASK_QTY15")]
    public long AskQty15
    {
      get => _ASK_QTY15 ?? default;
      set => _ASK_QTY15 = value;
    }
    public bool ShouldSerializeAskQty15() => _ASK_QTY15 != null;
    public void ResetAskQty15() => _ASK_QTY15 = null;

    /// <summary>
    /// AskQty16 = 1000 is written as the tag 37 &lt;&lt; 3 = 296, varint A8 02, then the value E8
    /// 07, four bytes in all.
    /// </summary>
    private long? _ASK_QTY16;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"ASK_QTY16")]
    public long AskQty16
    {
      get => _ASK_QTY16 ?? default;
      set => _ASK_QTY16 = value;
    }
    public bool ShouldSerializeAskQty16() => _ASK_QTY16 != null;
    public void ResetAskQty16() => _ASK_QTY16 = null;

    private long? _ASK_QTY17;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"ASK_QTY17")]
    public long AskQty17
    {
      get => _ASK_QTY17 ?? default;
      set => _ASK_QTY17 = value;
    }
    public bool ShouldSerializeAskQty17() => _ASK_QTY17 != null;
    public void ResetAskQty17() => _ASK_QTY17 = null;

    /// <summary>
    /// No range check is made on set. Negative or zero quantities are stored and, once set,
    /// reported as present like any other value.
    /// </summary>
    private long? _ASK_QTY18;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"ASK_QTY18")]
    public long AskQty18
    {
      get => _ASK_QTY18 ?? default;
      set => _ASK_QTY18 = value;
    }
    public bool ShouldSerializeAskQty18() => _ASK_QTY18 != null;
    public void ResetAskQty18() => _ASK_QTY18 = null;

    private long? _ASK_QTY19;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"ASK_QTY19")]
    public long AskQty19
    {
      get => _ASK_QTY19 ?? default;
      set => _ASK_QTY19 = value;
    }
    public bool ShouldSerializeAskQty19() => _ASK_QTY19 != null;
    public void ResetAskQty19() => _ASK_QTY19 = null;

    /// <summary>
    /// AskQty20 is field 41. The quantities for levels 6 to 9 follow at 42 to 45.
    /// </summary>
    private long? _ASK_QTY20;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"ASK_QTY20")]
    public long AskQty20
    {
      get => _ASK_QTY20 ?? default;
      set => _ASK_QTY20 = value;
    }
    public bool ShouldSerializeAskQty20() => _ASK_QTY20 != null;
    public void ResetAskQty20() => _ASK_QTY20 = null;

    /// <summary>
    /// AskQty6 is field 42, tag 336, written D0 02.
    /// </summary>
    private long? _ASK_QTY6;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"ASK_QTY6")]
    public long AskQty6
    {
      get => _ASK_QTY6 ?? default;
      set => _ASK_QTY6 = value;
    }
    public bool ShouldSerializeAskQty6() => _ASK_QTY6 != null;
    public void ResetAskQty6() => _ASK_QTY6 = null;

    private long? _ASK_QTY7;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"ASK_QTY7")]
    public long AskQty7
    {
      get => _ASK_QTY7 ?? default;
      set => _ASK_QTY7 = value;
    }
    public bool ShouldSerializeAskQty7() => _ASK_QTY7 != null;
    public void ResetAskQty7() => _ASK_QTY7 = null;

    /// <summary>
    /// AskQty8 is field 44, tag 352, written E0 02.
    /// </summary>
    private long? _ASK_QTY8;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"ASK_QTY8")]
    public long AskQty8
    {
      get => _ASK_QTY8 ?? default;
      set => _ASK_QTY8 = value;
    }
    public bool ShouldSerializeAskQty8() => _ASK_QTY8 != null;
    public void ResetAskQty8() => _ASK_QTY8 = null;

    /// <summary>
    /// AskQty9 at field 45, tag E8 02, closes the ask side. The bid side starts at 46 with the same
    /// grouping of orders, price and quantity.
    /// </summary>
    private long? _ASK_QTY9;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"ASK_QTY9")]
    public long AskQty9
    {
      get => _ASK_QTY9 ?? default;
      set => _ASK_QTY9 = value;
    }
    public bool ShouldSerializeAskQty9() => _ASK_QTY9 != null;
    public void ResetAskQty9() => _ASK_QTY9 = null;

    /// <summary>
    /// Each bid member sits exactly 45 fields after its ask counterpart. AskOrders10 is 1 and
    /// BidOrders10 is 46, tag 368, written F0 02.
    /// </summary>
    private long? _BID_ORDERS10;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"BID_ORDERS10")]
    public long BidOrders10
    {
      get => _BID_ORDERS10 ?? default;
      set => _BID_ORDERS10 = value;
    }
    public bool ShouldSerializeBidOrders10() => _BID_ORDERS10 != null;
    public void ResetBidOrders10() => _BID_ORDERS10 = null;

    private long? _BID_ORDERS11;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"BID_ORDERS11")]
    public long BidOrders11
    {
      get => _BID_ORDERS11 ?? default;
      set => _BID_ORDERS11 = value;
    }
    public bool ShouldSerializeBidOrders11() => _BID_ORDERS11 != null;
    public void ResetBidOrders11() => _BID_ORDERS11 = null;

    /// <summary>
    /// BidOrders12 is field 48, tag 384, written 80 03. Because 384 is 3 × 128, the low seven bits
    /// are zero.
    /// </summary>
    private long? _BID_ORDERS12;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"BID_ORDERS12")]
    public long BidOrders12
    {
      get => _BID_ORDERS12 ?? default;
      set => _BID_ORDERS12 = value;
    }
    public bool ShouldSerializeBidOrders12() => _BID_ORDERS12 != null;
    public void ResetBidOrders12() => _BID_ORDERS12 = null;

    private long? _BID_ORDERS13;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"BID_ORDERS13")]
    public long BidOrders13
    {
      get => _BID_ORDERS13 ?? default;
      set => _BID_ORDERS13 = value;
    }
    public bool ShouldSerializeBidOrders13() => _BID_ORDERS13 != null;
    public void ResetBidOrders13() => _BID_ORDERS13 = null;

    /// <summary>
    /// Through BidOrders14, an unset bid level and a level set to 0 read alike. Only
    /// ShouldSerializeBidOrders14 tells them apart.
    /// </summary>
    private long? _BID_ORDERS14;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"BID_ORDERS14")]
    public long BidOrders14
    {
      get => _BID_ORDERS14 ?? default;
      set => _BID_ORDERS14 = value;
    }
    public bool ShouldSerializeBidOrders14() => _BID_ORDERS14 != null;
    public void ResetBidOrders14() => _BID_ORDERS14 = null;

    private long? _BID_ORDERS15;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"BID_ORDERS15")]
    public long BidOrders15
    {
      get => _BID_ORDERS15 ?? default;
      set => _BID_ORDERS15 = value;
    }
    public bool ShouldSerializeBidOrders15() => _BID_ORDERS15 != null;
    public void ResetBidOrders15() => _BID_ORDERS15 = null;

    /// <summary>
    /// BidOrders16 is field 52, tag 416, written A0 03.
    /// </summary>
    private long? _BID_ORDERS16;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"BID_ORDERS16")]
    public long BidOrders16
    {
      get => _BID_ORDERS16 ?? default;
      set => _BID_ORDERS16 = value;
    }
    public bool ShouldSerializeBidOrders16() => _BID_ORDERS16 != null;
    public void ResetBidOrders16() => _BID_ORDERS16 = null;

    private long? _BID_ORDERS17;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"BID_ORDERS17")]
    public long BidOrders17
    {
      get => _BID_ORDERS17 ?? default;
      set => _BID_ORDERS17 = value;
    }
    public bool ShouldSerializeBidOrders17() => _BID_ORDERS17 != null;
    public void ResetBidOrders17() => _BID_ORDERS17 = null;

    private long? _BID_ORDERS18;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"BID_ORDERS18")]
    public long BidOrders18
    {
      get => _BID_ORDERS18 ?? default;
      set => _BID_ORDERS18 = value;
    }
    public bool ShouldSerializeBidOrders18() => _BID_ORDERS18 != null;
    public void ResetBidOrders18() => _BID_ORDERS18 = null;

    private long? _BID_ORDERS19;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"BID_ORDERS19")]
    public long BidOrders19
    {
      get => _BID_ORDERS19 ?? default;
      set => _BID_ORDERS19 = value;
    }
    public bool ShouldSerializeBidOrders19() => _BID_ORDERS19 != null;
    public void ResetBidOrders19() => _BID_ORDERS19 = null;

    /// <summary>
    /// BidOrders20, field 56, is the last two-digit bid-order level before levels 6 to 9 at 57 to
    /// 60.
    /// </summary>
    private long? _BID_ORDERS20;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"BID_ORDERS20")]
    public long BidOrders20
    {
      get => _BID_ORDERS20 ?? default;
      set => _BID_ORDERS20 = value;
    }
    public bool ShouldSerializeBidOrders20() => _BID_ORDERS20 != null;
    public void ResetBidOrders20() => _BID_ORDERS20 = null;

    /// <summary>
    /// BidOrders6 is field 57 (AskOrders6 at 12 plus 45), tag 456, written C8 03.
    /// </summary>
    private long? _BID_ORDERS6;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"BID_ORDERS6")]
    public long BidOrders6
    {
      get => _BID_ORDERS6 ?? default;
      set => _BID_ORDERS6 = value;
    }
    public bool ShouldSerializeBidOrders6() => _BID_ORDERS6 != null;
    public void ResetBidOrders6() => _BID_ORDERS6 = null;

    private long? _BID_ORDERS7;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"BID_ORDERS7")]
    public long BidOrders7
    {
      get => _BID_ORDERS7 ?? default;
      set => _BID_ORDERS7 = value;
    }
    public bool ShouldSerializeBidOrders7() => _BID_ORDERS7 != null;
    public void ResetBidOrders7() => _BID_ORDERS7 = null;

    /// <summary>
    /// BidOrders8 is field 59, tag 472, written D8 03.
    /// </summary>
    private long? _BID_ORDERS8;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"BID_ORDERS8")]
    public long BidOrders8
    {
      get => _BID_ORDERS8 ?? default;
      set => _BID_ORDERS8 = value;
    }
    public bool ShouldSerializeBidOrders8() => _BID_ORDERS8 != null;
    public void ResetBidOrders8() => _BID_ORDERS8 = null;

    private long? _BID_ORDERS9;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"BID_ORDERS9")]
    public long BidOrders9
    {
      get => _BID_ORDERS9 ?? default;
      set => _BID_ORDERS9 = value;
    }
    public bool ShouldSerializeBidOrders9() => _BID_ORDERS9 != null;
    public void ResetBidOrders9() => _BID_ORDERS9 = null;

    /// <summary>
    /// BidPrice10 is field 61, AskPrice10's 16 plus 45. Its tag 488 is written E8 03.
    /// </summary>
    private long? _BID_PRICE10;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"BID_PRICE10")]
    public long BidPrice10
    {
      get => _BID_PRICE10 ?? default;
      set => _BID_PRICE10 = value;
    }
    public bool ShouldSerializeBidPrice10() => _BID_PRICE10 != null;
    public void ResetBidPrice10() => _BID_PRICE10 = null;

    private long? _BID_PRICE11;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"BID_PRICE11")]
    public long BidPrice11
    {
      get => _BID_PRICE11 ?? default;
      set => _BID_PRICE11 = value;
    }
    public bool ShouldSerializeBidPrice11() => _BID_PRICE11 != null;
    public void ResetBidPrice11() => _BID_PRICE11 = null;

    /// <summary>
    /// BidPrice12 is field 63, tag 504, written F8 03.
    /// </summary>
    private long? _BID_PRICE12;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"BID_PRICE12")]
    public long BidPrice12
    {
      get => _BID_PRICE12 ?? default;
      set => _BID_PRICE12 = value;
    }
    public bool ShouldSerializeBidPrice12() => _BID_PRICE12 != null;
    public void ResetBidPrice12() => _BID_PRICE12 = null;

    /// <summary>
    /// The bid and ask prices of a level are separate members. Nothing here keeps BidPrice13 below
    /// AskPrice13 or checks any ordering between levels.
    /// </summary>
    private long? _BID_PRICE13;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"BID_PRICE13")]
    public long BidPrice13
    {
      get => _BID_PRICE13 ?? default;
      set => _BID_PRICE13 = value;
    }
    public bool ShouldSerializeBidPrice13() => _BID_PRICE13 != null;
    public void ResetBidPrice13() => _BID_PRICE13 = null;

    /// <summary>
    /// BidPrice14 = -1 is written as its tag 520, varint 88 04, plus a ten-byte varint value,
    /// twelve bytes in all.
    /// </summary>
    private long? _BID_PRICE14;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"BID_PRICE14")]
    public long BidPrice14
    {
      get => _BID_PRICE14 ?? default;
      set => _BID_PRICE14 = value;
    }
    public bool ShouldSerializeBidPrice14() => _BID_PRICE14 != null;
    public void ResetBidPrice14() => _BID_PRICE14 = null;

    /// <summary>
    /// BidPrice15 = 150000 is written as the tag 66 &lt;&lt; 3 = 528, varint 90 04, then F0 93 09,
    /// five bytes in all.
    /// </summary>
    private long? _BID_PRICE15;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"BID_PRICE15")]
    public long BidPrice15
    {
      get => _BID_PRICE15 ?? default;
      set => _BID_PRICE15 = value;
    }
    public bool ShouldSerializeBidPrice15() => _BID_PRICE15 != null;
    public void ResetBidPrice15() => _BID_PRICE15 = null;

    private long? _BID_PRICE16;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"BID_PRICE16")]
    public long BidPrice16
    {
      get => _BID_PRICE16 ?? default;
      set => _BID_PRICE16 = value;
    }
    public bool ShouldSerializeBidPrice16() => _BID_PRICE16 != null;
    public void ResetBidPrice16() => _BID_PRICE16 = null;

    /// <summary>
    /// BidPrice17 is field 68, tag 544, written A0 04.
    /// </summary>
    private long? _BID_PRICE17;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"BID_PRICE17")]
    public long BidPrice17
    {
      get => _BID_PRICE17 ?? default;
      set => _BID_PRICE17 = value;
    }
    public bool ShouldSerializeBidPrice17() => _BID_PRICE17 != null;
    public void ResetBidPrice17() => _BID_PRICE17 = null;

    private long? _BID_PRICE18;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"BID_PRICE18")]
    public long BidPrice18
    {
      get => _BID_PRICE18 ?? default;
      set => _BID_PRICE18 = value;
    }
    public bool ShouldSerializeBidPrice18() => _BID_PRICE18 != null;
    public void ResetBidPrice18() => _BID_PRICE18 = null;

    private long? _BID_PRICE19;
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"BID_PRICE19")]
    public long BidPrice19
    {
      get => _BID_PRICE19 ?? default;
      set => _BID_PRICE19 = value;
    }
    public bool ShouldSerializeBidPrice19() => _BID_PRICE19 != null;
    public void ResetBidPrice19() => _BID_PRICE19 = null;

    /// <summary>
    /// BidPrice20 is field 71. BidPrice6 to BidPrice9 follow at 72 to 75.
    /// </summary>
    private long? _BID_PRICE20;
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"BID_PRICE20")]
    public long BidPrice20
    {
      get => _BID_PRICE20 ?? default;
      set => _BID_PRICE20 = value;
    }
    public bool ShouldSerializeBidPrice20() => _BID_PRICE20 != null;
    public void ResetBidPrice20() => _BID_PRICE20 = null;

    /// <summary>
    /// BidPrice6 is field 72, tag 576, written C0 04.
    /// </summary>
    private long? _BID_PRICE6;
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"BID_PRICE6")]
    public long BidPrice6
    {
      get => _BID_PRICE6 ?? default;
      set => _BID_PRICE6 = value;
    }
    public bool ShouldSerializeBidPrice6() => _BID_PRICE6 != null;
    public void ResetBidPrice6() => _BID_PRICE6 = null;

    private long? _BID_PRICE7;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"BID_PRICE7")]
    public long BidPrice7
    {
      get => _BID_PRICE7 ?? default;
      set => _BID_PRICE7 = value;
    }
    public bool ShouldSerializeBidPrice7() => _BID_PRICE7 != null;
    public void ResetBidPrice7() => _BID_PRICE7 = null;

    /// <summary>
    /// BidPrice8 is field 74, tag 592, written D0 04.
    /// </summary>
    private long? _BID_PRICE8;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"BID_PRICE8")]
    public long BidPrice8
    {
      get => _BID_PRICE8 ?? default;
      set => _BID_PRICE8 = value;
    }
    public bool ShouldSerializeBidPrice8() => _BID_PRICE8 != null;
    public void ResetBidPrice8() => _BID_PRICE8 = null;

    /// <summary>
    /// BidPrice9, field 75, tag 600, written D8 04, ends the bid prices.
    /// </summary>
    private long? _BID_PRICE9;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"BID_PRICE9")]
    public long BidPrice9
    {
      get => _BID_PRICE9 ?? default;
      set => _BID_PRICE9 = value;
    }
    public bool ShouldSerializeBidPrice9() => _BID_PRICE9 != null;
    public void ResetBidPrice9() => _BID_PRICE9 = null;

    /// <summary>
    /// Bid quantities run from BidQty10 at field 76, tag 608, written E0 04, to BidQty9 at 90,
    /// again in text order of the levels.
    /// </summary>
    private long? _BID_QTY10;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"BID_QTY10")]
    public long BidQty10
    {
      get => _BID_QTY10 ?? default;
      set => _BID_QTY10 = value;
    }
    public bool ShouldSerializeBidQty10() => _BID_QTY10 != null;
    public void ResetBidQty10() => _BID_QTY10 = null;

    private long? _BID_QTY11;
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"BID_QTY11")]
    public long BidQty11
    {
      get => _BID_QTY11 ?? default;
      set => _BID_QTY11 = value;
    }
    public bool ShouldSerializeBidQty11() => _BID_QTY11 != null;
    public void ResetBidQty11() => _BID_QTY11 = null;

    /// <summary>
    /// BidQty12 is field 78, tag 624, written F0 04.
    /// </summary>
    private long? _BID_QTY12;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"BID_QTY12")]
    public long BidQty12
    {
      get => _BID_QTY12 ?? default;
      set => _BID_QTY12 = value;
    }
    public bool ShouldSerializeBidQty12() => _BID_QTY12 != null;
    public void ResetBidQty12() => _BID_QTY12 = null;

    private long? _BID_QTY13;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"BID_QTY13")]
    public long BidQty13
    {
      get => _BID_QTY13 ?? default;
      set => _BID_QTY13 = value;
    }
    public bool ShouldSerializeBidQty13() => _BID_QTY13 != null;
    public void ResetBidQty13() => _BID_QTY13 = null;

    private long? _BID_QTY14;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"BID_QTY14")]
    public long BidQty14
    {
      get => _BID_QTY14 ?? default;
      set => _BID_QTY14 = value;
    }
    public bool ShouldSerializeBidQty14() => _BID_QTY14 != null;
    public void ResetBidQty14() => _BID_QTY14 = null;

    /// <summary>
    /// Setting BidQty15 to a value and then to 0 leaves it present with 0. Only ResetBidQty15 makes
    /// ShouldSerializeBidQty15 false, so that protobuf-net skips it.
    /// </summary>
    private long? _BID_QTY15;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"BID_QTY15")]
    public long BidQty15
    {
      get => _BID_QTY15 ?? default;
      set => _BID_QTY15 = value;
    }
    public bool ShouldSerializeBidQty15() => _BID_QTY15 != null;
    public void ResetBidQty15() => _BID_QTY15 = null;

    private long? _BID_QTY16;
    [global::ProtoBuf.ProtoMember(82, IsRequired = false, Name=@"BID_QTY16")]
    public long BidQty16
    {
      get => _BID_QTY16 ?? default;
      set => _BID_QTY16 = value;
    }
    public bool ShouldSerializeBidQty16() => _BID_QTY16 != null;
    public void ResetBidQty16() => _BID_QTY16 = null;

    /// <summary>
    /// BidQty17 is field 83, tag 664, written 98 05.
    /// </summary>
    private long? _BID_QTY17;
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"BID_QTY17")]
    public long BidQty17
    {
      get => _BID_QTY17 ?? default;
      set => _BID_QTY17 = value;
    }
    public bool ShouldSerializeBidQty17() => _BID_QTY17 != null;
    public void ResetBidQty17() => _BID_QTY17 = null;

    private long? _BID_QTY18;
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"BID_QTY18")]
    public long BidQty18
    {
      get => _BID_QTY18 ?? default;
      set => _BID_QTY18 = value;
    }
    public bool ShouldSerializeBidQty18() => _BID_QTY18 != null;
    public void ResetBidQty18() => _BID_QTY18 = null;

    private long? _BID_QTY19;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"BID_QTY19")]
    public long BidQty19
    {
      get => _BID_QTY19 ?? default;
      set => _BID_QTY19 = value;
    }
    public bool ShouldSerializeBidQty19() => _BID_QTY19 != null;
    public void ResetBidQty19() => _BID_QTY19 = null;

    /// <summary>
    /// BidQty20 is field 86, tag 688, written B0 05, the last two-digit level.
    /// </summary>
    private long? _BID_QTY20;
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"BID_QTY20")]
    public long BidQty20
    {
      get => _BID_QTY20 ?? default;
      set => _BID_QTY20 = value;
    }
    public bool ShouldSerializeBidQty20() => _BID_QTY20 != null;
    public void ResetBidQty20() => _BID_QTY20 = null;

    /// <summary>
    /// BidQty6 is field 87, tag 696, written B8 05.
    /// </summary>
    private long? _BID_QTY6;
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"BID_QTY6")]
    public long BidQty6
    {
      get => _BID_QTY6 ?? default;
      set => _BID_QTY6 = value;
    }
    public bool ShouldSerializeBidQty6() => _BID_QTY6 != null;
    public void ResetBidQty6() => _BID_QTY6 = null;

    private long? _BID_QTY7;
    [global::ProtoBuf.ProtoMember(88, IsRequired = false, Name=@"BID_QTY7")]
    public long BidQty7
    {
      get => _BID_QTY7 ?? default;
      set => _BID_QTY7 = value;
    }
    public bool ShouldSerializeBidQty7() => _BID_QTY7 != null;
    public void ResetBidQty7() => _BID_QTY7 = null;

    /// <summary>
    /// BidQty8 is field 89, tag 712, written C8 05.
    /// </summary>
    private long? _BID_QTY8;
    [global::ProtoBuf.ProtoMember(89, IsRequired = false, Name=@"BID_QTY8")]
    public long BidQty8
    {
      get => _BID_QTY8 ?? default;
      set => _BID_QTY8 = value;
    }
    public bool ShouldSerializeBidQty8() => _BID_QTY8 != null;
    public void ResetBidQty8() => _BID_QTY8 = null;

    /// <summary>
    /// BidQty9 holds the highest number in the message, 90. Its tag 720 is written D0 05.
    /// </summary>
    private long? _BID_QTY9;
    [global::ProtoBuf.ProtoMember(90, IsRequired = false, Name=@"BID_QTY9")]
    public long BidQty9
    {
      get => _BID_QTY9 ?? default;
      set => _BID_QTY9 = value;
    }
    public bool ShouldSerializeBidQty9() => _BID_QTY9 != null;
    public void ResetBidQty9() => _BID_QTY9 = null;

    /// <summary>
    /// Any field number this class does not declare, for example one above 90, is kept here on read
    /// and written back on the next serialization, so a message passed through does not lose it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reached only through an IExtensible reference, which is
    /// how protobuf-net calls it. It passes the field by ref, so a store created on request is kept
    /// on this instance.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
