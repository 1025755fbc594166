// Another build's tables that the scenario screen (ScenarioVM.cs) still names, each with the members its
// callers use. Their values are sent, compared or joined into grid column names, so each has its working
// value: the exchange segments of MilaBex.Constants (as ObavvaStore's position request names them), and
// the positions grid's column path.
namespace SyvaDex
{
    // Named by ScenarioVM.cs: the segments of the dealer positions request (the cash segment a
    // derivative segment needs is added beside it) and the positions grid's filter column.
    internal static class ExchangeSegmentis
    {
        public const string ALL = SyreVex.ExchangePref.AllExchs;
        public const string NSE = MilaBex.Constants.NFO_CashExch;
        public const string NFO = MilaBex.Constants.NFO_DerExch_GRP1;
        public const string NSEIO = MilaBex.Constants.NFO_DerExch_GRP2;
        public const string NSECUR = MilaBex.Constants.CDS_DerExch;
        public const string CDSFO = MilaBex.Constants.CDS_DerExch;
        public const string CDSFUT = MilaBex.Constants.CDS_DerExch;
        public const string BSE = MilaBex.Constants.BSX_Cash;
        public const string BFO = MilaBex.Constants.BSX_FNO;
        public const string MCXFO = MilaBex.Constants.MCX_DerExch;
        public const string MCXFUT = MilaBex.Constants.MCX_DerExch;

        /// <summary>The path of a scenario row's position: Route + a PositionsItem field names its grid column.</summary>
        public const string Route = nameof(ScenPosItem.Position) + ".";

        // The columns whose filter is always rewritten (the update routes).
        public const string RSKPOSINSUPD = Route + nameof(RSKPOSINSUPD);
        public const string RSKPOSINSNWUPD = Route + nameof(RSKPOSINSNWUPD);
    }
}
