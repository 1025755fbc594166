namespace SyvaDex
{
    /// <summary>
    /// View model of the general settings tab (its data context). The tab's code and XAML read
    /// no member of it.
    /// </summary>
    public sealed class TabGeneralVModel : BaseWinViewModel
    {
    }
}
