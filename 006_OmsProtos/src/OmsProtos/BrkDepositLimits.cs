// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Seventeen optional doubles, tags 1 to 17; protobuf-net writes a double as a fixed 64-bit
  /// value, so each present field costs its key plus eight bytes whatever its magnitude.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"brk_deposit_limits")]
  public class BrkDepositLimits : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Every field starts null, so only members a caller assigns appear in the serialized form.
    /// </summary>
    public BrkDepositLimits() {}
    
    /// <summary>
    /// Tags 1 to 15 form triples per prefix (CASH, COM, CUR, FO, OFS), each ordered CLI_MAPPED,
    /// DEPOSITS, PRO_MAPPED; adding a member in the middle and renumbering in declaration order
    /// would shift later tags and misread data written before.
    /// </summary>
    private double? _CASH_CLI_MAPPED;
    /// <summary>
    /// Tag 1 key is (1 &lt;&lt; 3) | 1 = 9, a single byte, so a present CashCliMapped takes nine
    /// bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CASH_CLI_MAPPED")]
    public double CashCliMapped
    {
      // A missing value reads back as 0.0, so a total built from these getters counts absent
      // members as zero; check ShouldSerializeCashCliMapped where the difference matters.
      get => _CASH_CLI_MAPPED ?? default;
      set => _CASH_CLI_MAPPED = value;
    }
    /// <summary>
    /// Presence alone decides emission: after CashCliMapped = 0.0 this is true and 0.0 is written,
    /// and a NaN assigned here is sent as well.
    /// </summary>
    public bool ShouldSerializeCashCliMapped() => _CASH_CLI_MAPPED != null;
    /// <summary>
    /// Returns the member to unset; the next serialization omits tag 1 and a reader then gets 0.0
    /// from its getter.
    /// </summary>
    public void ResetCashCliMapped() => _CASH_CLI_MAPPED = null;

    private double? _CASH_DEPOSITS;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"CASH_DEPOSITS")]
    public double CashDeposits
    {
      get => _CASH_DEPOSITS ?? default;
      set => _CASH_DEPOSITS = value;
    }
    public bool ShouldSerializeCashDeposits() => _CASH_DEPOSITS != null;
    public void ResetCashDeposits() => _CASH_DEPOSITS = null;

    private double? _CASH_PRO_MAPPED;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"CASH_PRO_MAPPED")]
    public double CashProMapped
    {
      get => _CASH_PRO_MAPPED ?? default;
      set => _CASH_PRO_MAPPED = value;
    }
    public bool ShouldSerializeCashProMapped() => _CASH_PRO_MAPPED != null;
    public void ResetCashProMapped() => _CASH_PRO_MAPPED = null;

    private double? _COM_CLI_MAPPED;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"COM_CLI_MAPPED")]
    public double ComCliMapped
    {
      get => _COM_CLI_MAPPED ?? default;
      set => _COM_CLI_MAPPED = value;
    }
    public bool ShouldSerializeComCliMapped() => _COM_CLI_MAPPED != null;
    public void ResetComCliMapped() => _COM_CLI_MAPPED = null;

    /// <summary>
    /// The DEPOSITS member of each triple sits on the middle tag: 2, 5, 8, 11 and 14.
    /// </summary>
    private double? _COM_DEPOSITS;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"COM_DEPOSITS")]
    public double ComDeposits
    {
      get => _COM_DEPOSITS ?? default;
      set => _COM_DEPOSITS = value;
    }
    public bool ShouldSerializeComDeposits() => _COM_DEPOSITS != null;
    public void ResetComDeposits() => _COM_DEPOSITS = null;

    private double? _COM_PRO_MAPPED;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"COM_PRO_MAPPED")]
    public double ComProMapped
    {
      get => _COM_PRO_MAPPED ?? default;
      set => _COM_PRO_MAPPED = value;
    }
    public bool ShouldSerializeComProMapped() => _COM_PRO_MAPPED != null;
    public void ResetComProMapped() => _COM_PRO_MAPPED = null;

    private double? _CUR_CLI_MAPPED;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"CUR_CLI_MAPPED")]
    public double CurCliMapped
    {
      get => _CUR_CLI_MAPPED ?? default;
      set => _CUR_CLI_MAPPED = value;
    }
    public bool ShouldSerializeCurCliMapped() => _CUR_CLI_MAPPED != null;
    public void ResetCurCliMapped() => _CUR_CLI_MAPPED = null;

    private double? _CUR_DEPOSITS;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"CUR_DEPOSITS")]
    public double CurDeposits
    {
      get => _CUR_DEPOSITS ?? default;
      set => _CUR_DEPOSITS = value;
    }
    public bool ShouldSerializeCurDeposits() => _CUR_DEPOSITS != null;
    public void ResetCurDeposits() => _CUR_DEPOSITS = null;

    private double? _CUR_PRO_MAPPED;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"CUR_PRO_MAPPED")]
    public double CurProMapped
    {
      get => _CUR_PRO_MAPPED ?? default;
      set => _CUR_PRO_MAPPED = value;
    }
    public bool ShouldSerializeCurProMapped() => _CUR_PRO_MAPPED != null;
    public void ResetCurProMapped() => _CUR_PRO_MAPPED = null;

    private double? _FO_CLI_MAPPED;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"FO_CLI_MAPPED")]
    public double FoCliMapped
    {
      get => _FO_CLI_MAPPED ?? default;
      set => _FO_CLI_MAPPED = value;
    }
    public bool ShouldSerializeFoCliMapped() => _FO_CLI_MAPPED != null;
    public void ResetFoCliMapped() => _FO_CLI_MAPPED = null;

    private double? _FO_DEPOSITS;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"FO_DEPOSITS")]
    public double FoDeposits
    {
      get => _FO_DEPOSITS ?? default;
      set => _FO_DEPOSITS = value;
    }
    public bool ShouldSerializeFoDeposits() => _FO_DEPOSITS != null;
    public void ResetFoDeposits() => _FO_DEPOSITS = null;

    private double? _FO_PRO_MAPPED;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"FO_PRO_MAPPED")]
    public double FoProMapped
    {
      get => _FO_PRO_MAPPED ?? default;
      set => _FO_PRO_MAPPED = value;
    }
    public bool ShouldSerializeFoProMapped() => _FO_PRO_MAPPED != null;
    public void ResetFoProMapped() => _FO_PRO_MAPPED = null;

    private double? _OFS_CLI_MAPPED;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"OFS_CLI_MAPPED")]
    public double OfsCliMapped
    {
      get => _OFS_CLI_MAPPED ?? default;
      set => _OFS_CLI_MAPPED = value;
    }
    public bool ShouldSerializeOfsCliMapped() => _OFS_CLI_MAPPED != null;
    public void ResetOfsCliMapped() => _OFS_CLI_MAPPED = null;

    private double? _OFS_DEPOSITS;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"OFS_DEPOSITS")]
    public double OfsDeposits
    {
      get => _OFS_DEPOSITS ?? default;
      set => _OFS_DEPOSITS = value;
    }
    public bool ShouldSerializeOfsDeposits() => _OFS_DEPOSITS != null;
    public void ResetOfsDeposits() => _OFS_DEPOSITS = null;

    private double? _OFS_PRO_MAPPED;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"OFS_PRO_MAPPED")]
    public double OfsProMapped
    {
      get => _OFS_PRO_MAPPED ?? default;
      set => _OFS_PRO_MAPPED = value;
    }
    public bool ShouldSerializeOfsProMapped() => _OFS_PRO_MAPPED != null;
    public void ResetOfsProMapped() => _OFS_PRO_MAPPED = null;

    /// <summary>
    /// UNALLOCATED takes tag 16, the first above 15, so its key (16 &lt;&lt; 3) | 1 = 129 needs two
    /// varint bytes and a present value takes ten bytes instead of nine.
    /// </summary>
    private double? _UNALLOCATED;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"UNALLOCATED")]
    public double Unallocated
    {
      get => _UNALLOCATED ?? default;
      set => _UNALLOCATED = value;
    }
    public bool ShouldSerializeUnallocated() => _UNALLOCATED != null;
    public void ResetUnallocated() => _UNALLOCATED = null;

    /// <summary>
    /// Tag 17 likewise: key (17 &lt;&lt; 3) | 1 = 137, two bytes.
    /// </summary>
    private double? _UNALLOCATED_USED;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"UNALLOCATED_USED")]
    public double UnallocatedUsed
    {
      get => _UNALLOCATED_USED ?? default;
      set => _UNALLOCATED_USED = value;
    }
    /// <summary>
    /// Like every ShouldSerialize method here, it tests the nullable field, never the getter, which
    /// could not show absence.
    /// </summary>
    public bool ShouldSerializeUnallocatedUsed() => _UNALLOCATED_USED != null;
    public void ResetUnallocatedUsed() => _UNALLOCATED_USED = null;

    /// <summary>
    /// Keeps fields with tags outside 1 to 17 found in incoming data, so they are written back when
    /// this instance is serialized again and members added by a wider contract are not lost.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reached only through IExtensible; the field goes by ref
    /// so an extension created on demand is stored on this instance and reused by later calls.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
