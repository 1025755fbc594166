/*
 * Drives the fills book grid and its status bar. FillBookInitialization stores the view control,
 * restores two saved flags and attaches the shared TradesStore.TradesList to the grid; until it
 * runs, the control field is null and the timer tick skips its work. On each base-timer tick the
 * visible grid rows are summed into buy, sell, net and turnover figures, which are exposed as
 * formatted status-bar strings. The modify-account and trade-bust commands narrow the grid
 * selection to valid rows of one account, load those rows into the shared modify-account view
 * model, then open its window.
 */
using SyvaDex.UFT_Stores;
using System;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Data;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Net.WebSockets;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows.Forms;
using System.Windows.Controls;
using System.Net.Http;
using Grid = DevExpress.Xpf.Grid.GridControl;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Overrides the base class's timer hooks: OnTimerTick recomputes the status bar and
    /// OnTimerReset clears it before deferring to the base.
    /// </summary>
    public sealed class FillsBookViewModel : BaseTimerViewModel
    {
        #region Members
        /// <summary>
        /// Set only by FillBookInitialization. OnTimerTick and ClearFilters tolerate null, but
        /// SelectFirstRow and the parameterless CmdClickModifyFillAccount dereference it directly,
        /// so they need initialization first.
        /// </summary>
        private FillBook _ctrlFillsBook;
        private RelayCommand _cmdToggleSwitch;
        private RelayCommand _cmdClickRefresh;
        private RelayCommand _cmdClearFilters;

        private int _lTotalNumofTrades;
        /// <summary>
        /// Status-bar texts are written by OnTimerTick and set to null by ResetStatusBar. Because
        /// they are stored as strings, the setters can compare them ordinally and skip notification
        /// when the formatted value has not changed.
        /// </summary>
        private string _dStatusBarBuyQty;
        private string _dStatusBarSellQty;
        private string _dStatusBarBuyVal;
        private string _dStatusBarSellVal;
        private string _dStatusBarBuyATP;
        private string _dStatusBarSellATP;
        private string _dStatusBarNetVal;
        private string _dStatusBarTurnover;
        private string _dStatusBarNetQty;
        private FillBookItem _SelectedItem ;
        /// <summary>
        /// The constructor seeds this with an empty collection, so the command handlers see a count
        /// of 0 rather than null before the view binds its selection.
        /// </summary>
        private ObservableCollection<FillBookItem> _SelectedItems ;
        private bool _bShowMyTrades;
        /// <summary>
        /// Starts true, which matches the default that FillBookInitialization reads from settings.
        /// </summary>
        private bool _bAutoFilter = true;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Builds every command up front. The three RCommand instances are labelled with the same
        /// resource keys that their handlers later use for role checks.
        /// </summary>
        public FillsBookViewModel() : base(1000, true)
        {
            cmdClickModifyFillAccount = new RCommand<object>(Resource.resMgr.GetStringEX("abc_msg_109"), CmdClickModifyFillAccount);
            cmdClickTradeBust = new RCommand<object>(Resource.resMgr.GetStringEX("abc_msg_111"), CMDTradeBust);
            cmdRiskViolations = new RCommand<object>(Resource.resMgr.GetStringEX("abc_msg_284"), ShowRiskViolations);
            cmdClickRefresh = new RelayCommand(CmdClickRefresh);
            cmdClearFilters = new RelayCommand(CmdClearFilters);
            cmdToggleSwitch = new RelayCommand(CmdToggleSwitch);
            SelectedItems = new ObservableCollection<FillBookItem>();

        }
        #endregion Constructor
        /// <summary>
        /// Opens a window named by an encrypted identifier and passes it the focused fill; when no
        /// fill is focused, nothing happens.
        /// </summary>
        private void ShowRiskViolations(object obj)
        {
            if (SelectedItem == null) return;
            NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), SelectedItem);
        }
        #region Properties
        /// <summary>
        /// Calls the table view's clear-filters handler with a null sender and null args, turns off
        /// the my-trades flag so the bound switch follows, then asks the control to show its
        /// filter. Before initialization the null-conditional calls do nothing, but the flag is
        /// still reset.
        /// </summary>
        private void ClearFilters()
        {
            _ctrlFillsBook?.FillBookTableView.ClearFiltersBtnClick(null, null);
            bShowMyTrades = false;
            _ctrlFillsBook?.ShowFilter();
        }

        /// <summary>
        /// Each command property raises notification only when a different instance is assigned, so
        /// reassigning the same command is silent.
        /// </summary>
        public RelayCommand cmdToggleSwitch
        {
            get { return _cmdToggleSwitch; }
            set
            {
                if (Equals(_cmdToggleSwitch, value)) return;
                _cmdToggleSwitch = value;
                OnPropertyChanged("cmdToggleSwitch");
            }
        }
        public RelayCommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                if (Equals(_cmdClickRefresh, value)) return;
                _cmdClickRefresh = value;
                OnPropertyChanged("cmdClickRefresh");
            }
        }
        public RelayCommand cmdClearFilters
        {
            get { return _cmdClearFilters; }
            set
            {
                if (Equals(_cmdClearFilters, value)) return;
                _cmdClearFilters = value;
                OnPropertyChanged("cmdClearFilters");
            }
        }
        public int lTotalNumofTrades
        {
            get { return _lTotalNumofTrades; }
            set
            {
                if (_lTotalNumofTrades == value) return;
                _lTotalNumofTrades = value;
                OnPropertyChanged("lTotalNumofTrades");
            }
        }
        public string StatusBarBuyQty
        {
            get { return _dStatusBarBuyQty; }
            set
            {
                // The comparison is ordinal: "100" replacing "100" is skipped, while null
                // replacing "" counts as a change and raises notification.
                if (string.Equals(_dStatusBarBuyQty, value, StringComparison.Ordinal))
                    return;
                _dStatusBarBuyQty = value;
                OnPropertyChanged("StatusBarBuyQty");
            }
        }
        public string StatusBarSellQty
        {
            get { return _dStatusBarSellQty; }
            set
            {
                if (string.Equals(_dStatusBarSellQty, value, StringComparison.Ordinal))
                    return;
                _dStatusBarSellQty = value;
                OnPropertyChanged("StatusBarSellQty");
            }
        }
        public string StatusBarBuyVal
        {
            get { return _dStatusBarBuyVal; }
            set
            {

                if (string.Equals(_dStatusBarBuyVal, value, StringComparison.Ordinal))
                    return;
                _dStatusBarBuyVal = value;
                OnPropertyChanged("StatusBarBuyVal");
            }
        }
        public string StatusBarSellVal
        {
            get { return _dStatusBarSellVal; }
            set
            {
                if (string.Equals(_dStatusBarSellVal, value, StringComparison.Ordinal))
                    return;
                _dStatusBarSellVal = value;
                OnPropertyChanged("StatusBarSellVal");
            }
        }
        public string StatusBarBuyATP
        {
            get { return _dStatusBarBuyATP; }
            set
            {
                if (string.Equals(_dStatusBarBuyATP, value, StringComparison.Ordinal))
                    return;
                _dStatusBarBuyATP = value;
                OnPropertyChanged("StatusBarBuyATP");
            }
        }
        public string StatusBarSellATP
        {
            get { return _dStatusBarSellATP; }
            set
            {
                if (string.Equals(_dStatusBarSellATP, value, StringComparison.Ordinal))
                    return;
                _dStatusBarSellATP = value;
                OnPropertyChanged("StatusBarSellATP");
            }
        }
        public string StatusBarNetVal
        {
            get { return _dStatusBarNetVal; }
            set
            {
                if (string.Equals(_dStatusBarNetVal, value, StringComparison.Ordinal))
                    return;
                _dStatusBarNetVal = value;
                OnPropertyChanged("StatusBarNetVal");
            }
        }
        public string StatusBarTurnover
        {
            get { return _dStatusBarTurnover; }
            set
            {
                if (string.Equals(_dStatusBarTurnover, value, StringComparison.Ordinal))
                    return;
                _dStatusBarTurnover = value;
                OnPropertyChanged("StatusBarTurnover");
            }
        }
        public string StatusBarNetQty
        {
            get { return _dStatusBarNetQty; }
            set
            {
                if (string.Equals(_dStatusBarNetQty, value, StringComparison.Ordinal))
                    return;
                _dStatusBarNetQty = value;
                OnPropertyChanged("StatusBarNetQty");
            }
        }
        public FillBookItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (Equals(_SelectedItem, value)) return;
                _SelectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
        public ObservableCollection<FillBookItem> SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                if (Equals(_SelectedItems, value)) return;
                _SelectedItems = value;
                OnPropertyChanged(nameof(SelectedItems));
            }
        }
        public bool bShowMyTrades
        {
            get => _bShowMyTrades;
            set
            {
                if (_bShowMyTrades == value) return;
                _bShowMyTrades = value;
                OnPropertyChanged(nameof(bShowMyTrades));
            }
        }
        public bool bAutoFilter
        {
            get => _bAutoFilter;
            set
            {
                if (_bAutoFilter == value) return;
                _bAutoFilter = value;
                OnPropertyChanged(nameof(bAutoFilter));
            }
        }
        /// <summary>
        /// Returns the shared TradesStore.TradesList itself, the same collection
        /// FillBookInitialization attaches to the grid. It has no setter and never raises change
        /// notification.
        /// </summary>
        public SyreVex.NorenCollection<FillBookItem> FillBookList
        {
            get
            {
                return TradesStore.TradesList;
            }
        }
        private RCommand<object> _cmdClickModifyFillAccount;
        private RCommand<object> _cmdClickTradeBust;
        private RCommand<object> _cmdRiskViolations;


        public RCommand<object> cmdClickModifyFillAccount
        {
            get => _cmdClickModifyFillAccount;
            set
            {
                if (Equals(_cmdClickModifyFillAccount, value)) return;
                _cmdClickModifyFillAccount = value;
                OnPropertyChanged(nameof(cmdClickModifyFillAccount));
            }
        }
        public RCommand<object> cmdClickTradeBust
        {
            get => _cmdClickTradeBust;
            set
            {
                if (Equals(_cmdClickTradeBust, value)) return;
                _cmdClickTradeBust = value;
                OnPropertyChanged(nameof(cmdClickTradeBust));
            }
        }
        public RCommand<object> cmdRiskViolations
        {
            get => _cmdRiskViolations;
            set
            {
                if (Equals(_cmdRiskViolations, value)) return;
                _cmdRiskViolations = value;
                OnPropertyChanged(nameof(cmdRiskViolations));
            }
        }

        #endregion Properties

        #region GUI Actions
        /// <summary>
        /// Flips the my-trades switch on the view and is reached through cmdToggleSwitch. The view
        /// control must already have been set by FillBookInitialization.
        /// </summary>
        public void CmdClickModifyFillAccount()
        {
            _ctrlFillsBook.ShowMyTradesSwitch.IsChecked = !_ctrlFillsBook.ShowMyTradesSwitch.IsChecked;
        }

        /// <summary>
        /// Passed Single object ie FillBookItem itme
        /// </summary>
        /// <param name="obj"></param>
        public void CmdClickModifyFillAccount(object obj)
        {
            // Returns silently when the role behind this resource key is not enabled, before any
            // selection check or message is shown.
            if (!UFT_Helper.IsRoleEnabled(Resource.resMgr.GetStringEX("abc_msg_109"))) return;//"FillsModifyAccount"

            ObservableCollection<FillBookItem> soselectedrows = new ObservableCollection<FillBookItem>();
            string errormsg = string.Empty;
            var vfir = obj as FillBookItem;

            // A single FillBookItem passed in is validated and published on its own; any other
            // argument falls back to the grid selection.
            if (vfir != null)
            {
                if (vfir is FillBookItem CNTSelectedItem)
                {
                    if (CNTSelectedItem == null)
                    {
                        UFT_Helper.ShowMessageBox(null, Resource.resMgr.GetString("User_msg12"), Resource.resMgr.GetString("User_msg13"), MilaBex.NorenConstants.IconType.Warning);//"Pls select atleast one record to modify account.");
                        return;
                    }
                    // A validation failure on the passed item returns without showing a message.
                    if (!DataValidator.CanModifyFill(CNTSelectedItem, ref errormsg))
                    {
                        return;
                    }
                    UFT_Invoker.InvokeWindow(new FillsModifyAccount(), false, new object[] { CNTSelectedItem });
                }
            }
            else
            {
                if (null == SelectedItems || SelectedItems.Count == 0)
                {
                    UFT_Helper.ShowMessageBox(null, Resource.resMgr.GetString("User_msg12"), Resource.resMgr.GetString("User_msg13"), MilaBex.NorenConstants.IconType.Warning);//"Pls select atleast one record to modify account.");
                    return;
                }

                // The first selected row fixes the account even if that row itself fails
                // validation. For selected rows A1 (valid), A2 (invalid) and B1 (valid), only A1
                // is gathered: A2 fails the check and B1 is on another account.
                string selectedAccount = SelectedItems[0].Account;

                foreach (FillBookItem foir in SelectedItems)
                {
                    // errormsg is passed by ref into every check, so after the loop it holds
                    // whatever the last validator to write it left there.
                    if (DataValidator.CanModifyFill(foir, ref errormsg))
                    {
                        if (foir.Account == selectedAccount)
                        {
                            // Marks each gathered row as checked before the list is handed to the
                            // modify-account view model.
                            foir.CheckState = true;
                            soselectedrows.Add(foir);
                        }
                    }
                }
                // When nothing was gathered, a single selection shows that row's validation
                // message, while several selections show one generic message.
                if (soselectedrows.Count == 0)
                {
                    if (SelectedItems.Count == 1)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, Resource.resMgr.GetString("User_msg12"), errormsg, MilaBex.NorenConstants.IconType.Warning);
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, Resource.resMgr.GetString("User_msg12"), Resource.resMgr.GetString("Deal_msg11"), MilaBex.NorenConstants.IconType.Warning);
                    }
                    return;
                }
                // The modify-account view model lives in NorenStores, is created on first use and
                // is reused afterwards. LoadFills runs before the window opens so the rows are
                // already loaded when it appears.
                if (null == NorenStores.fillsModifyAccountViewModel)
                    NorenStores.fillsModifyAccountViewModel = new FillsModifyAccoutViewModel();

                NorenStores.fillsModifyAccountViewModel.LoadFills(soselectedrows, selectedAccount);
                // The event carries the focused item, not the filtered row list; the rows reach
                // the window through LoadFills.
                UFT_Invoker.InvokeWindow(new FillsModifyAccount(), false, new object[] { SelectedItem });
            }
        }
        /// <summary>
        /// Gathers rows the same way as the selection path of CmdClickModifyFillAccount but
        /// validates them with CanCancelFill. There is no single-item path, so the argument is
        /// ignored.
        /// </summary>
        public void CMDTradeBust(object obj)
        {
            if (!UFT_Helper.IsRoleEnabled(Resource.resMgr.GetStringEX("abc_msg_111"))) return; //"TradeBust"

            ObservableCollection<FillBookItem> soselectedrows = new ObservableCollection<FillBookItem>();
            string errormsg = string.Empty;

            if (null == SelectedItems || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, Resource.resMgr.GetString("User_msg12"), Resource.resMgr.GetString("User_msg13"), MilaBex.NorenConstants.IconType.Warning);//"Pls select atleast one record to modify account.");
                return;
            }

            string selectedAccount = SelectedItems[0].Account;

            foreach (FillBookItem foir in SelectedItems)
            {
                if (DataValidator.CanCancelFill(foir, ref errormsg))
                {
                    if (foir.Account == selectedAccount)
                    {
                        foir.CheckState = true;
                        soselectedrows.Add(foir);
                    }
                }
            }
            if (soselectedrows.Count == 0)
            {
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, Resource.resMgr.GetString("User_msg12"), errormsg, MilaBex.NorenConstants.IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, Resource.resMgr.GetString("User_msg12"), Resource.resMgr.GetString("Deal_msg11"), MilaBex.NorenConstants.IconType.Warning);
                }
                return;
            }
            if (null == NorenStores.fillsModifyAccountViewModel)
                NorenStores.fillsModifyAccountViewModel = new FillsModifyAccoutViewModel();

            NorenStores.fillsModifyAccountViewModel.LoadFills(soselectedrows, selectedAccount);
            // Opens the same window type as the modify-account flow, passing the focused item with
            // true as a second argument.
            UFT_Invoker.InvokeWindow(new FillsModifyAccount(), false, new object[] { SelectedItem, true });
        }

        #endregion GUI Actions
        #region Public Methods
        /// <summary>
        /// Call this once the view control exists. It restores the my-trades flag (default false)
        /// and the auto-filter flag (default true) through the property setters, so bound switches
        /// are notified, then binds the shared trades list to the grid.
        /// </summary>
        public void FillBookInitialization(FillBook ctrl)
        {
            _ctrlFillsBook = ctrl;
            bShowMyTrades = NorenStores.settingsStore.GetValue(UFTConstants.SHOW_USER, false);
            bAutoFilter = NorenStores.settingsStore.GetValue(UFTConstants.SHOW_AUTOFILTERS, true);
            //set grid control in storage 
            TradesStore.TradesList.SetTargetGrid(_ctrlFillsBook.FillBookDataGrid);

        }
        /// <summary>
        /// Internal entry point that does exactly what ResetStatusBar does.
        /// </summary>
        internal void ClearStatusBar()
        {
            ResetStatusBar();
        }

        /// <summary>
        /// Sets every status-bar text to null so the bound fields show empty until the next tick
        /// recomputes them.
        /// </summary>
        public void ResetStatusBar()
        {
            StatusBarBuyQty = null; StatusBarBuyVal = null; StatusBarSellVal = null; StatusBarSellQty = null; StatusBarNetVal = null; StatusBarTurnover = null; StatusBarNetQty = null;
            StatusBarBuyATP = null; StatusBarSellATP = null;
        }
        /// <summary>
        /// Clears the status bar first, then lets the base class handle its own part of the reset.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            ResetStatusBar();
            base.OnTimerReset(sender, e);
        }
        //for status bar
        public override void OnTimerTick(object sender, EventArgs e)
        {
            // Skipped until FillBookInitialization has set the control; the base tick at the end
            // still runs either way.
            if (null != _ctrlFillsBook)
            {
                SyreVex.ScripData ScripIndex = null;
                long buyQty = 0;
                long sellQty = 0;
                double netBS = 0.0;
                double buyATP = 0;
                double sellATP = 0;

                double buyAmt = 0; double sellAmt = 0; double Turnover = 0;
                double buyATPAmt = 0;
                double sellATPAmt = 0;

                // Only VisibleItems are summed, so rows hidden by a grid filter add to no total.
                foreach (var it in _ctrlFillsBook.FillBookDataGrid.VisibleItems)
                {
                    // Reset for every row so that a row without scrip info passes null to the
                    // converters rather than the previous row's scrip.
                    ScripIndex = null;

                    if (it != null)
                    {
                        if (((FillBookItem)it).ScripInfo != null)
                        {
                            if (((FillBookItem)it).ScripInfo.ScripInfo != null)
                            {
                                ScripIndex = ((FillBookItem)it).ScripInfo.ScripInfo;
                            }
                        }
                        // The price is converted to paisa as a long and the quantity to its actual
                        // value; their integer product is then converted back to a rupee amount
                        // for the row.
                        long lPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(((FillBookItem)it).FillPrice, ScripIndex);
                        long lQty = MilaBex.UFT_Convertor.GetActualQty(((FillBookItem)it).FillQty, ScripIndex);
                        double svalue = MilaBex.PriceConvertor.ConvertPaisaToRupeesForAmount((lQty * lPrice), ScripIndex);

                        // A row counts as a buy if its type matches the buy constant or either
                        // localized deal or DK label, and sells are matched the same way. A row
                        // matching neither adds to no total.
                        if (((FillBookItem)it).TransactionType == UFTConstants.TBUY ||
                            ((FillBookItem)it).TransactionType == Resource.resMgr.GetStringEX("abc_msg_233") || //"Buy Deal"
                            ((FillBookItem)it).TransactionType == Resource.resMgr.GetStringEX("abc_msg_234")) //"Buy DK"
                        {
                            buyQty = buyQty + (MilaBex.UFT_Convertor.GetActualQty(((FillBookItem)it).FillQty, ScripIndex));
                            buyAmt = buyAmt + MilaBex.PriceConvertor.ConvertPaisaToRupeesForAmount((lQty * lPrice), ScripIndex);
                            // Sums the average-price conversion of each row's value; the sum is
                            // divided by the total quantity after the loop.
                            buyATPAmt = buyATPAmt + MilaBex.PriceConvertor.GetAvgPrice(svalue, ScripIndex);
                        }
                        else if (((FillBookItem)it).TransactionType == UFTConstants.TSELL ||
                            ((FillBookItem)it).TransactionType == Resource.resMgr.GetStringEX("abc_msg_235") || //"Sell Deal"
                            ((FillBookItem)it).TransactionType == Resource.resMgr.GetStringEX("abc_msg_236")) //"Sell DK"
                        {
                            sellQty = sellQty + (MilaBex.UFT_Convertor.GetActualQty(((FillBookItem)it).FillQty, ScripIndex));
                            sellAmt = sellAmt + MilaBex.PriceConvertor.ConvertPaisaToRupeesForAmount((lQty * lPrice), ScripIndex);
                            sellATPAmt = sellATPAmt + MilaBex.PriceConvertor.GetAvgPrice(svalue, ScripIndex);
                        }
                    }
                }
                {
                    int prec = NorenStores.userData.get_DisplayPrecision();

                    // The "#" format renders zero as an empty string, so with no buys this field
                    // is blank rather than showing 0.
                    StatusBarBuyQty = buyQty.ToString("#");
                    StatusBarBuyVal = MilaBex.UFT_Convertor.GetDecimalPreci_Str(buyAmt, prec);
                    StatusBarSellVal = MilaBex.UFT_Convertor.GetDecimalPreci_Str(sellAmt, prec);
                    StatusBarSellQty = sellQty.ToString("#");

                    // The division is guarded: with zero quantity the ATP stays 0 and is still
                    // formatted. For example, a buyATPAmt of 5000 over a buyQty of 50 gives 100.
                    if (buyQty != 0) { buyATP = buyATPAmt / buyQty; }
                    StatusBarBuyATP = MilaBex.UFT_Convertor.GetDecimalPreci_Str(MilaBex.PriceConvertor.DecimalRoundOff(buyATP), prec);

                    if (sellQty != 0) { sellATP = sellATPAmt / sellQty; }
                    StatusBarSellATP = MilaBex.UFT_Convertor.GetDecimalPreci_Str(MilaBex.PriceConvertor.DecimalRoundOff(sellATP), prec);

                    // Net value is buy minus sell scaled by UFTConfig.BookCurrency; for example buys
                    // 1500 and sells 1000 with a factor of -1 give -500.
                    netBS = (buyAmt - sellAmt) * UFTConfig.BookCurrency;
                    StatusBarNetVal = MilaBex.UFT_Convertor.GetDecimalPreci_Str(netBS, prec);

                    {
                        // Net quantity is signed: buys of 300 and sells of 500 display "-200", and
                        // equal sides give 0, which "#" shows as empty.
                        long tempqty = buyQty - sellQty;
                        StatusBarNetQty = tempqty.ToString("#");
                        // Turnover adds both sides: buys of 1500 and sells of 1000 give 2500.
                        Turnover = buyAmt + sellAmt;
                        StatusBarTurnover = MilaBex.UFT_Convertor.GetDecimalPreci_Str(Turnover, prec);
                    }
                }
            }
            // Runs on every tick, whether or not the status bar was recomputed.
            base.OnTimerTick(sender, e);
        }
        /// <summary>
        /// Recomputes the status bar immediately, outside the timer, then restarts the timer
        /// through ResetTimer; the refresh command lands here.
        /// </summary>
        public void Private_AggregatedControls() {

            {
                OnTimerTick(null, null);
                ResetTimer();
            }

        }
        /// <summary>
        /// Selects the first visible row. It returns early when the visible list is null or empty,
        /// or when its first entry is not a FillBookItem.
        /// </summary>
        internal void SelectFirstRow()
        {
            if (_ctrlFillsBook.FillBookTableView.DataControl.VisibleItems == null)
                return;
            else if (_ctrlFillsBook.FillBookTableView.DataControl.VisibleItems.Count == 0)
                return;

            if (_ctrlFillsBook.FillBookTableView.DataControl.VisibleItems[0] is not FillBookItem FirstRow) return;

            SelectedItem = FirstRow;
            _ctrlFillsBook.FillBookDataGrid.SelectedItem = FirstRow;

            // Focusing needs a grid row handle, so the item's index in the shared list is mapped
            // to a handle through the grid. A negative index leaves the row selected but
            // unfocused.
            int displayIndex = TradesStore.TradesList.GetDisplayIndex(FirstRow);
            if (displayIndex < 0)
                return;

            int handle = _ctrlFillsBook.FillBookDataGrid.GetRowHandleByListIndex(displayIndex);
            _ctrlFillsBook.FillBookTableView.FocusedRowHandle = handle;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// These parameterless targets match the RelayCommand constructor and each forwards to the
        /// routine that does the work.
        /// </summary>
        private void CmdClickRefresh()
        {
            Private_AggregatedControls();
        }
        private void CmdClearFilters()
        {
            ClearFilters();
        }
        private void CmdToggleSwitch()
        {
            CmdClickModifyFillAccount();
        }
        #endregion Private Methods
    }
}
