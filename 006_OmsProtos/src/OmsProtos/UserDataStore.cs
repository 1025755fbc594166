// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Pairs an optional Name with an optional Data string. The class neither parses Data nor checks
  /// that Name is non-empty, so any text is stored and written as given, and an unset Data reads as
  /// empty text.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"user_data_store")]
  public class UserDataStore : global::ProtoBuf.IExtensible
  {
    public UserDataStore() {}
    
    private string _DATA;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DATA")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Data
    {
      get => _DATA ?? string.Empty;
      set => _DATA = value;
    }
    public bool ShouldSerializeData() => _DATA != null;
    public void ResetData() => _DATA = null;

    /// <summary>
    /// The Name property is an ordinary member with number 2. It is unrelated to the Name=
    /// arguments in the attributes, which only label contracts and members for schema purposes.
    /// </summary>
    private string _NAME;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get => _NAME ?? string.Empty;
      set => _NAME = value;
    }
    public bool ShouldSerializeName() => _NAME != null;
    public void ResetName() => _NAME = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
