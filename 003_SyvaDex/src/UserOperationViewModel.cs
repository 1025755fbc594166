namespace SyvaDex
{
    /// <summary>
    /// View model of the user operations window.
    /// </summary>
    public sealed class UserOperationViewModel : BaseWinViewModel
    {
    }
}
