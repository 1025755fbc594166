namespace SyvaDex
{
    /// <summary>
    /// View model of the account details list window (AccDetailsListWin).
    /// </summary>
    public sealed class AccDetailsListVM : BaseWinViewModel
    {
    }
}
