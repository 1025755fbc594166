// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Carries eight optional strings and one optional bool, numbered 1 to 9. The Name on the
  /// contract and on each member labels it in schemas protobuf-net can produce. The binary encoding
  /// holds only the numbers, so renaming a property leaves stored bytes readable, while changing a
  /// number does not.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ipo_category_list")]
  public class IpoCategoryList : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net needs this parameterless constructor to build an instance before filling it
    /// from bytes. All backing fields start null, so a new object reads "" and false everywhere and
    /// writes nothing until a member is assigned.
    /// </summary>
    public IpoCategoryList() {}
    
    /// <summary>
    /// Null marks the member absent, and the getter hides that by returning "". Example: after
    /// CategoryName = "", the getter still reads "", but ShouldSerializeCategoryName turns true and
    /// field 1 is written as an empty string. After CategoryName = null, the state matches
    /// ResetCategoryName.
    /// </summary>
    private string _CATEGORY_NAME;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CATEGORY_NAME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CategoryName
    {
      get => _CATEGORY_NAME ?? string.Empty;
      set => _CATEGORY_NAME = value;
    }
    public bool ShouldSerializeCategoryName() => _CATEGORY_NAME != null;
    public void ResetCategoryName() => _CATEGORY_NAME = null;

    private string _CURRENT_APPLICATION_NUMBER;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CURRENT_APPLICATION_NUMBER")]
    [global::System.ComponentModel.DefaultValue("")]
    public string CurrentApplicationNumber
    {
      get => _CURRENT_APPLICATION_NUMBER ?? string.Empty;
      set => _CURRENT_APPLICATION_NUMBER = value;
    }
    public bool ShouldSerializeCurrentApplicationNumber() => _CURRENT_APPLICATION_NUMBER != null;
    public void ResetCurrentApplicationNumber() => _CURRENT_APPLICATION_NUMBER = null;

    private bool? _CUTOFF_ALLOWED;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CUTOFF_ALLOWED")]
    public bool CutoffAllowed
    {
      // An absent value and an assigned false both read false here. Only
      // ShouldSerializeCutoffAllowed tells them apart.
      get => _CUTOFF_ALLOWED ?? default;
      set => _CUTOFF_ALLOWED = value;
    }
    public bool ShouldSerializeCutoffAllowed() => _CUTOFF_ALLOWED != null;
    public void ResetCutoffAllowed() => _CUTOFF_ALLOWED = null;

    private string _DISCOUNT_PERCENT;
    /// <summary>
    /// The discount fields are held as text and nothing here parses them, so a string that is not a
    /// number passes through reading and writing unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"DISCOUNT_PERCENT")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DiscountPercent
    {
      get => _DISCOUNT_PERCENT ?? string.Empty;
      set => _DISCOUNT_PERCENT = value;
    }
    public bool ShouldSerializeDiscountPercent() => _DISCOUNT_PERCENT != null;
    public void ResetDiscountPercent() => _DISCOUNT_PERCENT = null;

    private string _DISCOUNT_VALUE;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DISCOUNT_VALUE")]
    [global::System.ComponentModel.DefaultValue("")]
    public string DiscountValue
    {
      get => _DISCOUNT_VALUE ?? string.Empty;
      set => _DISCOUNT_VALUE = value;
    }
    public bool ShouldSerializeDiscountValue() => _DISCOUNT_VALUE != null;
    public void ResetDiscountValue() => _DISCOUNT_VALUE = null;

    private string _END_APPLICATION_NUMBER;
    /// <summary>
    /// Fields 6 to 9 are independent strings. No format is checked, and nothing requires a start to
    /// precede its end or both to be present.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"END_APPLICATION_NUMBER")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndApplicationNumber
    {
      get => _END_APPLICATION_NUMBER ?? string.Empty;
      set => _END_APPLICATION_NUMBER = value;
    }
    public bool ShouldSerializeEndApplicationNumber() => _END_APPLICATION_NUMBER != null;
    public void ResetEndApplicationNumber() => _END_APPLICATION_NUMBER = null;

    private string _END_TIME;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"END_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string EndTime
    {
      get => _END_TIME ?? string.Empty;
      set => _END_TIME = value;
    }
    public bool ShouldSerializeEndTime() => _END_TIME != null;
    public void ResetEndTime() => _END_TIME = null;

    private string _START_APPLICATION_NUMBER;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"START_APPLICATION_NUMBER")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartApplicationNumber
    {
      get => _START_APPLICATION_NUMBER ?? string.Empty;
      set => _START_APPLICATION_NUMBER = value;
    }
    public bool ShouldSerializeStartApplicationNumber() => _START_APPLICATION_NUMBER != null;
    public void ResetStartApplicationNumber() => _START_APPLICATION_NUMBER = null;

    private string _START_TIME;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"START_TIME")]
    [global::System.ComponentModel.DefaultValue("")]
    public string StartTime
    {
      get => _START_TIME ?? string.Empty;
      set => _START_TIME = value;
    }
    public bool ShouldSerializeStartTime() => _START_TIME != null;
    public void ResetStartTime() => _START_TIME = null;

    /// <summary>
    /// Keeps fields whose numbers are not declared here, so a read followed by a write passes them
    /// on.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
