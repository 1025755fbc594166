namespace SyvaDex
{
    /// <summary>
    /// View model of the multi-leg order entry window; each window creates its own and releases
    /// it when it closes.
    /// </summary>
    public sealed partial class MultiLegOrderEntryViewModel : BaseWinViewModel
    {
        private MultiLegOrderEntry view;

        public void AttachView(MultiLegOrderEntry window)
        {
            view = window;
        }

        /// <summary>
        /// The window is closing: drops the link to it.
        /// </summary>
        public void WindowClosing()
        {
            view = null;
        }

        /// <summary>
        /// Clears the four legs' scrips, so the window opens empty for a new order.
        /// </summary>
        public void ResetView()
        {
            if (view == null) return;

            view.ScripSearchBox_1.ResetWatchScrip();
            view.ScripSearchBox_2.ResetWatchScrip();
            view.ScripSearchBox_3.ResetWatchScrip();
            view.ScripSearchBox_4.ResetWatchScrip();
        }
    }
}
