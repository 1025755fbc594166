/*
 * Pairs the last quote written to the sheet with the newest one received.
 */
using SyreVex;

namespace XLLinkApp
{
    public class XLLinkData
    {
        public XLLinkItem OldData { get; set; }
        public XLLinkItem NewData { get; set; }
    }
}
