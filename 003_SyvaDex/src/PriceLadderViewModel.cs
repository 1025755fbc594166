/*
 * Shows a two-sided price ladder for one instrument. SetCurrentSymbol subscribes the window to
 * feed and depth watchers, InitializeLaddering builds twenty bid and twenty ask TransactionData
 * rows, and a one-second DispatcherTimer (BeatPulse) copies fresh values into those same rows and
 * into header text blocks of the window. Rows live both in the two bound ObservableCollections and
 * in dctLaddData under string keys, so the timer can find each row by key without rebuilding the
 * grids. SetUftWinRef has to be called before SetCurrentSymbol, because the window's hash code
 * identifies this subscriber and its grids are written to directly. Four relay commands open an
 * order page at the price of the selected bid or ask row, and Release stops the timer and drops
 * both subscriptions.
 */
namespace SyvaDex
{
    using SyreVex;
    using OmsProtos;
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using SyvaDex.UFT_Stores;

    public sealed class PriceLadderViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Both collections are created once and never replaced, since their fields are readonly,
        /// so the grids can bind to them for the window's whole life. The timer is given its 1000
        /// ms interval and handler here but is not started; only SetCurrentSymbol starts it.
        /// </summary>
        public PriceLadderViewModel()
        {
            this.dctLaddData = new Dictionary<string, TransactionData>();
            this._BidLaddGridBindingData = new ObservableCollection<TransactionData>();
            this._AskLaddGridBindingData = new ObservableCollection<TransactionData>();

            this.beatTimer.Interval = TimeSpan.FromMilliseconds(1000);
            this.beatTimer.Tick += this.BeatPulse;

            this.cmdOpenBidBuyOE = new RelayCommand(this.DoOpenBidBuyOE);
            this.cmdOpenBidSellOE = new RelayCommand(this.DoOpenBidSellOE);

            this.cmdOpenAskBuyOE = new RelayCommand(this.DoOpenAskBuyOE);
            this.cmdOpenAskSellOE = new RelayCommand(this.DoOpenAskSellOE);
        }

        /// <summary>
        /// This property and the three command properties below raise a change notification only
        /// when a different instance is assigned. The constructor sets all four, and each routes to
        /// OpenTransactOrEXitOrder with a fixed side and ladder.
        /// </summary>
        public RelayCommand cmdOpenBidBuyOE
        {
            get { return this._cmdOpenBidBuyOE; }
            set
            {
                if (Equals(this._cmdOpenBidBuyOE, value))
                {
                    return;
                }
                this._cmdOpenBidBuyOE = value;
                this.OnPropertyChanged("cmdOpenBidBuyOE");
            }
        }

        public RelayCommand cmdOpenBidSellOE
        {
            get { return this._cmdOpenBidSellOE; }
            set
            {
                if (Equals(this._cmdOpenBidSellOE, value))
                {
                    return;
                }
                this._cmdOpenBidSellOE = value;
                this.OnPropertyChanged("cmdOpenBidSellOE");
            }
        }

        public RelayCommand cmdOpenAskBuyOE
        {
            get { return this._cmdOpenAskBuyOE; }
            set
            {
                if (Equals(this._cmdOpenAskBuyOE, value))
                {
                    return;
                }
                this._cmdOpenAskBuyOE = value;
                this.OnPropertyChanged("cmdOpenAskBuyOE");
            }
        }

        public RelayCommand cmdOpenAskSellOE
        {
            get { return this._cmdOpenAskSellOE; }
            set
            {
                if (Equals(this._cmdOpenAskSellOE, value))
                {
                    return;
                }
                this._cmdOpenAskSellOE = value;
                this.OnPropertyChanged("cmdOpenAskSellOE");
            }
        }

        /// <summary>
        /// The four handlers map to (sideBuy, bidSelected) as follows: bid-buy (true, true),
        /// bid-sell (false, true), ask-buy (true, false), ask-sell (false, false).
        /// </summary>
        private void DoOpenBidBuyOE()
        {
            OpenTransactOrEXitOrder(true, true);
        }
        private void DoOpenBidSellOE()
        {
            OpenTransactOrEXitOrder(false, true);
        }

        private void DoOpenAskBuyOE()
        {
            OpenTransactOrEXitOrder(true, false);

        }
        private void DoOpenAskSellOE()
        {
            OpenTransactOrEXitOrder(false, false);
        }

        /// <summary>
        /// Opens the order page for CurrentScrip at the price of the selected row. When bidSelected
        /// is true it uses the bid grid's selection and its BidPrice; otherwise it uses the ask
        /// grid's selection and its AskPrice. sideBuy only passes the direction through.
        /// </summary>
        private void OpenTransactOrEXitOrder(bool sideBuy, bool bidSelected)
        {
            // The user must have "SO" in EnabledSegSet. Without it, the refusal is both logged and
            // shown in a message box, and nothing else happens.
            if (!NorenStores.userData.EnabledSegSet.Contains("SO"))
            {
                UFT_Helper.ShowLogMessage("You dont have privilege to submit order, contact admin.", string.Empty, MilaBex.NorenConstants.LogMsgType.Normal);
                UFT_Helper.ShowMessageBox(null, "Order Submit", "You dont have privilege to submit order, contact admin.", MilaBex.NorenConstants.IconType.Information);
                return;
            }
            if (bidSelected)
            {
                // With no selected row or no current symbol, the command does nothing and shows no
                // message.
                if (selectedBidLaddItem == null || CurrentScrip == null)
                    return;
                UFT_Invoker.InvokeAmoOrderPage(CurrentScrip, sideBuy, false, selectedBidLaddItem.BidPrice);
            }
            else
            {
                if (selectedAskLaddItem == null || CurrentScrip == null)
                    return;
                UFT_Invoker.InvokeAmoOrderPage(CurrentScrip, sideBuy, false, selectedAskLaddItem.AskPrice);
            }
        }

        /// <summary>
        /// Bound to the bid grid. Its items are the same instances stored in dctLaddData, so
        /// BeatPulse writes reach them without touching the collection.
        /// </summary>
        public ObservableCollection<TransactionData> BidLaddGridBindingData
        {
            get { return this._BidLaddGridBindingData; }
        }
        /// <summary>
        /// Follows the bid grid's selection; within this class only OpenTransactOrEXitOrder reads
        /// it, taking its BidPrice.
        /// </summary>
        public TransactionData selectedBidLaddItem
        {
            get
            {
                return this._selectedBidLaddItem;
            }
            set
            {
                if (Equals(this._selectedBidLaddItem, value))
                    return;
                this._selectedBidLaddItem = value;
                this.OnPropertyChanged("selectedBidLaddItem");
            }
        }



        public ObservableCollection<TransactionData> AskLaddGridBindingData
        {
            get { return this._AskLaddGridBindingData; }
        }
        /// <summary>
        /// Follows the ask grid's selection; its AskPrice is the price used when an order is opened
        /// from the ask side.
        /// </summary>
        public TransactionData selectedAskLaddItem
        {
            get
            {
                return this._selectedAskLaddItem;
            }
            set
            {
                if (Equals(this._selectedAskLaddItem, value))
                    return;
                this._selectedAskLaddItem = value;
                this.OnPropertyChanged("selectedAskLaddItem");
            }
        }


        /// <summary>
        /// Set by SetCurrentSymbol and cleared by Release. Its ScripInfo.PreciPoints is copied onto
        /// every ladder row when the rows are built.
        /// </summary>
        public UFT_Stores.MarketWatchItem CurrentScrip
        {
            get
            {
                return this._CurrentScrip;
            }
            set
            {
                if (Equals(this._CurrentScrip, value))
                    return;
                this._CurrentScrip = value;
                this.OnPropertyChanged("CurrentScrip");
            }
        }
        /// <summary>
        /// Depth entry returned by DepthScripWatcher.Calc_DepthEntry. It supplies the depth fields
        /// numbered 6 to 20 for both ladders and must be non-null for rows to be built.
        /// </summary>
        public UFT_Stores.DepthWatchItem DepthScrip
        {
            get
            {
                return this._DepthScrip;
            }
            set
            {
                if (Equals(this._DepthScrip, value))
                    return;
                this._DepthScrip = value;
                this.OnPropertyChanged("DepthScrip");
            }
        }


        /// <summary>
        /// Window whose grids and text blocks this model writes to directly. Its GetHashCode value
        /// is the subscriber id passed to both watchers, so the Add and Remove calls must use the
        /// same window.
        /// </summary>
        PriceLadDocWin uft_Win = null;
        internal void SetUftWinRef(PriceLadDocWin uftWinRef)
        {
            this.uft_Win = uftWinRef;
        }

        /// <summary>
        /// Switches the ladder to a new symbol. A null argument is ignored. A different instance
        /// first drops the old feed and depth subscriptions; then the new ones are added, the rows
        /// rebuilt and the timer restarted.
        /// </summary>
        public void SetCurrentSymbol(MarketWatchItem currentScrip)
        {
            if (currentScrip == null)
                return;

            // Removal happens only when an earlier symbol exists and is a different object; the
            // comparison is by reference, not by Equals.
            if (this.CurrentScrip != null)
            {
                if (!ReferenceEquals(this.CurrentScrip, currentScrip))
                {
                    // CurrentFeedData and DepthScrip still hold the old symbol's entries here,
                    // which is why removal has to come before they are overwritten below.
                    FeedScripWatcher.Remove(this.CurrentFeedData, this.uft_Win.GetHashCode(), true);
                    DepthScripWatcher.Remove_DepthEntry(this.DepthScrip, this.uft_Win.GetHashCode(), true);
                }
            }
            this.CurrentScrip = currentScrip;

            this.CurrentFeedData = FeedScripWatcher.Add(currentScrip, this.uft_Win.GetHashCode(), true);
            this.DepthScrip = DepthScripWatcher.Calc_DepthEntry(currentScrip, this.uft_Win.GetHashCode(), true);

            // Without depth data the rows are not built and the timer is stopped, so the
            // ladder stays as it was until another symbol is set.
            if (this.CurrentScrip == null || this.DepthScrip == null)
            {
                this.beatTimer.Stop();
                return;
            }

            this.InitializeLaddering(this.CurrentFeedData, this.DepthScrip);

            // Stopping and then starting restarts the one-second interval from this moment.
            if (this.beatTimer.IsEnabled)
                this.beatTimer.Stop();
            this.beatTimer.Start();
        }

        /// <summary>
        /// Rebuilds both ladders from scratch. The dictionary and collections are emptied first
        /// because AddBidLadder and AddAskLadder use Dictionary.Add, which throws on a key that is
        /// already present. Rows are appended in the order written, which becomes the grids'
        /// display order. The first five bid rows take feed text fields and the remaining fifteen
        /// take depth fields 6 to 20. The keys only have to match the ones BeatPulse looks up.
        /// </summary>
        private void InitializeLaddering(FeedWatchItem feedData, DepthWatchItem depthScrip)
        {
            // Both grids stay inside BeginDataUpdate for the whole rebuild, and each call is
            // paired with the EndDataUpdate at the end of this method.
            this.uft_Win.PriceLadderGrid.BeginDataUpdate();
            this.uft_Win.BookLadGrid.BeginDataUpdate();

            this.dctLaddData.Clear();

            this.BidLaddGridBindingData.Clear();
            this.AskLaddGridBindingData.Clear();
            {
                string key = "BA6";
                this.AddBidLadder(key, new TransactionData(false, feedData.Text21, feedData.Text16, feedData.Text26));

                this.AddBidLadder("BA5", new TransactionData(false, feedData.Text22, feedData.Text17, feedData.Text27));
                this.AddBidLadder("BA4", new TransactionData(false, feedData.Text23, feedData.Text18, feedData.Text28));
                this.AddBidLadder("BA3", new TransactionData(false, feedData.Text24, feedData.Text19, feedData.Text29));
                this.AddBidLadder("BA2", new TransactionData(false, feedData.Text25, feedData.Text20, feedData.Text30));
                this.AddBidLadder("BA1", new TransactionData(false, depthScrip.BidOrders6, depthScrip.BidQty6, depthScrip.BidPrice6));
                this.AddBidLadder("BA7", new TransactionData(false, depthScrip.BidOrders7, depthScrip.BidQty7, depthScrip.BidPrice7));
                this.AddBidLadder("BA8", new TransactionData(false, depthScrip.BidOrders8, depthScrip.BidQty8, depthScrip.BidPrice8));
                this.AddBidLadder("BA9", new TransactionData(false, depthScrip.BidOrders9, depthScrip.BidQty9, depthScrip.BidPrice9));
                this.AddBidLadder("BA10", new TransactionData(false, depthScrip.BidOrders10, depthScrip.BidQty10, depthScrip.BidPrice10));
                this.AddBidLadder("BA11", new TransactionData(false, depthScrip.BidOrders11, depthScrip.BidQty11, depthScrip.BidPrice11));
                this.AddBidLadder("BA12", new TransactionData(false, depthScrip.BidOrders12, depthScrip.BidQty12, depthScrip.BidPrice12));
                this.AddBidLadder("BA13", new TransactionData(false, depthScrip.BidOrders13, depthScrip.BidQty13, depthScrip.BidPrice13));
                this.AddBidLadder("BA14", new TransactionData(false, depthScrip.BidOrders14, depthScrip.BidQty14, depthScrip.BidPrice14));
                this.AddBidLadder("BA15", new TransactionData(false, depthScrip.BidOrders15, depthScrip.BidQty15, depthScrip.BidPrice15));
                this.AddBidLadder("BA16", new TransactionData(false, depthScrip.BidOrders16, depthScrip.BidQty16, depthScrip.BidPrice16));
                this.AddBidLadder("BA17", new TransactionData(false, depthScrip.BidOrders17, depthScrip.BidQty17, depthScrip.BidPrice17));
                this.AddBidLadder("BA18", new TransactionData(false, depthScrip.BidOrders18, depthScrip.BidQty18, depthScrip.BidPrice18));
                this.AddBidLadder("BA19", new TransactionData(false, depthScrip.BidOrders19, depthScrip.BidQty19, depthScrip.BidPrice19));
                this.AddBidLadder("BA20", new TransactionData(false, depthScrip.BidOrders20, depthScrip.BidQty20, depthScrip.BidPrice20));

                // Ask rows pass true as the first constructor argument and bid rows pass false.
                // Later updates write AskPrice or BidPrice according to each row's IsBuy, and the
                // order commands read AskPrice from ask rows and BidPrice from bid rows.
                this.AddAskLadder("SA1", new TransactionData(true, feedData.Text06, feedData.Text01, feedData.Text11));

                this.AddAskLadder("SA2", new TransactionData(true, feedData.Text07, feedData.Text02, feedData.Text12));
                this.AddAskLadder("SA3", new TransactionData(true, feedData.Text08, feedData.Text03, feedData.Text13));
                this.AddAskLadder("SA4", new TransactionData(true, feedData.Text09, feedData.Text04, feedData.Text14));
                this.AddAskLadder("SA5", new TransactionData(true, feedData.Text10, feedData.Text05, feedData.Text15));
                this.AddAskLadder("SA6", new TransactionData(true, depthScrip.AskOrders6, depthScrip.AskQty6, depthScrip.AskPrice6));
                this.AddAskLadder("SA7", new TransactionData(true, depthScrip.AskOrders7, depthScrip.AskQty7, depthScrip.AskPrice7));
                this.AddAskLadder("SA8", new TransactionData(true, depthScrip.AskOrders8, depthScrip.AskQty8, depthScrip.AskPrice8));
                this.AddAskLadder("SA9", new TransactionData(true, depthScrip.AskOrders9, depthScrip.AskQty9, depthScrip.AskPrice9));
                this.AddAskLadder("SA10", new TransactionData(true, depthScrip.AskOrders10, depthScrip.AskQty10, depthScrip.AskPrice10));
                this.AddAskLadder("SA11", new TransactionData(true, depthScrip.AskOrders11, depthScrip.AskQty11, depthScrip.AskPrice11));
                this.AddAskLadder("SA12", new TransactionData(true, depthScrip.AskOrders12, depthScrip.AskQty12, depthScrip.AskPrice12));
                this.AddAskLadder("SA13", new TransactionData(true, depthScrip.AskOrders13, depthScrip.AskQty13, depthScrip.AskPrice13));
                this.AddAskLadder("SA14", new TransactionData(true, depthScrip.AskOrders14, depthScrip.AskQty14, depthScrip.AskPrice14));
                this.AddAskLadder("SA15", new TransactionData(true, depthScrip.AskOrders15, depthScrip.AskQty15, depthScrip.AskPrice15));
                this.AddAskLadder("SA16", new TransactionData(true, depthScrip.AskOrders16, depthScrip.AskQty16, depthScrip.AskPrice16));
                this.AddAskLadder("SA17", new TransactionData(true, depthScrip.AskOrders17, depthScrip.AskQty17, depthScrip.AskPrice17));
                this.AddAskLadder("SA18", new TransactionData(true, depthScrip.AskOrders18, depthScrip.AskQty18, depthScrip.AskPrice18));
                this.AddAskLadder("SA19", new TransactionData(true, depthScrip.AskOrders19, depthScrip.AskQty19, depthScrip.AskPrice19));
                this.AddAskLadder("SA20", new TransactionData(true, depthScrip.AskOrders20, depthScrip.AskQty20, depthScrip.AskPrice20));
            }
            this.uft_Win.PriceLadderGrid.EndDataUpdate();
            this.uft_Win.BookLadGrid.EndDataUpdate();
        }

        /// <summary>
        /// Stamps the symbol's precision onto the row, then registers the row in both the bid
        /// collection and the key map. CurrentScrip must already be set, since it supplies
        /// PreciPoints.
        /// </summary>
        void AddBidLadder(string key, TransactionData tData)
        {
            tData.PreciPoints = CurrentScrip.ScripInfo.PreciPoints;
            this.BidLaddGridBindingData.Add(tData);
            this.dctLaddData.Add(key, tData);
        }
        /// <summary>
        /// Does the same as AddBidLadder for the ask collection. Bid and ask keys share one
        /// dictionary, so the BA and SA prefixes keep them apart.
        /// </summary>
        void AddAskLadder(string key, TransactionData tData)
        {
            tData.PreciPoints = CurrentScrip.ScripInfo.PreciPoints;
            this.AskLaddGridBindingData.Add(tData);
            this.dctLaddData.Add(key, tData);
        }

        /// <summary>
        /// Timer handler, run on the dispatcher thread once a second. It stops the timer when there
        /// are no rows or no feed entry, as after Release. Otherwise it refreshes the header text
        /// blocks and copies current feed and depth values into the existing rows. Every key looked
        /// up here must have been added by InitializeLaddering, because the dictionary indexer
        /// throws KeyNotFoundException for a missing key.
        /// </summary>
        private void BeatPulse(object sender, EventArgs e)
        {
            if (this.dctLaddData.Count == 0 || this.CurrentFeedData == null)
            {
                this.beatTimer.Stop();
                return;
            }

            // Header writes are skipped when the text is unchanged. The price icon and foreground
            // brush are refreshed only inside this turnover check, so they follow the feed only on
            // ticks where Text44 changed.
            if (this.uft_Win.TurnoverTB.Text != this.CurrentFeedData.Text44)
            {
                this.uft_Win.TurnoverTB.Text = this.CurrentFeedData.Text44;

                this.uft_Win.PriceSignTB.Source = this.CurrentFeedData.Icon;
                this.uft_Win.PriceTB123.SetValue(System.Windows.Documents.TextElement.ForegroundProperty, this.CurrentFeedData.RowBrush);
            }
            if (this.uft_Win.VolumeTB.Text != this.CurrentFeedData.Text45)
            {
                this.uft_Win.VolumeTB.Text = this.CurrentFeedData.Text45;
            }
            if (this.uft_Win.PricePercentTB.Text != this.CurrentFeedData.Text33)
            {
                this.uft_Win.PricePercentTB.Text = this.CurrentFeedData.Text33;
            }


            // Uses the same BeginDataUpdate/EndDataUpdate bracket as InitializeLaddering, here
            // around the forty row writes.
            this.uft_Win.PriceLadderGrid.BeginDataUpdate();
            this.uft_Win.BookLadGrid.BeginDataUpdate();



            // Feed text values and depth numbers go through different SetActiveLaddering
            // overloads. The field-to-key pairing here mirrors InitializeLaddering exactly and has
            // to change together with it.
            SetActiveLaddering(this.dctLaddData["BA6"], CurrentFeedData.Text21, CurrentFeedData.Text16, CurrentFeedData.Text26);

            SetActiveLaddering(this.dctLaddData["BA5"], CurrentFeedData.Text22, CurrentFeedData.Text17, CurrentFeedData.Text27);
            SetActiveLaddering(this.dctLaddData["BA4"], CurrentFeedData.Text23, CurrentFeedData.Text18, CurrentFeedData.Text28);
            SetActiveLaddering(this.dctLaddData["BA3"], CurrentFeedData.Text24, CurrentFeedData.Text19, CurrentFeedData.Text29);
            SetActiveLaddering(this.dctLaddData["BA2"], CurrentFeedData.Text25, CurrentFeedData.Text20, CurrentFeedData.Text30);
            SetActiveLaddering(this.dctLaddData["BA1"], DepthScrip.BidOrders6, DepthScrip.BidQty6, DepthScrip.BidPrice6);
            SetActiveLaddering(this.dctLaddData["BA7"], DepthScrip.BidOrders7, DepthScrip.BidQty7, DepthScrip.BidPrice7);
            SetActiveLaddering(this.dctLaddData["BA8"], DepthScrip.BidOrders8, DepthScrip.BidQty8, DepthScrip.BidPrice8);
            SetActiveLaddering(this.dctLaddData["BA9"], DepthScrip.BidOrders9, DepthScrip.BidQty9, DepthScrip.BidPrice9);
            SetActiveLaddering(this.dctLaddData["BA10"], DepthScrip.BidOrders10, DepthScrip.BidQty10, DepthScrip.BidPrice10);
            SetActiveLaddering(this.dctLaddData["BA11"], DepthScrip.BidOrders11, DepthScrip.BidQty11, DepthScrip.BidPrice11);
            SetActiveLaddering(this.dctLaddData["BA12"], DepthScrip.BidOrders12, DepthScrip.BidQty12, DepthScrip.BidPrice12);
            SetActiveLaddering(this.dctLaddData["BA13"], DepthScrip.BidOrders13, DepthScrip.BidQty13, DepthScrip.BidPrice13);
            SetActiveLaddering(this.dctLaddData["BA14"], DepthScrip.BidOrders14, DepthScrip.BidQty14, DepthScrip.BidPrice14);
            SetActiveLaddering(this.dctLaddData["BA15"], DepthScrip.BidOrders15, DepthScrip.BidQty15, DepthScrip.BidPrice15);
            SetActiveLaddering(this.dctLaddData["BA16"], DepthScrip.BidOrders16, DepthScrip.BidQty16, DepthScrip.BidPrice16);
            SetActiveLaddering(this.dctLaddData["BA17"], DepthScrip.BidOrders17, DepthScrip.BidQty17, DepthScrip.BidPrice17);
            SetActiveLaddering(this.dctLaddData["BA18"], DepthScrip.BidOrders18, DepthScrip.BidQty18, DepthScrip.BidPrice18);
            SetActiveLaddering(this.dctLaddData["BA19"], DepthScrip.BidOrders19, DepthScrip.BidQty19, DepthScrip.BidPrice19);
            SetActiveLaddering(this.dctLaddData["BA20"], DepthScrip.BidOrders20, DepthScrip.BidQty20, DepthScrip.BidPrice20);


            SetActiveLaddering(this.dctLaddData["SA1"], CurrentFeedData.Text06, CurrentFeedData.Text01, CurrentFeedData.Text11);

            SetActiveLaddering(this.dctLaddData["SA2"], CurrentFeedData.Text07, CurrentFeedData.Text02, CurrentFeedData.Text12);
            SetActiveLaddering(this.dctLaddData["SA3"], CurrentFeedData.Text08, CurrentFeedData.Text03, CurrentFeedData.Text13);
            SetActiveLaddering(this.dctLaddData["SA4"], CurrentFeedData.Text09, CurrentFeedData.Text04, CurrentFeedData.Text14);
            SetActiveLaddering(this.dctLaddData["SA5"], CurrentFeedData.Text10, CurrentFeedData.Text05, CurrentFeedData.Text15);
            SetActiveLaddering(this.dctLaddData["SA6"], DepthScrip.AskOrders6, DepthScrip.AskQty6, DepthScrip.AskPrice6);
            SetActiveLaddering(this.dctLaddData["SA7"], DepthScrip.AskOrders7, DepthScrip.AskQty7, DepthScrip.AskPrice7);
            SetActiveLaddering(this.dctLaddData["SA8"], DepthScrip.AskOrders8, DepthScrip.AskQty8, DepthScrip.AskPrice8);
            SetActiveLaddering(this.dctLaddData["SA9"], DepthScrip.AskOrders9, DepthScrip.AskQty9, DepthScrip.AskPrice9);
            SetActiveLaddering(this.dctLaddData["SA10"], DepthScrip.AskOrders10, DepthScrip.AskQty10, DepthScrip.AskPrice10);
            SetActiveLaddering(this.dctLaddData["SA11"], DepthScrip.AskOrders11, DepthScrip.AskQty11, DepthScrip.AskPrice11);
            SetActiveLaddering(this.dctLaddData["SA12"], DepthScrip.AskOrders12, DepthScrip.AskQty12, DepthScrip.AskPrice12);
            SetActiveLaddering(this.dctLaddData["SA13"], DepthScrip.AskOrders13, DepthScrip.AskQty13, DepthScrip.AskPrice13);
            SetActiveLaddering(this.dctLaddData["SA14"], DepthScrip.AskOrders14, DepthScrip.AskQty14, DepthScrip.AskPrice14);
            SetActiveLaddering(this.dctLaddData["SA15"], DepthScrip.AskOrders15, DepthScrip.AskQty15, DepthScrip.AskPrice15);
            SetActiveLaddering(this.dctLaddData["SA16"], DepthScrip.AskOrders16, DepthScrip.AskQty16, DepthScrip.AskPrice16);
            SetActiveLaddering(this.dctLaddData["SA17"], DepthScrip.AskOrders17, DepthScrip.AskQty17, DepthScrip.AskPrice17);
            SetActiveLaddering(this.dctLaddData["SA18"], DepthScrip.AskOrders18, DepthScrip.AskQty18, DepthScrip.AskPrice18);
            SetActiveLaddering(this.dctLaddData["SA19"], DepthScrip.AskOrders19, DepthScrip.AskQty19, DepthScrip.AskPrice19);
            SetActiveLaddering(this.dctLaddData["SA20"], DepthScrip.AskOrders20, DepthScrip.AskQty20, DepthScrip.AskPrice20);

            this.uft_Win.PriceLadderGrid.EndDataUpdate();
            this.uft_Win.BookLadGrid.EndDataUpdate();
        }
        /// <summary>
        /// Overload for depth fields. The price goes to AskPrice when the row's IsBuy is true,
        /// otherwise to BidPrice, and the counts become strings; for example, OrderCount 12 and
        /// VolumeCount 500 give Orders "12" and Quantity "500". A null row is skipped.
        /// </summary>
        private void SetActiveLaddering(TransactionData ladData, long OrderCount, long VolumeCount, double Price)
        {
            if (ladData == null)
                return;
            if (ladData.IsBuy)
                ladData.AskPrice = Price;
            else
                ladData.BidPrice = Price;

            ladData.Orders = OrderCount.ToString();
            ladData.Quantity = VolumeCount.ToString();
        }
        /// <summary>
        /// Overload for feed text fields. The counts are stored as given, and only the price is
        /// parsed with GeneralConvertor.GetDoubleValue before going to AskPrice or BidPrice
        /// according to IsBuy.
        /// </summary>
        private void SetActiveLaddering(TransactionData ladData, string OrderCount, string VolumeCount, string Price)
        {
            if (ladData == null)
                return;
            if (ladData.IsBuy)
                ladData.AskPrice = SyreVex.GeneralConvertor.GetDoubleValue(Price);
            else
                ladData.BidPrice = SyreVex.GeneralConvertor.GetDoubleValue(Price);
            ladData.Orders = OrderCount;
            ladData.Quantity = VolumeCount;
        }
        /// <summary>
        /// Maps keys BA1 to BA20 and SA1 to SA20 to the same TransactionData objects held in the
        /// two collections. InitializeLaddering and Release empty it, and an empty map makes
        /// BeatPulse stop the timer.
        /// </summary>
        private Dictionary<string, TransactionData> dctLaddData;
        readonly ObservableCollection<TransactionData> _BidLaddGridBindingData;
        TransactionData _selectedBidLaddItem;

        readonly ObservableCollection<TransactionData> _AskLaddGridBindingData;
        TransactionData _selectedAskLaddItem;


        /// <summary>
        /// Drives BeatPulse. It is started only by SetCurrentSymbol after the rows are built, and
        /// it is stopped by Release, by BeatPulse itself, or when a symbol has no depth entry.
        /// </summary>
        private DispatcherTimer beatTimer = new DispatcherTimer();
        MarketWatchItem _CurrentScrip;
        /// <summary>
        /// Feed entry returned by FeedScripWatcher.Add for the current symbol. It is a plain field,
        /// so assigning it raises no change notification. It supplies the first five levels of each
        /// ladder and the header values.
        /// </summary>
        public FeedWatchItem CurrentFeedData;
        DepthWatchItem _DepthScrip;

        RelayCommand _cmdOpenBidBuyOE;
        RelayCommand _cmdOpenBidSellOE;

        RelayCommand _cmdOpenAskBuyOE;
        RelayCommand _cmdOpenAskSellOE;

        /// <summary>
        /// Tears down the window's state. It stops the timer, empties the rows and key map, and
        /// removes both subscriptions with the same window hash code used to add them. It also
        /// clears CurrentScrip, so a later SetCurrentSymbol does not try to remove them again.
        /// uft_Win must still be set if either subscription exists.
        /// </summary>
        internal void Release()
        {
            if (this.beatTimer.IsEnabled)
                this.beatTimer.Stop();

            dctLaddData.Clear();
            this.BidLaddGridBindingData.Clear();
            this.AskLaddGridBindingData.Clear();
            
            if(this.CurrentFeedData != null)
            {
                FeedScripWatcher.Remove(this.CurrentFeedData, this.uft_Win.GetHashCode(), true);
                this.CurrentFeedData = null;
            }
            if(this.DepthScrip != null)
            {
                DepthScripWatcher.Remove_DepthEntry(this.DepthScrip, this.uft_Win.GetHashCode(), true);
                this.DepthScrip = null;
            }

            this.CurrentScrip = null;
        }

    }

}
