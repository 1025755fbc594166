using SyreVex;

namespace SyvaDex
{
    public abstract partial class BaseWinViewModel
    {
        /// <summary>
        /// The market mode the general toggle command sets for the windows (saved under aazb).
        /// </summary>
        public static bool IsMarketMode { get; private set; }

        public static void SetMarketMode(bool marketMode)
        {
            IsMarketMode = marketMode;
        }

        /// <summary>
        /// Pens in the market watch's profit (up) and loss (down) colours, shared by the views that
        /// draw with them; UpdateTempPen sets them when the colours are loaded or changed.
        /// </summary>
        public static System.Windows.Media.Pen UpPen { get; private set; }
        public static System.Windows.Media.Pen DownPen { get; private set; }

        public static void UpdateTempPen(System.Windows.Media.Brush upBrush, System.Windows.Media.Brush downBrush)
        {
            UpPen = upBrush == null ? null : new System.Windows.Media.Pen(upBrush, 1);
            DownPen = downBrush == null ? null : new System.Windows.Media.Pen(downBrush, 1);
        }

        private bool _IsToolBarVisible = true;
        /// <summary>Whether the window's toolbar is shown; the toolbar button flips it.</summary>
        public bool IsToolBarVisible
        {
            get { return _IsToolBarVisible; }
            set
            {
                if (_IsToolBarVisible == value) return;
                _IsToolBarVisible = value;
                OnPropertyChanged(nameof(IsToolBarVisible));
            }
        }

        private RelayCommand _cmdShowHideToolBar;
        /// <summary>Shows the toolbar when hidden and hides it when shown.</summary>
        public RelayCommand cmdShowHideToolBar
        {
            get { return _cmdShowHideToolBar ??= new RelayCommand(() => IsToolBarVisible = !IsToolBarVisible); }
        }
    }

    public abstract partial class BaseTimerViewModel
    {
        /// <summary>
        /// Speed mode of a book: its totals are recomputed only on the timer, not after each reply,
        /// and the refresh interval is left as set. Off unless the book turns it on.
        /// </summary>
        public bool IsSpeedMode { get; set; }
    }
}
