namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU colour customisation window (UserColorCustomize).
    /// </summary>
    public sealed partial class BluColorCustViewModel : BaseWinViewModel
    {
    }
}
