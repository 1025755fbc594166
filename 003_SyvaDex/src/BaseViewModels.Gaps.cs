using SyreVex;

namespace SyvaDex
{
    public abstract partial class BaseWinViewModel
    {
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
