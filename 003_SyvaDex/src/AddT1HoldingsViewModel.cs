namespace SyvaDex
{
    /// <summary>
    /// View model of the add-T1-holdings window (AddT1HoldingsWindow).
    /// </summary>
    public sealed class AddT1HoldingsViewModel : BaseWinViewModel
    {
    }
}
