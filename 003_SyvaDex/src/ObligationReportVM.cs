namespace SyvaDex
{
    /// <summary>
    /// View model of the physical obligation report (PhysicalOPReport).
    /// </summary>
    public sealed class ObligationReportVM : BaseWinViewModel
    {
    }
}
