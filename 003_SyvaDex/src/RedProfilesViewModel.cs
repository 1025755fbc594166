namespace SyvaDex
{
    /// <summary>
    /// View model of the risk profiles window (RedProfilesWin); created with the other view models at login.
    /// </summary>
    public sealed class RedProfilesViewModel : BaseWinViewModel
    {
    }
}
