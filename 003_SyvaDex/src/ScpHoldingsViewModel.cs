namespace SyvaDex
{
    /// <summary>
    /// View model of the scrip holdings window.
    /// </summary>
    public sealed class ScpHoldingsViewModel : BaseWinViewModel
    {
    }
}
