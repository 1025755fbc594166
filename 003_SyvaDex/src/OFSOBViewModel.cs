namespace SyvaDex
{
    /// <summary>
    /// View model of the OFS order book window (OFSBook), whose document group holds the OFS
    /// completed-orders and open-orders panels.
    /// </summary>
    public sealed class OFSOBViewModel : BaseWinViewModel
    {
    }
}
