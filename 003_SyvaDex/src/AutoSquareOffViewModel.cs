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

        /// <summary>
        /// After a client was picked, focus moves on to the client's position risk fields (the
        /// next drop-down of the window).
        /// </summary>
        public void FocusUserPosRiskDtls()
        {
            view?.SecondaryDdl.Focus();
        }

        /// <summary>
        /// The square-off percentage the window opens with (the invoker's value).
        /// </summary>
        private int _SquareOffPercentage;
        public int SquareOffPercentage { get => _SquareOffPercentage; set => SetProperty(ref _SquareOffPercentage, value); }

        public void UpdatePercentage(int percentage)
        {
            SquareOffPercentage = percentage;
        }
    }
}
