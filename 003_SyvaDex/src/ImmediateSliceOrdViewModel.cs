namespace SyvaDex
{
    /// <summary>
    /// View model of the immediate slice order window (ImmediateSliceOrder).
    /// </summary>
    public sealed class ImmediateSliceOrdViewModel : BaseWinViewModel
    {
    }
}
