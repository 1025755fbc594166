namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU colour customisation window (UserColorCustomize).
    /// </summary>
    public sealed class BluColorCustViewModel : BaseWinViewModel
    {
    }
}
