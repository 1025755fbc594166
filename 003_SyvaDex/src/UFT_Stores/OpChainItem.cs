namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// One row of the option chain: the call and the put of one strike.
    /// </summary>
    public sealed class OpChainItem : SyreVex.ObservableObject
    {
        private MarketWatchItem _callScrip;
        public MarketWatchItem callScrip { get => _callScrip; set => SetProperty(ref _callScrip, value); }

        private MarketWatchItem _putScrip;
        public MarketWatchItem putScrip { get => _putScrip; set => SetProperty(ref _putScrip, value); }
    }
}
