// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// There are five optional strings plus one repeated nested message, and each string is written
  /// only while its field is non-null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"company_data")]
  public class CompanyData : global::ProtoBuf.IExtensible
  {
    public CompanyData() {}
    
    /// <summary>
    /// AboutCom is free text with no length limit in this class; a long text is written in full.
    /// </summary>
    private string _ABOUT_COM;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ABOUT_COM")]
    [global::System.ComponentModel.DefaultValue("")]
    public string AboutCom
    {
      get => _ABOUT_COM ?? string.Empty;
      set => _ABOUT_COM = value;
    }
    public bool ShouldSerializeAboutCom() => _ABOUT_COM != null;
    public void ResetAboutCom() => _ABOUT_COM = null;

    /// <summary>
    /// Divyield, EvSales and Fv are carried as text, not numbers. Nothing parses them, so "1.5" and
    /// "1.50" are different values here.
    /// </summary>
    private string _DIVYIELD;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DIVYIELD")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Divyield
    {
      get => _DIVYIELD ?? string.Empty;
      set => _DIVYIELD = value;
    }
    public bool ShouldSerializeDivyield() => _DIVYIELD != null;
    public void ResetDivyield() => _DIVYIELD = null;

    private string _EV_SALES;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EV_SALES")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EvSales
    {
      get => _EV_SALES ?? string.Empty;
      set => _EV_SALES = value;
    }
    public bool ShouldSerializeEvSales() => _EV_SALES != null;
    public void ResetEvSales() => _EV_SALES = null;

    private string _FV;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"FV")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Fv
    {
      get => _FV ?? string.Empty;
      set => _FV = value;
    }
    public bool ShouldSerializeFv() => _FV != null;
    public void ResetFv() => _FV = null;

    /// <summary>
    /// Readonly and created with the instance, so MInfoes is never null. Entries keep their order,
    /// and they are added, not replaced, when a message is read into an existing instance.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MInfo> _M_INFOES = new global::System.Collections.Generic.List<MInfo>();
    [global::ProtoBuf.ProtoMember(5, Name=@"M_INFOES")]
    public global::System.Collections.Generic.List<MInfo> MInfoes => _M_INFOES;

    /// <summary>
    /// An unset Sectorname and an explicit "" both read as ""; ShouldSerializeSectorname tells them
    /// apart.
    /// </summary>
    private string _SECTORNAME;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"SECTORNAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string Sectorname
    {
      get => _SECTORNAME ?? string.Empty;
      set => _SECTORNAME = value;
    }
    public bool ShouldSerializeSectorname() => _SECTORNAME != null;
    public void ResetSectorname() => _SECTORNAME = null;

    /// <summary>
    /// Keeps unrecognised fields from a read message so they are written back out with this
    /// instance.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
