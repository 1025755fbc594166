namespace SyvaDex
{
    public sealed partial class MultiLegOrderEntryViewModel
    {
        /// <summary>The account the legs are entered for (the window's client box).</summary>
        public string AccountId { get; private set; }

        /// <summary>
        /// The client box's account changed: takes the newly chosen account.
        /// </summary>
        public void ProcessAccUidChange()
        {
            AccountId = view?.clientSearchBox.__getSelectedViewId();
        }
    }
}
