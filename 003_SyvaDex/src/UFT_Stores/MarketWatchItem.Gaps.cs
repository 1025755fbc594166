using SyreVex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class MarketWatchItem
    {
        /// <summary>
        /// A news item about the scrip has arrived this session (set from the news status refresh;
        /// it is never cleared).
        /// </summary>
        private bool _bIsNewsAvailable;
        public bool bIsNewsAvailable
        {
            get => _bIsNewsAvailable;
            set
            {
                if (_bIsNewsAvailable == value) return;
                _bIsNewsAvailable = value;
                OnPropertyChanged(nameof(bIsNewsAvailable));
            }
        }
    }
}
