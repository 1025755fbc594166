// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Five strings and three doubles, in fields 1 to 8. The dates are carried as plain strings, so
  /// this class does no parsing or format checking.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"corp_action_data")]
  public class CorpActionData : global::ProtoBuf.IExtensible
  {
    public CorpActionData() {}
    
    /// <summary>
    /// AdditionalRemark is field 1, tag byte 0x0A. A value "ab" would travel as 0A 02 61 62: the
    /// tag, the byte length, then the UTF-8 bytes.
    /// </summary>
    private string _ADDITIONAL_REMARK;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ADDITIONAL_REMARK")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AdditionalRemark
    {
      get => _ADDITIONAL_REMARK ?? string.Empty;
      set => _ADDITIONAL_REMARK = value;
    }
    public bool ShouldSerializeAdditionalRemark() => _ADDITIONAL_REMARK != null;
    public void ResetAdditionalRemark() => _ADDITIONAL_REMARK = null;

    /// <summary>
    /// Dividend is a double at field 2, tag byte (2 &lt;&lt; 3) | 1 = 0x11, followed by eight
    /// little-endian IEEE 754 bytes.
    /// </summary>
    private double? _DIVIDEND;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DIVIDEND")]
    public double Dividend
    {
      get => _DIVIDEND ?? default;
      set => _DIVIDEND = value;
    }
    public bool ShouldSerializeDividend() => _DIVIDEND != null;
    public void ResetDividend() => _DIVIDEND = null;

    private double? _D_X;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"D_X")]
    public double dX
    {
      get => _D_X ?? default;
      set => _D_X = value;
    }
    /// <summary>
    /// protobuf-net pairs this method with the property by the exact name ShouldSerialize plus dX,
    /// so the lower-case d must stay. Renaming the property without renaming this method, or the
    /// reverse, breaks the pairing.
    /// </summary>
    public bool ShouldSerializedX() => _D_X != null;
    public void ResetdX() => _D_X = null;

    private double? _D_Y;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"D_Y")]
    public double dY
    {
      get => _D_Y ?? default;
      set => _D_Y = value;
    }
    public bool ShouldSerializedY() => _D_Y != null;
    public void ResetdY() => _D_Y = null;

    /// <summary>
    /// ExDate and RecordDate are free-form strings. An unset one reads as empty, and without
    /// ShouldSerialize a caller cannot tell it from one sent as an empty string.
    /// </summary>
    private string _EX_DATE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"EX_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExDate
    {
      get => _EX_DATE ?? string.Empty;
      set => _EX_DATE = value;
    }
    public bool ShouldSerializeExDate() => _EX_DATE != null;
    public void ResetExDate() => _EX_DATE = null;

    private string _RECORD_DATE;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"RECORD_DATE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string RecordDate
    {
      get => _RECORD_DATE ?? string.Empty;
      set => _RECORD_DATE = value;
    }
    public bool ShouldSerializeRecordDate() => _RECORD_DATE != null;
    public void ResetRecordDate() => _RECORD_DATE = null;

    private string _SYMBOL;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"SYMBOL")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Symbol
    {
      get => _SYMBOL ?? string.Empty;
      set => _SYMBOL = value;
    }
    public bool ShouldSerializeSymbol() => _SYMBOL != null;
    public void ResetSymbol() => _SYMBOL = null;

    private string _TYPE;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"TYPE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Type
    {
      get => _TYPE ?? string.Empty;
      set => _TYPE = value;
    }
    public bool ShouldSerializeType() => _TYPE != null;
    public void ResetType() => _TYPE = null;

    /// <summary>
    /// Keeps wire fields this class does not declare, so a read followed by a write loses none of
    /// them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
