// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Follows the same per-member pattern as Scripupdate, with 17 members numbered 1 to 17, except
  /// field 8, which is a list with no null state. CompanyName, Isin, MinLotSize, SymbolName and
  /// TickSize share names with Scripupdate members but carry different numbers, so decoding one
  /// message as the other would put values under the wrong members.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"scripupdate_ipo")]
  public class ScripupdateIpo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A new instance has every scalar member unset and an empty category list, so it serializes to
    /// no bytes.
    /// </summary>
    public ScripupdateIpo() {}
    
    /// <summary>
    /// BoardType is free text; no allowed values are checked, and unset reads as "".
    /// </summary>
    private string _BOARD_TYPE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"BOARD_TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string BoardType
    {
      get => _BOARD_TYPE ?? string.Empty;
      set => _BOARD_TYPE = value;
    }
    public bool ShouldSerializeBoardType() => _BOARD_TYPE != null;
    public void ResetBoardType() => _BOARD_TYPE = null;

    private string _COMPANY_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"COMPANY_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CompanyName
    {
      get => _COMPANY_NAME ?? string.Empty;
      set => _COMPANY_NAME = value;
    }
    public bool ShouldSerializeCompanyName() => _COMPANY_NAME != null;
    public void ResetCompanyName() => _COMPANY_NAME = null;

    /// <summary>
    /// EndDate and EndTime are separate strings; nothing here joins them, parses them or orders
    /// them against StartDate and StartTime.
    /// </summary>
    private string _END_DATE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"END_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndDate
    {
      get => _END_DATE ?? string.Empty;
      set => _END_DATE = value;
    }
    public bool ShouldSerializeEndDate() => _END_DATE != null;
    public void ResetEndDate() => _END_DATE = null;

    private string _END_TIME;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"END_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndTime
    {
      get => _END_TIME ?? string.Empty;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    /// <summary>
    /// ExchSeg is a single optional string here, whereas Scripupdate carries segment text in
    /// Segment, InteropExchSeg and UndExchSeg.
    /// </summary>
    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    /// <summary>
    /// FaceValue is a long; unset and 0 both read as 0, so ShouldSerializeFaceValue tells them
    /// apart.
    /// </summary>
    private long? _FACE_VALUE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"FACE_VALUE")]
    public long FaceValue
    {
      get => _FACE_VALUE ?? default;
      set => _FACE_VALUE = value;
    }
    public bool ShouldSerializeFaceValue() => _FACE_VALUE != null;
    public void ResetFaceValue() => _FACE_VALUE = null;

    private string _INSTRUMENT_NAME;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"INSTRUMENT_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string InstrumentName
    {
      get => _INSTRUMENT_NAME ?? string.Empty;
      set => _INSTRUMENT_NAME = value;
    }
    public bool ShouldSerializeInstrumentName() => _INSTRUMENT_NAME != null;
    public void ResetInstrumentName() => _INSTRUMENT_NAME = null;

    /// <summary>
    /// Created once and never replaced, so IpoCategoryLists is never null and callers add to it
    /// rather than assign it. There is no ShouldSerialize or Reset: an empty list writes nothing,
    /// so empty and absent look the same after a round trip.
    /// </summary>
    private readonly global::System.Collections.Generic.List<IpoCategoryList> _IPO_CATEGORY_LISTS = new global::System.Collections.Generic.List<IpoCategoryList>();
    /// <summary>
    /// No IsRequired or default is set; every element is written under field number 8 in list
    /// order. protobuf-net adds decoded elements to the list already held, so deserializing into a
    /// used instance keeps its old entries.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, Name=@"IPO_CATEGORY_LISTS")]
    public global::System.Collections.Generic.List<IpoCategoryList> IpoCategoryLists => _IPO_CATEGORY_LISTS;

    private string _ISIN;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ISIN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Isin
    {
      get => _ISIN ?? string.Empty;
      set => _ISIN = value;
    }
    public bool ShouldSerializeIsin() => _ISIN != null;
    public void ResetIsin() => _ISIN = null;

    /// <summary>
    /// LotSize (10) and MinLotSize (12) are independent longs; nothing checks that one divides or
    /// bounds the other.
    /// </summary>
    private long? _LOT_SIZE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"LOT_SIZE")]
    public long LotSize
    {
      get => _LOT_SIZE ?? default;
      set => _LOT_SIZE = value;
    }
    public bool ShouldSerializeLotSize() => _LOT_SIZE != null;
    public void ResetLotSize() => _LOT_SIZE = null;

    /// <summary>
    /// LowerCkt and UpperCkt are unrelated in code: there is no lower-below-upper check and no
    /// both-or-neither rule here.
    /// </summary>
    private long? _LOWER_CKT;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"LOWER_CKT")]
    public long LowerCkt
    {
      get => _LOWER_CKT ?? default;
      set => _LOWER_CKT = value;
    }
    public bool ShouldSerializeLowerCkt() => _LOWER_CKT != null;
    public void ResetLowerCkt() => _LOWER_CKT = null;

    private long? _MIN_LOT_SIZE;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"MIN_LOT_SIZE")]
    public long MinLotSize
    {
      get => _MIN_LOT_SIZE ?? default;
      set => _MIN_LOT_SIZE = value;
    }
    public bool ShouldSerializeMinLotSize() => _MIN_LOT_SIZE != null;
    public void ResetMinLotSize() => _MIN_LOT_SIZE = null;

    /// <summary>
    /// StartDate is text in whatever format the sender used; an unset value reads as "" just like
    /// an empty one.
    /// </summary>
    private string _START_DATE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"START_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartDate
    {
      get => _START_DATE ?? string.Empty;
      set => _START_DATE = value;
    }
    public bool ShouldSerializeStartDate() => _START_DATE != null;
    public void ResetStartDate() => _START_DATE = null;

    private string _START_TIME;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"START_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartTime
    {
      get => _START_TIME ?? string.Empty;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    private long? _TICK_SIZE;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"TICK_SIZE")]
    public long TickSize
    {
      get => _TICK_SIZE ?? default;
      set => _TICK_SIZE = value;
    }
    public bool ShouldSerializeTickSize() => _TICK_SIZE != null;
    public void ResetTickSize() => _TICK_SIZE = null;

    private long? _UPPER_CKT;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"UPPER_CKT")]
    public long UpperCkt
    {
      get => _UPPER_CKT ?? default;
      set => _UPPER_CKT = value;
    }
    public bool ShouldSerializeUpperCkt() => _UPPER_CKT != null;
    public void ResetUpperCkt() => _UPPER_CKT = null;

    /// <summary>
    /// Keeps unknown fields for round trips, as in Scripupdate; GetExtensionObject below fills it
    /// lazily.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
