// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_payoff_position_input carries a repeated list of PayoffPositionData messages
  /// (field 1) and an optional symbol name (field 2).
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_payoff_position_input")]
  public class GetPayoffPositionInput : global::ProtoBuf.IExtensible
  {
    public GetPayoffPositionInput() {}
    
    /// <summary>
    /// Get-only and never null. Each element is written as its own nested message in list order,
    /// and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PayoffPositionData> _PR_POSITIONS = new global::System.Collections.Generic.List<PayoffPositionData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"PR_POSITIONS")]
    public global::System.Collections.Generic.List<PayoffPositionData> prPositions => _PR_POSITIONS;

    /// <summary>
    /// SymbolName reads as an empty string when unset. ResetSymbolName removes field 2 from the
    /// output.
    /// </summary>
    private string _SYMBOL_NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SYMBOL_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string SymbolName
    {
      get => _SYMBOL_NAME ?? string.Empty;
      set => _SYMBOL_NAME = value;
    }
    public bool ShouldSerializeSymbolName() => _SYMBOL_NAME != null;
    public void ResetSymbolName() => _SYMBOL_NAME = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
