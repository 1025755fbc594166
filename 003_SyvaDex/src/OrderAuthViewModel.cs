namespace SyvaDex
{
    /// <summary>
    /// View model of the order authorisation console (UFT_WinBuiltInConsole).
    /// </summary>
    public sealed partial class OrderAuthViewModel : BaseWinViewModel
    {
    }
}
