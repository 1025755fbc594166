namespace MilaBex
{
    public static partial class NorenConstants
    {
        // Named (as NCONST) by the custom basket group's entries (003 Orders_ModifyPopup.cs).
        /// <summary>The price of a new market-price request.</summary>
        public const string NEW_REQ_MKT_PRICE = "0";
        /// <summary>How a custom basket entry was formed: from a spread of two contracts, or by side.</summary>
        public const string NEW_REQ_CSB_SPREAD = nameof(NEW_REQ_CSB_SPREAD);
        public const string NEW_REQ_CSB_TRANSMODE = nameof(NEW_REQ_CSB_TRANSMODE);

        /// <summary>Item texts: a buy as the line book shows it.</summary>
        public static class It
        {
            public const string _B = "BUY";
        }

        /// <summary>
        /// What a message box returns (as the popup gives it: 1 for yes or OK, 2 for no, 0 when
        /// cancelled or closed); named by the slice order window (003 SliceOrderViewModel.cs).
        /// </summary>
        public enum DialogResults
        {
            Cancel = 0,
            Yes = 1,
            No = 2
        }
    }
}
