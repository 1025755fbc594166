namespace SyvaDex
{
    /// <summary>
    /// View model of the auto square-off (position risk) window.
    /// </summary>
    public sealed class AutoSquareOffViewModel : BaseWinViewModel
    {
        private AutoSquareOff view;

        public void SetWindow(AutoSquareOff window)
        {
            view = window;
        }
    }
}
