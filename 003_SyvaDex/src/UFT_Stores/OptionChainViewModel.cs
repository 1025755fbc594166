/*
 * Drives an option chain window: it picks an exchange, underlying and expiry, fetches the matching
 * call and put contracts, shows them as rows and keeps them subscribed to market data.
 * DepthRefreshChanged must run first, because it stores the window whose hash code keys every
 * subscribe and unsubscribe call and wires the underlying search so that each selection rebuilds
 * the expiry list. Changes to expiry or depth go through LoadOptionChainDelayed, which uses the
 * fetchingOpchain flag to collapse a burst of triggers into one GetOptionChain run after 500 ms.
 * GetOptionChain always calls ClearSubscriptions before refilling, so rows, subscriptions, the
 * strike map and the reference future are rebuilt together. The remaining commands read the loaded
 * or selected rows to export them, copy them, open order or quote windows, or save them as a
 * market watch.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class OptionChainViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Window passed to DepthRefreshChanged; ClearSubscriptions, SetRefFutureScrip and
        /// GetOptionChain call GetHashCode on it to key subscriptions, so it must be set before any
        /// chain is loaded or cleared.
        /// </summary>
        OptionChainWin optionChainWin;
        /// <summary>
        /// Placeholder item with no contract behind it, 2 decimal places and LTP 0; it fills
        /// refFutureScrip when no future is found and after every clear.
        /// </summary>
        MarketWatchItem spotScrip = null;
        /// <summary>
        /// Ticks snapTimer_Tick once a second while enabled; GetOptionChain starts it after a load,
        /// and ClearSubscriptions stops it.
        /// </summary>
        private DispatcherTimer snapTimer = null;
        /// <summary>
        /// Filled in GetOptionChain and keyed by each row's call strike price, not by expiry; when
        /// a strike repeats, the first row is kept. ClearSubscriptions empties it.
        /// </summary>
        private Dictionary<double, OpChainItem> Expiry2Chain;
        /// <summary>
        /// Raw contract list from the last fetch that had an even, non-zero count;
        /// ClearSubscriptions resets it to null.
        /// </summary>
        private List<object> chainScrips;
        /// <summary>
        /// ClearSubscriptions resets both marked rows to null; markedStrike is not reset there.
        /// </summary>
        private OpChainItem markedItem1;
        private OpChainItem markedItem2;
        private double markedStrike;
        public OptionChainViewModel()
        {
            cmdLoadOptions = new RelayCommand(LoadOptionChain);
            optionExchSrc = new ObservableCollection<string>();
            expDateSrc = new ObservableCollection<string>();
            depthSrc = new List<string>();
            opchainSrc = new ObservableCollectionCore<OpChainItem>();
            Expiry2Chain = new Dictionary<double, OpChainItem>();
            cmdOutOfMoneySnapQuote = new RelayCommand(OutOfMoneySnapQuoteCommand);
            cmdOutOfMoneyBuyOE = new RCommand<object>("RectangleButton", OutOfMoneyBuyOEEventHandler);
            cmdOutOfMoneySellOE = new RCommand<object>("RectangleButton", OutOfMoneySellOEEventHandler);
            cmdlinktoExcel = new RelayCommand(linktoExcelcommand);
            cmdCopytoclipboard = new RelayCommand(Copytoclipboard);
            cmdCopyScripstoClip = new RelayCommand(Copyscripstoclipboard);
            cmdRTDCopytoclipboard = new RelayCommand(RTDCopytoclipboard);
            cmdAddAsMarketWatch = new RelayCommand(AddAsMarketWatchCommand);
            cmdCopyScrips = new RelayCommand(CopyScripsCommand);
            // The three strategy commands share one handler and differ only in the filter string
            // it passes to the selection window.
            cmdCustStratAll = new RelayCommand(() => SelectedOpItemsAction("All"));
            cmdCustStratCall = new RelayCommand(() => SelectedOpItemsAction("Call"));
            cmdCustStratPut = new RelayCommand(() => SelectedOpItemsAction("Put"));
            SelectedOpItems = new ObservableCollection<OpChainItem>();
            //add default
            this.depthSrc.Add("11");
            // Depth choices offered to the view as strings; selectedDepth parses the chosen one
            // into iDepth.
            this.depthSrc.Add("22");
            this.depthSrc.Add("30");
            this.depthSrc.Add("40");
            this.depthSrc.Add("50");
            this.depthSrc.Add("100");
            // Assigning through the property runs its setter, so iDepth becomes 22 and a delayed
            // load is tried, which returns at once because no expiry is selected yet.
            this.selectedDepth = "22";
            // spotScrip is built once here and reused for the life of the view model, never
            // replaced.
            this.spotScrip = new MarketWatchItem(new ScripData());
            this.spotScrip.ScripInfo.PreciPoints = 2;
            this.spotScrip.LTP = 0;
            this.snapTimer = new DispatcherTimer();
            // 1000 ms interval, so snapTimer_Tick runs about once a second while the timer is
            // enabled.
            this.snapTimer.Interval = TimeSpan.FromMilliseconds(1000);
            this.snapTimer.Tick += new EventHandler(snapTimer_Tick);
        }


        /// <summary>
        /// Opens the selection window with the selected rows and h ("All", "Call" or "Put"); with
        /// no rows selected, nothing opens.
        /// </summary>
        private void SelectedOpItemsAction(string h)
        {
            if (SelectedOpItems == null || SelectedOpItems.Count == 0)
            {
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("OpChainSelection", new object[] { SelectedOpItems, h });
        }
        /// <summary>
        /// Binds this view model to its window and configures the underlying search against
        /// scripsDb with symbol-name search and broad search off. It then loads the option
        /// exchanges and selects the first one.
        /// </summary>
        public void DepthRefreshChanged(OptionChainWin opchart)
        {

            optionChainWin = opchart;
            optionChainWin.instrSources.SetOkName(NorenStores.scripsDb);
            optionChainWin.instrSources.SetBroadSearch(false);
            optionChainWin.instrSources.SetSymbolNameSearch();
            // Runs whenever the search control invokes its callback, so each chosen underlying
            // rebuilds the expiry list and may start a chain load.
            optionChainWin.instrSources.Callback(() =>
            {
                UnderlyingDateChanged();

            });
            optionChainWin.instrSources.SetSearchKey("");
            // Subscribed on every call, so the handler runs once per call made to this method.
            optionChainWin.underlyingSource.SelectionChanged += UndSource_SelectionChanged;

            // If no option exchanges come back, selectedExch stays null, and the selection handler
            // and BuildLVT return early.
            var li_opt_type = ScripsStore.GetOptionExchanges();
            if (li_opt_type?.Count > 0)
            {
                foreach (var x in li_opt_type)
                {
                    this.optionExchSrc.Add(x.ToString());
                }
                // Only the first exchange is selected here; a later exchange change does not
                // rebuild expiries on its own.
                this.selectedExch = this.optionExchSrc[0];
            }
        }
        /// <summary>
        /// Each underlying-list change first calls aihx() and then sets the search key
        /// "exchange|" (a key, no exchange filter). When no exchange is selected, only aihx() runs.
        /// </summary>
        private void UndSource_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            // Runs even when no exchange is selected, so the watched scrip is always reset first.
            this.optionChainWin.instrSources.ResetWatchScrip();
            if (string.IsNullOrEmpty(this.selectedExch))
            {
                return;
            }
            // Example: with "NFO" selected, the search key becomes "NFO|".
            this.optionChainWin.instrSources.SetSearchKey($"{this.selectedExch}|");
        }


        #region bindings
        private ObservableCollectionCore<OpChainItem> _opchmdt;
        public ObservableCollectionCore<OpChainItem> opchainSrc
        {
            get => _opchmdt;
            set
            {
                // Every setter in this region returns early on an equal value, so bindings get a
                // change notification only on a real change.
                if (Equals(_opchmdt, value))
                    return;
                _opchmdt = value;
                OnPropertyChanged("opchainSrc");
            }
        }
        private ObservableCollection<string> _optionExchSrc;
        public ObservableCollection<string> optionExchSrc
        {
            get => _optionExchSrc;
            set
            {
                if (Equals(_optionExchSrc, value))
                    return;
                _optionExchSrc = value;
                OnPropertyChanged("optionExchSrc");
            }
        }
        private List<string> _depthSrc;
        public List<string> depthSrc
        {
            get => _depthSrc;
            set
            {
                if (Equals(_depthSrc, value))
                    return;
                _depthSrc = value;
                OnPropertyChanged("depthSrc");
            }
        }
        private string _selectedExch;
        public string selectedExch
        {
            get => _selectedExch;
            set
            {
                if (string.Equals(_selectedExch, value, StringComparison.Ordinal))
                    return;
                _selectedExch = value;
                OnPropertyChanged("selectedExch");
            }
        }
        /// <summary>
        /// Filled by the selectedDepth setter; it raises no notification of its own.
        /// </summary>
        public int iDepth;
        public string _selectedDepth;
        public string selectedDepth
        {
            get => _selectedDepth;
            set
            {
                if (string.Equals(_selectedDepth, value, StringComparison.Ordinal))
                    return;
                _selectedDepth = value;
                OnPropertyChanged("selectedDepth");
                // A null depth skips both parsing and reloading, and iDepth keeps its last value.
                if (_selectedDepth != null)
                {
                    // Example: "22" gives 22; a non-numeric string such as "x" sets iDepth to 0
                    // and still reloads.
                    if (!int.TryParse(_selectedDepth, out iDepth))
                    {
                        iDepth = 0;
                    }
                    // Any change of depth reloads the whole chain after the delay.
                    LoadOptionChainDelayed();
                }
            }
        }

        private OpChainItem _selectedopchann;
        public OpChainItem SelectedOpChain
        {
            get => _selectedopchann;
            set
            {
                if (Equals(_selectedopchann, value))
                    return;
                _selectedopchann = value;
                OnPropertyChanged("SelectedOpChain");
            }
        }

        private ObservableCollection<OpChainItem> _selectedOpItems;
        public ObservableCollection<OpChainItem> SelectedOpItems
        {
            get => _selectedOpItems;
            set
            {
                if (Equals(_selectedOpItems, value))
                    return;
                _selectedOpItems = value;
                OnPropertyChanged("SelectedOpItems");
            }
        }

        private ObservableCollection<string> _expDateSrc;
        public ObservableCollection<string> expDateSrc
        {
            get => _expDateSrc;
            set
            {
                if (Equals(_expDateSrc, value))
                    return;
                _expDateSrc = value;
                OnPropertyChanged("expDateSrc");
            }
        }

        private string _selectedExpiry;
        public string selectedExpiry
        {
            get => _selectedExpiry;
            set
            {
                if (string.Equals(_selectedExpiry, value, StringComparison.Ordinal))
                    return;
                _selectedExpiry = value;
                OnPropertyChanged("selectedExpiry");
                // Clearing the expiry to null or empty does not reload; the chain on screen stays
                // as it was.
                if (!string.IsNullOrEmpty(_selectedExpiry))
                {
                    LoadOptionChainDelayed();
                }
            }
        }
        private string _opViewInfo;
        public string opViewInfo
        {
            get => _opViewInfo;
            set
            {
                if (string.Equals(_opViewInfo, value, StringComparison.Ordinal))
                    return;
                _opViewInfo = value;
                OnPropertyChanged("opViewInfo");
            }
        }
        private MarketWatchItem _undScrip;
        public MarketWatchItem undScrip
        {
            get => _undScrip;
            set
            {
                if (Equals(_undScrip, value))
                    return;
                _undScrip = value;
                OnPropertyChanged("undScrip");
            }
        }
        private MarketWatchItem _refFutureScrip;
        public MarketWatchItem refFutureScrip
        {
            get => _refFutureScrip;
            set
            {
                if (Equals(_refFutureScrip, value))
                    return;
                _refFutureScrip = value;
                OnPropertyChanged("refFutureScrip");
            }
        }
        private RelayCommand _cmdLoadOptions;
        public RelayCommand cmdLoadOptions
        {
            get => _cmdLoadOptions;
            set
            {
                if (Equals(_cmdLoadOptions, value))
                    return;
                _cmdLoadOptions = value;
                OnPropertyChanged("cmdLoadOptions");
            }
        }
        private RCommand<Object> _cmdOutOfMoneyBuyOE;
        public RCommand<Object> cmdOutOfMoneyBuyOE
        {
            get => _cmdOutOfMoneyBuyOE;
            set
            {
                if (Equals(_cmdOutOfMoneyBuyOE, value))
                    return;
                _cmdOutOfMoneyBuyOE = value;
                OnPropertyChanged("cmdOutOfMoneyBuyOE");
            }
        }
        private RCommand<Object> _cmdOutOfMoneySellOE;
        public RCommand<Object> cmdOutOfMoneySellOE
        {
            get => _cmdOutOfMoneySellOE;
            set
            {
                if (Equals(_cmdOutOfMoneySellOE, value))
                    return;
                _cmdOutOfMoneySellOE = value;
                OnPropertyChanged("cmdOutOfMoneySellOE");
            }
        }
        private RelayCommand _cmdlinktoExcel;
        public RelayCommand cmdlinktoExcel
        {
            get => _cmdlinktoExcel;
            set
            {
                if (Equals(_cmdlinktoExcel, value))
                    return;
                _cmdlinktoExcel = value;
                OnPropertyChanged("cmdlinktoExcel");
            }
        }
        private RelayCommand _cmdCopytoclipboard;
        public RelayCommand cmdCopytoclipboard
        {
            get => _cmdCopytoclipboard;
            set
            {
                if (Equals(_cmdCopytoclipboard, value))
                    return;
                _cmdCopytoclipboard = value;
                OnPropertyChanged("cmdCopytoclipboard");
            }
        }
        private RelayCommand _cmdRTDCopytoclipboard;
        public RelayCommand cmdRTDCopytoclipboard
        {
            get => _cmdRTDCopytoclipboard;
            set
            {
                if (Equals(_cmdRTDCopytoclipboard, value))
                    return;
                _cmdRTDCopytoclipboard = value;
                OnPropertyChanged("cmdRTDCopytoclipboard");
            }
        }
        private RelayCommand _cmdCopyScripstoClip;
        public RelayCommand cmdCopyScripstoClip
        {
            get => _cmdCopyScripstoClip;
            set
            {
                if (Equals(_cmdCopyScripstoClip, value))
                    return;
                _cmdCopyScripstoClip = value;
                OnPropertyChanged("cmdCopyScripstoClip");
            }
        }
        private RelayCommand _cmdOutOfMoneySnapQuote;
        public RelayCommand cmdOutOfMoneySnapQuote
        {
            get => _cmdOutOfMoneySnapQuote;
            set
            {
                if (Equals(_cmdOutOfMoneySnapQuote, value))
                    return;
                _cmdOutOfMoneySnapQuote = value;
                OnPropertyChanged("cmdOutOfMoneySnapQuote");
            }
        }
        private RelayCommand _cmdAddAsMarketWatch;
        public RelayCommand cmdAddAsMarketWatch
        {
            get => _cmdAddAsMarketWatch;
            set
            {
                if (Equals(_cmdAddAsMarketWatch, value))
                    return;
                _cmdAddAsMarketWatch = value;
                OnPropertyChanged("cmdAddAsMarketWatch");
            }
        }
        private RelayCommand _cmdCopyScrips;
        public RelayCommand cmdCopyScrips
        {
            get => _cmdCopyScrips;
            set
            {
                if (Equals(_cmdCopyScrips, value))
                    return;
                _cmdCopyScrips = value;
                OnPropertyChanged("cmdCopyScrips");
            }
        }
        private RelayCommand _cmdCustStratAll;
        public RelayCommand cmdCustStratAll
        {
            get => _cmdCustStratAll;
            set
            {
                if (Equals(_cmdCustStratAll, value))
                    return;
                _cmdCustStratAll = value;
                OnPropertyChanged("cmdCustStratAll");
            }
        }
        private RelayCommand _cmdCustStratCall;
        public RelayCommand cmdCustStratCall
        {
            get => _cmdCustStratCall;
            set
            {
                if (Equals(_cmdCustStratCall, value))
                    return;
                _cmdCustStratCall = value;
                OnPropertyChanged("cmdCustStratCall");
            }
        }
        private RelayCommand _cmdCustStratPut;
        public RelayCommand cmdCustStratPut
        {
            get => _cmdCustStratPut;
            set
            {
                if (Equals(_cmdCustStratPut, value))
                    return;
                _cmdCustStratPut = value;
                OnPropertyChanged("cmdCustStratPut");
            }
        }
        /// <summary>
        /// Starts at 2; the setter notifies only when the value changes.
        /// </summary>
        private int _iRow = 2;
        public int iRow
        {
            get
            {
                return this._iRow;
            }
            set
            {
                if (this._iRow == value)
                {
                    return;
                }
                this._iRow = value;
                OnPropertyChanged("iRow");
            }
        }


        private string _OpToolTip = "Select Option Chain and Befine";
        public string OpToolTip
        {
            get
            {
                return _OpToolTip;
            }

            set
            {
                if (string.Equals(this._OpToolTip, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._OpToolTip = value;
                this.OnPropertyChanged("OpToolTip");
            }
        }
        #endregion
        #region private methods bindings
        /// <summary>
        /// Rebuilds the expiry list for the underlying selected in the search control and the
        /// current exchange, selects the first expiry, then asks for a delayed chain load.
        /// </summary>
        private void UnderlyingDateChanged()
        {
            var scrip = this.optionChainWin?.instrSources.GetSelectedItem();
            var undscrip = scrip?.ScripInfo.SymbolName;
            // Cleared before the guard, so an empty selection also leaves no expiries from the
            // previous underlying.
            this.expDateSrc.Clear();
            if (string.IsNullOrEmpty(undscrip))
            {
                return;
            }
            // Looked up for selectedExch at call time; changing the exchange later does not
            // refresh this list.
            var li_opt_type = ScripsStore.GetExpiries(this.selectedExch, undscrip);
            if (li_opt_type?.Count > 0)
            {
                foreach (var x in li_opt_type)
                {
                    this.expDateSrc.Add(x.ToString());
                }
                // Setting selectedExpiry already calls LoadOptionChainDelayed(), so the call below matters mainly
                // when the expiry value did not change. The fetchingOpchain flag stops the two
                // calls from loading twice.
                this.selectedExpiry = this.expDateSrc[0];
            }
            // Runs even when no expiries came back; LoadOptionChainDelayed then checks
            // selectedExpiry itself.
            LoadOptionChainDelayed();
        }
        /// <summary>
        /// Opens the chain for a given scrip: it clears the current chain, picks an exchange,
        /// resolves the scrip to an option contract, and selects that scrip's expiry when it is
        /// listed.
        /// </summary>
        internal void BuildLVT(MarketWatchItem scrip)
        {
            MarketWatchItem undscrip = null;
            // Done before the null check, so a null scrip still empties the current chain and its
            // subscriptions.
            ClearSubscriptions();
            if (scrip == null)
            {
                return;
            }
            //incase the exchange is not correct from shortcut provided scrip
            if (this.optionExchSrc.Contains(scrip.Exchange))
            {
                this.selectedExch = scrip.Exchange;
            }
            else if (scrip.Exchange == "BFO" && this.optionExchSrc.Contains("BSX"))
            {
                this.selectedExch = "BSX";//then check for bsx
            }
            else if (this.optionExchSrc.Contains("NFO"))
            {
                this.selectedExch = "NFO"; //then get NFO
            }
            // With no exchange available at all, nothing more is loaded.
            if (string.IsNullOrEmpty(this.selectedExch))
            {
                return;
            }

            // Same reset-then-key sequence as the selection handler, so the search control looks
            // within the chosen exchange.
            this.optionChainWin.instrSources.ResetWatchScrip();
            this.optionChainWin.instrSources.SetSearchKey($"{this.selectedExch}|");



            // A scrip that is already a call or put is used directly.
            if (scrip.ScripInfo.OptionType == "CE" || scrip.ScripInfo.OptionType == "PE")
            {
                undscrip = scrip;
            }
            else
            {
                // Any other scrip is mapped through GetOptionOf; a null result ends the method
                // with the chain still cleared.
                undscrip = ScripsStore.GetOptionOf(scrip.ScripInfo);
            }
            if (undscrip == null)
            {
                return;
            }

            // Must come before UnderlyingDateChanged, which reads the selected item from the
            // search control to find expiries.
            this.optionChainWin.instrSources.SetScrip(undscrip, true);
            this.UnderlyingDateChanged();
            // Overrides the first expiry chosen by UnderlyingDateChanged. If a load is already
            // pending, the setter's load returns early, but the pending GetOptionChain reads
            // selectedExpiry when it runs, so this value is used.
            if (expDateSrc.Contains(scrip.ScripInfo.ExpiryDate))
            {
                this.selectedExpiry = scrip.ScripInfo.ExpiryDate;
            }
            LoadOptionChainDelayed();
        }

        /// <summary>
        /// Takes the underlying from the first loaded row and subscribes to it under the window's
        /// key; it has to run after the rows are added.
        /// </summary>
        private void UpdateUnderlying()
        {
            if (this.opchainSrc.Count == 0)
            {
                return;
            }
            // Every row is assumed to share the same underlying, so only row 0 is read.
            MarketWatchItem und = this.opchainSrc[0].callScrip.UndScrip;
            if (und != null)
            {
                MarketWatchStore.UpdateSubscription(und, this.optionChainWin.GetHashCode(), true, false, false);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Underlying not available.", MilaBex.NorenConstants.IconType.Error);
            }
            // Assigned even when null, which leaves undScrip empty after the error message.
            this.undScrip = und;
        }

        /// <summary>
        /// Looks up the future for the same exchange, underlying and expiry and subscribes to it.
        /// </summary>
        private void SetRefFutureScrip(string exch, string undName, string expiry)
        {
            MarketWatchItem scrp = ScripsStore.GetFuture(exch, undName, expiry);
            // No matching future leaves the placeholder spot item, with LTP 0, as the reference.
            this.refFutureScrip = scrp == null ? this.spotScrip : scrp;
            MarketWatchStore.UpdateSubscription(this.refFutureScrip, this.optionChainWin.GetHashCode(), true, false, false);
        }
        #endregion
        #region snap quote form
        /// <summary>
        /// Opens the order page for the selected row's contract with the buy flag true; nothing
        /// happens when no row is selected.
        /// </summary>
        public void OutOfMoneyBuyOEEventHandler(object parameter)
        {

            if (SelectedOpChain == null)
            {
                return;
            }

            UFT_Invoker.InvokeOrderPage1_OptChain(SelectedOpChain, true, false);
        }
        /// <summary>
        /// Same as the buy handler but with the buy flag false.
        /// </summary>
        public void OutOfMoneySellOEEventHandler(object parameter)
        {
            if (SelectedOpChain == null)
            {
                return;
            }

            UFT_Invoker.InvokeOrderPage1_OptChain(SelectedOpChain, false, false);


        }
        #endregion
        #region relay commands

        /// <summary>
        /// Opens a snapshot quote for the out-of-the-money side of the selected row, judged by
        /// comparing the put strike with the underlying's last price.
        /// </summary>
        public void OutOfMoneySnapQuoteCommand()
        {
            if (SelectedOpChain == null)
            {
                return;
            }

            MarketWatchItem sc = null;
            // Example: strike 100 and underlying LTP 95 gives the call; LTP 100 or 105 gives the
            // put, so a tie goes to the put.
            if (SelectedOpChain.putScrip.ScripInfo.StrikePrice > SelectedOpChain.putScrip.UndScrip.LTP)
            {
                sc = SelectedOpChain.callScrip;
            }
            else
            {
                sc = SelectedOpChain.putScrip;
            }
            NorenStores.uft_GCommands.OpenWindow("OptionChainSnapShotQuote", [sc]);

        }
        /// <summary>
        /// Builds tab-separated text and sends it to Excel over the link pipe. The first line holds
        /// the mapped names of the visible grid columns; each following line holds one chain row.
        /// </summary>
        public void linktoExcelcommand()
        {
            try
            {

                string head = string.Empty;
                // Column order follows VisibleColumns, so hidden columns are left out of both the
                // header and the rows.
                foreach (var b in optionChainWin.tvn.VisibleColumns)
                {
                    head += NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";
                }

                head += Environment.NewLine;
                var dt = this.opchainSrc;

                // Each matching column adds two cells, the quoted "symbol-exchange" and the mapped
                // field name; a column that matches none of the three tests adds nothing to that
                // row.
                foreach (OpChainItem dm in dt)
                {
                    foreach (var b in optionChainWin.tvn.VisibleColumns)
                    {

                        // Caption ending in "W0" refers to the call side; blank call placeholders
                        // are skipped.
                        if (!dm.callScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W0"))
                        {
                            head += "\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }
                        // The strike column is written against the call's symbol.
                        if (b.ActualColumnChooserHeaderCaption.ToString() == "Strike")
                        {
                            head += "\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }
                        // Caption ending in "W1" refers to the put side; blank put placeholders
                        // are skipped.
                        if (!dm.putScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W1"))
                        {
                            head += "\"" + dm.putScrip.Trading_Symbol + "-" + dm.putScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }

                    }
                    head += Environment.NewLine;
                }
                // The pipe server starts only when no client is connected and the main window has
                // not set the server-down flag to 1.
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                {
                    NorenStores.norenLinkStore.StartPipeServer();
                }
                NorenStores.norenLinkStore.CheckRegistration();
                // The returned task is discarded, so this method does not wait for the export to
                // finish.
                _ = NorenStores.norenLinkStore.ExportToExcelAsync(head, true);

            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
        /// <summary>
        /// Copies the whole chain to the clipboard as live Excel RTD formulas, one per matching
        /// cell, under a header of mapped column names. Any exception is swallowed without a
        /// message.
        /// </summary>
        public void Copytoclipboard()
        {
            try
            {
                // Here the link server is started before the text is built, which is the reverse
                // of linktoExcelcommand.
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                {
                    NorenStores.norenLinkStore.StartPipeServer();
                }
                NorenStores.norenLinkStore.CheckRegistration();

                string head = string.Empty;

                foreach (var b in optionChainWin.tvn.VisibleColumns)
                {
                    head += NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";
                }

                head += Environment.NewLine;
                var dt = this.opchainSrc;

                foreach (OpChainItem dm in dt)
                {
                    foreach (var b in optionChainWin.tvn.VisibleColumns)
                    {

                        if (!dm.callScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W0"))
                        {
                            // Example: call symbol S on exchange X with a column mapped to F
                            // yields =RTD("norenrtd.nrtdserver",,"S-X","F") followed by a tab.
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }
                        if (b.ActualColumnChooserHeaderCaption.ToString() == "Strike")
                        {
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }
                        if (!dm.putScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W1"))
                        {
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.putScrip.Trading_Symbol + "-" + dm.putScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }

                    }
                    head += Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(head))
                {

                    // Clipboard.SetDataObject needs an STA thread, which the command runs on when
                    // bound to the window.
                    Clipboard.SetDataObject(head);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Same RTD formula layout as Copytoclipboard, but only for the rows in SelectedOpItems;
        /// with no selection it shows an error and copies nothing.
        /// </summary>
        public void Copyscripstoclipboard()
        {
            try
            {
                if (SelectedOpItems == null || SelectedOpItems.Count == 0)
                {
                    UFT_Helper.ShowMessageBox(null, "Error", "No selections", MilaBex.NorenConstants.IconType.Error);
                    return;
                }
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                {
                    NorenStores.norenLinkStore.StartPipeServer();
                }
                NorenStores.norenLinkStore.CheckRegistration();
                string head = string.Empty;

                foreach (var b in optionChainWin.tvn.VisibleColumns)
                {
                    head += NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";
                }

                head += Environment.NewLine;
                // Iterates the user's selection, not opchainSrc.
                var dt = SelectedOpItems;

                foreach (OpChainItem dm in dt)
                {
                    foreach (var b in optionChainWin.tvn.VisibleColumns)
                    {

                        if (!dm.callScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W0"))
                        {
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }
                        if (b.ActualColumnChooserHeaderCaption.ToString() == "Strike")
                        {
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }
                        if (!dm.putScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W1"))
                        {
                            head += "=RTD(\"norenrtd.nrtdserver\",,\"" + dm.putScrip.Trading_Symbol + "-" + dm.putScrip.Exchange + "\",\"" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\")\t";

                        }

                    }
                    head += Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(head))
                {

                    Clipboard.SetDataObject(head);
                }

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Despite the name, this copies the quoted symbol and field pairs, the same cells
        /// linktoExcelcommand sends, and not RTD formulas.
        /// </summary>
        public void RTDCopytoclipboard()
        {
            try
            {
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                {
                    NorenStores.norenLinkStore.StartPipeServer();
                }
                string head = string.Empty;
                NorenStores.norenLinkStore.CheckRegistration();

                foreach (var b in optionChainWin.tvn.VisibleColumns)
                {
                    head += NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";
                }

                head += Environment.NewLine;
                var dt = this.opchainSrc;

                foreach (OpChainItem dm in dt)
                {
                    foreach (var b in optionChainWin.tvn.VisibleColumns)
                    {

                        if (!dm.callScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W0"))
                        {
                            head += "\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }
                        if (b.ActualColumnChooserHeaderCaption.ToString() == "Strike")
                        {
                            head += "\"" + dm.callScrip.Trading_Symbol + "-" + dm.callScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }
                        if (!dm.putScrip.IsBlankRow && b.ActualColumnChooserHeaderCaption.ToString().EndsWith("W1"))
                        {
                            head += "\"" + dm.putScrip.Trading_Symbol + "-" + dm.putScrip.Exchange + "\"" + "\t" + NorenStores.norenLinkStore.GetMappedColumnName(b.ActualColumnChooserHeaderCaption.ToString()) + "\t";

                        }

                    }
                    head += Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(head))
                {

                    Clipboard.SetDataObject(head);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Saves the loaded chain as a market watch named after the underlying, containing every
        /// call and put token plus the underlying and reference future.
        /// </summary>
        public void AddAsMarketWatchCommand()
        {
            var undname = this.optionChainWin?.instrSources.GetSelectedItem()?.ScripInfo.SymbolName;
            if (string.IsNullOrEmpty(undname))
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Please select underlying.", MilaBex.NorenConstants.IconType.Error);
                return;
            }
            // Example: underlying "NIFTY" gives the name "OpChain-NIFTY".
            string _mwName = "OpChain-" + undname;

            // Dock window keys are compared in upper case, so "OpChain-NIFTY" is checked as
            // "OPCHAIN-NIFTY".
            if (NorenStores.uftWorkSpace.DockWindows.ContainsKey(_mwName.ToUpper() ?? string.Empty))
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Already exists as Market Watch", MilaBex.NorenConstants.IconType.Error);
                return;
            }
            // The market watch is created before any scrip is added, so the UpdateMarketWatchScrip
            // calls below target an existing watch.
            UFT_Invoker.InvokeMarketWatch(_mwName, false);
            NotifyManager.NotifyLog(" Saved as MarketWatch:" + _mwName, false);

            // Adds the call and then the put of each row, then the underlying and the reference
            // future after all the rows.
            void SwapContracts(ObservableCollection<OpChainItem> data)
            {
                if (data != null)
                {
                    foreach (OpChainItem ch in data)
                    {
                        MarketWatchStore.UpdateMarketWatchScrip(_mwName, ch.callScrip.Exchange, ch.callScrip.Token, true);
                        MarketWatchStore.UpdateMarketWatchScrip(_mwName, ch.putScrip.Exchange, ch.putScrip.Token, true);



                    }
                    // undScrip or refFutureScrip may be null, or the placeholder spot item, in
                    // which case null or placeholder values are passed through.
                    MarketWatchStore.UpdateMarketWatchScrip(_mwName, undScrip?.Exchange, undScrip?.Token, true);
                    MarketWatchStore.UpdateMarketWatchScrip(_mwName, refFutureScrip?.Exchange, refFutureScrip?.Token, true);
                }
            }

            SwapContracts(opchainSrc);
        }

        public void CopyScripsCommand()
        {
            // scripLst is reused: it is cleared and refilled with a call then put per selected
            // row, and the same list instance is handed to NorenStores.CopiedItems.
            scripLst.Clear();
            // Order is call then put for each selected row, so two rows give four items.
            foreach (OpChainItem item in SelectedOpItems)
            {
                scripLst.Add(item.callScrip);
                scripLst.Add(item.putScrip);
            }
            NorenStores.CopiedItems = scripLst;
        }

        #endregion

        #region market data
        /// <summary>
        /// Single list shared by CopyScripsCommand and NorenStores.CopiedItems.
        /// </summary>
        List<MarketWatchItem> scripLst = new List<MarketWatchItem>();
        /// <summary>
        /// Stops the refresh timer, drops every market data subscription this window holds, and
        /// resets all chain state so the next load starts from nothing.
        /// </summary>
        public void ClearSubscriptions()
        {
            if (snapTimer.IsEnabled)
            {
                snapTimer.Stop();
            }


            // Must run before opchainSrc.Clear below, because the rows are the only record of
            // which tokens were subscribed.
            foreach (var optionItem in opchainSrc)
            {
                if (optionItem != null)
                {
                    MarketWatchStore.UnSubscribeScrip(optionItem.callScrip.Exchange, optionItem.callScrip.Token, this.optionChainWin.GetHashCode(), true, false);
                    MarketWatchStore.UnSubscribeScrip(optionItem.putScrip.Exchange, optionItem.putScrip.Token, this.optionChainWin.GetHashCode(), true, false);
                }

            }

            // The placeholder spot item is skipped; only a real future gets this update.
            if (this.spotScrip != this.refFutureScrip)
            {
                MarketWatchStore.UpdateSubscription(this.refFutureScrip, this.optionChainWin.GetHashCode(), true, false);
            }

            MarketWatchStore.UpdateSubscription(this.undScrip, this.optionChainWin.GetHashCode(), true, false);
            // Clearing the rows and the strike map together keeps Expiry2Chain in step with the
            // grid.
            opchainSrc.Clear();
            Expiry2Chain.Clear();
            opViewInfo = null;
            // Reset to the placeholder, so the next GetOptionChain starts from the same state.
            refFutureScrip = spotScrip;
            chainScrips = null;
            markedItem1 = null;
            markedItem2 = null;
        }
        #endregion


        /// <summary>
        /// Bound to the load command; it loads at once and bypasses both the 500 ms delay and the
        /// fetchingOpchain flag.
        /// </summary>
        void LoadOptionChain()
        {
            GetOptionChain();
        }
        /// <summary>
        /// True from the moment a delayed load is scheduled until its GetOptionChain returns.
        /// </summary>
        bool fetchingOpchain = false;
        /// <summary>
        /// Delay during the load of option chain
        /// </summary>
        public void LoadOptionChainDelayed()
        {
            if (fetchingOpchain) { return; }
            // When the window is null, the comparison null == false is false, so the check does
            // not return.
            if (this.optionChainWin?.instrSources.GetErrorStatus() == false)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.selectedExpiry))
            {
                return;
            }

            // Set before the delayed call is queued, so a second LoadOptionChainDelayed() inside the 500 ms window
            // returns at once. If GetOptionChain throws outside its own try block, this flag is
            // never reset and no later LoadOptionChainDelayed() call loads a chain.
            fetchingOpchain = true;
            // Runs GetOptionChain after 500 ms, so several triggers in a row, such as expiry then
            // depth, cause one fetch.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(500, () =>
            {
                GetOptionChain();
                fetchingOpchain = false;
            });


        }
        /// <summary>
        /// Validates the underlying and expiry, clears the old chain, fetches the call and put
        /// contracts, builds and subscribes the rows, then fits columns and starts the refresh
        /// timer.
        /// </summary>
        void GetOptionChain()
        {
            string undScripName = string.Empty;
            string oc = string.Empty;

            // With no window, Validate is not called, and the name check below then shows the
            // error instead.
            if (this.optionChainWin?.instrSources.Validate(null, "Pls Select Underlying, then Get Chain") == false)
            {
                return;
            }
            undScripName = this.optionChainWin?.instrSources.GetSelectedItem()?.ScripInfo.SymbolName;
            if (string.IsNullOrEmpty(undScripName))
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Pls Select Underlying, then Get Chain", MilaBex.NorenConstants.IconType.Error);
                return;
            }
            // Example: underlying "NIFTY" and expiry E give opViewInfo "Chain:NIFTY-E".
            oc = "Chain:" + undScripName;

            if (string.IsNullOrEmpty(this.selectedExpiry))
            {
                this.optionChainWin?.expirySource.Focus();
                UFT_Helper.ShowMessageBox(null, "Error", "Please select Expiry, then Get Chain", MilaBex.NorenConstants.IconType.Error);
                return;
            }
            oc += "-" + this.selectedExpiry;


            // Clearing first means every early return below leaves an empty chain. opViewInfo is
            // set after this because ClearSubscriptions nulls it.
            ClearSubscriptions();
            this.opViewInfo = oc;
            var li = NorenStores.scripsDb.GetOptionContracts(this.selectedExch, undScripName, this.selectedExpiry, new[] { "CE", "PE" });
            if (li == null)
            {
                return;
            }
            if (li.Count == 0)
            {
                return;
            }

            // An odd count cannot split into call and put pairs, so nothing is shown and the timer
            // stays stopped.
            if (li.Count % 2 != 0)
            {
                return;
            }
            // The reference future is subscribed before the rows are built, so a failure later in
            // the try block still leaves it subscribed.
            this.SetRefFutureScrip(this.selectedExch, undScripName, this.selectedExpiry);

            try
            {
                this.chainScrips = li;
                // Rows are built from chainScrips; a null result returns before the timer starts.
                var items = BuildChainRows();
                if (items == null)
                {
                    return;
                }
                // Batches the grid updates so the collection changes once for the whole chain
                // instead of once per row.
                if (!this.opchainSrc.IsLockUpdate)
                {
                    this.opchainSrc.BeginUpdate();
                }
                foreach (var ocItem in items)
                {
                    // Each contract is subscribed before its row is added, both keyed by the
                    // window's hash code.
                    MarketWatchStore.SubscribeScrip(ocItem.callScrip?.Exchange, ocItem.callScrip?.Token, this.optionChainWin.GetHashCode(), true, false, false);
                    MarketWatchStore.SubscribeScrip(ocItem.putScrip?.Exchange, ocItem.putScrip?.Token, this.optionChainWin.GetHashCode(), true, false, false);
                    opchainSrc.Add(ocItem);
                    // Keyed by the call's strike; a repeated strike keeps the earlier row.
                    if (!Expiry2Chain.ContainsKey(ocItem.callScrip.ScripInfo.StrikePrice))
                    {
                        Expiry2Chain.Add(ocItem.callScrip.ScripInfo.StrikePrice, ocItem);
                    }
                }
                if (this.opchainSrc.IsLockUpdate)
                {
                    this.opchainSrc.EndUpdate();
                }
                // Must follow the adds, because UpdateUnderlying reads opchainSrc[0].
                UpdateUnderlying();
                // Column best-fit waits 800 ms so the grid can render the new rows first.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(800, () => bestFitColumnFilter());
            }
            catch (Exception)
            {

            }

            // Reached after a normal load and also after a swallowed exception, but not after any
            // early return above.
            if (!this.snapTimer.IsEnabled)
            {
                this.snapTimer.Start();
            }
        }


        #region headers
        /// <summary>
        /// Resizes the grid columns to their content; returns quietly if the window is gone.
        /// </summary>
        void bestFitColumnFilter()
        {
            var win = optionChainWin;
            if (win == null) { return; }
            win.tvn.BestFitColumns();


        }


        #endregion
    }
}
