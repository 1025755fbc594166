namespace SyvaDex
{
    /// <summary>
    /// View model of the create-basket window (CreateMagBasketWin).
    /// </summary>
    public sealed class CreateMagBasketViewModel : BaseWinViewModel
    {
    }
}
