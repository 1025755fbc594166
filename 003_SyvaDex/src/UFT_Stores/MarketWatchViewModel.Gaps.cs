namespace SyvaDex.UFT_Stores
{
    public sealed partial class MarketWatchViewModel
    {
        private static System.Windows.Media.Brush watchBuyColor = UFTConstants.BuyColor;
        private static System.Windows.Media.Brush watchSellColor = UFTConstants.SellColor;
        private static System.Windows.Media.Brush buyColor = UFTConstants.BuyColor;
        private static System.Windows.Media.Brush sellColor = UFTConstants.SellColor;

        /// <summary>
        /// The watch's buy and sell colours and the market watch's buy and sell colours (the
        /// colour tab picks them): each getter returns what its setter kept.
        /// </summary>
        public static System.Windows.Media.Brush GetWatchBuyColor() => watchBuyColor;
        public static void SetWatchBuyColor(System.Windows.Media.Brush brush) => watchBuyColor = brush;
        public static System.Windows.Media.Brush GetWatchSellColor() => watchSellColor;
        public static void SetWatchSellColor(System.Windows.Media.Brush brush) => watchSellColor = brush;
        public static System.Windows.Media.Brush GetBuyColor() => buyColor;
        public static void SetBuyColor(System.Windows.Media.Brush brush) => buyColor = brush;
        public static System.Windows.Media.Brush GetSellColor() => sellColor;
        public static void SetSellColor(System.Windows.Media.Brush brush) => sellColor = brush;

        /// <summary>
        /// Grid layout copied from one market watch ("copy view"), pasted onto other market watch
        /// grids; null until something was copied.
        /// </summary>
        public static System.IO.MemoryStream CopiedLayout;

        private static readonly System.Collections.Generic.List<MarketWatchItem> ExcelLinkedItems = new System.Collections.Generic.List<MarketWatchItem>();

        /// <summary>
        /// The market watch rows linked to the exported workbook; NorenLinkStore clears them when
        /// the add-in goes away or the workbook file is gone.
        /// </summary>
        public static System.Collections.Generic.List<MarketWatchItem> GetExcelLinkedItems()
        {
            return ExcelLinkedItems;
        }

        /// <summary>
        /// Adds picked scrips (market watch items) at the end of this list that are not in it yet
        /// and subscribes their feed again, so they show current quotes at once.
        /// </summary>
        public void AddScripWFeed(System.Collections.Generic.List<object> scrips)
        {
            if (scrips == null)
                return;
            foreach (object scrip in scrips)
            {
                if (scrip is MarketWatchItem item && this.AddScripMW(item, true, false, -1) && !item.IsBlankRow)
                    MarketWatchStore.UpdateSubscription(item, GetHashCode(item), true, true, false);
            }
        }

        /// <summary>
        /// Ends this list's feed when its window closes: every scrip it subscribed is given up
        /// (other windows that watch the same scrip keep it).
        /// </summary>
        public void StoplistnigFeedDataOnForm()
        {
            if (this.MrktWatchList == null)
                return;
            foreach (MarketWatchItem item in this.MrktWatchList)
            {
                if (!item.IsBlankRow)
                    MarketWatchStore.UnSubscribeQuote(item.Exchange + "|" + item.Token, GetHashCode(item), false);
            }
        }

        private bool _bShowHideToolBar = true;
        private bool _DisableToolBar;

        /// <summary>
        /// Whether the scrip search toolbar of the window is shown (saved per user, see
        /// ShowHideToolBar).
        /// </summary>
        public bool bShowHideToolBar
        {
            get { return _bShowHideToolBar; }
            set
            {
                if (_bShowHideToolBar == value) return;
                _bShowHideToolBar = value;
                OnPropertyChanged(nameof(bShowHideToolBar));
            }
        }

        /// <summary>
        /// True for the special (read-only) tables, whose toolbar is kept disabled.
        /// </summary>
        public bool DisableToolBar
        {
            get { return _DisableToolBar; }
            set
            {
                if (_DisableToolBar == value) return;
                _DisableToolBar = value;
                OnPropertyChanged(nameof(DisableToolBar));
            }
        }

        /// <summary>
        /// Adds the scrips to this watch (at the bottom, or at the focused row) and subscribes each
        /// one added; the groups are saved.
        /// </summary>
        internal void ImportSymbol(System.Collections.Generic.List<MarketWatchItem> items, bool isAtBottom)
        {
            foreach (MarketWatchItem item in items ?? new System.Collections.Generic.List<MarketWatchItem>())
            {
                if (item != null && AddScripMW(item, isAtBottom, false, -1))
                    MarketWatchStore.UpdateSubscription(item, GetHashCode(item), true, false, false);
            }
            MarketWatchStore.SaveMarketWatchGroup();
        }
    }
}
