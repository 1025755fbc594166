namespace SyreVex
{
    /// <summary>
    /// The state of one market watch row as the host hands it to a plug-in's watch callback
    /// (IUFTActions watch calls): last traded price and quantity, previous close, settlement
    /// price and the index close price.
    /// </summary>
    public class MwItem
    {
        public string Exchange { get; set; }
        public string Token { get; set; }
        public double LTP { get; set; }
        public long LTQ { get; set; }
        public double PrevClose { get; set; }
        public double SetlPrice { get; set; }
        public double IndClosePrice { get; set; }
    }
}
