// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds eleven optional doubles and three optional strings. No field is computed from another
  /// here, so any totals a caller needs must be summed outside this class.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"red_underlying_scrip_margin")]
  public class RedUnderlyingScripMargin : global::ProtoBuf.IExtensible
  {
    public RedUnderlyingScripMargin() {}
    
    /// <summary>
    /// As with every double here, unset and 0.0 read the same through the property. For example, if
    /// a row sets only Span = 1250.5, AdditionalMargin returns 0.0 and
    /// ShouldSerializeAdditionalMargin stays false, so field 1 is left out of the written message.
    /// </summary>
    private double? _ADDITIONAL_MARGIN;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ADDITIONAL_MARGIN")]
    public double AdditionalMargin
    {
      get => _ADDITIONAL_MARGIN ?? default;
      set => _ADDITIONAL_MARGIN = value;
    }
    public bool ShouldSerializeAdditionalMargin() => _ADDITIONAL_MARGIN != null;
    public void ResetAdditionalMargin() => _ADDITIONAL_MARGIN = null;

    /// <summary>
    /// CfDelta, LongDelta and ShortDelta are stored independently with no range check; a negative
    /// value is written as-is in eight fixed bytes.
    /// </summary>
    private double? _CF_DELTA;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CF_DELTA")]
    public double CfDelta
    {
      get => _CF_DELTA ?? default;
      set => _CF_DELTA = value;
    }
    public bool ShouldSerializeCfDelta() => _CF_DELTA != null;
    public void ResetCfDelta() => _CF_DELTA = null;

    private double? _DELIVERY_MARGIN;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"DELIVERY_MARGIN")]
    public double DeliveryMargin
    {
      get => _DELIVERY_MARGIN ?? default;
      set => _DELIVERY_MARGIN = value;
    }
    public bool ShouldSerializeDeliveryMargin() => _DELIVERY_MARGIN != null;
    public void ResetDeliveryMargin() => _DELIVERY_MARGIN = null;

    /// <summary>
    /// ExchSeg, Product and Symbol are the only text fields, and each reads as an empty string when
    /// unset. Code that groups rows by them treats unset and explicit empty alike unless it checks
    /// the matching ShouldSerialize method.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// This Exposure belongs to one underlying and uses field 5; RedScripGroupMargin has its own
    /// Exposure under field 2.
    /// </summary>
    private double? _EXPOSURE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXPOSURE")]
    public double Exposure
    {
      get => _EXPOSURE ?? default;
      set => _EXPOSURE = value;
    }
    public bool ShouldSerializeExposure() => _EXPOSURE != null;
    public void ResetExposure() => _EXPOSURE = null;

    private double? _LONG_DELTA;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"LONG_DELTA")]
    public double LongDelta
    {
      get => _LONG_DELTA ?? default;
      set => _LONG_DELTA = value;
    }
    public bool ShouldSerializeLongDelta() => _LONG_DELTA != null;
    public void ResetLongDelta() => _LONG_DELTA = null;

    /// <summary>
    /// PositionLimit is a double like the margins, so a fractional limit passes through unchanged;
    /// there is no integer conversion on read or write.
    /// </summary>
    private double? _POSITION_LIMIT;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"POSITION_LIMIT")]
    public double PositionLimit
    {
      get => _POSITION_LIMIT ?? default;
      set => _POSITION_LIMIT = value;
    }
    public bool ShouldSerializePositionLimit() => _POSITION_LIMIT != null;
    public void ResetPositionLimit() => _POSITION_LIMIT = null;

    private double? _PREMIUM;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"PREMIUM")]
    public double Premium
    {
      get => _PREMIUM ?? default;
      set => _PREMIUM = value;
    }
    public bool ShouldSerializePremium() => _PREMIUM != null;
    public void ResetPremium() => _PREMIUM = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private double? _SHORT_DELTA;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"SHORT_DELTA")]
    public double ShortDelta
    {
      get => _SHORT_DELTA ?? default;
      set => _SHORT_DELTA = value;
    }
    public bool ShouldSerializeShortDelta() => _SHORT_DELTA != null;
    public void ResetShortDelta() => _SHORT_DELTA = null;

    private double? _SPAN;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"SPAN")]
    public double Span
    {
      get => _SPAN ?? default;
      set => _SPAN = value;
    }
    public bool ShouldSerializeSpan() => _SPAN != null;
    /// <summary>
    /// ResetSpan is not the same as assigning 0. After a reset, field 11 is left out on write;
    /// after assigning 0, the value 0.0 is written explicitly.
    /// </summary>
    public void ResetSpan() => _SPAN = null;

    private double? _SPECIAL_MARGIN;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"SPECIAL_MARGIN")]
    public double SpecialMargin
    {
      get => _SPECIAL_MARGIN ?? default;
      set => _SPECIAL_MARGIN = value;
    }
    public bool ShouldSerializeSpecialMargin() => _SPECIAL_MARGIN != null;
    public void ResetSpecialMargin() => _SPECIAL_MARGIN = null;

    private string _SYMBOL;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Symbol
    {
      get => _SYMBOL ?? string.Empty;
      set => _SYMBOL = value;
    }
    public bool ShouldSerializeSymbol() => _SYMBOL != null;
    public void ResetSymbol() => _SYMBOL = null;

    /// <summary>
    /// Field 14 is the highest number in this message. New fields need numbers above it, because
    /// reusing any of 1 to 14 would clash with data already written.
    /// </summary>
    private double? _TENDER_MARGIN;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"TENDER_MARGIN")]
    public double TenderMargin
    {
      get => _TENDER_MARGIN ?? default;
      set => _TENDER_MARGIN = value;
    }
    public bool ShouldSerializeTenderMargin() => _TENDER_MARGIN != null;
    public void ResetTenderMargin() => _TENDER_MARGIN = null;

    /// <summary>
    /// Fields in the payload beyond these fourteen are kept here so they are written out again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
