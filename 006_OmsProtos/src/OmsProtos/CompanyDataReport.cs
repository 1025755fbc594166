// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// There are forty-seven double arrays and one string array, numbered 1 to 48. A new series would
  /// need 49 or higher, since reusing a number would make older payloads decode into the wrong
  /// member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"company_data_report")]
  public class CompanyDataReport : global::ProtoBuf.IExtensible
  {
    public CompanyDataReport() {}
    
    /// <summary>
    /// Unlike the other contracts, these members have no null-to-default getter and no
    /// ShouldSerialize method. A fresh instance holds null in every array, and protobuf-net writes
    /// nothing for a null array.
    /// </summary>
    private double[] _APATMS;
    [global::ProtoBuf.ProtoMember(1, Name=@"APATMS")]
    public double[] Apatms
    {
      // The getter returns the stored array itself, so editing an element after assignment changes
      // what gets serialized, and two instances given the same array share its contents.
      get => _APATMS;
      set => _APATMS = value;
    }

    /// <summary>
    /// Each element is written as an entry of field 2 in array order, so {1.0, 2.5} reads back as
    /// {1.0, 2.5}.
    /// </summary>
    private double[] _CASHS;
    [global::ProtoBuf.ProtoMember(2, Name=@"CASHS")]
    public double[] Cashs
    {
      get => _CASHS;
      set => _CASHS = value;
    }

    private double[] _CPMS;
    [global::ProtoBuf.ProtoMember(3, Name=@"CPMS")]
    public double[] Cpms
    {
      get => _CPMS;
      set => _CPMS = value;
    }

    private double[] _CRS;
    [global::ProtoBuf.ProtoMember(4, Name=@"CRS")]
    public double[] Crs
    {
      get => _CRS;
      set => _CRS = value;
    }

    /// <summary>
    /// An empty array also writes no entries, so Currliabs = new double[0] reads back on a fresh
    /// instance as null, not as an empty array.
    /// </summary>
    private double[] _CURRLIABS;
    [global::ProtoBuf.ProtoMember(5, Name=@"CURRLIABS")]
    public double[] Currliabs
    {
      get => _CURRLIABS;
      set => _CURRLIABS = value;
    }

    private double[] _DEPNHYLS;
    [global::ProtoBuf.ProtoMember(6, Name=@"DEPNHYLS")]
    public double[] Depnhyls
    {
      get => _DEPNHYLS;
      set => _DEPNHYLS = value;
    }

    private double[] _DEPNS;
    [global::ProtoBuf.ProtoMember(7, Name=@"DEPNS")]
    public double[] Depns
    {
      get => _DEPNS;
      set => _DEPNS = value;
    }

    private double[] _DRSTOES;
    [global::ProtoBuf.ProtoMember(8, Name=@"DRSTOES")]
    public double[] Drstoes
    {
      get => _DRSTOES;
      set => _DRSTOES = value;
    }

    /// <summary>
    /// Doubles go on the wire as 64-bit IEEE values, so NaN and infinities round-trip. NaN != NaN,
    /// though, so comparing read values with == misses them.
    /// </summary>
    private double[] _DTES;
    [global::ProtoBuf.ProtoMember(9, Name=@"DTES")]
    public double[] Dtes
    {
      get => _DTES;
      set => _DTES = value;
    }

    /// <summary>
    /// Any element count is accepted; there is no fixed number of entries per series.
    /// </summary>
    private double[] _EMCS;
    [global::ProtoBuf.ProtoMember(10, Name=@"EMCS")]
    public double[] Emcs
    {
      get => _EMCS;
      set => _EMCS = value;
    }

    private double[] _EQCHYLS;
    [global::ProtoBuf.ProtoMember(11, Name=@"EQCHYLS")]
    public double[] Eqchyls
    {
      get => _EQCHYLS;
      set => _EQCHYLS = value;
    }

    private double[] _EQSHWRNTS;
    [global::ProtoBuf.ProtoMember(12, Name=@"EQSHWRNTS")]
    public double[] Eqshwrnts
    {
      get => _EQSHWRNTS;
      set => _EQSHWRNTS = value;
    }

    private double[] _FATOES;
    [global::ProtoBuf.ProtoMember(13, Name=@"FATOES")]
    public double[] Fatoes
    {
      get => _FATOES;
      set => _FATOES = value;
    }

    private double[] _FIXASSETS;
    [global::ProtoBuf.ProtoMember(14, Name=@"FIXASSETS")]
    public double[] Fixassets
    {
      get => _FIXASSETS;
      set => _FIXASSETS = value;
    }

    private double[] _GPS;
    [global::ProtoBuf.ProtoMember(15, Name=@"GPS")]
    public double[] Gps
    {
      get => _GPS;
      set => _GPS = value;
    }

    /// <summary>
    /// Serialization does not round: 0.1 is written with its exact bits and reads back equal to
    /// 0.1.
    /// </summary>
    private double[] _INTCOVERS;
    [global::ProtoBuf.ProtoMember(16, Name=@"INTCOVERS")]
    public double[] Intcovers
    {
      get => _INTCOVERS;
      set => _INTCOVERS = value;
    }

    private double[] _INTHYLS;
    [global::ProtoBuf.ProtoMember(17, Name=@"INTHYLS")]
    public double[] Inthyls
    {
      get => _INTHYLS;
      set => _INTHYLS = value;
    }

    private double[] _INTS;
    [global::ProtoBuf.ProtoMember(18, Name=@"INTS")]
    public double[] Ints
    {
      get => _INTS;
      set => _INTS = value;
    }

    private double[] _INVESTS;
    [global::ProtoBuf.ProtoMember(19, Name=@"INVESTS")]
    public double[] Invests
    {
      get => _INVESTS;
      set => _INVESTS = value;
    }

    private double[] _INVTOTALS;
    [global::ProtoBuf.ProtoMember(20, Name=@"INVTOTALS")]
    public double[] Invtotals
    {
      get => _INVTOTALS;
      set => _INVTOTALS = value;
    }

    private double[] _LTDTES;
    [global::ProtoBuf.ProtoMember(21, Name=@"LTDTES")]
    public double[] Ltdtes
    {
      get => _LTDTES;
      set => _LTDTES = value;
    }

    private double[] _NPHYLS;
    [global::ProtoBuf.ProtoMember(22, Name=@"NPHYLS")]
    public double[] Nphyls
    {
      get => _NPHYLS;
      set => _NPHYLS = value;
    }

    /// <summary>
    /// The setter accepts null, which leaves the member unwritten on the next serialization;
    /// assigning a new array swaps the whole series, not single elements.
    /// </summary>
    private double[] _NPS;
    [global::ProtoBuf.ProtoMember(23, Name=@"NPS")]
    public double[] Nps
    {
      get => _NPS;
      set => _NPS = value;
    }

    private double[] _NPTOTFS;
    [global::ProtoBuf.ProtoMember(24, Name=@"NPTOTFS")]
    public double[] Nptotfs
    {
      get => _NPTOTFS;
      set => _NPTOTFS = value;
    }

    private double[] _OINCHYLS;
    [global::ProtoBuf.ProtoMember(25, Name=@"OINCHYLS")]
    public double[] Oinchyls
    {
      get => _OINCHYLS;
      set => _OINCHYLS = value;
    }

    private double[] _OMFGEXPS;
    [global::ProtoBuf.ProtoMember(26, Name=@"OMFGEXPS")]
    public double[] Omfgexps
    {
      get => _OMFGEXPS;
      set => _OMFGEXPS = value;
    }

    private double[] _OPHYLS;
    [global::ProtoBuf.ProtoMember(27, Name=@"OPHYLS")]
    public double[] Ophyls
    {
      get => _OPHYLS;
      set => _OPHYLS = value;
    }

    private double[] _OTHCASSETS;
    [global::ProtoBuf.ProtoMember(28, Name=@"OTHCASSETS")]
    public double[] Othcassets
    {
      get => _OTHCASSETS;
      set => _OTHCASSETS = value;
    }

    /// <summary>
    /// OthExps keeps an underscore in its Name, OTH_EXPS, unlike its neighbours. The Name affects
    /// schema text only, and readers match field 29.
    /// </summary>
    private double[] _OTH_EXPS;
    [global::ProtoBuf.ProtoMember(29, Name=@"OTH_EXPS")]
    public double[] OthExps
    {
      get => _OTH_EXPS;
      set => _OTH_EXPS = value;
    }

    private double[] _OTHINCS;
    [global::ProtoBuf.ProtoMember(30, Name=@"OTHINCS")]
    public double[] Othincs
    {
      get => _OTHINCS;
      set => _OTHINCS = value;
    }

    private double[] _PBITMS;
    [global::ProtoBuf.ProtoMember(31, Name=@"PBITMS")]
    public double[] Pbitms
    {
      get => _PBITMS;
      set => _PBITMS = value;
    }

    private double[] _RESHYLS;
    [global::ProtoBuf.ProtoMember(32, Name=@"RESHYLS")]
    public double[] Reshyls
    {
      get => _RESHYLS;
      set => _RESHYLS = value;
    }

    private double[] _RESTOTS;
    [global::ProtoBuf.ProtoMember(33, Name=@"RESTOTS")]
    public double[] Restots
    {
      get => _RESTOTS;
      set => _RESTOTS = value;
    }

    private double[] _RMCS;
    [global::ProtoBuf.ProtoMember(34, Name=@"RMCS")]
    public double[] Rmcs
    {
      get => _RMCS;
      set => _RMCS = value;
    }

    private double[] _ROCES;
    [global::ProtoBuf.ProtoMember(35, Name=@"ROCES")]
    public double[] Roces
    {
      get => _ROCES;
      set => _ROCES = value;
    }

    /// <summary>
    /// Zero and negative values are stored like any other; no range applies to any series.
    /// </summary>
    private double[] _RONWS;
    [global::ProtoBuf.ProtoMember(36, Name=@"RONWS")]
    public double[] Ronws
    {
      get => _RONWS;
      set => _RONWS = value;
    }

    private double[] _SDBS;
    [global::ProtoBuf.ProtoMember(37, Name=@"SDBS")]
    public double[] Sdbs
    {
      get => _SDBS;
      set => _SDBS = value;
    }

    /// <summary>
    /// No series is computed from another here; each array holds exactly what was assigned or read.
    /// </summary>
    private double[] _SHARECAPS;
    [global::ProtoBuf.ProtoMember(38, Name=@"SHARECAPS")]
    public double[] Sharecaps
    {
      get => _SHARECAPS;
      set => _SHARECAPS = value;
    }

    private double[] _TATOES;
    [global::ProtoBuf.ProtoMember(39, Name=@"TATOES")]
    public double[] Tatoes
    {
      get => _TATOES;
      set => _TATOES = value;
    }

    private double[] _TAXHYLS;
    [global::ProtoBuf.ProtoMember(40, Name=@"TAXHYLS")]
    public double[] Taxhyls
    {
      get => _TAXHYLS;
      set => _TAXHYLS = value;
    }

    private double[] _TAXS;
    [global::ProtoBuf.ProtoMember(41, Name=@"TAXS")]
    public double[] Taxs
    {
      get => _TAXS;
      set => _TAXS = value;
    }

    private double[] _TOTEXPHYLS;
    [global::ProtoBuf.ProtoMember(42, Name=@"TOTEXPHYLS")]
    public double[] Totexphyls
    {
      get => _TOTEXPHYLS;
      set => _TOTEXPHYLS = value;
    }

    private double[] _TOTINCHYLS;
    [global::ProtoBuf.ProtoMember(43, Name=@"TOTINCHYLS")]
    public double[] Totinchyls
    {
      get => _TOTINCHYLS;
      set => _TOTINCHYLS = value;
    }

    private double[] _TOTLOANS;
    [global::ProtoBuf.ProtoMember(44, Name=@"TOTLOANS")]
    public double[] Totloans
    {
      get => _TOTLOANS;
      set => _TOTLOANS = value;
    }

    /// <summary>
    /// Values is one more series under field 45, despite its general name; it is not a collection
    /// of the other arrays.
    /// </summary>
    private double[] _VALUES;
    [global::ProtoBuf.ProtoMember(45, Name=@"VALUES")]
    public double[] Values
    {
      get => _VALUES;
      set => _VALUES = value;
    }

    private double[] _XINCS;
    [global::ProtoBuf.ProtoMember(46, Name=@"XINCS")]
    public double[] Xincs
    {
      get => _XINCS;
      set => _XINCS = value;
    }

    private double[] _XOLIABS;
    [global::ProtoBuf.ProtoMember(47, Name=@"XOLIABS")]
    public double[] Xoliabs
    {
      get => _XOLIABS;
      set => _XOLIABS = value;
    }

    /// <summary>
    /// Years is the only string array. No member checks that any double array has the same length
    /// as Years or as another array, so three Years may sit beside five Cashs entries.
    /// </summary>
    private string[] _YEARS;
    [global::ProtoBuf.ProtoMember(48, Name=@"YEARS")]
    public string[] Years
    {
      // Years entries are plain strings; none is parsed or checked, and null elements are not
      // filtered by this class.
      get => _YEARS;
      set => _YEARS = value;
    }

    /// <summary>
    /// Unrecognised fields from a read message are kept here and written back when this report is
    /// serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
