/*
 * Describes the shape of one Excel-link message for protobuf-net: the terminal fills an XLLinkItem
 * and serializes it, and the link program reads the same contract back, so both sides must be
 * built from matching tag numbers. Only the tag numbers and wire types travel, not the property
 * names, so a property can be renamed without breaking the other side, while a change of its type
 * or number breaks it.
 */
using ProtoBuf;

namespace SyreVex
{
    /// <summary>
    /// One quote of a linked scrip, sent by the terminal to the Excel link program over a named
    /// pipe (protobuf, Base128 length prefix). IsInsert marks a scrip to add to the sheet, with
    /// the workbook in FilePath. Field numbers are in declaration order; keep them.
    /// </summary>
    [ProtoContract]
    public class XLLinkItem
    {
        /// <summary>
        /// A string left null is not written, and the reader then gets null for that member.
        /// </summary>
        [ProtoMember(1)] public string Exchange { get; set; }
        [ProtoMember(2)] public string Token { get; set; }
        [ProtoMember(3)] public string Trading_Symbol { get; set; }
        [ProtoMember(4)] public string SymbolName { get; set; }
        [ProtoMember(5)] public string CompanyName { get; set; }
        /// <summary>
        /// Doubles travel as fixed eight-byte values; protobuf-net skips a zero, which reads back
        /// as 0 all the same.
        /// </summary>
        [ProtoMember(6)] public double BidPrice1 { get; set; }
        [ProtoMember(7)] public double AskPrice1 { get; set; }
        [ProtoMember(8)] public double LTP { get; set; }
        [ProtoMember(9)] public double NetChange { get; set; }
        [ProtoMember(10)] public double PercChange { get; set; }
        /// <summary>
        /// Longs travel as varints, so a negative value costs ten bytes on the wire.
        /// </summary>
        [ProtoMember(11)] public long BidQty1 { get; set; }
        [ProtoMember(12)] public long AskQty1 { get; set; }
        [ProtoMember(13)] public long Volume { get; set; }
        [ProtoMember(14)] public long LTQ { get; set; }
        [ProtoMember(15)] public string LTT { get; set; }
        /// <summary>
        /// Last update time; the link program writes a row only when it changed.
        /// </summary>
        [ProtoMember(16)] public string LUT { get; set; }
        [ProtoMember(17)] public double ATP { get; set; }
        [ProtoMember(18)] public double PercChangeOI { get; set; }
        [ProtoMember(19)] public long TBQty { get; set; }
        [ProtoMember(20)] public long TSQty { get; set; }
        [ProtoMember(21)] public double Open { get; set; }
        [ProtoMember(22)] public double Previous_Close { get; set; }
        [ProtoMember(23)] public double High { get; set; }
        [ProtoMember(24)] public double Low { get; set; }
        [ProtoMember(25)] public long LotSize { get; set; }
        [ProtoMember(26)] public double Upper_Circuit { get; set; }
        [ProtoMember(27)] public double Lower_Circuit { get; set; }
        [ProtoMember(28)] public double WkHigh { get; set; }
        [ProtoMember(29)] public double wkLow { get; set; }
        [ProtoMember(30)] public string Instrument { get; set; }
        [ProtoMember(31)] public double StrikePrice { get; set; }
        [ProtoMember(32)] public string ExpiryDate { get; set; }
        [ProtoMember(33)] public long PrevOI { get; set; }
        [ProtoMember(34)] public double Ltp_IvFut { get; set; }
        [ProtoMember(35)] public double Bid_IvFut { get; set; }
        [ProtoMember(36)] public double Ask_IvFut { get; set; }
        [ProtoMember(37)] public double Ltp_IvCash { get; set; }
        [ProtoMember(38)] public double Bid_IvCash { get; set; }
        [ProtoMember(39)] public double Ask_IvCash { get; set; }
        [ProtoMember(40)] public long OI { get; set; }
        [ProtoMember(41)] public long NetChangeOI { get; set; }
        [ProtoMember(42)] public long TotalOI { get; set; }
        [ProtoMember(43)] public string OptionType { get; set; }
        [ProtoMember(44)] public string Remarks { get; set; }
        [ProtoMember(45)] public string CA { get; set; }
        [ProtoMember(46)] public double IndSettle { get; set; }
        [ProtoMember(47)] public double Delta { get; set; }
        [ProtoMember(48)] public double Gamma { get; set; }
        [ProtoMember(49)] public double Vega { get; set; }
        [ProtoMember(50)] public double Theta { get; set; }
        [ProtoMember(51)] public double Rho { get; set; }
        [ProtoMember(52)] public long ReportingQty { get; set; }
        [ProtoMember(53)] public long FreezQty { get; set; }
        [ProtoMember(54)] public double ClosePrice { get; set; }
        [ProtoMember(55)] public double FaceValue { get; set; }
        /// <summary>
        /// These four code strings are separate tags; any subset can be sent, and one not sent
        /// reads back as null.
        /// </summary>
        [ProtoMember(56)] public string ISIN { get; set; }
        [ProtoMember(57)] public string BloombergCode { get; set; }
        [ProtoMember(58)] public string RIC { get; set; }
        [ProtoMember(59)] public string Sedol { get; set; }
        /// <summary>
        /// False is the default and is not written, so a plain quote carries no tag 60 and reads
        /// back with IsInsert false.
        /// </summary>
        [ProtoMember(60)] public bool IsInsert { get; set; }
        /// <summary>
        /// A new member takes an unused tag above 61; reusing a number would make a reader built
        /// from this contract misread it.
        /// </summary>
        [ProtoMember(61)] public string FilePath { get; set; }
    }
}
