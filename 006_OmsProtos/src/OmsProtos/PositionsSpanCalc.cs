// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Pairs one account id with a list of position entries. The list exists from construction and
  /// has no setter.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"positions_span_calc")]
  public class PositionsSpanCalc : global::ProtoBuf.IExtensible
  {
    public PositionsSpanCalc() {}
    
    private string _ACCT_ID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ACCT_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AcctId
    {
      get => _ACCT_ID ?? string.Empty;
      set => _ACCT_ID = value;
    }
    public bool ShouldSerializeAcctId() => _ACCT_ID != null;
    public void ResetAcctId() => _ACCT_ID = null;

    /// <summary>
    /// Each element is written as its own length-delimited entry under field 2. Reading into an
    /// instance that already holds positions appends to them, so callers Clear first to replace.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PositionDataSpan> _POSITIONS = new global::System.Collections.Generic.List<PositionDataSpan>();
    [global::ProtoBuf.ProtoMember(2, Name=@"POSITIONS")]
    public global::System.Collections.Generic.List<PositionDataSpan> Positions => _POSITIONS;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
