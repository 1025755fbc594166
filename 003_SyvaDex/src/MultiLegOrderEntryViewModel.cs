namespace SyvaDex
{
    /// <summary>
    /// View model of the multi-leg order entry window; each window creates its own and releases
    /// it when it closes.
    /// </summary>
    public sealed class MultiLegOrderEntryViewModel : BaseWinViewModel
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
    }
}
