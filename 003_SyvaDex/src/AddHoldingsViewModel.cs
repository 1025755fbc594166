namespace SyvaDex
{
    /// <summary>
    /// View model of the add-holdings window (AddHoldingsWindow).
    /// </summary>
    public sealed class AddHoldingsViewModel : BaseWinViewModel
    {
    }
}
