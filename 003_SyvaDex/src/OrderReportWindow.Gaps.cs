namespace SyvaDex
{
    /// <summary>
    /// One row of the order-to-trade report (OtrReportViewModel): the exchange and symbol it was
    /// queried for, the user (report grid) or strategy (drill-down grid), the algo id of a
    /// drill-down row, and the server's reply for it.
    /// </summary>
    public sealed class OtrRepParamsItem : ObservableObject
    {
        public OtrRepParamsItem(string exchange, string symbol, string userId, string algoId, OmsProtos.OtrParam param)
        {
            Exchange = exchange;
            Symbol = symbol;
            UserId = userId;
            AlgoId = algoId;
            Param = param;
        }

        public string Exchange { get; }
        public string Symbol { get; }
        public string UserId { get; }
        public string AlgoId { get; }
        public OmsProtos.OtrParam Param { get; }
    }
}
