// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Contract get_pay_off_and_summary_output carries three double arrays and two optional int
  /// counts. The counts are stored apart from the arrays.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"get_pay_off_and_summary_output")]
  public class GetPayOffAndSummaryOutput : global::ProtoBuf.IExtensible
  {
    public GetPayOffAndSummaryOutput() {}
    
    /// <summary>
    /// The arrays have no ShouldSerialize or Reset pair. A null array is not written and stays null
    /// after reading, not empty, so check for null before indexing or taking Length.
    /// </summary>
    private double[] _D_BE_PS;
    [global::ProtoBuf.ProtoMember(1, Name=@"D_BE_PS")]
    public double[] dBEPs
    {
      get => _D_BE_PS;
      set => _D_BE_PS = value;
    }

    /// <summary>
    /// dPayoffYs and dUndPXs are independent arrays. Nothing here checks that their lengths match.
    /// </summary>
    private double[] _D_PAYOFF_YS;
    [global::ProtoBuf.ProtoMember(2, Name=@"D_PAYOFF_YS")]
    public double[] dPayoffYs
    {
      get => _D_PAYOFF_YS;
      set => _D_PAYOFF_YS = value;
    }

    private double[] _D_UND_P_XS;
    [global::ProtoBuf.ProtoMember(3, Name=@"D_UND_P_XS")]
    public double[] dUndPXs
    {
      get => _D_UND_P_XS;
      set => _D_UND_P_XS = value;
    }

    /// <summary>
    /// iBEPsize and iNumOfPoints read 0 when unset. Nothing in this class derives them from the
    /// array lengths, so whoever fills the arrays must set these counts too.
    /// </summary>
    private int? _I_BE_PSIZE;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"I_BE_PSIZE")]
    public int iBEPsize
    {
      get => _I_BE_PSIZE ?? default;
      set => _I_BE_PSIZE = value;
    }
    public bool ShouldSerializeiBEPsize() => _I_BE_PSIZE != null;
    public void ResetiBEPsize() => _I_BE_PSIZE = null;

    private int? _I_NUM_OF_POINTS;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"I_NUM_OF_POINTS")]
    public int iNumOfPoints
    {
      get => _I_NUM_OF_POINTS ?? default;
      set => _I_NUM_OF_POINTS = value;
    }
    public bool ShouldSerializeiNumOfPoints() => _I_NUM_OF_POINTS != null;
    public void ResetiNumOfPoints() => _I_NUM_OF_POINTS = null;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
