namespace SyvaDex
{
    /// <summary>
    /// View model of the order history window (OrderHistoryWindow); created with the other view models at login.
    /// </summary>
    public sealed class OrderHistoryViewModel : BaseWinViewModel
    {
    }
}
