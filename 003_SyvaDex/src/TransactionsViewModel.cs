/*
 * Shows a ten-row depth ladder (five bid levels, five ask levels) for one watched item and
 * refreshes it every 500 ms from that item's live fields. SetCurrentScrip ends the old watch,
 * starts a new one through FeedScripWatcher, rebuilds the rows and restarts the timer. SetView
 * must come first, since those steps use the view's grid and hash code. Rows live both in a bound
 * collection and in a keyed dictionary, so each tick edits the same row objects in place. The buy
 * and sell commands open an order page at the selected row's price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyreVex;
using MilaBex;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using DevExpress.Mvvm;

namespace SyvaDex
{
    public sealed class TransactionsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetView. Its hash code is the key passed to both StartWatchingScrip and
        /// EndWatchingScrip, so starting and ending a watch must go through the same view.
        /// </summary>
        private Transactions view = null;
        private RelayCommand _cmdOpenBuyOE;
        private RelayCommand _cmdOpenSellOE;
        public RelayCommand cmdOpenBuyOE
        {
            get { return _cmdOpenBuyOE; }
            set
            {
                if (Equals(_cmdOpenBuyOE, value)) return;
                _cmdOpenBuyOE = value;
                OnPropertyChanged(nameof(cmdOpenBuyOE));
            }
        }
        public RelayCommand cmdOpenSellOE
        {
            get { return _cmdOpenSellOE; }
            set
            {
                if (Equals(_cmdOpenSellOE, value)) return;
                _cmdOpenSellOE = value;
                OnPropertyChanged(nameof(cmdOpenSellOE));
            }
        }
        

        private TransactionData _selectedLadderItem = null;
        /// <summary>
        /// Order commands do nothing while this is null. Its Price becomes the order price.
        /// </summary>
        public TransactionData selectedLadderItem
        {
            get { return _selectedLadderItem; }
            set
            {
                if (Equals(_selectedLadderItem, value)) return;
                _selectedLadderItem = value;
                OnPropertyChanged(nameof(selectedLadderItem));
            }
        }
        /// <summary>
        /// Handles both sides: isBuyOrder comes from the buy or sell command and is passed to the
        /// order page unchanged.
        /// </summary>
        private void openSellOrderWindow(bool isBuyOrder)
        {
            if(selectedLadderItem == null || CurrentScrip == null)
            {
                return;
            }

            // Orders go ahead only when the user's product list contains "IF"; otherwise the same
            // alert goes to the log and to a message box.
            if (NorenStores.userData.UserProducts.Contains("IF"))
            {
                UFT_Invoker.InvokeOrderPage1(CurrentScrip, isBuyOrder, false, selectedLadderItem.Price, null);
            }
            else
            {
                UFT_Helper.ShowLogMessage("Alert: UFT Cash Trading, Commodity, Option & Currency Trading is not enabled for the user, order placement using UFT is disabled.");
                UFT_Helper.ShowMessageBox(null, "Message", "Alert: UFT Cash Trading, Commodity, Option & Currency Trading is not enabled for the user, order placement using UFT is disabled.", MilaBex.NorenConstants.IconType.Error);
            }
        }
        /// <summary>
        /// Get-only, so the grid stays bound to this one instance while it is cleared and refilled.
        /// </summary>
        public ObservableCollection<TransactionData> TransactionGridBindingData { get; } 
        UFT_Stores.MarketWatchItem _currentScrip = null;
        public UFT_Stores.MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (Equals(_currentScrip, value)) return;
                _currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        internal void SetView(Transactions view)
        {
            this.view = view;
        }

        public void SetCurrentScrip(UFT_Stores.MarketWatchItem scrip)
        {
            if (scrip == null) return;

            // Passing the same object again skips EndWatchingScrip and goes straight to
            // StartWatchingScrip.
            if (CurrentScrip != null && !ReferenceEquals(CurrentScrip, scrip))
            {
                FeedScripWatcher.EndWatchingScrip(CurrentScrip, this.view.GetHashCode(), true);
            }
            // CurrentScrip takes the object that StartWatchingScrip returns, not scrip itself. A
            // null return leaves the ladder and timer as they were.
            CurrentScrip = FeedScripWatcher.StartWatchingScrip(scrip, this.view.GetHashCode(), true);

            if (CurrentScrip == null) { return; }
            InitTransactionGrid(CurrentScrip);
            // Stopping before Start resets the interval, so the first refresh comes a full 500 ms
            // after the rebuild.
            if (transactionTimer.IsEnabled) { transactionTimer.Stop(); }
            transactionTimer.Start();
        }

        DispatcherTimer transactionTimer = new DispatcherTimer();

        /// <summary>
        /// Keys "Bid_QTY1" to "Ask_QTY5" map to the same objects held in
        /// TransactionGridBindingData.
        /// </summary>
        Dictionary<string, TransactionData> dictDepth = null;
        public TransactionsViewModel()
        {
            dictDepth = new Dictionary<string, TransactionData>();
            TransactionGridBindingData = new ObservableCollection<TransactionData>();

            transactionTimer.Interval = System.TimeSpan.FromMilliseconds(500);
            transactionTimer.Tick += PopulateTransactionTable;

            cmdOpenBuyOE = new RelayCommand(OpenBuyWindow);
            cmdOpenSellOE = new RelayCommand(OpenSellWindow);
        }
        /// <summary>
        /// Rows go Bid5 down to Bid1, then Ask1 up to Ask5: row 4 is Bid1 and row 5 is Ask1, so the
        /// best bid and best ask sit together mid-grid. The dictionary must be cleared first
        /// because Add throws on a duplicate key.
        /// </summary>
        private void InitTransactionGrid(UFT_Stores.MarketWatchItem obj)
        {
            this.view.gridControl.BeginDataUpdate();
            this.dictDepth.Clear();
            TransactionGridBindingData.Clear();

            AddRow("Bid_QTY5", new TransactionData(false, obj.BidQty5, obj.BidPrice5));
            AddRow("Bid_QTY4", new TransactionData(false, obj.BidQty4, obj.BidPrice4));
            AddRow("Bid_QTY3", new TransactionData(false, obj.BidQty3, obj.BidPrice3));
            AddRow("Bid_QTY2", new TransactionData(false, obj.BidQty2, obj.BidPrice2));
            AddRow("Bid_QTY1", new TransactionData(false, obj.BidQty1, obj.BidPrice1));

            AddRow("Ask_QTY1", new TransactionData(true, obj.AskQty1, obj.AskPrice1));
            AddRow("Ask_QTY2", new TransactionData(true, obj.AskQty2, obj.AskPrice2));
            AddRow("Ask_QTY3", new TransactionData(true, obj.AskQty3, obj.AskPrice3));
            AddRow("Ask_QTY4", new TransactionData(true, obj.AskQty4, obj.AskPrice4));
            AddRow("Ask_QTY5", new TransactionData(true, obj.AskQty5, obj.AskPrice5));

            this.view.gridControl.EndDataUpdate();
        }
        void AddRow(string key, TransactionData transactionData)
        {
            // Reads CurrentScrip rather than the row's source item; this matches because
            // InitTransactionGrid is only called with CurrentScrip.
            transactionData.PreciPoints = CurrentScrip.ScripInfo.PreciPoints;
            TransactionGridBindingData.Add(transactionData);
            this.dictDepth.Add(key, transactionData);
        }
        
        private void PopulateTransactionTable(object sender, EventArgs e)
        {
            // The timer stops itself once the ladder is cleared or no item is set, for example
            // after LocalRelease.
            if (dictDepth.Count == 0 || CurrentScrip == null)
            {
                transactionTimer.Stop();
                return;
            }

            // Each key must match one added in InitTransactionGrid, or the indexer throws
            // KeyNotFoundException.
            UpdateData(dictDepth["Bid_QTY5"], CurrentScrip.BidQty5, CurrentScrip.BidPrice5);
            UpdateData(dictDepth["Bid_QTY4"], CurrentScrip.BidQty4, CurrentScrip.BidPrice4);
            UpdateData(dictDepth["Bid_QTY3"], CurrentScrip.BidQty3, CurrentScrip.BidPrice3);
            UpdateData(dictDepth["Bid_QTY2"], CurrentScrip.BidQty2, CurrentScrip.BidPrice2);
            UpdateData(dictDepth["Bid_QTY1"], CurrentScrip.BidQty1, CurrentScrip.BidPrice1);

            UpdateData(dictDepth["Ask_QTY1"], CurrentScrip.AskQty1, CurrentScrip.AskPrice1);
            UpdateData(dictDepth["Ask_QTY2"], CurrentScrip.AskQty2, CurrentScrip.AskPrice2);
            UpdateData(dictDepth["Ask_QTY3"], CurrentScrip.AskQty3, CurrentScrip.AskPrice3);
            UpdateData(dictDepth["Ask_QTY4"], CurrentScrip.AskQty4, CurrentScrip.AskPrice4);
            UpdateData(dictDepth["Ask_QTY5"], CurrentScrip.AskQty5, CurrentScrip.AskPrice5);
        }

        /// <summary>
        /// Only one quantity column is written per row, Ask or Bid, chosen by the row's side. The
        /// price is always updated.
        /// </summary>
        void UpdateData(TransactionData data, long qty, double price)
        {
            if (data == null) { return; }
            if (data.IsAskBand)
            {
                data.Ask = qty.ToString();
            }
            else
            {
                data.Bid = qty.ToString();
            }
            data.Price = price;
        }
        /// <summary>
        /// Ends the watch with the same view hash code used to start it. Clearing CurrentScrip also
        /// turns the order commands into no-ops.
        /// </summary>
        internal void LocalRelease()
        {
            if (transactionTimer.IsEnabled)
            {
                transactionTimer.Stop();
            }
            this.dictDepth.Clear();
            TransactionGridBindingData.Clear();

            if (CurrentScrip != null)
            {
                FeedScripWatcher.EndWatchingScrip(CurrentScrip, this.view.GetHashCode(), true);
                this.CurrentScrip = null;
            }
        }

        private void OpenBuyWindow()
        {
            openSellOrderWindow(true);
        }

        private void OpenSellWindow()
        {
            openSellOrderWindow(false);
        }
    }
}
