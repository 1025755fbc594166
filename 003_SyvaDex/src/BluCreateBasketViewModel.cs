using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the create-basket (BLU) window (BluCreateBasket): the scrip, exchange,
    /// price, the sender/target sub ids and the modes of the basket being created.
    /// </summary>
    public sealed class BluCreateBasketViewModel : BaseWinViewModel
    {
        private MarketWatchItem _CurrentScrip;
        public MarketWatchItem CurrentScrip { get => _CurrentScrip; set => SetProperty(ref _CurrentScrip, value); }

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        /// <summary>
        /// Exchange chosen last in the window.
        /// </summary>
        private string _LastSelectedExch;
        public string LastSelectedExch { get => _LastSelectedExch; set => SetProperty(ref _LastSelectedExch, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        /// <summary>
        /// Target sub ids the account may use.
        /// </summary>
        private ObservableCollection<string> _EnabledSubId = new ObservableCollection<string>();
        public ObservableCollection<string> EnabledSubId { get => _EnabledSubId; set => SetProperty(ref _EnabledSubId, value); }

        private string _SelectedTargetSubId;
        public string SelectedTargetSubId { get => _SelectedTargetSubId; set => SetProperty(ref _SelectedTargetSubId, value); }

        private string _SelectedSenderCompId;
        public string SelectedSenderCompId { get => _SelectedSenderCompId; set => SetProperty(ref _SelectedSenderCompId, value); }

        /// <summary>
        /// The create button is enabled again when the server has answered the last basket request.
        /// </summary>
        private bool _EnableCreateBasketBtn = true;
        public bool EnableCreateBasketBtn { get => _EnableCreateBasketBtn; set => SetProperty(ref _EnableCreateBasketBtn, value); }

        private bool _IsAnyMode;
        public bool IsAnyMode { get => _IsAnyMode; set => SetProperty(ref _IsAnyMode, value); }

        private bool _IsMultilineEnabled;
        public bool IsMultilineEnabled { get => _IsMultilineEnabled; set => SetProperty(ref _IsMultilineEnabled, value); }

        private bool _CheckMultiline;
        public bool CheckMultiline { get => _CheckMultiline; set => SetProperty(ref _CheckMultiline, value); }

        private bool _CheckNOE;
        public bool CheckNOE { get => _CheckNOE; set => SetProperty(ref _CheckNOE, value); }
    }
}
