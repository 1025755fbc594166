// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  [global::ProtoBuf.ProtoContract(Name=@"mag_definition")]
  public class MagDefinition : global::ProtoBuf.IExtensible
  {
    public MagDefinition() {}
    
    /// <summary>
    /// The list is created once and never replaced, so deserializing into an existing MagDefinition
    /// appends incoming constituents to whatever it already holds; callers fill it with Add, since
    /// the property has no setter.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MagConstituent> _CONSTITUENTS = new global::System.Collections.Generic.List<MagConstituent>();
    /// <summary>
    /// Repeated members have no presence flag: an empty list writes nothing and reads back as an
    /// empty list, never null, and elements keep the order in which they were written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"CONSTITUENTS")]
    public global::System.Collections.Generic.List<MagConstituent> Constituents => _CONSTITUENTS;

    private string _MAG_DESC;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MAG_DESC")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MagDesc
    {
      get => _MAG_DESC ?? string.Empty;
      set => _MAG_DESC = value;
    }
    public bool ShouldSerializeMagDesc() => _MAG_DESC != null;
    public void ResetMagDesc() => _MAG_DESC = null;

    private string _MAG_NAME;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MAG_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MagName
    {
      get => _MAG_NAME ?? string.Empty;
      set => _MAG_NAME = value;
    }
    public bool ShouldSerializeMagName() => _MAG_NAME != null;
    public void ResetMagName() => _MAG_NAME = null;

    /// <summary>
    /// MagType is a plain long rather than an enum, so any value the sender puts on the wire is
    /// accepted and stored unchanged; it reads as 0 both when unset and when sent as 0.
    /// </summary>
    private long? _MAG_TYPE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MAG_TYPE")]
    public long MagType
    {
      get => _MAG_TYPE ?? default;
      set => _MAG_TYPE = value;
    }
    public bool ShouldSerializeMagType() => _MAG_TYPE != null;
    public void ResetMagType() => _MAG_TYPE = null;

    private string _MAG_USER_ID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"MAG_USER_ID")]
    [global::System.ComponentModel.DefaultValue("")]
    public string MagUserId
    {
      get => _MAG_USER_ID ?? string.Empty;
      set => _MAG_USER_ID = value;
    }
    public bool ShouldSerializeMagUserId() => _MAG_USER_ID != null;
    public void ResetMagUserId() => _MAG_USER_ID = null;

    /// <summary>
    /// As with the other long members, an explicit 0 here is written and stays present after a
    /// round trip, while an unset value reads as 0 but leaves ShouldSerializeWeightagePrecision
    /// false.
    /// </summary>
    private long? _WEIGHTAGE_PRECISION;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"WEIGHTAGE_PRECISION")]
    public long WeightagePrecision
    {
      get => _WEIGHTAGE_PRECISION ?? default;
      set => _WEIGHTAGE_PRECISION = value;
    }
    public bool ShouldSerializeWeightagePrecision() => _WEIGHTAGE_PRECISION != null;
    public void ResetWeightagePrecision() => _WEIGHTAGE_PRECISION = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
