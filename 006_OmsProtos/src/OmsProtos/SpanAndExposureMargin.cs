// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Thirteen optional members numbered 1 to 13, all double except Elm, each with the same nullable
  /// presence pattern as Scripupdate. Members come in pairs such as Span and SpanTrade or Tender
  /// and TenderTrade. Each value in a pair has its own presence, and nothing here adds, compares or
  /// derives one from another.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"span_and_exposure_margin")]
  public class SpanAndExposureMargin : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A new instance writes no fields and every double reads 0.
    /// </summary>
    public SpanAndExposureMargin() {}
    
    private double? _ADDITIONAL;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ADDITIONAL")]
    public double Additional
    {
      // Example: after Additional = 0 the getter returns 0 exactly as before, but
      // ShouldSerializeAdditional flips to true and field 1 is now written.
      get => _ADDITIONAL ?? default;
      set => _ADDITIONAL = value;
    }
    public bool ShouldSerializeAdditional() => _ADDITIONAL != null;
    /// <summary>
    /// Makes Additional absent again; other members, including AdditionalTrade, keep their state.
    /// </summary>
    public void ResetAdditional() => _ADDITIONAL = null;

    private double? _ADDITIONAL_TRADE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ADDITIONAL_TRADE")]
    public double AdditionalTrade
    {
      get => _ADDITIONAL_TRADE ?? default;
      set => _ADDITIONAL_TRADE = value;
    }
    public bool ShouldSerializeAdditionalTrade() => _ADDITIONAL_TRADE != null;
    public void ResetAdditionalTrade() => _ADDITIONAL_TRADE = null;

    private double? _DELIVERY;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"DELIVERY")]
    public double Delivery
    {
      get => _DELIVERY ?? default;
      set => _DELIVERY = value;
    }
    public bool ShouldSerializeDelivery() => _DELIVERY != null;
    public void ResetDelivery() => _DELIVERY = null;

    private double? _DELIVERY_TRADE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"DELIVERY_TRADE")]
    public double DeliveryTrade
    {
      get => _DELIVERY_TRADE ?? default;
      set => _DELIVERY_TRADE = value;
    }
    public bool ShouldSerializeDeliveryTrade() => _DELIVERY_TRADE != null;
    public void ResetDeliveryTrade() => _DELIVERY_TRADE = null;

    /// <summary>
    /// Elm is the one string member and is not parsed into a number here, so any numeric use needs
    /// conversion outside this class, with "" standing for both unset and empty.
    /// </summary>
    private string _ELM;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ELM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Elm
    {
      get => _ELM ?? string.Empty;
      set => _ELM = value;
    }
    public bool ShouldSerializeElm() => _ELM != null;
    public void ResetElm() => _ELM = null;

    /// <summary>
    /// Exposure is field 6 here but field 4 in SpanReport, and Span is 8 here but 3 there, so the
    /// two messages are not wire-compatible.
    /// </summary>
    private double? _EXPOSURE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"EXPOSURE")]
    public double Exposure
    {
      get => _EXPOSURE ?? default;
      set => _EXPOSURE = value;
    }
    public bool ShouldSerializeExposure() => _EXPOSURE != null;
    public void ResetExposure() => _EXPOSURE = null;

    private double? _EXPOSURE_TRADE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"EXPOSURE_TRADE")]
    public double ExposureTrade
    {
      get => _EXPOSURE_TRADE ?? default;
      set => _EXPOSURE_TRADE = value;
    }
    public bool ShouldSerializeExposureTrade() => _EXPOSURE_TRADE != null;
    public void ResetExposureTrade() => _EXPOSURE_TRADE = null;

    private double? _SPAN;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"SPAN")]
    public double Span
    {
      get => _SPAN ?? default;
      set => _SPAN = value;
    }
    public bool ShouldSerializeSpan() => _SPAN != null;
    public void ResetSpan() => _SPAN = null;

    private double? _SPAN_TRADE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"SPAN_TRADE")]
    public double SpanTrade
    {
      get => _SPAN_TRADE ?? default;
      set => _SPAN_TRADE = value;
    }
    public bool ShouldSerializeSpanTrade() => _SPAN_TRADE != null;
    public void ResetSpanTrade() => _SPAN_TRADE = null;

    /// <summary>
    /// Special and SpecialTrade follow the same pair pattern; negative or NaN values are stored and
    /// written as given.
    /// </summary>
    private double? _SPECIAL;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SPECIAL")]
    public double Special
    {
      get => _SPECIAL ?? default;
      set => _SPECIAL = value;
    }
    public bool ShouldSerializeSpecial() => _SPECIAL != null;
    public void ResetSpecial() => _SPECIAL = null;

    private double? _SPECIAL_TRADE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"SPECIAL_TRADE")]
    public double SpecialTrade
    {
      get => _SPECIAL_TRADE ?? default;
      set => _SPECIAL_TRADE = value;
    }
    public bool ShouldSerializeSpecialTrade() => _SPECIAL_TRADE != null;
    public void ResetSpecialTrade() => _SPECIAL_TRADE = null;

    /// <summary>
    /// Tender holds field 12 and TenderTrade holds 13, the highest, so a new member needs a number
    /// not already used.
    /// </summary>
    private double? _TENDER;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"TENDER")]
    public double Tender
    {
      get => _TENDER ?? default;
      set => _TENDER = value;
    }
    public bool ShouldSerializeTender() => _TENDER != null;
    public void ResetTender() => _TENDER = null;

    private double? _TENDER_TRADE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"TENDER_TRADE")]
    public double TenderTrade
    {
      get => _TENDER_TRADE ?? default;
      set => _TENDER_TRADE = value;
    }
    public bool ShouldSerializeTenderTrade() => _TENDER_TRADE != null;
    public void ResetTenderTrade() => _TENDER_TRADE = null;

    /// <summary>
    /// Unknown-field holder as in the other contracts, null until GetExtensionObject is asked to
    /// create it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
