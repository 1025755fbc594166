using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the BLU upload window (BluUploadWin): the scrip, exchange, side, price and
    /// target sub id of the baskets to upload, and the basket selected in its grid.
    /// </summary>
    public sealed partial class BluUploadViewModel : BaseWinViewModel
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
        /// Sides offered (buy, sell).
        /// </summary>
        private List<string> _TransTypes = new List<string> { "B", "S" };
        public List<string> TransTypes { get => _TransTypes; set => SetProperty(ref _TransTypes, value); }

        private string _TransType;
        public string TransType { get => _TransType; set => SetProperty(ref _TransType, value); }

        /// <summary>
        /// Target sub ids of the chosen client.
        /// </summary>
        private ObservableCollection<string> _EnabledSubId = new ObservableCollection<string>();
        public ObservableCollection<string> EnabledSubId { get => _EnabledSubId; set => SetProperty(ref _EnabledSubId, value); }

        private string _SelectedTargetSubId;
        public string SelectedTargetSubId { get => _SelectedTargetSubId; set => SetProperty(ref _SelectedTargetSubId, value); }

        private BluBookItem _SelectedBsktItem;
        public BluBookItem SelectedBsktItem { get => _SelectedBsktItem; set => SetProperty(ref _SelectedBsktItem, value); }

        private bool _CheckNOE;
        public bool CheckNOE { get => _CheckNOE; set => SetProperty(ref _CheckNOE, value); }

        /// <summary>
        /// The window this shared model serves; each new window rebinds it.
        /// </summary>
        private BluUploadWin _window;

        public void Configure(BluUploadWin window)
        {
            _window = window;
        }

        /// <summary>
        /// The scrip search box's selection callback: the picked scrip becomes the current one,
        /// and its exchange the form's exchange.
        /// </summary>
        public void OnScripSelected()
        {
            MarketWatchItem scrip = _window?.ScripSearchBox_EqtToMcx.GetSelectedItem();
            CurrentScrip = scrip;
            if (scrip != null)
                Exchange = scrip.Exchange;
        }
    }
}
