// Contract written from its callers (field numbers are ours, in declaration order).
namespace OmsProtos {
  /// <summary>
  /// Holds seven repeated members: one list of doubles, one of strings and five of longs. None has
  /// a presence flag, so a list that was sent empty and one that was never sent look the same after
  /// a read: both are empty.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"trend_data")]
  public class TrendData : global::ProtoBuf.IExtensible
  {
    public TrendData() {}
    
    /// <summary>
    /// The list is readonly and exposed through a getter-only property. Callers change its contents
    /// with Add or Clear but cannot replace it, and protobuf-net adds decoded items to this same
    /// list. Merging wire data into an instance that already holds items therefore appends rather
    /// than replaces.
    /// </summary>
    private readonly global::System.Collections.Generic.List<double> _LTP_CHANGE_PERCS = new global::System.Collections.Generic.List<double>();
    [global::ProtoBuf.ProtoMember(1, Name=@"LTP_CHANGE_PERCS")]
    public global::System.Collections.Generic.List<double> LtpChangePercs => _LTP_CHANGE_PERCS;

    private readonly global::System.Collections.Generic.List<long> _LTPS = new global::System.Collections.Generic.List<long>();
    [global::ProtoBuf.ProtoMember(2, Name=@"LTPS")]
    public global::System.Collections.Generic.List<long> Ltps => _LTPS;

    private readonly global::System.Collections.Generic.List<long> _OIS = new global::System.Collections.Generic.List<long>();
    [global::ProtoBuf.ProtoMember(3, Name=@"OIS")]
    public global::System.Collections.Generic.List<long> Ois => _OIS;

    private readonly global::System.Collections.Generic.List<long> _PREV_CLOSES = new global::System.Collections.Generic.List<long>();
    [global::ProtoBuf.ProtoMember(4, Name=@"PREV_CLOSES")]
    public global::System.Collections.Generic.List<long> PrevCloses => _PREV_CLOSES;

    /// <summary>
    /// Nothing here ties the seven lists together by length or index. If entry i of each list is
    /// meant to describe the same instrument, the code filling them must keep all counts equal; a
    /// reader indexing TradingSymbols[3] cannot assume Ltps has a fourth item.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _TRADING_SYMBOLS = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(5, Name=@"TRADING_SYMBOLS")]
    public global::System.Collections.Generic.List<string> TradingSymbols => _TRADING_SYMBOLS;

    private readonly global::System.Collections.Generic.List<long> _VALUES = new global::System.Collections.Generic.List<long>();
    [global::ProtoBuf.ProtoMember(6, Name=@"VALUES")]
    public global::System.Collections.Generic.List<long> Values => _VALUES;

    private readonly global::System.Collections.Generic.List<long> _VOLUMES = new global::System.Collections.Generic.List<long>();
    [global::ProtoBuf.ProtoMember(7, Name=@"VOLUMES")]
    public global::System.Collections.Generic.List<long> Volumes => _VOLUMES;

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
