// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Bundles 81 optional double settings into one protobuf-net message, numbered 1 to 81 and
  /// declared in alphabetical order of their wire names. Each setting follows one pattern: a
  /// nullable backing field records whether a value was ever assigned, and the public property
  /// reads 0 when it was not. A ShouldSerialize method lets the serializer skip unset fields, and a
  /// Reset method makes a field unset again. Field numbers, not property or wire names, identify
  /// values in the encoded bytes. Unrecognised fields met while reading are held in the extension
  /// object, so they survive a read-then-write round trip.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"profile")]
  public class Profile : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nothing is assigned here, so a new Profile has every backing field null. Each property reads
    /// 0, each ShouldSerialize method returns false, and serializing it straight away produces no
    /// field bytes at all.
    /// </summary>
    public Profile() {}
    
    /// <summary>
    /// Null stands for never set or reset. Any assigned double, including 0 and NaN, makes it
    /// non-null and therefore present when the message is written.
    /// </summary>
    private double? _CAC_FLAT_BROKERAGE_PERC;
    /// <summary>
    /// Field number 1 is what marks this value in the encoded bytes. The Name string only labels it
    /// in generated schemas, so changing Name keeps old data readable, while changing the number
    /// would not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CAC_FLAT_BROKERAGE_PERC")]
    public double CacFlatBrokeragePerc
    {
      // An unset field reads as 0.0 through the null-coalescing default, so the property alone
      // cannot tell absent from an explicit zero. ShouldSerializeCacFlatBrokeragePerc is the way
      // to check.
      get => _CAC_FLAT_BROKERAGE_PERC ?? default;
      // The value is stored exactly as passed, with no range check or rounding, so figures such as
      // -5 or 250 are kept and sent unchanged. Any limits must be applied by the code that sets
      // them.
      set => _CAC_FLAT_BROKERAGE_PERC = value;
    }
    /// <summary>
    /// protobuf-net pairs this method with the property purely by name (ShouldSerialize plus the
    /// property name). Renaming the property without renaming this method breaks the pairing and
    /// changes what gets written.
    /// </summary>
    public bool ShouldSerializeCacFlatBrokeragePerc() => _CAC_FLAT_BROKERAGE_PERC != null;
    /// <summary>
    /// Worked example: after CacFlatBrokeragePerc = 0.5 and then ResetCacFlatBrokeragePerc(), the
    /// property reads 0, ShouldSerializeCacFlatBrokeragePerc returns false, and field 1 is left out
    /// of the next encoding.
    /// </summary>
    public void ResetCacFlatBrokeragePerc() => _CAC_FLAT_BROKERAGE_PERC = null;

    /// <summary>
    /// Profile overrides no equality members, so two instances holding identical settings are still
    /// unequal under == or Equals. Comparing settings means checking each ShouldSerialize result
    /// and each value in turn.
    /// </summary>
    private double? _CAC_SELL_CREDIT_PERC;
    /// <summary>
    /// With IsRequired = false, reading data that lacks field 2 raises no error. The backing field
    /// just stays null and CacSellCreditPerc reads 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CAC_SELL_CREDIT_PERC")]
    public double CacSellCreditPerc
    {
      get => _CAC_SELL_CREDIT_PERC ?? default;
      set => _CAC_SELL_CREDIT_PERC = value;
    }
    public bool ShouldSerializeCacSellCreditPerc() => _CAC_SELL_CREDIT_PERC != null;
    public void ResetCacSellCreditPerc() => _CAC_SELL_CREDIT_PERC = null;

    private double? _CASH_RATIO;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CASH_RATIO")]
    public double CashRatio
    {
      // Because an unset CashRatio reads 0, arithmetic that divides by it does not throw. With
      // double math, 100 / CashRatio yields positive infinity and 0 / CashRatio yields NaN, and
      // both then flow onward silently.
      get => _CASH_RATIO ?? default;
      set => _CASH_RATIO = value;
    }
    /// <summary>
    /// The check reads the backing field rather than the property because the property never
    /// returns null. Testing CashRatio != 0 instead would drop a value deliberately set to 0.
    /// </summary>
    public bool ShouldSerializeCashRatio() => _CASH_RATIO != null;
    public void ResetCashRatio() => _CASH_RATIO = null;

    private double? _CASH_RATIO_LEDGER;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"CASH_RATIO_LEDGER")]
    public double CashRatioLedger
    {
      get => _CASH_RATIO_LEDGER ?? default;
      // If encoded data carries field 4 more than once, each occurrence replaces the stored value,
      // so the last one read is the one kept.
      set => _CASH_RATIO_LEDGER = value;
    }
    public bool ShouldSerializeCashRatioLedger() => _CASH_RATIO_LEDGER != null;
    public void ResetCashRatioLedger() => _CASH_RATIO_LEDGER = null;

    /// <summary>
    /// Merging encoded data into an existing Profile with protobuf-net sets only the fields present
    /// in that data. If field 5 is missing, FlatBrokeragePerc keeps its earlier value, and only
    /// ResetFlatBrokeragePerc clears it.
    /// </summary>
    private double? _FLAT_BROKERAGE_PERC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"FLAT_BROKERAGE_PERC")]
    public double FlatBrokeragePerc
    {
      get => _FLAT_BROKERAGE_PERC ?? default;
      set => _FLAT_BROKERAGE_PERC = value;
    }
    public bool ShouldSerializeFlatBrokeragePerc() => _FLAT_BROKERAGE_PERC != null;
    public void ResetFlatBrokeragePerc() => _FLAT_BROKERAGE_PERC = null;

    /// <summary>
    /// Settings ending in _WARNING_INCR_PERC and _WARNING_PERC come in pairs, at fields 6-7, 8-9,
    /// 42-43, 44-45, 48-49 and 80-81. Each half is optional on its own, and nothing in this class
    /// relates or orders the two values.
    /// </summary>
    private double? _GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC")]
    public double GrossExposureDerivativesWarningIncrPerc
    {
      get => _GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC ?? default;
      set => _GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC = value;
    }
    /// <summary>
    /// Setting GrossExposureDerivativesWarningIncrPerc = 0 makes this return true. The field is
    /// then written as a one-byte tag plus eight zero bytes, nine bytes in total, whereas leaving
    /// it unset writes nothing.
    /// </summary>
    public bool ShouldSerializeGrossExposureDerivativesWarningIncrPerc() => _GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC != null;
    public void ResetGrossExposureDerivativesWarningIncrPerc() => _GROSS_EXPOSURE_DERIVATIVES_WARNING_INCR_PERC = null;

    private double? _GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC")]
    public double GrossExposureDerivativesWarningPerc
    {
      get => _GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC ?? default;
      set => _GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC = value;
    }
    public bool ShouldSerializeGrossExposureDerivativesWarningPerc() => _GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC != null;
    public void ResetGrossExposureDerivativesWarningPerc() => _GROSS_EXPOSURE_DERIVATIVES_WARNING_PERC = null;

    /// <summary>
    /// protobuf-net writes present fields in ascending field-number order, so these values appear
    /// in the output from 1 upward. Reading accepts them in any order.
    /// </summary>
    private double? _GROSS_EXPOSURE_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"GROSS_EXPOSURE_WARNING_INCR_PERC")]
    public double GrossExposureWarningIncrPerc
    {
      get => _GROSS_EXPOSURE_WARNING_INCR_PERC ?? default;
      set => _GROSS_EXPOSURE_WARNING_INCR_PERC = value;
    }
    public bool ShouldSerializeGrossExposureWarningIncrPerc() => _GROSS_EXPOSURE_WARNING_INCR_PERC != null;
    public void ResetGrossExposureWarningIncrPerc() => _GROSS_EXPOSURE_WARNING_INCR_PERC = null;

    /// <summary>
    /// Values like 0.1 are held as their nearest double, so a sum such as 0.1 + 0.2 does not equal
    /// 0.3 exactly. Comparisons against computed thresholds should allow a small tolerance.
    /// </summary>
    private double? _GROSS_EXPOSURE_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"GROSS_EXPOSURE_WARNING_PERC")]
    public double GrossExposureWarningPerc
    {
      get => _GROSS_EXPOSURE_WARNING_PERC ?? default;
      set => _GROSS_EXPOSURE_WARNING_PERC = value;
    }
    public bool ShouldSerializeGrossExposureWarningPerc() => _GROSS_EXPOSURE_WARNING_PERC != null;
    public void ResetGrossExposureWarningPerc() => _GROSS_EXPOSURE_WARNING_PERC = null;

    /// <summary>
    /// The stored double is not scaled in either direction. A sender that sets 12.5 and one that
    /// sets 0.125 produce different values, and the receiver reads back exactly the number that was
    /// assigned.
    /// </summary>
    private double? _INTRINSIC_PERC;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"INTRINSIC_PERC")]
    public double IntrinsicPerc
    {
      get => _INTRINSIC_PERC ?? default;
      set => _INTRINSIC_PERC = value;
    }
    public bool ShouldSerializeIntrinsicPerc() => _INTRINSIC_PERC != null;
    public void ResetIntrinsicPerc() => _INTRINSIC_PERC = null;

    /// <summary>
    /// Negative values are kept as they are. A double goes on the wire as a fixed eight-byte value,
    /// so its sign costs no extra bytes, unlike a negative integer in varint form.
    /// </summary>
    private double? _LTP_CHANGE_PERC;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"LTP_CHANGE_PERC")]
    public double LtpChangePerc
    {
      get => _LTP_CHANGE_PERC ?? default;
      set => _LTP_CHANGE_PERC = value;
    }
    public bool ShouldSerializeLtpChangePerc() => _LTP_CHANGE_PERC != null;
    public void ResetLtpChangePerc() => _LTP_CHANGE_PERC = null;

    /// <summary>
    /// Fields 12 to 40 form the MARGIN_FACTOR_ group, split by the next token in the name: COM at
    /// 12-19, DER at 20-27, EQ at 28-32 and FX at 33-40. Each is a separate optional double, and
    /// none falls back to another when unset.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_AGRI_INTRADAY;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"MARGIN_FACTOR_COM_AGRI_INTRADAY")]
    public double MarginFactorComAgriIntraday
    {
      get => _MARGIN_FACTOR_COM_AGRI_INTRADAY ?? default;
      set => _MARGIN_FACTOR_COM_AGRI_INTRADAY = value;
    }
    /// <summary>
    /// Presence is tracked per field, so a Profile may carry field 12 while leaving field 13 out.
    /// Code reading these settings has to allow for any one of them being absent and reading 0.
    /// </summary>
    public bool ShouldSerializeMarginFactorComAgriIntraday() => _MARGIN_FACTOR_COM_AGRI_INTRADAY != null;
    public void ResetMarginFactorComAgriIntraday() => _MARGIN_FACTOR_COM_AGRI_INTRADAY = null;

    private double? _MARGIN_FACTOR_COM_AGRI_MARGIN;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"MARGIN_FACTOR_COM_AGRI_MARGIN")]
    public double MarginFactorComAgriMargin
    {
      get => _MARGIN_FACTOR_COM_AGRI_MARGIN ?? default;
      set => _MARGIN_FACTOR_COM_AGRI_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorComAgriMargin() => _MARGIN_FACTOR_COM_AGRI_MARGIN != null;
    public void ResetMarginFactorComAgriMargin() => _MARGIN_FACTOR_COM_AGRI_MARGIN = null;

    /// <summary>
    /// BO and HL appear in each of the COM, DER, EQ and FX subgroups (14-15, 20-21, 28 and 30, 33
    /// and 36), each as its own independent field.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_BO;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"MARGIN_FACTOR_COM_BO")]
    public double MarginFactorComBo
    {
      get => _MARGIN_FACTOR_COM_BO ?? default;
      set => _MARGIN_FACTOR_COM_BO = value;
    }
    public bool ShouldSerializeMarginFactorComBo() => _MARGIN_FACTOR_COM_BO != null;
    public void ResetMarginFactorComBo() => _MARGIN_FACTOR_COM_BO = null;

    /// <summary>
    /// Field 15 is the highest number whose tag fits in one byte, so a present MarginFactorComHl
    /// takes 9 bytes on the wire: 1 for the tag and 8 for the double.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_HL;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"MARGIN_FACTOR_COM_HL")]
    public double MarginFactorComHl
    {
      get => _MARGIN_FACTOR_COM_HL ?? default;
      set => _MARGIN_FACTOR_COM_HL = value;
    }
    public bool ShouldSerializeMarginFactorComHl() => _MARGIN_FACTOR_COM_HL != null;
    public void ResetMarginFactorComHl() => _MARGIN_FACTOR_COM_HL = null;

    /// <summary>
    /// From field 16 onward the tag needs two varint bytes, so a present MarginFactorComIntraday,
    /// and each later field, takes 10 bytes rather than 9.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"MARGIN_FACTOR_COM_INTRADAY")]
    public double MarginFactorComIntraday
    {
      get => _MARGIN_FACTOR_COM_INTRADAY ?? default;
      set => _MARGIN_FACTOR_COM_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorComIntraday() => _MARGIN_FACTOR_COM_INTRADAY != null;
    public void ResetMarginFactorComIntraday() => _MARGIN_FACTOR_COM_INTRADAY = null;

    /// <summary>
    /// Copying properties from one Profile to another turns absent fields into present zeros: an
    /// unset MarginFactorComMargin would arrive as 0 with ShouldSerialize true. Copying a value
    /// only when its ShouldSerialize method returns true keeps absence intact.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"MARGIN_FACTOR_COM_MARGIN")]
    public double MarginFactorComMargin
    {
      get => _MARGIN_FACTOR_COM_MARGIN ?? default;
      set => _MARGIN_FACTOR_COM_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorComMargin() => _MARGIN_FACTOR_COM_MARGIN != null;
    public void ResetMarginFactorComMargin() => _MARGIN_FACTOR_COM_MARGIN = null;

    /// <summary>
    /// COM alone has _AGRI_ and _NONAGRI_ variants, at 12-13 and 18-19, beside the plain
    /// COM_INTRADAY and COM_MARGIN at 16-17.
    /// </summary>
    private double? _MARGIN_FACTOR_COM_NONAGRI_INTRADAY;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"MARGIN_FACTOR_COM_NONAGRI_INTRADAY")]
    public double MarginFactorComNonagriIntraday
    {
      get => _MARGIN_FACTOR_COM_NONAGRI_INTRADAY ?? default;
      set => _MARGIN_FACTOR_COM_NONAGRI_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorComNonagriIntraday() => _MARGIN_FACTOR_COM_NONAGRI_INTRADAY != null;
    public void ResetMarginFactorComNonagriIntraday() => _MARGIN_FACTOR_COM_NONAGRI_INTRADAY = null;

    private double? _MARGIN_FACTOR_COM_NONAGRI_MARGIN;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"MARGIN_FACTOR_COM_NONAGRI_MARGIN")]
    public double MarginFactorComNonagriMargin
    {
      get => _MARGIN_FACTOR_COM_NONAGRI_MARGIN ?? default;
      set => _MARGIN_FACTOR_COM_NONAGRI_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorComNonagriMargin() => _MARGIN_FACTOR_COM_NONAGRI_MARGIN != null;
    public void ResetMarginFactorComNonagriMargin() => _MARGIN_FACTOR_COM_NONAGRI_MARGIN = null;

    /// <summary>
    /// The DER subgroup runs from 20 to 27. It is the only one with _IDX_ and _STK_ variants, at
    /// 22-23 and 26-27, alongside the plain DER_INTRADAY and DER_MARGIN at 24-25.
    /// </summary>
    private double? _MARGIN_FACTOR_DER_BO;
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"MARGIN_FACTOR_DER_BO")]
    public double MarginFactorDerBo
    {
      get => _MARGIN_FACTOR_DER_BO ?? default;
      set => _MARGIN_FACTOR_DER_BO = value;
    }
    public bool ShouldSerializeMarginFactorDerBo() => _MARGIN_FACTOR_DER_BO != null;
    public void ResetMarginFactorDerBo() => _MARGIN_FACTOR_DER_BO = null;

    private double? _MARGIN_FACTOR_DER_HL;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"MARGIN_FACTOR_DER_HL")]
    public double MarginFactorDerHl
    {
      get => _MARGIN_FACTOR_DER_HL ?? default;
      set => _MARGIN_FACTOR_DER_HL = value;
    }
    public bool ShouldSerializeMarginFactorDerHl() => _MARGIN_FACTOR_DER_HL != null;
    public void ResetMarginFactorDerHl() => _MARGIN_FACTOR_DER_HL = null;

    private double? _MARGIN_FACTOR_DER_IDX_INTRADAY;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"MARGIN_FACTOR_DER_IDX_INTRADAY")]
    public double MarginFactorDerIdxIntraday
    {
      // No choice among the _IDX_, _STK_ and plain DER values is made here; each one is set, sent
      // and reset on its own.
      get => _MARGIN_FACTOR_DER_IDX_INTRADAY ?? default;
      set => _MARGIN_FACTOR_DER_IDX_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorDerIdxIntraday() => _MARGIN_FACTOR_DER_IDX_INTRADAY != null;
    public void ResetMarginFactorDerIdxIntraday() => _MARGIN_FACTOR_DER_IDX_INTRADAY = null;

    private double? _MARGIN_FACTOR_DER_IDX_MARGIN;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"MARGIN_FACTOR_DER_IDX_MARGIN")]
    public double MarginFactorDerIdxMargin
    {
      get => _MARGIN_FACTOR_DER_IDX_MARGIN ?? default;
      set => _MARGIN_FACTOR_DER_IDX_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorDerIdxMargin() => _MARGIN_FACTOR_DER_IDX_MARGIN != null;
    public void ResetMarginFactorDerIdxMargin() => _MARGIN_FACTOR_DER_IDX_MARGIN = null;

    private double? _MARGIN_FACTOR_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"MARGIN_FACTOR_DER_INTRADAY")]
    public double MarginFactorDerIntraday
    {
      get => _MARGIN_FACTOR_DER_INTRADAY ?? default;
      set => _MARGIN_FACTOR_DER_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorDerIntraday() => _MARGIN_FACTOR_DER_INTRADAY != null;
    /// <summary>
    /// Resetting differs from assigning 0. After a reset the field is omitted from encoded output,
    /// while after MarginFactorDerIntraday = 0 it is written with the value 0.
    /// </summary>
    public void ResetMarginFactorDerIntraday() => _MARGIN_FACTOR_DER_INTRADAY = null;

    private double? _MARGIN_FACTOR_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"MARGIN_FACTOR_DER_MARGIN")]
    public double MarginFactorDerMargin
    {
      get => _MARGIN_FACTOR_DER_MARGIN ?? default;
      set => _MARGIN_FACTOR_DER_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorDerMargin() => _MARGIN_FACTOR_DER_MARGIN != null;
    public void ResetMarginFactorDerMargin() => _MARGIN_FACTOR_DER_MARGIN = null;

    private double? _MARGIN_FACTOR_DER_STK_INTRADAY;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"MARGIN_FACTOR_DER_STK_INTRADAY")]
    public double MarginFactorDerStkIntraday
    {
      get => _MARGIN_FACTOR_DER_STK_INTRADAY ?? default;
      set => _MARGIN_FACTOR_DER_STK_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorDerStkIntraday() => _MARGIN_FACTOR_DER_STK_INTRADAY != null;
    public void ResetMarginFactorDerStkIntraday() => _MARGIN_FACTOR_DER_STK_INTRADAY = null;

    private double? _MARGIN_FACTOR_DER_STK_MARGIN;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"MARGIN_FACTOR_DER_STK_MARGIN")]
    public double MarginFactorDerStkMargin
    {
      get => _MARGIN_FACTOR_DER_STK_MARGIN ?? default;
      set => _MARGIN_FACTOR_DER_STK_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorDerStkMargin() => _MARGIN_FACTOR_DER_STK_MARGIN != null;
    public void ResetMarginFactorDerStkMargin() => _MARGIN_FACTOR_DER_STK_MARGIN = null;

    private double? _MARGIN_FACTOR_EQ_BO;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"MARGIN_FACTOR_EQ_BO")]
    public double MarginFactorEqBo
    {
      get => _MARGIN_FACTOR_EQ_BO ?? default;
      set => _MARGIN_FACTOR_EQ_BO = value;
    }
    public bool ShouldSerializeMarginFactorEqBo() => _MARGIN_FACTOR_EQ_BO != null;
    public void ResetMarginFactorEqBo() => _MARGIN_FACTOR_EQ_BO = null;

    /// <summary>
    /// EQ_CAC at field 29 has no counterpart in the COM, DER or FX subgroups. The EQ subgroup spans
    /// fields 28 to 32.
    /// </summary>
    private double? _MARGIN_FACTOR_EQ_CAC;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"MARGIN_FACTOR_EQ_CAC")]
    public double MarginFactorEqCac
    {
      get => _MARGIN_FACTOR_EQ_CAC ?? default;
      set => _MARGIN_FACTOR_EQ_CAC = value;
    }
    public bool ShouldSerializeMarginFactorEqCac() => _MARGIN_FACTOR_EQ_CAC != null;
    public void ResetMarginFactorEqCac() => _MARGIN_FACTOR_EQ_CAC = null;

    private double? _MARGIN_FACTOR_EQ_HL;
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"MARGIN_FACTOR_EQ_HL")]
    public double MarginFactorEqHl
    {
      get => _MARGIN_FACTOR_EQ_HL ?? default;
      set => _MARGIN_FACTOR_EQ_HL = value;
    }
    public bool ShouldSerializeMarginFactorEqHl() => _MARGIN_FACTOR_EQ_HL != null;
    public void ResetMarginFactorEqHl() => _MARGIN_FACTOR_EQ_HL = null;

    /// <summary>
    /// The _INTRADAY and _MARGIN suffixes pair up throughout the margin-factor and premium groups.
    /// Here EQ_INTRADAY is 31 and EQ_MARGIN is 32, adjacent under the alphabetical order.
    /// </summary>
    private double? _MARGIN_FACTOR_EQ_INTRADAY;
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"MARGIN_FACTOR_EQ_INTRADAY")]
    public double MarginFactorEqIntraday
    {
      get => _MARGIN_FACTOR_EQ_INTRADAY ?? default;
      set => _MARGIN_FACTOR_EQ_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorEqIntraday() => _MARGIN_FACTOR_EQ_INTRADAY != null;
    public void ResetMarginFactorEqIntraday() => _MARGIN_FACTOR_EQ_INTRADAY = null;

    private double? _MARGIN_FACTOR_EQ_MARGIN;
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"MARGIN_FACTOR_EQ_MARGIN")]
    public double MarginFactorEqMargin
    {
      get => _MARGIN_FACTOR_EQ_MARGIN ?? default;
      set => _MARGIN_FACTOR_EQ_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorEqMargin() => _MARGIN_FACTOR_EQ_MARGIN != null;
    public void ResetMarginFactorEqMargin() => _MARGIN_FACTOR_EQ_MARGIN = null;

    /// <summary>
    /// The FX subgroup spans fields 33 to 40. It alone has _CROSS_ and _NORMAL_ variants, at 34-35
    /// and 39-40, beside the plain FX_INTRADAY and FX_MARGIN at 37-38.
    /// </summary>
    private double? _MARGIN_FACTOR_FX_BO;
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"MARGIN_FACTOR_FX_BO")]
    public double MarginFactorFxBo
    {
      get => _MARGIN_FACTOR_FX_BO ?? default;
      set => _MARGIN_FACTOR_FX_BO = value;
    }
    public bool ShouldSerializeMarginFactorFxBo() => _MARGIN_FACTOR_FX_BO != null;
    public void ResetMarginFactorFxBo() => _MARGIN_FACTOR_FX_BO = null;

    private double? _MARGIN_FACTOR_FX_CROSS_INTRADAY;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"MARGIN_FACTOR_FX_CROSS_INTRADAY")]
    public double MarginFactorFxCrossIntraday
    {
      get => _MARGIN_FACTOR_FX_CROSS_INTRADAY ?? default;
      set => _MARGIN_FACTOR_FX_CROSS_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorFxCrossIntraday() => _MARGIN_FACTOR_FX_CROSS_INTRADAY != null;
    public void ResetMarginFactorFxCrossIntraday() => _MARGIN_FACTOR_FX_CROSS_INTRADAY = null;

    private double? _MARGIN_FACTOR_FX_CROSS_MARGIN;
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"MARGIN_FACTOR_FX_CROSS_MARGIN")]
    public double MarginFactorFxCrossMargin
    {
      get => _MARGIN_FACTOR_FX_CROSS_MARGIN ?? default;
      set => _MARGIN_FACTOR_FX_CROSS_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorFxCrossMargin() => _MARGIN_FACTOR_FX_CROSS_MARGIN != null;
    public void ResetMarginFactorFxCrossMargin() => _MARGIN_FACTOR_FX_CROSS_MARGIN = null;

    private double? _MARGIN_FACTOR_FX_HL;
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"MARGIN_FACTOR_FX_HL")]
    public double MarginFactorFxHl
    {
      get => _MARGIN_FACTOR_FX_HL ?? default;
      set => _MARGIN_FACTOR_FX_HL = value;
    }
    public bool ShouldSerializeMarginFactorFxHl() => _MARGIN_FACTOR_FX_HL != null;
    public void ResetMarginFactorFxHl() => _MARGIN_FACTOR_FX_HL = null;

    private double? _MARGIN_FACTOR_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"MARGIN_FACTOR_FX_INTRADAY")]
    public double MarginFactorFxIntraday
    {
      get => _MARGIN_FACTOR_FX_INTRADAY ?? default;
      set => _MARGIN_FACTOR_FX_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorFxIntraday() => _MARGIN_FACTOR_FX_INTRADAY != null;
    public void ResetMarginFactorFxIntraday() => _MARGIN_FACTOR_FX_INTRADAY = null;

    private double? _MARGIN_FACTOR_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name=@"MARGIN_FACTOR_FX_MARGIN")]
    public double MarginFactorFxMargin
    {
      get => _MARGIN_FACTOR_FX_MARGIN ?? default;
      set => _MARGIN_FACTOR_FX_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorFxMargin() => _MARGIN_FACTOR_FX_MARGIN != null;
    public void ResetMarginFactorFxMargin() => _MARGIN_FACTOR_FX_MARGIN = null;

    private double? _MARGIN_FACTOR_FX_NORMAL_INTRADAY;
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"MARGIN_FACTOR_FX_NORMAL_INTRADAY")]
    public double MarginFactorFxNormalIntraday
    {
      get => _MARGIN_FACTOR_FX_NORMAL_INTRADAY ?? default;
      set => _MARGIN_FACTOR_FX_NORMAL_INTRADAY = value;
    }
    public bool ShouldSerializeMarginFactorFxNormalIntraday() => _MARGIN_FACTOR_FX_NORMAL_INTRADAY != null;
    public void ResetMarginFactorFxNormalIntraday() => _MARGIN_FACTOR_FX_NORMAL_INTRADAY = null;

    private double? _MARGIN_FACTOR_FX_NORMAL_MARGIN;
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"MARGIN_FACTOR_FX_NORMAL_MARGIN")]
    public double MarginFactorFxNormalMargin
    {
      get => _MARGIN_FACTOR_FX_NORMAL_MARGIN ?? default;
      set => _MARGIN_FACTOR_FX_NORMAL_MARGIN = value;
    }
    public bool ShouldSerializeMarginFactorFxNormalMargin() => _MARGIN_FACTOR_FX_NORMAL_MARGIN != null;
    public void ResetMarginFactorFxNormalMargin() => _MARGIN_FACTOR_FX_NORMAL_MARGIN = null;

    /// <summary>
    /// MARGIN_SQROFF_PERC at field 41 and MTOM_SQROFF_PERC at field 47 stand alone. Unlike the
    /// warning settings beside them, neither has an _INCR_ companion field.
    /// </summary>
    private double? _MARGIN_SQROFF_PERC;
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"MARGIN_SQROFF_PERC")]
    public double MarginSqroffPerc
    {
      get => _MARGIN_SQROFF_PERC ?? default;
      set => _MARGIN_SQROFF_PERC = value;
    }
    public bool ShouldSerializeMarginSqroffPerc() => _MARGIN_SQROFF_PERC != null;
    public void ResetMarginSqroffPerc() => _MARGIN_SQROFF_PERC = null;

    private double? _MARGIN_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"MARGIN_WARNING_INCR_PERC")]
    public double MarginWarningIncrPerc
    {
      get => _MARGIN_WARNING_INCR_PERC ?? default;
      set => _MARGIN_WARNING_INCR_PERC = value;
    }
    public bool ShouldSerializeMarginWarningIncrPerc() => _MARGIN_WARNING_INCR_PERC != null;
    public void ResetMarginWarningIncrPerc() => _MARGIN_WARNING_INCR_PERC = null;

    private double? _MARGIN_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"MARGIN_WARNING_PERC")]
    public double MarginWarningPerc
    {
      get => _MARGIN_WARNING_PERC ?? default;
      set => _MARGIN_WARNING_PERC = value;
    }
    public bool ShouldSerializeMarginWarningPerc() => _MARGIN_WARNING_PERC != null;
    public void ResetMarginWarningPerc() => _MARGIN_WARNING_PERC = null;

    /// <summary>
    /// The MTF_ settings sit at fields 44 to 46, with PEAK_MTF_SELL_CREDIT_PERC apart at 51, where
    /// the alphabetical order by wire name places it.
    /// </summary>
    private double? _MTF_BUY_EXPOSURE_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"MTF_BUY_EXPOSURE_WARNING_INCR_PERC")]
    public double MtfBuyExposureWarningIncrPerc
    {
      get => _MTF_BUY_EXPOSURE_WARNING_INCR_PERC ?? default;
      set => _MTF_BUY_EXPOSURE_WARNING_INCR_PERC = value;
    }
    public bool ShouldSerializeMtfBuyExposureWarningIncrPerc() => _MTF_BUY_EXPOSURE_WARNING_INCR_PERC != null;
    public void ResetMtfBuyExposureWarningIncrPerc() => _MTF_BUY_EXPOSURE_WARNING_INCR_PERC = null;

    private double? _MTF_BUY_EXPOSURE_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"MTF_BUY_EXPOSURE_WARNING_PERC")]
    public double MtfBuyExposureWarningPerc
    {
      get => _MTF_BUY_EXPOSURE_WARNING_PERC ?? default;
      set => _MTF_BUY_EXPOSURE_WARNING_PERC = value;
    }
    public bool ShouldSerializeMtfBuyExposureWarningPerc() => _MTF_BUY_EXPOSURE_WARNING_PERC != null;
    public void ResetMtfBuyExposureWarningPerc() => _MTF_BUY_EXPOSURE_WARNING_PERC = null;

    /// <summary>
    /// A NaN assigned here is non-null, so it is written and read back as NaN. Every ordered
    /// comparison against NaN is false, so a check such as x &gt; MtfSellCreditPerc is false for
    /// any x.
    /// </summary>
    private double? _MTF_SELL_CREDIT_PERC;
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"MTF_SELL_CREDIT_PERC")]
    public double MtfSellCreditPerc
    {
      get => _MTF_SELL_CREDIT_PERC ?? default;
      set => _MTF_SELL_CREDIT_PERC = value;
    }
    public bool ShouldSerializeMtfSellCreditPerc() => _MTF_SELL_CREDIT_PERC != null;
    public void ResetMtfSellCreditPerc() => _MTF_SELL_CREDIT_PERC = null;

    private double? _MTOM_SQROFF_PERC;
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"MTOM_SQROFF_PERC")]
    public double MtomSqroffPerc
    {
      get => _MTOM_SQROFF_PERC ?? default;
      set => _MTOM_SQROFF_PERC = value;
    }
    /// <summary>
    /// Positive and negative infinity are stored and encoded like any other double, since the
    /// setter accepts them and the fixed eight-byte format can hold them.
    /// </summary>
    public bool ShouldSerializeMtomSqroffPerc() => _MTOM_SQROFF_PERC != null;
    public void ResetMtomSqroffPerc() => _MTOM_SQROFF_PERC = null;

    private double? _MTOM_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"MTOM_WARNING_INCR_PERC")]
    public double MtomWarningIncrPerc
    {
      get => _MTOM_WARNING_INCR_PERC ?? default;
      set => _MTOM_WARNING_INCR_PERC = value;
    }
    public bool ShouldSerializeMtomWarningIncrPerc() => _MTOM_WARNING_INCR_PERC != null;
    public void ResetMtomWarningIncrPerc() => _MTOM_WARNING_INCR_PERC = null;

    private double? _MTOM_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name=@"MTOM_WARNING_PERC")]
    public double MtomWarningPerc
    {
      get => _MTOM_WARNING_PERC ?? default;
      set => _MTOM_WARNING_PERC = value;
    }
    public bool ShouldSerializeMtomWarningPerc() => _MTOM_WARNING_PERC != null;
    public void ResetMtomWarningPerc() => _MTOM_WARNING_PERC = null;

    /// <summary>
    /// PEAK_CAC_SELL_CREDIT_PERC (50) and CAC_SELL_CREDIT_PERC (2) are independent fields; setting
    /// one neither sets nor resets the other.
    /// </summary>
    private double? _PEAK_CAC_SELL_CREDIT_PERC;
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"PEAK_CAC_SELL_CREDIT_PERC")]
    public double PeakCacSellCreditPerc
    {
      get => _PEAK_CAC_SELL_CREDIT_PERC ?? default;
      set => _PEAK_CAC_SELL_CREDIT_PERC = value;
    }
    public bool ShouldSerializePeakCacSellCreditPerc() => _PEAK_CAC_SELL_CREDIT_PERC != null;
    public void ResetPeakCacSellCreditPerc() => _PEAK_CAC_SELL_CREDIT_PERC = null;

    private double? _PEAK_MTF_SELL_CREDIT_PERC;
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"PEAK_MTF_SELL_CREDIT_PERC")]
    public double PeakMtfSellCreditPerc
    {
      get => _PEAK_MTF_SELL_CREDIT_PERC ?? default;
      set => _PEAK_MTF_SELL_CREDIT_PERC = value;
    }
    public bool ShouldSerializePeakMtfSellCreditPerc() => _PEAK_MTF_SELL_CREDIT_PERC != null;
    public void ResetPeakMtfSellCreditPerc() => _PEAK_MTF_SELL_CREDIT_PERC = null;

    /// <summary>
    /// Fields 52 to 63 hold PREMIUM_ factors: the BUY set runs 52-57 and the SELL set 58-63, each
    /// covering COM, DER and FX with INTRADAY and MARGIN suffixes. A SELL field therefore sits six
    /// numbers after its BUY match, e.g. 52 and 58.
    /// </summary>
    private double? _PREMIUM_BUY_FACTOR_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_COM_INTRADAY")]
    public double PremiumBuyFactorComIntraday
    {
      get => _PREMIUM_BUY_FACTOR_COM_INTRADAY ?? default;
      set => _PREMIUM_BUY_FACTOR_COM_INTRADAY = value;
    }
    public bool ShouldSerializePremiumBuyFactorComIntraday() => _PREMIUM_BUY_FACTOR_COM_INTRADAY != null;
    public void ResetPremiumBuyFactorComIntraday() => _PREMIUM_BUY_FACTOR_COM_INTRADAY = null;

    private double? _PREMIUM_BUY_FACTOR_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_COM_MARGIN")]
    public double PremiumBuyFactorComMargin
    {
      get => _PREMIUM_BUY_FACTOR_COM_MARGIN ?? default;
      set => _PREMIUM_BUY_FACTOR_COM_MARGIN = value;
    }
    /// <summary>
    /// No locking guards these backing fields. A Profile read and written from several threads at
    /// once needs outside coordination, since a read can race a Reset.
    /// </summary>
    public bool ShouldSerializePremiumBuyFactorComMargin() => _PREMIUM_BUY_FACTOR_COM_MARGIN != null;
    public void ResetPremiumBuyFactorComMargin() => _PREMIUM_BUY_FACTOR_COM_MARGIN = null;

    private double? _PREMIUM_BUY_FACTOR_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_DER_INTRADAY")]
    public double PremiumBuyFactorDerIntraday
    {
      get => _PREMIUM_BUY_FACTOR_DER_INTRADAY ?? default;
      set => _PREMIUM_BUY_FACTOR_DER_INTRADAY = value;
    }
    public bool ShouldSerializePremiumBuyFactorDerIntraday() => _PREMIUM_BUY_FACTOR_DER_INTRADAY != null;
    public void ResetPremiumBuyFactorDerIntraday() => _PREMIUM_BUY_FACTOR_DER_INTRADAY = null;

    private double? _PREMIUM_BUY_FACTOR_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_DER_MARGIN")]
    public double PremiumBuyFactorDerMargin
    {
      get => _PREMIUM_BUY_FACTOR_DER_MARGIN ?? default;
      set => _PREMIUM_BUY_FACTOR_DER_MARGIN = value;
    }
    public bool ShouldSerializePremiumBuyFactorDerMargin() => _PREMIUM_BUY_FACTOR_DER_MARGIN != null;
    public void ResetPremiumBuyFactorDerMargin() => _PREMIUM_BUY_FACTOR_DER_MARGIN = null;

    private double? _PREMIUM_BUY_FACTOR_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_FX_INTRADAY")]
    public double PremiumBuyFactorFxIntraday
    {
      get => _PREMIUM_BUY_FACTOR_FX_INTRADAY ?? default;
      set => _PREMIUM_BUY_FACTOR_FX_INTRADAY = value;
    }
    /// <summary>
    /// The ShouldSerialize methods are public, so callers can use them as presence tests. If
    /// ShouldSerializePremiumBuyFactorFxIntraday() is false, the field was never set or was reset,
    /// whatever the property reads.
    /// </summary>
    public bool ShouldSerializePremiumBuyFactorFxIntraday() => _PREMIUM_BUY_FACTOR_FX_INTRADAY != null;
    public void ResetPremiumBuyFactorFxIntraday() => _PREMIUM_BUY_FACTOR_FX_INTRADAY = null;

    private double? _PREMIUM_BUY_FACTOR_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"PREMIUM_BUY_FACTOR_FX_MARGIN")]
    public double PremiumBuyFactorFxMargin
    {
      get => _PREMIUM_BUY_FACTOR_FX_MARGIN ?? default;
      set => _PREMIUM_BUY_FACTOR_FX_MARGIN = value;
    }
    public bool ShouldSerializePremiumBuyFactorFxMargin() => _PREMIUM_BUY_FACTOR_FX_MARGIN != null;
    public void ResetPremiumBuyFactorFxMargin() => _PREMIUM_BUY_FACTOR_FX_MARGIN = null;

    /// <summary>
    /// PremiumSellFactorComIntraday at field 58 pairs by name with PremiumBuyFactorComIntraday at
    /// 52. The two are stored apart and may be present or absent independently.
    /// </summary>
    private double? _PREMIUM_SELL_FACTOR_COM_INTRADAY;
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_COM_INTRADAY")]
    public double PremiumSellFactorComIntraday
    {
      get => _PREMIUM_SELL_FACTOR_COM_INTRADAY ?? default;
      set => _PREMIUM_SELL_FACTOR_COM_INTRADAY = value;
    }
    public bool ShouldSerializePremiumSellFactorComIntraday() => _PREMIUM_SELL_FACTOR_COM_INTRADAY != null;
    public void ResetPremiumSellFactorComIntraday() => _PREMIUM_SELL_FACTOR_COM_INTRADAY = null;

    private double? _PREMIUM_SELL_FACTOR_COM_MARGIN;
    [global::ProtoBuf.ProtoMember(59, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_COM_MARGIN")]
    public double PremiumSellFactorComMargin
    {
      get => _PREMIUM_SELL_FACTOR_COM_MARGIN ?? default;
      set => _PREMIUM_SELL_FACTOR_COM_MARGIN = value;
    }
    public bool ShouldSerializePremiumSellFactorComMargin() => _PREMIUM_SELL_FACTOR_COM_MARGIN != null;
    public void ResetPremiumSellFactorComMargin() => _PREMIUM_SELL_FACTOR_COM_MARGIN = null;

    private double? _PREMIUM_SELL_FACTOR_DER_INTRADAY;
    [global::ProtoBuf.ProtoMember(60, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_DER_INTRADAY")]
    public double PremiumSellFactorDerIntraday
    {
      get => _PREMIUM_SELL_FACTOR_DER_INTRADAY ?? default;
      set => _PREMIUM_SELL_FACTOR_DER_INTRADAY = value;
    }
    public bool ShouldSerializePremiumSellFactorDerIntraday() => _PREMIUM_SELL_FACTOR_DER_INTRADAY != null;
    public void ResetPremiumSellFactorDerIntraday() => _PREMIUM_SELL_FACTOR_DER_INTRADAY = null;

    private double? _PREMIUM_SELL_FACTOR_DER_MARGIN;
    [global::ProtoBuf.ProtoMember(61, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_DER_MARGIN")]
    public double PremiumSellFactorDerMargin
    {
      get => _PREMIUM_SELL_FACTOR_DER_MARGIN ?? default;
      set => _PREMIUM_SELL_FACTOR_DER_MARGIN = value;
    }
    public bool ShouldSerializePremiumSellFactorDerMargin() => _PREMIUM_SELL_FACTOR_DER_MARGIN != null;
    public void ResetPremiumSellFactorDerMargin() => _PREMIUM_SELL_FACTOR_DER_MARGIN = null;

    private double? _PREMIUM_SELL_FACTOR_FX_INTRADAY;
    [global::ProtoBuf.ProtoMember(62, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_FX_INTRADAY")]
    public double PremiumSellFactorFxIntraday
    {
      get => _PREMIUM_SELL_FACTOR_FX_INTRADAY ?? default;
      set => _PREMIUM_SELL_FACTOR_FX_INTRADAY = value;
    }
    public bool ShouldSerializePremiumSellFactorFxIntraday() => _PREMIUM_SELL_FACTOR_FX_INTRADAY != null;
    public void ResetPremiumSellFactorFxIntraday() => _PREMIUM_SELL_FACTOR_FX_INTRADAY = null;

    private double? _PREMIUM_SELL_FACTOR_FX_MARGIN;
    [global::ProtoBuf.ProtoMember(63, IsRequired = false, Name=@"PREMIUM_SELL_FACTOR_FX_MARGIN")]
    public double PremiumSellFactorFxMargin
    {
      get => _PREMIUM_SELL_FACTOR_FX_MARGIN ?? default;
      set => _PREMIUM_SELL_FACTOR_FX_MARGIN = value;
    }
    public bool ShouldSerializePremiumSellFactorFxMargin() => _PREMIUM_SELL_FACTOR_FX_MARGIN != null;
    public void ResetPremiumSellFactorFxMargin() => _PREMIUM_SELL_FACTOR_FX_MARGIN = null;

    /// <summary>
    /// Fields 64 to 79 are SINGLE_ORDER_ settings. They are doubles even where the name says QTY,
    /// so a fractional figure like 2.5 is stored and sent unchanged, and callers needing whole
    /// numbers must round or check it themselves.
    /// </summary>
    private double? _SINGLE_ORDER_MIN_QTY;
    [global::ProtoBuf.ProtoMember(64, IsRequired = false, Name=@"SINGLE_ORDER_MIN_QTY")]
    public double SingleOrderMinQty
    {
      get => _SINGLE_ORDER_MIN_QTY ?? default;
      set => _SINGLE_ORDER_MIN_QTY = value;
    }
    public bool ShouldSerializeSingleOrderMinQty() => _SINGLE_ORDER_MIN_QTY != null;
    public void ResetSingleOrderMinQty() => _SINGLE_ORDER_MIN_QTY = null;

    /// <summary>
    /// SINGLE_ORDER_MIN_QTY and SINGLE_ORDER_MIN_VALUE (64-65) have no per-token variants, unlike
    /// the QTY and VALUE settings. No check here keeps a MIN value below its matching plain value.
    /// </summary>
    private double? _SINGLE_ORDER_MIN_VALUE;
    [global::ProtoBuf.ProtoMember(65, IsRequired = false, Name=@"SINGLE_ORDER_MIN_VALUE")]
    public double SingleOrderMinValue
    {
      get => _SINGLE_ORDER_MIN_VALUE ?? default;
      set => _SINGLE_ORDER_MIN_VALUE = value;
    }
    public bool ShouldSerializeSingleOrderMinValue() => _SINGLE_ORDER_MIN_VALUE != null;
    public void ResetSingleOrderMinValue() => _SINGLE_ORDER_MIN_VALUE = null;

    /// <summary>
    /// The plain SINGLE_ORDER_QTY at 66 is followed by the per-token variants COM, DER, EQ, FX,
    /// MFSS and OFS at 67-72. SINGLE_ORDER_VALUE at 73 and its variants at 74-79 follow the same
    /// layout.
    /// </summary>
    private double? _SINGLE_ORDER_QTY;
    [global::ProtoBuf.ProtoMember(66, IsRequired = false, Name=@"SINGLE_ORDER_QTY")]
    public double SingleOrderQty
    {
      get => _SINGLE_ORDER_QTY ?? default;
      set => _SINGLE_ORDER_QTY = value;
    }
    public bool ShouldSerializeSingleOrderQty() => _SINGLE_ORDER_QTY != null;
    public void ResetSingleOrderQty() => _SINGLE_ORDER_QTY = null;

    private double? _SINGLE_ORDER_QTY_COM;
    [global::ProtoBuf.ProtoMember(67, IsRequired = false, Name=@"SINGLE_ORDER_QTY_COM")]
    public double SingleOrderQtyCom
    {
      get => _SINGLE_ORDER_QTY_COM ?? default;
      set => _SINGLE_ORDER_QTY_COM = value;
    }
    public bool ShouldSerializeSingleOrderQtyCom() => _SINGLE_ORDER_QTY_COM != null;
    public void ResetSingleOrderQtyCom() => _SINGLE_ORDER_QTY_COM = null;

    private double? _SINGLE_ORDER_QTY_DER;
    [global::ProtoBuf.ProtoMember(68, IsRequired = false, Name=@"SINGLE_ORDER_QTY_DER")]
    public double SingleOrderQtyDer
    {
      get => _SINGLE_ORDER_QTY_DER ?? default;
      set => _SINGLE_ORDER_QTY_DER = value;
    }
    /// <summary>
    /// A double holds every whole number exactly only up to 2^53, which is 9,007,199,254,740,992.
    /// Larger quantities assigned here are rounded to the nearest representable value.
    /// </summary>
    public bool ShouldSerializeSingleOrderQtyDer() => _SINGLE_ORDER_QTY_DER != null;
    public void ResetSingleOrderQtyDer() => _SINGLE_ORDER_QTY_DER = null;

    private double? _SINGLE_ORDER_QTY_EQ;
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"SINGLE_ORDER_QTY_EQ")]
    public double SingleOrderQtyEq
    {
      get => _SINGLE_ORDER_QTY_EQ ?? default;
      set => _SINGLE_ORDER_QTY_EQ = value;
    }
    public bool ShouldSerializeSingleOrderQtyEq() => _SINGLE_ORDER_QTY_EQ != null;
    public void ResetSingleOrderQtyEq() => _SINGLE_ORDER_QTY_EQ = null;

    private double? _SINGLE_ORDER_QTY_FX;
    [global::ProtoBuf.ProtoMember(70, IsRequired = false, Name=@"SINGLE_ORDER_QTY_FX")]
    public double SingleOrderQtyFx
    {
      get => _SINGLE_ORDER_QTY_FX ?? default;
      set => _SINGLE_ORDER_QTY_FX = value;
    }
    public bool ShouldSerializeSingleOrderQtyFx() => _SINGLE_ORDER_QTY_FX != null;
    public void ResetSingleOrderQtyFx() => _SINGLE_ORDER_QTY_FX = null;

    /// <summary>
    /// The MFSS and OFS tokens appear only in the SINGLE_ORDER_ group, for both QTY and VALUE.
    /// </summary>
    private double? _SINGLE_ORDER_QTY_MFSS;
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"SINGLE_ORDER_QTY_MFSS")]
    public double SingleOrderQtyMfss
    {
      get => _SINGLE_ORDER_QTY_MFSS ?? default;
      set => _SINGLE_ORDER_QTY_MFSS = value;
    }
    public bool ShouldSerializeSingleOrderQtyMfss() => _SINGLE_ORDER_QTY_MFSS != null;
    public void ResetSingleOrderQtyMfss() => _SINGLE_ORDER_QTY_MFSS = null;

    private double? _SINGLE_ORDER_QTY_OFS;
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"SINGLE_ORDER_QTY_OFS")]
    public double SingleOrderQtyOfs
    {
      get => _SINGLE_ORDER_QTY_OFS ?? default;
      set => _SINGLE_ORDER_QTY_OFS = value;
    }
    public bool ShouldSerializeSingleOrderQtyOfs() => _SINGLE_ORDER_QTY_OFS != null;
    public void ResetSingleOrderQtyOfs() => _SINGLE_ORDER_QTY_OFS = null;

    private double? _SINGLE_ORDER_VALUE;
    [global::ProtoBuf.ProtoMember(73, IsRequired = false, Name=@"SINGLE_ORDER_VALUE")]
    public double SingleOrderValue
    {
      get => _SINGLE_ORDER_VALUE ?? default;
      set => _SINGLE_ORDER_VALUE = value;
    }
    public bool ShouldSerializeSingleOrderValue() => _SINGLE_ORDER_VALUE != null;
    public void ResetSingleOrderValue() => _SINGLE_ORDER_VALUE = null;

    private double? _SINGLE_ORDER_VALUE_COM;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_COM")]
    public double SingleOrderValueCom
    {
      get => _SINGLE_ORDER_VALUE_COM ?? default;
      set => _SINGLE_ORDER_VALUE_COM = value;
    }
    public bool ShouldSerializeSingleOrderValueCom() => _SINGLE_ORDER_VALUE_COM != null;
    public void ResetSingleOrderValueCom() => _SINGLE_ORDER_VALUE_COM = null;

    private double? _SINGLE_ORDER_VALUE_DER;
    [global::ProtoBuf.ProtoMember(75, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_DER")]
    public double SingleOrderValueDer
    {
      get => _SINGLE_ORDER_VALUE_DER ?? default;
      set => _SINGLE_ORDER_VALUE_DER = value;
    }
    public bool ShouldSerializeSingleOrderValueDer() => _SINGLE_ORDER_VALUE_DER != null;
    public void ResetSingleOrderValueDer() => _SINGLE_ORDER_VALUE_DER = null;

    private double? _SINGLE_ORDER_VALUE_EQ;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_EQ")]
    public double SingleOrderValueEq
    {
      get => _SINGLE_ORDER_VALUE_EQ ?? default;
      set => _SINGLE_ORDER_VALUE_EQ = value;
    }
    /// <summary>
    /// Properties are plain get/set pairs with no change events, so assigning SingleOrderValueEq
    /// gives no notification. Code holding a Profile must re-read it to see new values.
    /// </summary>
    public bool ShouldSerializeSingleOrderValueEq() => _SINGLE_ORDER_VALUE_EQ != null;
    public void ResetSingleOrderValueEq() => _SINGLE_ORDER_VALUE_EQ = null;

    private double? _SINGLE_ORDER_VALUE_FX;
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_FX")]
    public double SingleOrderValueFx
    {
      get => _SINGLE_ORDER_VALUE_FX ?? default;
      set => _SINGLE_ORDER_VALUE_FX = value;
    }
    public bool ShouldSerializeSingleOrderValueFx() => _SINGLE_ORDER_VALUE_FX != null;
    public void ResetSingleOrderValueFx() => _SINGLE_ORDER_VALUE_FX = null;

    private double? _SINGLE_ORDER_VALUE_MFSS;
    [global::ProtoBuf.ProtoMember(78, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_MFSS")]
    public double SingleOrderValueMfss
    {
      get => _SINGLE_ORDER_VALUE_MFSS ?? default;
      set => _SINGLE_ORDER_VALUE_MFSS = value;
    }
    public bool ShouldSerializeSingleOrderValueMfss() => _SINGLE_ORDER_VALUE_MFSS != null;
    public void ResetSingleOrderValueMfss() => _SINGLE_ORDER_VALUE_MFSS = null;

    private double? _SINGLE_ORDER_VALUE_OFS;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"SINGLE_ORDER_VALUE_OFS")]
    public double SingleOrderValueOfs
    {
      get => _SINGLE_ORDER_VALUE_OFS ?? default;
      set => _SINGLE_ORDER_VALUE_OFS = value;
    }
    public bool ShouldSerializeSingleOrderValueOfs() => _SINGLE_ORDER_VALUE_OFS != null;
    public void ResetSingleOrderValueOfs() => _SINGLE_ORDER_VALUE_OFS = null;

    /// <summary>
    /// TURNOVER_WARNING_INCR_PERC and TURNOVER_WARNING_PERC at 80-81 close the list. New settings
    /// can take 82 and up, since renumbering or reusing an existing number would make earlier
    /// encoded Profiles decode into the wrong properties.
    /// </summary>
    private double? _TURNOVER_WARNING_INCR_PERC;
    [global::ProtoBuf.ProtoMember(80, IsRequired = false, Name=@"TURNOVER_WARNING_INCR_PERC")]
    public double TurnoverWarningIncrPerc
    {
      get => _TURNOVER_WARNING_INCR_PERC ?? default;
      set => _TURNOVER_WARNING_INCR_PERC = value;
    }
    public bool ShouldSerializeTurnoverWarningIncrPerc() => _TURNOVER_WARNING_INCR_PERC != null;
    public void ResetTurnoverWarningIncrPerc() => _TURNOVER_WARNING_INCR_PERC = null;

    /// <summary>
    /// With all 81 fields present, a Profile encodes to 795 bytes (15 fields at 9 bytes plus 66 at
    /// 10) before any kept extension data. Each unset field removes its 9 or 10 bytes.
    /// </summary>
    private double? _TURNOVER_WARNING_PERC;
    [global::ProtoBuf.ProtoMember(81, IsRequired = false, Name=@"TURNOVER_WARNING_PERC")]
    public double TurnoverWarningPerc
    {
      get => _TURNOVER_WARNING_PERC ?? default;
      set => _TURNOVER_WARNING_PERC = value;
    }
    public bool ShouldSerializeTurnoverWarningPerc() => _TURNOVER_WARNING_PERC != null;
    /// <summary>
    /// Resetting every field returns the Profile to the state of a new instance, except for any
    /// extension data already held, which the Reset methods do not touch.
    /// </summary>
    public void ResetTurnoverWarningPerc() => _TURNOVER_WARNING_PERC = null;

    /// <summary>
    /// Starts null and stays null until protobuf-net meets a field number this class lacks, such as
    /// 82, or a caller asks with createIfMissing true. Kept data is written back out with the known
    /// fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it is reachable only through an IExtensible reference. It passes
    /// the field by ref to Extensible.GetExtensionObject, which may assign a new extension object
    /// into it.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
