// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Every scalar below follows one pattern. A nullable backing field is null when the value is not
  /// set. The getter hides that null behind 0, false or "". protobuf-net calls the
  /// ShouldSerialize/Reset pair by name to decide whether the member is written.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"red_get_param_input")]
  public class RedGetParamInput : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net needs this parameterless constructor to create instances while reading. The
    /// list is initialised inline, so a fresh object has an empty ENTITY_ID_LISTS and every other
    /// member unset.
    /// </summary>
    public RedGetParamInput() {}
    
    /// <summary>
    /// Null until a value is assigned or read from the wire; this field is the only record of
    /// whether AUX_BROKER_COLLATERAL was present.
    /// </summary>
    private double? _AUX_BROKER_COLLATERAL;
    /// <summary>
    /// Tag 1 as a double uses wire type 1, so its key is the single byte (1&lt;&lt;3)|1 = 0x09,
    /// followed by eight bytes of IEEE 754 value, nine bytes in all.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AUX_BROKER_COLLATERAL")]
    public double AuxBrokerCollateral
    {
      // An unset field reads as 0.0, the same as an explicit zero; callers that must tell them
      // apart check ShouldSerializeAuxBrokerCollateral instead.
      get => _AUX_BROKER_COLLATERAL ?? default;
      // Any assignment, including 0, marks the field as present, so AuxBrokerCollateral = 0 still
      // writes nine bytes on serialize.
      set => _AUX_BROKER_COLLATERAL = value;
    }
    /// <summary>
    /// protobuf-net finds this method by the ShouldSerialize prefix plus the property name and
    /// skips tag 1 when it returns false.
    /// </summary>
    public bool ShouldSerializeAuxBrokerCollateral() => _AUX_BROKER_COLLATERAL != null;
    /// <summary>
    /// Returns the field to the unset state: the getter still reports 0, but nothing is written for
    /// tag 1 after this call.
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

    private double? _AUX_UNCLEARED_CASH;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AUX_UNCLEARED_CASH")]
    public double AuxUnclearedCash
    {
      get => _AUX_UNCLEARED_CASH ?? default;
      set => _AUX_UNCLEARED_CASH = value;
    }
    public bool ShouldSerializeAuxUnclearedCash() => _AUX_UNCLEARED_CASH != null;
    public void ResetAuxUnclearedCash() => _AUX_UNCLEARED_CASH = null;

    private double? _BROKER_COLLATERAL;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BROKER_COLLATERAL")]
    public double BrokerCollateral
    {
      get => _BROKER_COLLATERAL ?? default;
      set => _BROKER_COLLATERAL = value;
    }
    public bool ShouldSerializeBrokerCollateral() => _BROKER_COLLATERAL != null;
    public void ResetBrokerCollateral() => _BROKER_COLLATERAL = null;

    private double? _CAC_DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"CAC_DAYLONG_CASH")]
    public double CacDaylongCash
    {
      get => _CAC_DAYLONG_CASH ?? default;
      set => _CAC_DAYLONG_CASH = value;
    }
    public bool ShouldSerializeCacDaylongCash() => _CAC_DAYLONG_CASH != null;
    public void ResetCacDaylongCash() => _CAC_DAYLONG_CASH = null;

    /// <summary>
    /// Example: new RedGetParamInput { Cash = 1.5 } writes only key 0x31 ((6&lt;&lt;3)|1) and eight
    /// value bytes; every other member of the message stays off the wire.
    /// </summary>
    private double? _CASH;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"CASH")]
    public double Cash
    {
      get => _CASH ?? default;
      set => _CASH = value;
    }
    public bool ShouldSerializeCash() => _CASH != null;
    public void ResetCash() => _CASH = null;

    private double? _COM_COLLATERAL;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"COM_COLLATERAL")]
    public double ComCollateral
    {
      get => _COM_COLLATERAL ?? default;
      set => _COM_COLLATERAL = value;
    }
    public bool ShouldSerializeComCollateral() => _COM_COLLATERAL != null;
    public void ResetComCollateral() => _COM_COLLATERAL = null;

    private double? _DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DAYLONG_CASH")]
    public double DaylongCash
    {
      get => _DAYLONG_CASH ?? default;
      set => _DAYLONG_CASH = value;
    }
    public bool ShouldSerializeDaylongCash() => _DAYLONG_CASH != null;
    public void ResetDaylongCash() => _DAYLONG_CASH = null;

    private double? _DER_COLLATERAL;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"DER_COLLATERAL")]
    public double DerCollateral
    {
      get => _DER_COLLATERAL ?? default;
      set => _DER_COLLATERAL = value;
    }
    public bool ShouldSerializeDerCollateral() => _DER_COLLATERAL != null;
    public void ResetDerCollateral() => _DER_COLLATERAL = null;

    /// <summary>
    /// Strings use the same null-means-unset rule; the setter stores whatever it is given, so
    /// assigning null has the same effect as ResetEntityId.
    /// </summary>
    private string _ENTITY_ID;
    /// <summary>
    /// Tag 10 with wire type 2 gives key byte 0x52, then a length byte and the UTF-8 bytes, so
    /// "ABC" costs 5 bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ENTITY_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EntityId
    {
      // Never returns null, so callers can use the value directly; "" here may mean unset or an
      // empty string that was received.
      get => _ENTITY_ID ?? string.Empty;
      set => _ENTITY_ID = value;
    }
    public bool ShouldSerializeEntityId() => _ENTITY_ID != null;
    public void ResetEntityId() => _ENTITY_ID = null;

    /// <summary>
    /// Getter-only and readonly, so callers add or clear items rather than assign a new list. On
    /// read protobuf-net appends each tag 11 string, so deserializing into an object that already
    /// has items adds to them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _ENTITY_ID_LISTS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(11, Name=@"ENTITY_ID_LISTS")]
    public global::System.Collections.Generic.List<string> EntityIdLists => _ENTITY_ID_LISTS;

    private double? _EQT_COLLATERAL;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"EQT_COLLATERAL")]
    public double EqtCollateral
    {
      get => _EQT_COLLATERAL ?? default;
      set => _EQT_COLLATERAL = value;
    }
    public bool ShouldSerializeEqtCollateral() => _EQT_COLLATERAL != null;
    public void ResetEqtCollateral() => _EQT_COLLATERAL = null;

    private string _EXCH_SEG;
    /// <summary>
    /// Tag 13 gets key byte (13&lt;&lt;3)|2 = 0x6A; like the other strings, it is left out entirely
    /// while unset.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private double? _FX_COLLATERAL;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"FX_COLLATERAL")]
    public double FxCollateral
    {
      get => _FX_COLLATERAL ?? default;
      set => _FX_COLLATERAL = value;
    }
    public bool ShouldSerializeFxCollateral() => _FX_COLLATERAL != null;
    public void ResetFxCollateral() => _FX_COLLATERAL = null;

    /// <summary>
    /// The nullable bool keeps "false was sent" apart from "nothing was sent"; the getter still
    /// reports both as false.
    /// </summary>
    private bool? _IS_DELETE_SURVEILLANCE;
    /// <summary>
    /// Tag 15 is the last tag with a one-byte key: (15&lt;&lt;3)|0 = 120. With one varint byte for
    /// the value, a set flag costs two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"IS_DELETE_SURVEILLANCE")]
    public bool IsDeleteSurveillance
    {
      get => _IS_DELETE_SURVEILLANCE ?? default;
      set => _IS_DELETE_SURVEILLANCE = value;
    }
    public bool ShouldSerializeIsDeleteSurveillance() => _IS_DELETE_SURVEILLANCE != null;
    public void ResetIsDeleteSurveillance() => _IS_DELETE_SURVEILLANCE = null;

    private double? _MARGIN_CURRENT_PERC;
    /// <summary>
    /// From tag 16 on, keys need two bytes, because (16&lt;&lt;3)|1 = 129 is more than the 127 a
    /// single varint byte can hold. Each set double from here costs ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"MARGIN_CURRENT_PERC")]
    public double MarginCurrentPerc
    {
      get => _MARGIN_CURRENT_PERC ?? default;
      set => _MARGIN_CURRENT_PERC = value;
    }
    public bool ShouldSerializeMarginCurrentPerc() => _MARGIN_CURRENT_PERC != null;
    public void ResetMarginCurrentPerc() => _MARGIN_CURRENT_PERC = null;

    /// <summary>
    /// A nested message rather than a scalar. Null means absent, and there is no ShouldSerialize
    /// method, so presence is simply the reference being non-null.
    /// </summary>
    private RedMarginParam _MARGINS;
    /// <summary>
    /// Written length-prefixed under key (17&lt;&lt;3)|2 = 138, which takes two bytes, followed by
    /// the encoded RedMarginParam.
    /// </summary>
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"MARGINS")]
    [global::System.ComponentModel.DefaultValue(null)]
    public RedMarginParam Margins
    {
      // Can return null, so readers must check before dereferencing. Reading into an object that
      // already holds a RedMarginParam merges the incoming fields into that same instance.
      get => _MARGINS;
      set => _MARGINS = value;
    }

    private double? _MTF_DAYLONG_CASH;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"MTF_DAYLONG_CASH")]
    public double MtfDaylongCash
    {
      get => _MTF_DAYLONG_CASH ?? default;
      set => _MTF_DAYLONG_CASH = value;
    }
    public bool ShouldSerializeMtfDaylongCash() => _MTF_DAYLONG_CASH != null;
    public void ResetMtfDaylongCash() => _MTF_DAYLONG_CASH = null;

    private double? _MTOM_CURRENT_PERC;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"MTOM_CURRENT_PERC")]
    public double MtomCurrentPerc
    {
      get => _MTOM_CURRENT_PERC ?? default;
      set => _MTOM_CURRENT_PERC = value;
    }
    public bool ShouldSerializeMtomCurrentPerc() => _MTOM_CURRENT_PERC != null;
    public void ResetMtomCurrentPerc() => _MTOM_CURRENT_PERC = null;

    private ulong? _NOREN_TIME_STAMP;
    /// <summary>
    /// A ulong travels as a plain varint after the two-byte key (20&lt;&lt;3)|0 = 160: a value
    /// below 128 takes one byte, and the largest ulong takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"NOREN_TIME_STAMP")]
    public ulong NorenTimeStamp
    {
      get => _NOREN_TIME_STAMP ?? default;
      set => _NOREN_TIME_STAMP = value;
    }
    public bool ShouldSerializeNorenTimeStamp() => _NOREN_TIME_STAMP != null;
    public void ResetNorenTimeStamp() => _NOREN_TIME_STAMP = null;

    private double? _PAYIN;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"PAYIN")]
    public double Payin
    {
      get => _PAYIN ?? default;
      set => _PAYIN = value;
    }
    public bool ShouldSerializePayin() => _PAYIN != null;
    public void ResetPayin() => _PAYIN = null;

    private double? _PAYOUT;
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"PAYOUT")]
    public double Payout
    {
      get => _PAYOUT ?? default;
      set => _PAYOUT = value;
    }
    public bool ShouldSerializePayout() => _PAYOUT != null;
    public void ResetPayout() => _PAYOUT = null;

    private string _PRODUCT;
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"PRODUCT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Product
    {
      get => _PRODUCT ?? string.Empty;
      set => _PRODUCT = value;
    }
    public bool ShouldSerializeProduct() => _PRODUCT != null;
    public void ResetProduct() => _PRODUCT = null;

    private string _PROFILE_NAME;
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"PROFILE_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ProfileName
    {
      get => _PROFILE_NAME ?? string.Empty;
      set => _PROFILE_NAME = value;
    }
    public bool ShouldSerializeProfileName() => _PROFILE_NAME != null;
    public void ResetProfileName() => _PROFILE_NAME = null;

    private double? _REMARKS_AMT;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"REMARKS_AMT")]
    public double RemarksAmt
    {
      get => _REMARKS_AMT ?? default;
      set => _REMARKS_AMT = value;
    }
    /// <summary>
    /// Like every other ShouldSerialize method here, this tests only the backing field; a
    /// RemarksAmt of 0 that was assigned still counts as present.
    /// </summary>
    public bool ShouldSerializeRemarksAmt() => _REMARKS_AMT != null;
    public void ResetRemarksAmt() => _REMARKS_AMT = null;

    private string _SEGMENT;
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"SEGMENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Segment
    {
      get => _SEGMENT ?? string.Empty;
      set => _SEGMENT = value;
    }
    public bool ShouldSerializeSegment() => _SEGMENT != null;
    public void ResetSegment() => _SEGMENT = null;

    /// <summary>
    /// Tag 27 is the highest tag in this message, so a new member needs 28 or above. Renumbering an
    /// existing tag breaks exchange with peers that use the old numbers.
    /// </summary>
    private double? _UNCLEARED_CASH;
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"UNCLEARED_CASH")]
    public double UnclearedCash
    {
      get => _UNCLEARED_CASH ?? default;
      set => _UNCLEARED_CASH = value;
    }
    public bool ShouldSerializeUnclearedCash() => _UNCLEARED_CASH != null;
    public void ResetUnclearedCash() => _UNCLEARED_CASH = null;

    /// <summary>
    /// Stores fields read from the wire that match no ProtoMember here, so they are written back
    /// out when this object is re-serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net calls this through the interface; Extensible.GetExtensionObject creates the
    /// store on first need when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
