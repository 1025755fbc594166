/*
 * The nullable string fields of one chart bar reply. ChartData parses into, inth, intl, intc and
 * intv as numbers, and ssboe as Unix seconds.
 */
using System;
namespace SolriLia
{
    [Serializable]
    public class ChartDataItem : NorenResponseMsg
    {
        public ChartDataItem() { }
        public string? time { get; set; }
        public string? into { get; set; }
        public string? inth { get; set; }
        public string? intl { get; set; }
        public string? intc { get; set; }
        public string? ssboe { get; set; }
        public string? intv { get; set; }


    }
}
