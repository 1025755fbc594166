using System.Collections.Generic;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the immediate slice order window (ImmediateSliceOrder), shared by its
    /// instances: the scrip picked in the window's picker, the two accounts chosen in its client
    /// boxes, the price and market protection, and the window's choice lists.
    /// </summary>
    public sealed class ImmediateSliceOrdViewModel : BaseWinViewModel
    {
        private ImmediateSliceOrder _win;

        private MarketWatchItem _CurrentScrip;
        public MarketWatchItem CurrentScrip { get => _CurrentScrip; set => SetProperty(ref _CurrentScrip, value); }

        /// <summary>The accounts of the two client boxes (cbE, cbC).</summary>
        private string _AccountE = string.Empty;
        public string AccountE { get => _AccountE; set => SetProperty(ref _AccountE, value); }
        private string _AccountC = string.Empty;
        public string AccountC { get => _AccountC; set => SetProperty(ref _AccountC, value); }

        private string _Price = string.Empty;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _mktProtPerc = string.Empty;
        public string mktProtPerc { get => _mktProtPerc; set => SetProperty(ref _mktProtPerc, value); }

        public void SetParentWin(ImmediateSliceOrder win)
        {
            _win = win;
        }

        /// <summary>Enter in the picker: the scrip it holds becomes the order's scrip.</summary>
        public void OnScripSelected()
        {
            CurrentScrip = _win?.AScrip.GetSelectedScrip();
        }

        /// <summary>The picker's exchange changed: the scrip picked before it no longer stands.</summary>
        public void OnScripChanged()
        {
            CurrentScrip = _win?.AScrip.GetSelectedScrip();
        }

        public void OnClientESelected()
        {
            AccountE = _win?.cbE.__getSelectedViewId() ?? string.Empty;
        }

        public void OnClientCSelected()
        {
            AccountC = _win?.cbC.__getSelectedViewId() ?? string.Empty;
        }

        /// <summary>A new order: no scrip, accounts, price or protection.</summary>
        public void ResetOrder()
        {
            CurrentScrip = null;
            AccountE = string.Empty;
            AccountC = string.Empty;
            Price = string.Empty;
            mktProtPerc = string.Empty;
        }

        /// <summary>The client boxes search the clients store again (it may have been reloaded).</summary>
        public void LoadClients()
        {
            if (_win == null)
                return;
            _win.cbE.SetOkName(NorenStores.clientsDb);
            _win.cbC.SetOkName(NorenStores.clientsDb);
        }

        /// <summary>
        /// The window's lists: the user's products, the durations, the order types and the market
        /// policies (WindowText); each starts on its first entry.
        /// </summary>
        public void LoadDefaults()
        {
            if (_win == null)
                return;
            SetList(_win.cmbProduct, NorenStores.userData.UserProducts);
            SetList(_win.cmbValidity, new List<string> { NorenConstants.OrderDurationDAY, NorenConstants.OrderDurationIOC });
            SetList(_win.cmbOrderType, new List<string>(NorenConstants.StrAllOrderTypes));
            SetList(_win.cmbMktPol, new List<string> { WindowText.New_OPEN, WindowText.New_MP_No_Protect, WindowText.New_MP_Protect });
        }

        private static void SetList(System.Windows.Controls.ComboBox combo, List<string> items)
        {
            combo.ItemsSource = items;
            combo.SelectedIndex = items == null || items.Count == 0 ? -1 : 0;
        }

        /// <summary>A scrip handed to the window (a market watch row) is put in the picker and taken as the order's scrip.</summary>
        public void SetParameter(object parameter)
        {
            if (!(parameter is MarketWatchItem item))
                return;
            _win?.AScrip.ProcessGlobalScripStore(item);
            CurrentScrip = item;
        }
    }
}
