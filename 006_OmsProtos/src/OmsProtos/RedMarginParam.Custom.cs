// The custom-product margins that the other-limits grid (SyvaDex OtherLimitsData, through
// RedParamItem) reads; written from those callers (field numbers are ours, after the others).
namespace OmsProtos {
  public partial class RedMarginParam
  {
    /// <summary>
    /// Tags here start at 114, one past the last tag (113) in RedMarginParam.cs. Both partial
    /// halves form one contract, so a tag reused across the two files would clash.
    /// </summary>
    [global::ProtoBuf.ProtoMember(114, IsRequired = false, Name=@"REALIZED_EQ_CUSTOM")]
    public double RealizedEqCustom { get; set; }
    /// <summary>
    /// Unlike the main file, these are plain auto-properties with no nullable backing field and no
    /// ShouldSerialize or Reset method, so a value never sent cannot be told apart from one sent as
    /// 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(115, IsRequired = false, Name=@"REALIZED_DER_CUSTOM")]
    public double RealizedDerCustom { get; set; }
    /// <summary>
    /// Under protobuf-net's default implicit-zero handling, a 0 here is not written at all, and a
    /// receiver reads the missing field back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(116, IsRequired = false, Name=@"REALIZED_FX_CUSTOM")]
    public double RealizedFxCustom { get; set; }
    /// <summary>
    /// Every tag here is above 15, so keys take two bytes: (114&lt;&lt;3)|1 = 913. A nonzero value
    /// therefore costs ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(117, IsRequired = false, Name=@"REALIZED_COM_CUSTOM")]
    public double RealizedComCustom { get; set; }
    /// <summary>
    /// Tags 118–121 repeat the EQ, DER, FX and COM split of the realized custom members at 114–117.
    /// </summary>
    [global::ProtoBuf.ProtoMember(118, IsRequired = false, Name=@"UNREALIZED_EQ_CUSTOM")]
    public double UnrealizedEqCustom { get; set; }
    [global::ProtoBuf.ProtoMember(119, IsRequired = false, Name=@"UNREALIZED_DER_CUSTOM")]
    public double UnrealizedDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(120, IsRequired = false, Name=@"UNREALIZED_FX_CUSTOM")]
    public double UnrealizedFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(121, IsRequired = false, Name=@"UNREALIZED_COM_CUSTOM")]
    public double UnrealizedComCustom { get; set; }
    /// <summary>
    /// The SPAN custom group has no EQ member but adds NCOM and XCOM, giving five members at tags
    /// 122–126.
    /// </summary>
    [global::ProtoBuf.ProtoMember(122, IsRequired = false, Name=@"SPAN_DER_CUSTOM")]
    public double SpanDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(123, IsRequired = false, Name=@"SPAN_FX_CUSTOM")]
    public double SpanFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(124, IsRequired = false, Name=@"SPAN_COM_CUSTOM")]
    public double SpanComCustom { get; set; }
    [global::ProtoBuf.ProtoMember(125, IsRequired = false, Name=@"SPAN_NCOM_CUSTOM")]
    public double SpanNcomCustom { get; set; }
    [global::ProtoBuf.ProtoMember(126, IsRequired = false, Name=@"SPAN_XCOM_CUSTOM")]
    public double SpanXcomCustom { get; set; }
    /// <summary>
    /// The premium custom group has the same five-way split as SPAN, at tags 127–131.
    /// </summary>
    [global::ProtoBuf.ProtoMember(127, IsRequired = false, Name=@"PREMIUM_DER_CUSTOM")]
    public double PremiumDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(128, IsRequired = false, Name=@"PREMIUM_FX_CUSTOM")]
    public double PremiumFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(129, IsRequired = false, Name=@"PREMIUM_COM_CUSTOM")]
    public double PremiumComCustom { get; set; }
    [global::ProtoBuf.ProtoMember(130, IsRequired = false, Name=@"PREMIUM_NCOM_CUSTOM")]
    public double PremiumNcomCustom { get; set; }
    [global::ProtoBuf.ProtoMember(131, IsRequired = false, Name=@"PREMIUM_XCOM_CUSTOM")]
    public double PremiumXcomCustom { get; set; }
    /// <summary>
    /// Brokerage custom values return to the four-way EQ, DER, FX and COM split at tags 132–135.
    /// Nothing in either file derives Brokerage (tag 3) from them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(132, IsRequired = false, Name=@"BROKERAGE_EQ_CUSTOM")]
    public double BrokerageEqCustom { get; set; }
    [global::ProtoBuf.ProtoMember(133, IsRequired = false, Name=@"BROKERAGE_DER_CUSTOM")]
    public double BrokerageDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(134, IsRequired = false, Name=@"BROKERAGE_FX_CUSTOM")]
    public double BrokerageFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(135, IsRequired = false, Name=@"BROKERAGE_COM_CUSTOM")]
    public double BrokerageComCustom { get; set; }
    /// <summary>
    /// VarElmEqCustom is the only custom VAR_ELM member; it has no DER, FX or COM counterpart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(136, IsRequired = false, Name=@"VAR_ELM_EQ_CUSTOM")]
    public double VarElmEqCustom { get; set; }
    /// <summary>
    /// The additional scrip basket custom values cover DER, FX and COM at tags 137–139, and
    /// exposure does the same at 140–142.
    /// </summary>
    [global::ProtoBuf.ProtoMember(137, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_DER_CUSTOM")]
    public double AdditionalScripBasketDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(138, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_FX_CUSTOM")]
    public double AdditionalScripBasketFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(139, IsRequired = false, Name=@"ADDITIONAL_SCRIP_BASKET_COM_CUSTOM")]
    public double AdditionalScripBasketComCustom { get; set; }
    [global::ProtoBuf.ProtoMember(140, IsRequired = false, Name=@"EXPOSURE_DER_CUSTOM")]
    public double ExposureDerCustom { get; set; }
    [global::ProtoBuf.ProtoMember(141, IsRequired = false, Name=@"EXPOSURE_FX_CUSTOM")]
    public double ExposureFxCustom { get; set; }
    [global::ProtoBuf.ProtoMember(142, IsRequired = false, Name=@"EXPOSURE_COM_CUSTOM")]
    public double ExposureComCustom { get; set; }
    /// <summary>
    /// Tender, delivery, special and additional margin each take one custom tag, from 143 to 146.
    /// </summary>
    [global::ProtoBuf.ProtoMember(143, IsRequired = false, Name=@"TENDER_MARGIN_CUSTOM")]
    public double TenderMarginCustom { get; set; }
    [global::ProtoBuf.ProtoMember(144, IsRequired = false, Name=@"DELIVERY_MARGIN_CUSTOM")]
    public double DeliveryMarginCustom { get; set; }
    [global::ProtoBuf.ProtoMember(145, IsRequired = false, Name=@"SPECIAL_MARGIN_CUSTOM")]
    public double SpecialMarginCustom { get; set; }
    [global::ProtoBuf.ProtoMember(146, IsRequired = false, Name=@"ADDITIONAL_MARGIN_CUSTOM")]
    public double AdditionalMarginCustom { get; set; }
    /// <summary>
    /// Tag 147 is the highest tag in the whole RedMarginParam contract, so the next member added in
    /// either file should take 148 or above.
    /// </summary>
    [global::ProtoBuf.ProtoMember(147, IsRequired = false, Name=@"SCRIP_BASKET_EQ_CUSTOM")]
    public double ScripBasketEqCustom { get; set; }
  }
}
