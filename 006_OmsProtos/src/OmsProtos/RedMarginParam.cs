// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"red_margin_param")]
  public partial class RedMarginParam : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Parameterless, as protobuf-net requires to build an instance before filling it from the
    /// wire. A new object has every member in this file unset, the custom members at 0 and no
    /// extension data.
    /// </summary>
    public RedMarginParam() {}
    
    /// <summary>
    /// One nullable double per wire field. Null is the only marker of "not sent", because 0 is a
    /// valid value for each amount here.
    /// </summary>
    private double? _ADDITIONAL_MARGIN;
    /// <summary>
    /// Tag 1 is permanent. Peers decode this value by number, not by the ADDITIONAL_MARGIN name, so
    /// changing it swaps data with whatever member holds the new number on their side.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ADDITIONAL_MARGIN")]
    public double AdditionalMargin
    {
      // Reads 0 when unset, so a caller that adds members together gets the same 0 from an omitted
      // field as from an explicit zero.
      get => _ADDITIONAL_MARGIN ?? default;
      // Setting marks the field present; on serialize, the key byte (1<<3)|1 = 0x09 and eight
      // value bytes are written.
      set => _ADDITIONAL_MARGIN = value;
    }
    /// <summary>
    /// protobuf-net calls this before writing tag 1 and writes the field only when it returns true.
    /// </summary>
    public bool ShouldSerializeAdditionalMargin() => _ADDITIONAL_MARGIN != null;
    /// <summary>
    /// Clears presence so the field is omitted. Assigning 0 instead would still write nine bytes.
    /// </summary>
    public void ResetAdditionalMargin() => _ADDITIONAL_MARGIN = null;

    private double? _ADDITIONAL_SCRIP_BASKET;
    /// <summary>
    /// Key 0x11 = (2&lt;&lt;3)|1. This member and tags 48–53 are separate fields, so a sender that
    /// fills only the ADDITIONAL_SCRIP_BASKET_* values leaves this one at 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET")]
    public double AdditionalScripBasket
    {
      get => _ADDITIONAL_SCRIP_BASKET ?? default;
      set => _ADDITIONAL_SCRIP_BASKET = value;
    }
    /// <summary>
    /// False for a new object and after ResetAdditionalScripBasket; true after any assignment or
    /// after tag 2 is read from the wire.
    /// </summary>
    public bool ShouldSerializeAdditionalScripBasket() => _ADDITIONAL_SCRIP_BASKET != null;
    public void ResetAdditionalScripBasket() => _ADDITIONAL_SCRIP_BASKET = null;

    private double? _BROKERAGE;
    /// <summary>
    /// Tag 3, key 0x19. Brokerage is independent of the BrokerageEqCustom to BrokerageComCustom
    /// members in RedMarginParam.Custom.cs, and no code here derives one from the others.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BROKERAGE")]
    public double Brokerage
    {
      get => _BROKERAGE ?? default;
      set => _BROKERAGE = value;
    }
    /// <summary>
    /// Brokerage never reads as null, so this method is the only way to learn whether tag 3
    /// arrived.
    /// </summary>
    public bool ShouldSerializeBrokerage() => _BROKERAGE != null;
    public void ResetBrokerage() => _BROKERAGE = null;

    private double? _CAC_BUY_USED;
    /// <summary>
    /// CAC_BUY_USED and CAC_SELL_CREDIT (tags 4 and 5, keys 0x21 and 0x29) are kept exactly as
    /// sent; this class does no arithmetic between them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CAC_BUY_USED")]
    public double CacBuyUsed
    {
      get => _CAC_BUY_USED ?? default;
      set => _CAC_BUY_USED = value;
    }
    public bool ShouldSerializeCacBuyUsed() => _CAC_BUY_USED != null;
    public void ResetCacBuyUsed() => _CAC_BUY_USED = null;

    private double? _CAC_SELL_CREDIT;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CAC_SELL_CREDIT")]
    public double CacSellCredit
    {
      get => _CAC_SELL_CREDIT ?? default;
      set => _CAC_SELL_CREDIT = value;
    }
    public bool ShouldSerializeCacSellCredit() => _CAC_SELL_CREDIT != null;
    public void ResetCacSellCredit() => _CAC_SELL_CREDIT = null;

    private double? _CASH_COLLATERAL;
    /// <summary>
    /// Tag 6, key 0x31. The collateral members at tags 6, 7, 12, 17 and 18 are stored separately,
    /// and none is computed from another in this class.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CASH_COLLATERAL")]
    public double CashCollateral
    {
      // Example: CashCollateral = 2500.75 serializes as 0x31 plus eight IEEE 754 bytes, and a
      // round trip returns the same double bit for bit.
      get => _CASH_COLLATERAL ?? default;
      set => _CASH_COLLATERAL = value;
    }
    public bool ShouldSerializeCashCollateral() => _CASH_COLLATERAL != null;
    public void ResetCashCollateral() => _CASH_COLLATERAL = null;

    private double? _COLLATERAL;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"COLLATERAL")]
    public double Collateral
    {
      get => _COLLATERAL ?? default;
      set => _COLLATERAL = value;
    }
    public bool ShouldSerializeCollateral() => _COLLATERAL != null;
    public void ResetCollateral() => _COLLATERAL = null;

    private double? _DELIVERY_MARGIN;
    /// <summary>
    /// Tag 8, key 0x41. The INTRADAY and MARGIN variants at tags 54 and 55, plus
    /// DeliveryMarginCustom at tag 144, are distinct fields alongside this one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DELIVERY_MARGIN")]
    public double DeliveryMargin
    {
      get => _DELIVERY_MARGIN ?? default;
      set => _DELIVERY_MARGIN = value;
    }
    public bool ShouldSerializeDeliveryMargin() => _DELIVERY_MARGIN != null;
    public void ResetDeliveryMargin() => _DELIVERY_MARGIN = null;

    /// <summary>
    /// Tag 9, key 0x49. These getters only read the backing field, so reading an unset value does
    /// not make it present.
    /// </summary>
    private double? _EXPIRY_MARGIN;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EXPIRY_MARGIN")]
    public double ExpiryMargin
    {
      get => _EXPIRY_MARGIN ?? default;
      set => _EXPIRY_MARGIN = value;
    }
    public bool ShouldSerializeExpiryMargin() => _EXPIRY_MARGIN != null;
    public void ResetExpiryMargin() => _EXPIRY_MARGIN = null;

    private double? _EXPOSURE;
    /// <summary>
    /// Tag 10, key 0x51. The exposure variants at tags 56–61 and the custom ones at 140–142 are not
    /// added into this value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"EXPOSURE")]
    public double Exposure
    {
      get => _EXPOSURE ?? default;
      set => _EXPOSURE = value;
    }
    public bool ShouldSerializeExposure() => _EXPOSURE != null;
    public void ResetExposure() => _EXPOSURE = null;

    private double? _FUT_MTOM;
    /// <summary>
    /// Tag 11, key 0x59. Negative values need no special handling, because a double is sent as raw
    /// IEEE 754 bits: eight bytes whatever its sign.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"FUT_MTOM")]
    public double FutMtom
    {
      get => _FUT_MTOM ?? default;
      set => _FUT_MTOM = value;
    }
    public bool ShouldSerializeFutMtom() => _FUT_MTOM != null;
    public void ResetFutMtom() => _FUT_MTOM = null;

    private double? _GROSS_COLLATERAL;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"GROSS_COLLATERAL")]
    public double GrossCollateral
    {
      get => _GROSS_COLLATERAL ?? default;
      set => _GROSS_COLLATERAL = value;
    }
    public bool ShouldSerializeGrossCollateral() => _GROSS_COLLATERAL != null;
    public void ResetGrossCollateral() => _GROSS_COLLATERAL = null;

    private double? _GROSS_EXPOSURE;
    /// <summary>
    /// Tags 13 and 14 (keys 0x69 and 0x71) carry the gross exposure and its DER counterpart as two
    /// separate values that nothing here keeps consistent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"GROSS_EXPOSURE")]
    public double GrossExposure
    {
      get => _GROSS_EXPOSURE ?? default;
      set => _GROSS_EXPOSURE = value;
    }
    public bool ShouldSerializeGrossExposure() => _GROSS_EXPOSURE != null;
    public void ResetGrossExposure() => _GROSS_EXPOSURE = null;

    private double? _GROSS_EXPOSURE_DER;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"GROSS_EXPOSURE_DER")]
    public double GrossExposureDer
    {
      get => _GROSS_EXPOSURE_DER ?? default;
      set => _GROSS_EXPOSURE_DER = value;
    }
    public bool ShouldSerializeGrossExposureDer() => _GROSS_EXPOSURE_DER != null;
    public void ResetGrossExposureDer() => _GROSS_EXPOSURE_DER = null;

    private double? _MARGIN_PROTECTION;
    /// <summary>
    /// Tag 15 (key 0x79) is the last one-byte key; the _BO and _HL variants at tags 63–70 fall in
    /// the two-byte range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"MARGIN_PROTECTION")]
    public double MarginProtection
    {
      get => _MARGIN_PROTECTION ?? default;
      set => _MARGIN_PROTECTION = value;
    }
    public bool ShouldSerializeMarginProtection() => _MARGIN_PROTECTION != null;
    public void ResetMarginProtection() => _MARGIN_PROTECTION = null;

    private double? _MARGIN_USED;
    /// <summary>
    /// From tag 16 each key takes two bytes: (16&lt;&lt;3)|1 = 129 encodes as 0x81 0x01, so a set
    /// double costs ten bytes instead of nine.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"MARGIN_USED")]
    public double MarginUsed
    {
      // Copying this getter from another RedMarginParam turns an unset source into an explicit 0
      // that is present here. To keep absence, check ShouldSerializeMarginUsed on the source
      // first.
      get => _MARGIN_USED ?? default;
      set => _MARGIN_USED = value;
    }
    public bool ShouldSerializeMarginUsed() => _MARGIN_USED != null;
    public void ResetMarginUsed() => _MARGIN_USED = null;

    private double? _MF_CASH_COLLATERAL;
    /// <summary>
    /// MF_CASH_COLLATERAL and MF_COLLATERAL (tags 17 and 18) have separate presence, so Reset on
    /// one leaves the other as it was.
    /// </summary>
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"MF_CASH_COLLATERAL")]
    public double MfCashCollateral
    {
      get => _MF_CASH_COLLATERAL ?? default;
      set => _MF_CASH_COLLATERAL = value;
    }
    public bool ShouldSerializeMfCashCollateral() => _MF_CASH_COLLATERAL != null;
    public void ResetMfCashCollateral() => _MF_CASH_COLLATERAL = null;

    private double? _MF_COLLATERAL;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"MF_COLLATERAL")]
    public double MfCollateral
    {
      get => _MF_COLLATERAL ?? default;
      set => _MF_COLLATERAL = value;
    }
    public bool ShouldSerializeMfCollateral() => _MF_COLLATERAL != null;
    /// <summary>
    /// ResetMfCollateral after a deserialize drops tag 18 from the next write, even though the
    /// sender included it.
    /// </summary>
    public void ResetMfCollateral() => _MF_COLLATERAL = null;

    private double? _MR_COM_ALLOC;
    /// <summary>
    /// Tags 19–26 pair an ALLOC and a USED value for each of COM, DER, EQT and FX. The class keeps
    /// both as sent and checks no relation between them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"MR_COM_ALLOC")]
    public double MrComAlloc
    {
      get => _MR_COM_ALLOC ?? default;
      set => _MR_COM_ALLOC = value;
    }
    public bool ShouldSerializeMrComAlloc() => _MR_COM_ALLOC != null;
    public void ResetMrComAlloc() => _MR_COM_ALLOC = null;

    private double? _MR_COM_USED;
    /// <summary>
    /// Example: with MrComAlloc = 100 and MrComUsed = 40 the object holds just those two numbers;
    /// any difference, 60 here, is neither stored nor computed by this class.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"MR_COM_USED")]
    public double MrComUsed
    {
      get => _MR_COM_USED ?? default;
      set => _MR_COM_USED = value;
    }
    public bool ShouldSerializeMrComUsed() => _MR_COM_USED != null;
    public void ResetMrComUsed() => _MR_COM_USED = null;

    private double? _MR_DER_ALLOC;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"MR_DER_ALLOC")]
    public double MrDerAlloc
    {
      get => _MR_DER_ALLOC ?? default;
      set => _MR_DER_ALLOC = value;
    }
    public bool ShouldSerializeMrDerAlloc() => _MR_DER_ALLOC != null;
    public void ResetMrDerAlloc() => _MR_DER_ALLOC = null;

    private double? _MR_DER_USED;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"MR_DER_USED")]
    public double MrDerUsed
    {
      get => _MR_DER_USED ?? default;
      set => _MR_DER_USED = value;
    }
    public bool ShouldSerializeMrDerUsed() => _MR_DER_USED != null;
    public void ResetMrDerUsed() => _MR_DER_USED = null;

    private double? _MR_EQT_ALLOC;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"MR_EQT_ALLOC")]
    public double MrEqtAlloc
    {
      get => _MR_EQT_ALLOC ?? default;
      set => _MR_EQT_ALLOC = value;
    }
    public bool ShouldSerializeMrEqtAlloc() => _MR_EQT_ALLOC != null;
    public void ResetMrEqtAlloc() => _MR_EQT_ALLOC = null;

    private double? _MR_EQT_USED;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"MR_EQT_USED")]
    public double MrEqtUsed
    {
      get => _MR_EQT_USED ?? default;
      set => _MR_EQT_USED = value;
    }
    public bool ShouldSerializeMrEqtUsed() => _MR_EQT_USED != null;
    public void ResetMrEqtUsed() => _MR_EQT_USED = null;

    private double? _MR_FX_ALLOC;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"MR_FX_ALLOC")]
    public double MrFxAlloc
    {
      get => _MR_FX_ALLOC ?? default;
      set => _MR_FX_ALLOC = value;
    }
    public bool ShouldSerializeMrFxAlloc() => _MR_FX_ALLOC != null;
    public void ResetMrFxAlloc() => _MR_FX_ALLOC = null;

    private double? _MR_FX_USED;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"MR_FX_USED")]
    public double MrFxUsed
    {
      get => _MR_FX_USED ?? default;
      set => _MR_FX_USED = value;
    }
    public bool ShouldSerializeMrFxUsed() => _MR_FX_USED != null;
    public void ResetMrFxUsed() => _MR_FX_USED = null;

    private double? _MR_SELL_CREDIT;
    /// <summary>
    /// Tags 27 and 28 keep the sell credit and its T1 variant apart; setting one leaves the other
    /// unset.
    /// </summary>
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"MR_SELL_CREDIT")]
    public double MrSellCredit
    {
      get => _MR_SELL_CREDIT ?? default;
      set => _MR_SELL_CREDIT = value;
    }
    public bool ShouldSerializeMrSellCredit() => _MR_SELL_CREDIT != null;
    public void ResetMrSellCredit() => _MR_SELL_CREDIT = null;

    private double? _MR_T1_SELL_CREDIT;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"MR_T1_SELL_CREDIT")]
    public double MrT1SellCredit
    {
      get => _MR_T1_SELL_CREDIT ?? default;
      set => _MR_T1_SELL_CREDIT = value;
    }
    public bool ShouldSerializeMrT1SellCredit() => _MR_T1_SELL_CREDIT != null;
    public void ResetMrT1SellCredit() => _MR_T1_SELL_CREDIT = null;

    private double? _NOV;
    /// <summary>
    /// Key (29&lt;&lt;3)|1 = 233, written as the two bytes 0xE9 0x01.
    /// </summary>
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"NOV")]
    public double Nov
    {
      get => _NOV ?? default;
      set => _NOV = value;
    }
    public bool ShouldSerializeNov() => _NOV != null;
    public void ResetNov() => _NOV = null;

    private double? _PEAK_MARGIN;
    /// <summary>
    /// A single stored number: each assignment overwrites the previous one, and no earlier value is
    /// kept.
    /// </summary>
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"PEAK_MARGIN")]
    public double PeakMargin
    {
      get => _PEAK_MARGIN ?? default;
      set => _PEAK_MARGIN = value;
    }
    public bool ShouldSerializePeakMargin() => _PEAK_MARGIN != null;
    public void ResetPeakMargin() => _PEAK_MARGIN = null;

    private double? _PREMIUM;
    /// <summary>
    /// Tag 31. Premium sits beside PremiumComMargin (32), the intraday and margin variants (72–76)
    /// and five custom premiums (127–131), each its own field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"PREMIUM")]
    public double Premium
    {
      get => _PREMIUM ?? default;
      set => _PREMIUM = value;
    }
    public bool ShouldSerializePremium() => _PREMIUM != null;
    public void ResetPremium() => _PREMIUM = null;

    private double? _PREMIUM_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"PREMIUM_COM_MARGIN")]
    public double PremiumComMargin
    {
      get => _PREMIUM_COM_MARGIN ?? default;
      set => _PREMIUM_COM_MARGIN = value;
    }
    public bool ShouldSerializePremiumComMargin() => _PREMIUM_COM_MARGIN != null;
    public void ResetPremiumComMargin() => _PREMIUM_COM_MARGIN = null;

    private double? _REALIZED;
    /// <summary>
    /// Tags 33–36 hold the overall realized value and its COM, DER and EQ margin variants; a
    /// further BO, HL, INTRADAY, CAC and MARGIN set runs from 77 to 90.
    /// </summary>
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"REALIZED")]
    public double Realized
    {
      get => _REALIZED ?? default;
      set => _REALIZED = value;
    }
    public bool ShouldSerializeRealized() => _REALIZED != null;
    public void ResetRealized() => _REALIZED = null;

    private double? _REALIZED_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"REALIZED_COM_MARGIN")]
    public double RealizedComMargin
    {
      get => _REALIZED_COM_MARGIN ?? default;
      set => _REALIZED_COM_MARGIN = value;
    }
    public bool ShouldSerializeRealizedComMargin() => _REALIZED_COM_MARGIN != null;
    public void ResetRealizedComMargin() => _REALIZED_COM_MARGIN = null;

    private double? _REALIZED_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"REALIZED_DER_MARGIN")]
    public double RealizedDerMargin
    {
      get => _REALIZED_DER_MARGIN ?? default;
      set => _REALIZED_DER_MARGIN = value;
    }
    public bool ShouldSerializeRealizedDerMargin() => _REALIZED_DER_MARGIN != null;
    public void ResetRealizedDerMargin() => _REALIZED_DER_MARGIN = null;

    private double? _REALIZED_EQ_MARGIN;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"REALIZED_EQ_MARGIN")]
    public double RealizedEqMargin
    {
      get => _REALIZED_EQ_MARGIN ?? default;
      set => _REALIZED_EQ_MARGIN = value;
    }
    public bool ShouldSerializeRealizedEqMargin() => _REALIZED_EQ_MARGIN != null;
    public void ResetRealizedEqMargin() => _REALIZED_EQ_MARGIN = null;

    /// <summary>
    /// This is the only member in this file that is not a double. It is a long sent as a varint
    /// under key (37&lt;&lt;3)|0 = 296, the bytes 0xA8 0x02.
    /// </summary>
    private long? _SCRIP_BASKET;
    /// <summary>
    /// Under protobuf-net's default two's-complement format, a value of 5 takes one byte, while a
    /// negative value such as -1 takes ten, because it is sign-extended to 64 bits.
    /// </summary>
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"SCRIP_BASKET")]
    public long ScripBasket
    {
      get => _SCRIP_BASKET ?? default;
      set => _SCRIP_BASKET = value;
    }
    /// <summary>
    /// Presence works exactly as for the doubles: true once any long, including 0L, has been
    /// assigned or received.
    /// </summary>
    public bool ShouldSerializeScripBasket() => _SCRIP_BASKET != null;
    public void ResetScripBasket() => _SCRIP_BASKET = null;

    private double? _SPAN;
    /// <summary>
    /// Tag 38. SpanComMargin (39), the intraday and margin variants at 94–98 and the custom spans
    /// at 122–126 are separate fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"SPAN")]
    public double Span
    {
      get => _SPAN ?? default;
      set => _SPAN = value;
    }
    public bool ShouldSerializeSpan() => _SPAN != null;
    public void ResetSpan() => _SPAN = null;

    private double? _SPAN_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"SPAN_COM_MARGIN")]
    public double SpanComMargin
    {
      get => _SPAN_COM_MARGIN ?? default;
      set => _SPAN_COM_MARGIN = value;
    }
    public bool ShouldSerializeSpanComMargin() => _SPAN_COM_MARGIN != null;
    public void ResetSpanComMargin() => _SPAN_COM_MARGIN = null;

    private double? _TENDER_MARGIN;
    /// <summary>
    /// Tag 40. Tender margin also has INTRADAY and MARGIN variants at 103 and 104, and
    /// TenderMarginCustom at 143.
    /// </summary>
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"TENDER_MARGIN")]
    public double TenderMargin
    {
      get => _TENDER_MARGIN ?? default;
      set => _TENDER_MARGIN = value;
    }
    public bool ShouldSerializeTenderMargin() => _TENDER_MARGIN != null;
    public void ResetTenderMargin() => _TENDER_MARGIN = null;

    private double? _UNREALIZED;
    /// <summary>
    /// Tags 41–44 mirror 33–36 for unrealized values: an overall figure plus COM, DER and EQ margin
    /// members.
    /// </summary>
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"UNREALIZED")]
    public double Unrealized
    {
      get => _UNREALIZED ?? default;
      set => _UNREALIZED = value;
    }
    public bool ShouldSerializeUnrealized() => _UNREALIZED != null;
    public void ResetUnrealized() => _UNREALIZED = null;

    private double? _UNREALIZED_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"UNREALIZED_COM_MARGIN")]
    public double UnrealizedComMargin
    {
      get => _UNREALIZED_COM_MARGIN ?? default;
      set => _UNREALIZED_COM_MARGIN = value;
    }
    public bool ShouldSerializeUnrealizedComMargin() => _UNREALIZED_COM_MARGIN != null;
    public void ResetUnrealizedComMargin() => _UNREALIZED_COM_MARGIN = null;

    private double? _UNREALIZED_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"UNREALIZED_DER_MARGIN")]
    public double UnrealizedDerMargin
    {
      get => _UNREALIZED_DER_MARGIN ?? default;
      set => _UNREALIZED_DER_MARGIN = value;
    }
    public bool ShouldSerializeUnrealizedDerMargin() => _UNREALIZED_DER_MARGIN != null;
    public void ResetUnrealizedDerMargin() => _UNREALIZED_DER_MARGIN = null;

    private double? _UNREALIZED_EQ_MARGIN;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"UNREALIZED_EQ_MARGIN")]
    public double UnrealizedEqMargin
    {
      get => _UNREALIZED_EQ_MARGIN ?? default;
      set => _UNREALIZED_EQ_MARGIN = value;
    }
    public bool ShouldSerializeUnrealizedEqMargin() => _UNREALIZED_EQ_MARGIN != null;
    public void ResetUnrealizedEqMargin() => _UNREALIZED_EQ_MARGIN = null;

    private double? _VAR_ELM;
    /// <summary>
    /// Key (45&lt;&lt;3)|1 = 361, bytes 0xE9 0x02. VAR_ELM has EQ variants at 111–113 and
    /// VarElmEqCustom at 136.
    /// </summary>
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"VAR_ELM")]
    public double VarElm
    {
      get => _VAR_ELM ?? default;
      set => _VAR_ELM = value;
    }
    public bool ShouldSerializeVarElm() => _VAR_ELM != null;
    public void ResetVarElm() => _VAR_ELM = null;

    /// <summary>
    /// Tags 1–45 run alphabetically by name, and tags 46–113 start a second alphabetical run. The
    /// wire uses only the numbers, so moving declarations is harmless as long as each tag stays
    /// with its member.
    /// </summary>
    private double? _ADDITIONAL_MARGIN_INTRADAY;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"ADDITIONAL_MARGIN_INTRADAY")]
    public double AdditionalMarginIntraday
    {
      get => _ADDITIONAL_MARGIN_INTRADAY ?? default;
      set => _ADDITIONAL_MARGIN_INTRADAY = value;
    }
    public bool ShouldSerializeAdditionalMarginIntraday() => _ADDITIONAL_MARGIN_INTRADAY != null;
    public void ResetAdditionalMarginIntraday() => _ADDITIONAL_MARGIN_INTRADAY = null;

    private double? _ADDITIONAL_MARGIN_MARGIN;
    /// <summary>
    /// Tag 47 stands apart from AdditionalMargin (1), its INTRADAY twin (46) and
    /// AdditionalMarginCustom (146); all four have their own presence.
    /// </summary>
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"ADDITIONAL_MARGIN_MARGIN")]
    public double AdditionalMarginMargin
    {
      get => _ADDITIONAL_MARGIN_MARGIN ?? default;
      set => _ADDITIONAL_MARGIN_MARGIN = value;
    }
    public bool ShouldSerializeAdditionalMarginMargin() => _ADDITIONAL_MARGIN_MARGIN != null;
    public void ResetAdditionalMarginMargin() => _ADDITIONAL_MARGIN_MARGIN = null;

    private double? _ADDITIONAL_SCRIP_BASKET_COM_INTRADAY;
    /// <summary>
    /// Tags 48–53 hold INTRADAY and MARGIN values of the additional scrip basket for COM, DER and
    /// FX: six fields with no EQ entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_COM_INTRADAY")]
    public double AdditionalScripBasketComIntraday
    {
      get => _ADDITIONAL_SCRIP_BASKET_COM_INTRADAY ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_COM_INTRADAY = value;
    }
    public bool ShouldSerializeAdditionalScripBasketComIntraday() => _ADDITIONAL_SCRIP_BASKET_COM_INTRADAY != null;
    public void ResetAdditionalScripBasketComIntraday() => _ADDITIONAL_SCRIP_BASKET_COM_INTRADAY = null;

    private double? _ADDITIONAL_SCRIP_BASKET_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_COM_MARGIN")]
    public double AdditionalScripBasketComMargin
    {
      get => _ADDITIONAL_SCRIP_BASKET_COM_MARGIN ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_COM_MARGIN = value;
    }
    public bool ShouldSerializeAdditionalScripBasketComMargin() => _ADDITIONAL_SCRIP_BASKET_COM_MARGIN != null;
    public void ResetAdditionalScripBasketComMargin() => _ADDITIONAL_SCRIP_BASKET_COM_MARGIN = null;

    private double? _ADDITIONAL_SCRIP_BASKET_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_DER_INTRADAY")]
    public double AdditionalScripBasketDerIntraday
    {
      get => _ADDITIONAL_SCRIP_BASKET_DER_INTRADAY ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_DER_INTRADAY = value;
    }
    public bool ShouldSerializeAdditionalScripBasketDerIntraday() => _ADDITIONAL_SCRIP_BASKET_DER_INTRADAY != null;
    public void ResetAdditionalScripBasketDerIntraday() => _ADDITIONAL_SCRIP_BASKET_DER_INTRADAY = null;

    private double? _ADDITIONAL_SCRIP_BASKET_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_DER_MARGIN")]
    public double AdditionalScripBasketDerMargin
    {
      get => _ADDITIONAL_SCRIP_BASKET_DER_MARGIN ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_DER_MARGIN = value;
    }
    public bool ShouldSerializeAdditionalScripBasketDerMargin() => _ADDITIONAL_SCRIP_BASKET_DER_MARGIN != null;
    public void ResetAdditionalScripBasketDerMargin() => _ADDITIONAL_SCRIP_BASKET_DER_MARGIN = null;

    private double? _ADDITIONAL_SCRIP_BASKET_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_FX_INTRADAY")]
    public double AdditionalScripBasketFxIntraday
    {
      get => _ADDITIONAL_SCRIP_BASKET_FX_INTRADAY ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_FX_INTRADAY = value;
    }
    public bool ShouldSerializeAdditionalScripBasketFxIntraday() => _ADDITIONAL_SCRIP_BASKET_FX_INTRADAY != null;
    public void ResetAdditionalScripBasketFxIntraday() => _ADDITIONAL_SCRIP_BASKET_FX_INTRADAY = null;

    private double? _ADDITIONAL_SCRIP_BASKET_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_FX_MARGIN")]
    public double AdditionalScripBasketFxMargin
    {
      get => _ADDITIONAL_SCRIP_BASKET_FX_MARGIN ?? default;
      set => _ADDITIONAL_SCRIP_BASKET_FX_MARGIN = value;
    }
    public bool ShouldSerializeAdditionalScripBasketFxMargin() => _ADDITIONAL_SCRIP_BASKET_FX_MARGIN != null;
    public void ResetAdditionalScripBasketFxMargin() => _ADDITIONAL_SCRIP_BASKET_FX_MARGIN = null;

    /// <summary>
    /// A received message that omits tag 54 leaves this field null, so
    /// ShouldSerializeDeliveryMarginIntraday returns false and re-serializing the object omits it
    /// again.
    /// </summary>
    private double? _DELIVERY_MARGIN_INTRADAY;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"DELIVERY_MARGIN_INTRADAY")]
    public double DeliveryMarginIntraday
    {
      get => _DELIVERY_MARGIN_INTRADAY ?? default;
      set => _DELIVERY_MARGIN_INTRADAY = value;
    }
    public bool ShouldSerializeDeliveryMarginIntraday() => _DELIVERY_MARGIN_INTRADAY != null;
    public void ResetDeliveryMarginIntraday() => _DELIVERY_MARGIN_INTRADAY = null;

    private double? _DELIVERY_MARGIN_MARGIN;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"DELIVERY_MARGIN_MARGIN")]
    public double DeliveryMarginMargin
    {
      get => _DELIVERY_MARGIN_MARGIN ?? default;
      set => _DELIVERY_MARGIN_MARGIN = value;
    }
    public bool ShouldSerializeDeliveryMarginMargin() => _DELIVERY_MARGIN_MARGIN != null;
    public void ResetDeliveryMarginMargin() => _DELIVERY_MARGIN_MARGIN = null;

    private double? _EXPOSURE_COM_INTRADAY;
    /// <summary>
    /// Tags 56–61 hold INTRADAY and MARGIN exposure for COM, DER and FX. ExposureComIntraday = 0
    /// still marks tag 56 as present.
    /// </summary>
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"EXPOSURE_COM_INTRADAY")]
    public double ExposureComIntraday
    {
      get => _EXPOSURE_COM_INTRADAY ?? default;
      set => _EXPOSURE_COM_INTRADAY = value;
    }
    public bool ShouldSerializeExposureComIntraday() => _EXPOSURE_COM_INTRADAY != null;
    public void ResetExposureComIntraday() => _EXPOSURE_COM_INTRADAY = null;

    private double? _EXPOSURE_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"EXPOSURE_COM_MARGIN")]
    public double ExposureComMargin
    {
      get => _EXPOSURE_COM_MARGIN ?? default;
      set => _EXPOSURE_COM_MARGIN = value;
    }
    public bool ShouldSerializeExposureComMargin() => _EXPOSURE_COM_MARGIN != null;
    public void ResetExposureComMargin() => _EXPOSURE_COM_MARGIN = null;

    private double? _EXPOSURE_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"EXPOSURE_DER_INTRADAY")]
    public double ExposureDerIntraday
    {
      get => _EXPOSURE_DER_INTRADAY ?? default;
      set => _EXPOSURE_DER_INTRADAY = value;
    }
    public bool ShouldSerializeExposureDerIntraday() => _EXPOSURE_DER_INTRADAY != null;
    public void ResetExposureDerIntraday() => _EXPOSURE_DER_INTRADAY = null;

    private double? _EXPOSURE_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"EXPOSURE_DER_MARGIN")]
    public double ExposureDerMargin
    {
      get => _EXPOSURE_DER_MARGIN ?? default;
      set => _EXPOSURE_DER_MARGIN = value;
    }
    public bool ShouldSerializeExposureDerMargin() => _EXPOSURE_DER_MARGIN != null;
    public void ResetExposureDerMargin() => _EXPOSURE_DER_MARGIN = null;

    private double? _EXPOSURE_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"EXPOSURE_FX_INTRADAY")]
    public double ExposureFxIntraday
    {
      get => _EXPOSURE_FX_INTRADAY ?? default;
      set => _EXPOSURE_FX_INTRADAY = value;
    }
    public bool ShouldSerializeExposureFxIntraday() => _EXPOSURE_FX_INTRADAY != null;
    public void ResetExposureFxIntraday() => _EXPOSURE_FX_INTRADAY = null;

    private double? _EXPOSURE_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"EXPOSURE_FX_MARGIN")]
    public double ExposureFxMargin
    {
      get => _EXPOSURE_FX_MARGIN ?? default;
      set => _EXPOSURE_FX_MARGIN = value;
    }
    public bool ShouldSerializeExposureFxMargin() => _EXPOSURE_FX_MARGIN != null;
    public void ResetExposureFxMargin() => _EXPOSURE_FX_MARGIN = null;

    /// <summary>
    /// Same name and type as MarginCurrentPerc in RedGetParamInput, but a different message and tag
    /// (62 here, 16 there); nothing links the two values.
    /// </summary>
    private double? _MARGIN_CURRENT_PERC;
    /// <summary>
    /// Key (62&lt;&lt;3)|1 = 497, bytes 0xF1 0x03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"MARGIN_CURRENT_PERC")]
    public double MarginCurrentPerc
    {
      get => _MARGIN_CURRENT_PERC ?? default;
      set => _MARGIN_CURRENT_PERC = value;
    }
    /// <summary>
    /// True only when tag 62 was assigned or received; the getter alone cannot show that.
    /// </summary>
    public bool ShouldSerializeMarginCurrentPerc() => _MARGIN_CURRENT_PERC != null;
    public void ResetMarginCurrentPerc() => _MARGIN_CURRENT_PERC = null;

    private double? _MARGIN_PROTECTION_COM_BO;
    /// <summary>
    /// Tags 63–70 hold BO and HL margin protection for COM, DER, EQ and FX, each apart from
    /// MarginProtection at tag 15.
    /// </summary>
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"MARGIN_PROTECTION_COM_BO")]
    public double MarginProtectionComBo
    {
      get => _MARGIN_PROTECTION_COM_BO ?? default;
      set => _MARGIN_PROTECTION_COM_BO = value;
    }
    public bool ShouldSerializeMarginProtectionComBo() => _MARGIN_PROTECTION_COM_BO != null;
    public void ResetMarginProtectionComBo() => _MARGIN_PROTECTION_COM_BO = null;

    private double? _MARGIN_PROTECTION_COM_HL;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"MARGIN_PROTECTION_COM_HL")]
    public double MarginProtectionComHl
    {
      get => _MARGIN_PROTECTION_COM_HL ?? default;
      set => _MARGIN_PROTECTION_COM_HL = value;
    }
    public bool ShouldSerializeMarginProtectionComHl() => _MARGIN_PROTECTION_COM_HL != null;
    public void ResetMarginProtectionComHl() => _MARGIN_PROTECTION_COM_HL = null;

    private double? _MARGIN_PROTECTION_DER_BO;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"MARGIN_PROTECTION_DER_BO")]
    public double MarginProtectionDerBo
    {
      get => _MARGIN_PROTECTION_DER_BO ?? default;
      set => _MARGIN_PROTECTION_DER_BO = value;
    }
    public bool ShouldSerializeMarginProtectionDerBo() => _MARGIN_PROTECTION_DER_BO != null;
    public void ResetMarginProtectionDerBo() => _MARGIN_PROTECTION_DER_BO = null;

    private double? _MARGIN_PROTECTION_DER_HL;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"MARGIN_PROTECTION_DER_HL")]
    public double MarginProtectionDerHl
    {
      get => _MARGIN_PROTECTION_DER_HL ?? default;
      set => _MARGIN_PROTECTION_DER_HL = value;
    }
    public bool ShouldSerializeMarginProtectionDerHl() => _MARGIN_PROTECTION_DER_HL != null;
    public void ResetMarginProtectionDerHl() => _MARGIN_PROTECTION_DER_HL = null;

    private double? _MARGIN_PROTECTION_EQ_BO;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"MARGIN_PROTECTION_EQ_BO")]
    public double MarginProtectionEqBo
    {
      get => _MARGIN_PROTECTION_EQ_BO ?? default;
      set => _MARGIN_PROTECTION_EQ_BO = value;
    }
    public bool ShouldSerializeMarginProtectionEqBo() => _MARGIN_PROTECTION_EQ_BO != null;
    public void ResetMarginProtectionEqBo() => _MARGIN_PROTECTION_EQ_BO = null;

    private double? _MARGIN_PROTECTION_EQ_HL;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"MARGIN_PROTECTION_EQ_HL")]
    public double MarginProtectionEqHl
    {
      get => _MARGIN_PROTECTION_EQ_HL ?? default;
      set => _MARGIN_PROTECTION_EQ_HL = value;
    }
    public bool ShouldSerializeMarginProtectionEqHl() => _MARGIN_PROTECTION_EQ_HL != null;
    public void ResetMarginProtectionEqHl() => _MARGIN_PROTECTION_EQ_HL = null;

    private double? _MARGIN_PROTECTION_FX_BO;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"MARGIN_PROTECTION_FX_BO")]
    public double MarginProtectionFxBo
    {
      get => _MARGIN_PROTECTION_FX_BO ?? default;
      set => _MARGIN_PROTECTION_FX_BO = value;
    }
    public bool ShouldSerializeMarginProtectionFxBo() => _MARGIN_PROTECTION_FX_BO != null;
    public void ResetMarginProtectionFxBo() => _MARGIN_PROTECTION_FX_BO = null;

    private double? _MARGIN_PROTECTION_FX_HL;
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"MARGIN_PROTECTION_FX_HL")]
    public double MarginProtectionFxHl
    {
      get => _MARGIN_PROTECTION_FX_HL ?? default;
      set => _MARGIN_PROTECTION_FX_HL = value;
    }
    public bool ShouldSerializeMarginProtectionFxHl() => _MARGIN_PROTECTION_FX_HL != null;
    public void ResetMarginProtectionFxHl() => _MARGIN_PROTECTION_FX_HL = null;

    private double? _MTOM_CURRENT_PERC;
    /// <summary>
    /// Tag 71 here, tag 19 in RedGetParamInput; as with MarginCurrentPerc, these are separate
    /// fields of separate messages.
    /// </summary>
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"MTOM_CURRENT_PERC")]
    public double MtomCurrentPerc
    {
      get => _MTOM_CURRENT_PERC ?? default;
      set => _MTOM_CURRENT_PERC = value;
    }
    public bool ShouldSerializeMtomCurrentPerc() => _MTOM_CURRENT_PERC != null;
    public void ResetMtomCurrentPerc() => _MTOM_CURRENT_PERC = null;

    private double? _PREMIUM_COM_INTRADAY;
    /// <summary>
    /// Key (72&lt;&lt;3)|1 = 577, bytes 0xC1 0x04.
    /// </summary>
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"PREMIUM_COM_INTRADAY")]
    public double PremiumComIntraday
    {
      get => _PREMIUM_COM_INTRADAY ?? default;
      set => _PREMIUM_COM_INTRADAY = value;
    }
    public bool ShouldSerializePremiumComIntraday() => _PREMIUM_COM_INTRADAY != null;
    public void ResetPremiumComIntraday() => _PREMIUM_COM_INTRADAY = null;

    private double? _PREMIUM_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"PREMIUM_DER_INTRADAY")]
    public double PremiumDerIntraday
    {
      get => _PREMIUM_DER_INTRADAY ?? default;
      set => _PREMIUM_DER_INTRADAY = value;
    }
    public bool ShouldSerializePremiumDerIntraday() => _PREMIUM_DER_INTRADAY != null;
    public void ResetPremiumDerIntraday() => _PREMIUM_DER_INTRADAY = null;

    private double? _PREMIUM_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"PREMIUM_DER_MARGIN")]
    public double PremiumDerMargin
    {
      get => _PREMIUM_DER_MARGIN ?? default;
      set => _PREMIUM_DER_MARGIN = value;
    }
    public bool ShouldSerializePremiumDerMargin() => _PREMIUM_DER_MARGIN != null;
    public void ResetPremiumDerMargin() => _PREMIUM_DER_MARGIN = null;

    private double? _PREMIUM_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"PREMIUM_FX_INTRADAY")]
    public double PremiumFxIntraday
    {
      get => _PREMIUM_FX_INTRADAY ?? default;
      set => _PREMIUM_FX_INTRADAY = value;
    }
    public bool ShouldSerializePremiumFxIntraday() => _PREMIUM_FX_INTRADAY != null;
    public void ResetPremiumFxIntraday() => _PREMIUM_FX_INTRADAY = null;

    private double? _PREMIUM_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"PREMIUM_FX_MARGIN")]
    public double PremiumFxMargin
    {
      get => _PREMIUM_FX_MARGIN ?? default;
      set => _PREMIUM_FX_MARGIN = value;
    }
    public bool ShouldSerializePremiumFxMargin() => _PREMIUM_FX_MARGIN != null;
    public void ResetPremiumFxMargin() => _PREMIUM_FX_MARGIN = null;

    private double? _REALIZED_COM_BO;
    /// <summary>
    /// Tags 77–89 hold the realized BO, HL, INTRADAY and CAC members. RealizedFxMargin follows at
    /// 90, while its COM, DER and EQ counterparts are tags 34–36.
    /// </summary>
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"REALIZED_COM_BO")]
    public double RealizedComBo
    {
      get => _REALIZED_COM_BO ?? default;
      set => _REALIZED_COM_BO = value;
    }
    public bool ShouldSerializeRealizedComBo() => _REALIZED_COM_BO != null;
    public void ResetRealizedComBo() => _REALIZED_COM_BO = null;

    private double? _REALIZED_COM_HL;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"REALIZED_COM_HL")]
    public double RealizedComHl
    {
      get => _REALIZED_COM_HL ?? default;
      set => _REALIZED_COM_HL = value;
    }
    public bool ShouldSerializeRealizedComHl() => _REALIZED_COM_HL != null;
    public void ResetRealizedComHl() => _REALIZED_COM_HL = null;

    private double? _REALIZED_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"REALIZED_COM_INTRADAY")]
    public double RealizedComIntraday
    {
      get => _REALIZED_COM_INTRADAY ?? default;
      set => _REALIZED_COM_INTRADAY = value;
    }
    public bool ShouldSerializeRealizedComIntraday() => _REALIZED_COM_INTRADAY != null;
    public void ResetRealizedComIntraday() => _REALIZED_COM_INTRADAY = null;

    private double? _REALIZED_DER_BO;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"REALIZED_DER_BO")]
    public double RealizedDerBo
    {
      get => _REALIZED_DER_BO ?? default;
      set => _REALIZED_DER_BO = value;
    }
    public bool ShouldSerializeRealizedDerBo() => _REALIZED_DER_BO != null;
    public void ResetRealizedDerBo() => _REALIZED_DER_BO = null;

    private double? _REALIZED_DER_HL;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"REALIZED_DER_HL")]
    public double RealizedDerHl
    {
      get => _REALIZED_DER_HL ?? default;
      set => _REALIZED_DER_HL = value;
    }
    public bool ShouldSerializeRealizedDerHl() => _REALIZED_DER_HL != null;
    public void ResetRealizedDerHl() => _REALIZED_DER_HL = null;

    private double? _REALIZED_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(82, IsRequired = false, Name=@"REALIZED_DER_INTRADAY")]
    public double RealizedDerIntraday
    {
      get => _REALIZED_DER_INTRADAY ?? default;
      set => _REALIZED_DER_INTRADAY = value;
    }
    public bool ShouldSerializeRealizedDerIntraday() => _REALIZED_DER_INTRADAY != null;
    public void ResetRealizedDerIntraday() => _REALIZED_DER_INTRADAY = null;

    private double? _REALIZED_EQ_BO;
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"REALIZED_EQ_BO")]
    public double RealizedEqBo
    {
      get => _REALIZED_EQ_BO ?? default;
      set => _REALIZED_EQ_BO = value;
    }
    public bool ShouldSerializeRealizedEqBo() => _REALIZED_EQ_BO != null;
    public void ResetRealizedEqBo() => _REALIZED_EQ_BO = null;

    private double? _REALIZED_EQ_CAC;
    /// <summary>
    /// Among realized values only EQ has a CAC variant (tag 84). UnrealizedEqCac (107),
    /// ScripBasketEqCac (91) and VarElmEqCac (111) also exist for EQ only.
    /// </summary>
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"REALIZED_EQ_CAC")]
    public double RealizedEqCac
    {
      get => _REALIZED_EQ_CAC ?? default;
      set => _REALIZED_EQ_CAC = value;
    }
    public bool ShouldSerializeRealizedEqCac() => _REALIZED_EQ_CAC != null;
    public void ResetRealizedEqCac() => _REALIZED_EQ_CAC = null;

    private double? _REALIZED_EQ_HL;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"REALIZED_EQ_HL")]
    public double RealizedEqHl
    {
      get => _REALIZED_EQ_HL ?? default;
      set => _REALIZED_EQ_HL = value;
    }
    public bool ShouldSerializeRealizedEqHl() => _REALIZED_EQ_HL != null;
    public void ResetRealizedEqHl() => _REALIZED_EQ_HL = null;

    private double? _REALIZED_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"REALIZED_EQ_INTRADAY")]
    public double RealizedEqIntraday
    {
      get => _REALIZED_EQ_INTRADAY ?? default;
      set => _REALIZED_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeRealizedEqIntraday() => _REALIZED_EQ_INTRADAY != null;
    public void ResetRealizedEqIntraday() => _REALIZED_EQ_INTRADAY = null;

    private double? _REALIZED_FX_BO;
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"REALIZED_FX_BO")]
    public double RealizedFxBo
    {
      get => _REALIZED_FX_BO ?? default;
      set => _REALIZED_FX_BO = value;
    }
    public bool ShouldSerializeRealizedFxBo() => _REALIZED_FX_BO != null;
    public void ResetRealizedFxBo() => _REALIZED_FX_BO = null;

    private double? _REALIZED_FX_HL;
    [global::ProtoBuf.ProtoMember(88, IsRequired = false, Name=@"REALIZED_FX_HL")]
    public double RealizedFxHl
    {
      get => _REALIZED_FX_HL ?? default;
      set => _REALIZED_FX_HL = value;
    }
    public bool ShouldSerializeRealizedFxHl() => _REALIZED_FX_HL != null;
    public void ResetRealizedFxHl() => _REALIZED_FX_HL = null;

    private double? _REALIZED_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(89, IsRequired = false, Name=@"REALIZED_FX_INTRADAY")]
    public double RealizedFxIntraday
    {
      get => _REALIZED_FX_INTRADAY ?? default;
      set => _REALIZED_FX_INTRADAY = value;
    }
    public bool ShouldSerializeRealizedFxIntraday() => _REALIZED_FX_INTRADAY != null;
    public void ResetRealizedFxIntraday() => _REALIZED_FX_INTRADAY = null;

    private double? _REALIZED_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(90, IsRequired = false, Name=@"REALIZED_FX_MARGIN")]
    public double RealizedFxMargin
    {
      get => _REALIZED_FX_MARGIN ?? default;
      set => _REALIZED_FX_MARGIN = value;
    }
    public bool ShouldSerializeRealizedFxMargin() => _REALIZED_FX_MARGIN != null;
    public void ResetRealizedFxMargin() => _REALIZED_FX_MARGIN = null;

    private double? _SCRIP_BASKET_EQ_CAC;
    /// <summary>
    /// Tags 91–93 hold CAC, INTRADAY and MARGIN scrip basket values for EQ only. They are doubles,
    /// even though ScripBasket at tag 37 is a long.
    /// </summary>
    [global::ProtoBuf.ProtoMember(91, IsRequired = false, Name=@"SCRIP_BASKET_EQ_CAC")]
    public double ScripBasketEqCac
    {
      get => _SCRIP_BASKET_EQ_CAC ?? default;
      set => _SCRIP_BASKET_EQ_CAC = value;
    }
    public bool ShouldSerializeScripBasketEqCac() => _SCRIP_BASKET_EQ_CAC != null;
    public void ResetScripBasketEqCac() => _SCRIP_BASKET_EQ_CAC = null;

    private double? _SCRIP_BASKET_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(92, IsRequired = false, Name=@"SCRIP_BASKET_EQ_INTRADAY")]
    public double ScripBasketEqIntraday
    {
      get => _SCRIP_BASKET_EQ_INTRADAY ?? default;
      set => _SCRIP_BASKET_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeScripBasketEqIntraday() => _SCRIP_BASKET_EQ_INTRADAY != null;
    public void ResetScripBasketEqIntraday() => _SCRIP_BASKET_EQ_INTRADAY = null;

    private double? _SCRIP_BASKET_EQ_MARGIN;
    [global::ProtoBuf.ProtoMember(93, IsRequired = false, Name=@"SCRIP_BASKET_EQ_MARGIN")]
    public double ScripBasketEqMargin
    {
      get => _SCRIP_BASKET_EQ_MARGIN ?? default;
      set => _SCRIP_BASKET_EQ_MARGIN = value;
    }
    public bool ShouldSerializeScripBasketEqMargin() => _SCRIP_BASKET_EQ_MARGIN != null;
    public void ResetScripBasketEqMargin() => _SCRIP_BASKET_EQ_MARGIN = null;

    private double? _SPAN_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(94, IsRequired = false, Name=@"SPAN_COM_INTRADAY")]
    public double SpanComIntraday
    {
      get => _SPAN_COM_INTRADAY ?? default;
      set => _SPAN_COM_INTRADAY = value;
    }
    public bool ShouldSerializeSpanComIntraday() => _SPAN_COM_INTRADAY != null;
    /// <summary>
    /// Each Reset clears only its own field; there is no method that resets a group such as tags
    /// 94–98 together.
    /// </summary>
    public void ResetSpanComIntraday() => _SPAN_COM_INTRADAY = null;

    private double? _SPAN_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(95, IsRequired = false, Name=@"SPAN_DER_INTRADAY")]
    public double SpanDerIntraday
    {
      get => _SPAN_DER_INTRADAY ?? default;
      set => _SPAN_DER_INTRADAY = value;
    }
    public bool ShouldSerializeSpanDerIntraday() => _SPAN_DER_INTRADAY != null;
    public void ResetSpanDerIntraday() => _SPAN_DER_INTRADAY = null;

    private double? _SPAN_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(96, IsRequired = false, Name=@"SPAN_DER_MARGIN")]
    public double SpanDerMargin
    {
      get => _SPAN_DER_MARGIN ?? default;
      set => _SPAN_DER_MARGIN = value;
    }
    public bool ShouldSerializeSpanDerMargin() => _SPAN_DER_MARGIN != null;
    public void ResetSpanDerMargin() => _SPAN_DER_MARGIN = null;

    private double? _SPAN_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(97, IsRequired = false, Name=@"SPAN_FX_INTRADAY")]
    public double SpanFxIntraday
    {
      get => _SPAN_FX_INTRADAY ?? default;
      set => _SPAN_FX_INTRADAY = value;
    }
    public bool ShouldSerializeSpanFxIntraday() => _SPAN_FX_INTRADAY != null;
    public void ResetSpanFxIntraday() => _SPAN_FX_INTRADAY = null;

    private double? _SPAN_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(98, IsRequired = false, Name=@"SPAN_FX_MARGIN")]
    public double SpanFxMargin
    {
      get => _SPAN_FX_MARGIN ?? default;
      set => _SPAN_FX_MARGIN = value;
    }
    public bool ShouldSerializeSpanFxMargin() => _SPAN_FX_MARGIN != null;
    public void ResetSpanFxMargin() => _SPAN_FX_MARGIN = null;

    private double? _SPECIAL_MARGIN;
    [global::ProtoBuf.ProtoMember(99, IsRequired = false, Name=@"SPECIAL_MARGIN")]
    public double SpecialMargin
    {
      get => _SPECIAL_MARGIN ?? default;
      set => _SPECIAL_MARGIN = value;
    }
    public bool ShouldSerializeSpecialMargin() => _SPECIAL_MARGIN != null;
    public void ResetSpecialMargin() => _SPECIAL_MARGIN = null;

    private double? _SPECIAL_MARGIN_INTRADAY;
    /// <summary>
    /// Tag 100 is the first three-digit tag. Its key, 801, is sent as 0xA1 0x06, still two bytes,
    /// as it is for every tag up to 2047.
    /// </summary>
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"SPECIAL_MARGIN_INTRADAY")]
    public double SpecialMarginIntraday
    {
      get => _SPECIAL_MARGIN_INTRADAY ?? default;
      set => _SPECIAL_MARGIN_INTRADAY = value;
    }
    public bool ShouldSerializeSpecialMarginIntraday() => _SPECIAL_MARGIN_INTRADAY != null;
    public void ResetSpecialMarginIntraday() => _SPECIAL_MARGIN_INTRADAY = null;

    private double? _SPECIAL_MARGIN_MARGIN;
    [global::ProtoBuf.ProtoMember(101, IsRequired = false, Name=@"SPECIAL_MARGIN_MARGIN")]
    public double SpecialMarginMargin
    {
      get => _SPECIAL_MARGIN_MARGIN ?? default;
      set => _SPECIAL_MARGIN_MARGIN = value;
    }
    public bool ShouldSerializeSpecialMarginMargin() => _SPECIAL_MARGIN_MARGIN != null;
    public void ResetSpecialMarginMargin() => _SPECIAL_MARGIN_MARGIN = null;

    private double? _T1_UPFRONT_MARGIN;
    /// <summary>
    /// Tag 102 has no INTRADAY, MARGIN or custom counterpart in either file.
    /// </summary>
    [global::ProtoBuf.ProtoMember(102, IsRequired = false, Name=@"T1_UPFRONT_MARGIN")]
    public double T1UpfrontMargin
    {
      get => _T1_UPFRONT_MARGIN ?? default;
      set => _T1_UPFRONT_MARGIN = value;
    }
    public bool ShouldSerializeT1UpfrontMargin() => _T1_UPFRONT_MARGIN != null;
    public void ResetT1UpfrontMargin() => _T1_UPFRONT_MARGIN = null;

    private double? _TENDER_MARGIN_INTRADAY;
    [global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"TENDER_MARGIN_INTRADAY")]
    public double TenderMarginIntraday
    {
      get => _TENDER_MARGIN_INTRADAY ?? default;
      set => _TENDER_MARGIN_INTRADAY = value;
    }
    public bool ShouldSerializeTenderMarginIntraday() => _TENDER_MARGIN_INTRADAY != null;
    public void ResetTenderMarginIntraday() => _TENDER_MARGIN_INTRADAY = null;

    private double? _TENDER_MARGIN_MARGIN;
    [global::ProtoBuf.ProtoMember(104, IsRequired = false, Name=@"TENDER_MARGIN_MARGIN")]
    public double TenderMarginMargin
    {
      get => _TENDER_MARGIN_MARGIN ?? default;
      set => _TENDER_MARGIN_MARGIN = value;
    }
    public bool ShouldSerializeTenderMarginMargin() => _TENDER_MARGIN_MARGIN != null;
    public void ResetTenderMarginMargin() => _TENDER_MARGIN_MARGIN = null;

    private double? _UNREALIZED_COM_INTRADAY;
    /// <summary>
    /// Tags 105–110 hold unrealized INTRADAY values for COM, DER, EQ and FX, plus EQ CAC (107) and
    /// FX MARGIN (110).
    /// </summary>
    [global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"UNREALIZED_COM_INTRADAY")]
    public double UnrealizedComIntraday
    {
      get => _UNREALIZED_COM_INTRADAY ?? default;
      set => _UNREALIZED_COM_INTRADAY = value;
    }
    public bool ShouldSerializeUnrealizedComIntraday() => _UNREALIZED_COM_INTRADAY != null;
    public void ResetUnrealizedComIntraday() => _UNREALIZED_COM_INTRADAY = null;

    private double? _UNREALIZED_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"UNREALIZED_DER_INTRADAY")]
    public double UnrealizedDerIntraday
    {
      get => _UNREALIZED_DER_INTRADAY ?? default;
      set => _UNREALIZED_DER_INTRADAY = value;
    }
    public bool ShouldSerializeUnrealizedDerIntraday() => _UNREALIZED_DER_INTRADAY != null;
    public void ResetUnrealizedDerIntraday() => _UNREALIZED_DER_INTRADAY = null;

    private double? _UNREALIZED_EQ_CAC;
    [global::ProtoBuf.ProtoMember(107, IsRequired = false, Name=@"UNREALIZED_EQ_CAC")]
    public double UnrealizedEqCac
    {
      get => _UNREALIZED_EQ_CAC ?? default;
      set => _UNREALIZED_EQ_CAC = value;
    }
    public bool ShouldSerializeUnrealizedEqCac() => _UNREALIZED_EQ_CAC != null;
    public void ResetUnrealizedEqCac() => _UNREALIZED_EQ_CAC = null;

    private double? _UNREALIZED_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"UNREALIZED_EQ_INTRADAY")]
    public double UnrealizedEqIntraday
    {
      get => _UNREALIZED_EQ_INTRADAY ?? default;
      set => _UNREALIZED_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeUnrealizedEqIntraday() => _UNREALIZED_EQ_INTRADAY != null;
    public void ResetUnrealizedEqIntraday() => _UNREALIZED_EQ_INTRADAY = null;

    private double? _UNREALIZED_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"UNREALIZED_FX_INTRADAY")]
    public double UnrealizedFxIntraday
    {
      get => _UNREALIZED_FX_INTRADAY ?? default;
      set => _UNREALIZED_FX_INTRADAY = value;
    }
    public bool ShouldSerializeUnrealizedFxIntraday() => _UNREALIZED_FX_INTRADAY != null;
    public void ResetUnrealizedFxIntraday() => _UNREALIZED_FX_INTRADAY = null;

    private double? _UNREALIZED_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"UNREALIZED_FX_MARGIN")]
    public double UnrealizedFxMargin
    {
      get => _UNREALIZED_FX_MARGIN ?? default;
      set => _UNREALIZED_FX_MARGIN = value;
    }
    public bool ShouldSerializeUnrealizedFxMargin() => _UNREALIZED_FX_MARGIN != null;
    public void ResetUnrealizedFxMargin() => _UNREALIZED_FX_MARGIN = null;

    private double? _VAR_ELM_EQ_CAC;
    /// <summary>
    /// Tags 111–113 are the last in this file; the partial class in RedMarginParam.Custom.cs
    /// continues at 114.
    /// </summary>
    [global::ProtoBuf.ProtoMember(111, IsRequired = false, Name=@"VAR_ELM_EQ_CAC")]
    public double VarElmEqCac
    {
      get => _VAR_ELM_EQ_CAC ?? default;
      set => _VAR_ELM_EQ_CAC = value;
    }
    public bool ShouldSerializeVarElmEqCac() => _VAR_ELM_EQ_CAC != null;
    public void ResetVarElmEqCac() => _VAR_ELM_EQ_CAC = null;

    private double? _VAR_ELM_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(112, IsRequired = false, Name=@"VAR_ELM_EQ_INTRADAY")]
    public double VarElmEqIntraday
    {
      get => _VAR_ELM_EQ_INTRADAY ?? default;
      set => _VAR_ELM_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeVarElmEqIntraday() => _VAR_ELM_EQ_INTRADAY != null;
    public void ResetVarElmEqIntraday() => _VAR_ELM_EQ_INTRADAY = null;

    private double? _VAR_ELM_EQ_MARGIN;
    /// <summary>
    /// Key (113&lt;&lt;3)|1 = 905, bytes 0x89 0x07. With every member in this file set and
    /// ScripBasket = 5, the encoded body is 15×9 + 97×10 + 3 = 1108 bytes, before custom or
    /// extension fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(113, IsRequired = false, Name=@"VAR_ELM_EQ_MARGIN")]
    public double VarElmEqMargin
    {
      get => _VAR_ELM_EQ_MARGIN ?? default;
      set => _VAR_ELM_EQ_MARGIN = value;
    }
    public bool ShouldSerializeVarElmEqMargin() => _VAR_ELM_EQ_MARGIN != null;
    public void ResetVarElmEqMargin() => _VAR_ELM_EQ_MARGIN = null;

    /// <summary>
    /// Holds fields whose tags no member here claims, so a message passed through this class keeps
    /// them when it is re-serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reachable only through IExtensible;
    /// Extensible.GetExtensionObject allocates the store lazily when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
