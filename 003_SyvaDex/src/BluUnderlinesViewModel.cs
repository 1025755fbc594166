namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU underlines window (BluUnderlinesWin).
    /// </summary>
    public sealed partial class BluUnderlinesViewModel : BaseWinViewModel
    {
    }
}
