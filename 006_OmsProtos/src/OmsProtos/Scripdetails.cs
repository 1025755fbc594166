// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Bundles four nested message members with two string members, and only the two strings have
  /// presence methods.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"scripdetails")]
  public class Scripdetails : global::ProtoBuf.IExtensible
  {
    public Scripdetails() {}
    
    /// <summary>
    /// Nested messages have no ShouldSerialize method. A null reference is the unset state, and
    /// DefaultValue(null) marks null as the value not to write.
    /// </summary>
    private Depth20 _DEPTH20;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"DEPTH20")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Depth20 Depth20
    {
      // Returns the stored reference as is, so unlike the string getters this can be null. Callers
      // must check it before reading its members; the same holds for Impvol, Marketfeed and
      // Scripupdate.
      get => _DEPTH20;
      set => _DEPTH20 = value;
    }

    private string _EXCH_SEG;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EXCH_SEG")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ExchSeg
    {
      get => _EXCH_SEG ?? string.Empty;
      set => _EXCH_SEG = value;
    }
    public bool ShouldSerializeExchSeg() => _EXCH_SEG != null;
    public void ResetExchSeg() => _EXCH_SEG = null;

    private Impvol _IMPVOL;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"IMPVOL")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Impvol Impvol
    {
      get => _IMPVOL;
      set => _IMPVOL = value;
    }

    private Marketfeed _MARKETFEED;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"MARKETFEED")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Marketfeed Marketfeed
    {
      get => _MARKETFEED;
      set => _MARKETFEED = value;
    }

    private Scripupdate _SCRIPUPDATE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"SCRIPUPDATE")]
    [global::System.ComponentModel.DefaultValue(null)]
    public Scripupdate Scripupdate
    {
      get => _SCRIPUPDATE;
      set => _SCRIPUPDATE = value;
    }

    private string _TOKEN;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TOKEN")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
      // Token follows the string presence pattern: the getter gives empty while unset, and
      // ShouldSerializeToken reports whether a value was assigned.
      get => _TOKEN ?? string.Empty;
      set => _TOKEN = value;
    }
    public bool ShouldSerializeToken() => _TOKEN != null;
    public void ResetToken() => _TOKEN = null;

    /// <summary>
    /// Keeps wire fields that this class has no member for, created only when createIfMissing asks
    /// for it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
