/*
 * Holds four integer settings with preset defaults, each replaceable through its setter.
 */
namespace SyvaDex
{
    public class PlugSeries
    {
        public int AlgoPlugin { get; set; } = 144;
        public int StrategyOrder { get; set; } = 113;
        public int NorenChart { get; set; } = 100;
        public int RiskDash { get; set; } = 100;
    }
}
