/*
 * Collects log rows for the logs grid and mirrors each one to a session file logger. LogMessage
 * colours each entry from a brush table, tags it with a colour category, appends it to Logslist
 * and enqueues it to sessionLogger, whose file path is set only by StartLogger. A DispatcherTimer
 * calls Logslist.Update every 1.5 seconds on the UI dispatcher. The search, filter and column
 * commands reach the grid and checkboxes through the UFT_Logger set by SetLogger; every command
 * except best-fit uses it without a null check. A converter at the end formats non-zero long
 * values for display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using MilaBex;
using SyreVex;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Controls.Primitives;

namespace SyvaDex
{
    public sealed class LogsViewModel : BaseViewModel
    {

        #region Global Vars

        /// <summary>
        /// Static, so it is shared by all instances; it holds the most recently logged item,
        /// subject to the IsShowOnlyOrderChecked rule in LogMessage.
        /// </summary>
        public static LogItem selLogItem = null;
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Set through SetLogger; the search, filter and set-filter handlers dereference it
        /// directly, so SetLogger must run before those commands fire.
        /// </summary>
        UFT_Logger Logger;
        /// <summary>
        /// Receives every item that LogMessage adds; it has no output file until StartLogger calls
        /// SetFilePath.
        /// </summary>
        UFT_Stores.SessionLogger sessionLogger;

        /// <summary>
        /// Severity names offered as filter choices; they are the same strings that OnSetLogFilter
        /// adds to and removes from cmb_SelectLogs.
        /// </summary>
        public static string[] FilterSeveritydata = new string[] { "Debug", "Information", "Warning", "Error", "Exception", "MOrder", "BOrder", "MTrade", "BTrade", "Sent", "Recv", "RecvSock", "SentSock" };

        #endregion
        public LogsViewModel()
        {
            Logslist = new NorenCollection<LogItem>();
            // The List constructor copies the array, so edits to FilterList leave the static array
            // unchanged.
            FilterList = new List<string>(FilterSeveritydata);
            cmdSearchLog = new RelayCommand(() => OnSearchLog());
            cmdClearLog = new RelayCommand(() => OnClearLog());
            cmdClearFilter = new RelayCommand(() => OnClearFilter());
            cmdBestFitColumn = new RelayCommand(() => OnBestFitColumn());
            cmdSetLogFilter = new DevExpress.Mvvm.DelegateCommand<string>(OnSetLogFilter);
            cmdUserCustomize = new RelayCommand(() => OnUserCustomize());

            // Each log type can be added only once, because Dictionary.Add throws on a duplicate
            // key. BTrade2 and BTrade share the buy-order colour, and STrade2 and STrade share the
            // sell-order colour. Types not listed here use _inputTextBrushDefault. The dictionary
            // already exists here because field initializers run before the constructor body.
            _brushDictionary.Add(NorenConstants.LogMsgType.Sent, UFT_Helper.GetBrushFromID(UFTColorsRes.Sent));
            _brushDictionary.Add(NorenConstants.LogMsgType.Recv, UFT_Helper.GetBrushFromID(UFTColorsRes.Recv));
            _brushDictionary.Add(NorenConstants.LogMsgType.MTrade, UFT_Helper.GetBrushFromID(UFTColorsRes.MTrade));
            _brushDictionary.Add(NorenConstants.LogMsgType.Warning, UFT_Helper.GetBrushFromID(UFTColorsRes.Warning));
            _brushDictionary.Add(NorenConstants.LogMsgType.BOrder, UFT_Helper.GetBrushFromID(UFTColorsRes.BOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.SOrder, UFT_Helper.GetBrushFromID(UFTColorsRes.SOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.MOrder, UFT_Helper.GetBrushFromID(UFTColorsRes.MOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.BTrade2, UFT_Helper.GetBrushFromID(UFTColorsRes.BOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.STrade2, UFT_Helper.GetBrushFromID(UFTColorsRes.SOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.BTrade, UFT_Helper.GetBrushFromID(UFTColorsRes.BOrder));
            _brushDictionary.Add(NorenConstants.LogMsgType.STrade, UFT_Helper.GetBrushFromID(UFTColorsRes.SOrder));
            // Create a DispatcherTimer instance
            dispatcherTimer = new DispatcherTimer();

            // Set the interval to 1.5 seconds
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1500);

            // Specify the timer event to occur at the specified interval
            dispatcherTimer.Tick += DispatcherTimerTick;

            // Start the timer
            dispatcherTimer.Start();
            // Created without a file path; entries are enqueued from the first LogMessage onward,
            // but the file target comes later from StartLogger.
            sessionLogger = new UFT_Stores.SessionLogger();
        }

        ~LogsViewModel()
        {
            dispatcherTimer?.Stop();
        }

        /// <summary>
        /// Called by the timer and directly by StartLogger with null arguments. An exception from
        /// Update is discarded, so one failed refresh does not stop later ticks.
        /// </summary>
        private void DispatcherTimerTick(object? sender, EventArgs e)
        {
            try
            {
                Logslist.Update();
            }
            catch
            {

            }
        }

        #region Local Vars
        /// <summary>
        /// Fallback foreground for any log type that has no entry in _brushDictionary.
        /// </summary>
        Brush _inputTextBrushDefault = UFT_Helper.GetBrushFromID(UFTColorsRes.InputText);
        Dictionary<NorenConstants.LogMsgType, Brush> _brushDictionary = new Dictionary<NorenConstants.LogMsgType, Brush>();

        #endregion Local Vars

        #region Public Properties
        /// <summary>
        /// Supplies the view whose grid, search panel and filter checkboxes the command handlers
        /// operate on.
        /// </summary>
        internal void SetLogger(UFT_Logger logger)
        {
            Logger = logger;
        }

        #region LogsListDataSource
        private NorenCollection<LogItem> _logslist;
        /// <summary>
        /// The grid's data source; the setter raises a change only when a different collection is
        /// assigned.
        /// </summary>
        public NorenCollection<LogItem> Logslist
        {
            get { return _logslist; }
            set
            {
                if (!Equals(_logslist, value))
                {
                    _logslist = value;
                    OnPropertyChanged("Logslist");
                }
            }
        }

        #endregion

        #region FilterListDataSource
        private List<string> _FilterList;
        public List<string> FilterList
        {
            get { return _FilterList; }
            set
            {
                if (!Equals(_FilterList, value))
                {
                    _FilterList = value;
                    OnPropertyChanged("FilterList");
                }
            }
        }
        #endregion

        #region SearchSelectedRecord
        private LogItem _SelectedLogItem;
        public LogItem SelectedLogItem
        {
            get { return _SelectedLogItem; }
            set
            {
                if (!Equals(_SelectedLogItem, value))
                {
                    _SelectedLogItem = value;
                    OnPropertyChanged("SelectedLogItem");
                }
            }
        }
        #endregion



        #region Get or sets the IsShowOnlyOrderChecked
        /// <summary>
        /// Static and shared by all instances; when it is true, LogMessage updates selLogItem only
        /// for order-type entries.
        /// </summary>
        public static bool IsShowOnlyOrderChecked { get; set; } = false;
        #endregion

        #region IsFilterSet
        private bool _IsFilterSet = false;

        /// <summary>
        /// Set by OnSetLogFilter to true when at least one severity remains selected in
        /// cmb_SelectLogs.
        /// </summary>
        public bool IsFilterSet
        {
            get { return _IsFilterSet; }
            set
            {
                if (_IsFilterSet != value)
                {
                    _IsFilterSet = value;
                    OnPropertyChanged("IsFilterSet");
                }
            }
        }
        #endregion

        #region Commands
        #region cmdSearchLog
        private RelayCommand _cmdSearchLog;
        public RelayCommand cmdSearchLog
        {
            get { return _cmdSearchLog; }
            set
            {
                if (!Equals(_cmdSearchLog, value))
                {
                    _cmdSearchLog = value;
                    OnPropertyChanged("cmdSearchLog");
                }
            }
        }
        #endregion
        #region cmdBestFitColumn
        private RelayCommand _cmdBestFitColumn;
        public RelayCommand cmdBestFitColumn
        {
            get { return _cmdBestFitColumn; }
            set
            {
                if (!Equals(_cmdBestFitColumn, value))
                {
                    _cmdBestFitColumn = value;
                    OnPropertyChanged("cmdBestFitColumn");
                }
            }
        }
        #endregion
        #region cmdClearLog
        private RelayCommand _cmdClearLog;
        public RelayCommand cmdClearLog
        {
            get { return _cmdClearLog; }
            set
            {
                if (!Equals(_cmdClearLog, value))
                {
                    _cmdClearLog = value;
                    OnPropertyChanged("cmdClearLog");
                }
            }
        }
        #endregion

        #region cmdClearFilter
        private RelayCommand _cmdClearFilter;
        public RelayCommand cmdClearFilter
        {
            get { return _cmdClearFilter; }
            set
            {
                if (!Equals(_cmdClearFilter, value))
                {
                    _cmdClearFilter = value;
                    OnPropertyChanged("cmdClearFilter");
                }
            }
        }
        #endregion

        #region cmdUserCustomize
        private RelayCommand _cmdUserCustomize;
        public RelayCommand cmdUserCustomize
        {
            get { return _cmdUserCustomize; }
            set
            {
                if (!Equals(_cmdUserCustomize, value))
                {
                    _cmdUserCustomize = value;
                    OnPropertyChanged("cmdUserCustomize");
                }
            }
        }
        #endregion
        #endregion


        #region cmdSetLogFilter
        private DevExpress.Mvvm.DelegateCommand<string> _cmdSetLogFilter;
        public DevExpress.Mvvm.DelegateCommand<string> cmdSetLogFilter
        {
            get { return _cmdSetLogFilter; }
            set
            {
                if (!Object.Equals(_cmdSetLogFilter, value))
                {
                    _cmdSetLogFilter = value;
                    OnPropertyChanged("cmdSetLogFilter");
                }
            }
        }
        #endregion

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Clears only when the message box returns 1; any other result leaves the list untouched.
        /// </summary>
        void OnClearLog()
        {
            var result = UFT_Helper.ShowMessageBox(msgBoxButtons: NorenConstants.MsgBoxButtons.OKCancel,
            title: "Clear Logs",
            body: "Are you sure you want to clear logs..?",
            iconType: NorenConstants.IconType.Warning);
            if (result == 1)
            {
                Logslist.Clear();
            }
        }

        /// <summary>
        /// Drops the entries of one module (the column they were logged under, kept in BrokerName),
        /// so a fresh load of that module's messages does not show the old ones twice.
        /// </summary>
        public void ClearLogs(string module)
        {
            // Walks from the end so RemoveAt does not shift indices not yet visited; with matches
            // at 2 and 3, removing 3 and then 2 removes both, where a forward loop would skip one.
            for (int i = Logslist.Count - 1; i >= 0; i--)
            {
                if (Logslist[i]?.BrokerName == module)
                {
                    Logslist.RemoveAt(i);
                }
            }
        }

        void OnSearchLog()
        {
            // SearchControl is null until the search panel has been created, so that case simply
            // shows the panel; otherwise the panel's visibility is toggled.
            if (Logger.tv_Logs.SearchControl != null)
            {
                if (Logger.tv_Logs.SearchControl.IsVisible)
                {
                    Logger.tv_Logs.HideSearchPanel();
                }
                else
                {
                    Logger.tv_Logs.ShowSearchPanel(true);
                }
            }
            else
            {
                Logger.tv_Logs.ShowSearchPanel(true);
            }
        }

        /// <summary>
        /// Delegates to the view; the string overload further down is a separate method that
        /// rebuilds the filter from a parameter.
        /// </summary>
        void OnClearFilter()
        {
            Logger.ClearLogsFilter();
        }


        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Brings the combo selection into line with the checkboxes: all checked boxes are added
        /// first, then all unchecked boxes are removed. A checkbox whose IsChecked is null matches
        /// neither test, so its entry is left as it was.
        /// </summary>
        internal void OnSetLogFilter(string param)
        {
            if (Logger.cbDebug.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Debug");
            if (Logger.cbInfo.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Information");
            if (Logger.cbWarn.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Warning");
            if (Logger.cbError.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Error");
            if (Logger.cbExcep.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Exception");
            if (Logger.cbMorder.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("MOrder");
            if (Logger.cbBorder.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("BOrder");
            if (Logger.cbBtrade.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("BTrade");
            if (Logger.cbSent.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Sent");
            if (Logger.cbMtrade.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("MTrade");
            if (Logger.cbRecv.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("Recv");
            if (Logger.cbSockRecv.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("RecvSock");
            if (Logger.cbSockSent.IsChecked == true)
                Logger.cmb_SelectLogs.SelectedItems.Add("SentSock");
            if (Logger.cbDebug.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Debug");
            if (Logger.cbInfo.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Information");
            if (Logger.cbWarn.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Warning");
            if (Logger.cbError.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Error");
            if (Logger.cbExcep.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Exception");
            if (Logger.cbMorder.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("MOrder");
            if (Logger.cbBorder.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("BOrder");
            if (Logger.cbBtrade.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("BTrade");
            if (Logger.cbSent.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Sent");
            if (Logger.cbMtrade.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("MTrade");
            if (Logger.cbRecv.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("Recv");
            if (Logger.cbSockRecv.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("RecvSock");
            if (Logger.cbSockSent.IsChecked == false)
                Logger.cmb_SelectLogs.SelectedItems.Remove("SentSock");
            // Check if any filter criteria is set
            IsFilterSet = Logger.cmb_SelectLogs.SelectedItems.Count > 0;
        }

        internal void OnClearFilter(string param)
        {
            // Builds the grid filter from param, applies it, then stores the grid's resulting
            // FilterString under UFTConstants.LogsFilter in the settings store.
            Logger.uftDataGrid.FilterString = Logger.BuildFilterString(param);
            NorenStores.settingsStore.SetValue(UFTConstants.LogsFilter, Logger.uftDataGrid.FilterString, string.Empty);
        }



        /// <summary>
        /// Builds text from at most the 20 newest entries, newest first, each line holding time,
        /// module and message; for 50 entries it reads indices 49 down to 30. An empty list returns
        /// an empty string.
        /// </summary>
        public string OnCopyLlogtoClipboard()
        {
            int nLogCopyCount = 20;
            string strLogs = string.Empty;
            if (Logslist.Count == 0)
            {
                return string.Empty;
            }
            for (int i = Logslist.Count - 1; i >= 0; i--)
            {
                // The counter drops even when the slot is null, so null entries count toward the
                // limit of 20.
                nLogCopyCount--;
                var item = Logslist.GetAt(i);
                if (item != null)
                {
                    strLogs += item.LogTime + BrineLor.LogSeparator + item.BrokerName + BrineLor.LogSeparator + item.LogMsg + BrineLor.LogLineEnd;
                }
                // Checked after the append, so exactly 20 slots are visited before the loop stops.
                if (nLogCopyCount <= 0)
                {
                    break;
                }
            }
            return strLogs;
        }

        public void StartLogger()
        {
            try
            {
                // File capture runs when the config value is missing or equals
                // BrineLor.CaptureLogValue; any other value skips it.
                var exportType = UFTConfig.GetConfigValue(UFTConstants.CAPTURE_AUTO_LOG);

                if (string.IsNullOrEmpty(exportType) || exportType == BrineLor.CaptureLogValue)
                {
                    if (!Directory.Exists(UFTConstants.USER_FOLDERPATH + UFTConstants.LOG_PATH))
                    {
                        Directory.CreateDirectory(UFTConstants.USER_FOLDERPATH + UFTConstants.LOG_PATH);
                    }
                    // Flushes pending list updates before the file path is set.
                    DispatcherTimerTick(null, null);
                    // File name is the prefix, the current date as yyyyMMdd and the extension, so
                    // each day gets its own file.
                    string exportFile = UFTConstants.USER_FOLDERPATH + UFTConstants.LOG_PATH + BrineLor.LogFilePrefix + DateTime.Now.ToString("yyyyMMdd") + BrineLor.LogFileExtension;
                    sessionLogger.SetFilePath(exportFile);
                }
            }
            catch (Exception ex)
            {
                // Directory or config failures are logged rather than thrown, so logging on screen
                // continues without a file.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Disposes the session logger, then records the logoff message through the direct overload
        /// on the calling thread.
        /// </summary>
        public void EndFileLogger()
        {
            sessionLogger?.Dispose();
            LogMessage(BrineLor.LogoffMessage, BrineLor.DefaultSeverity, NorenConstants.LogMsgType.Information);
        }
        /// <summary>
        /// Creates the colour view model if the store has none, resets each of the nine colour
        /// categories to its BrineLor default pair, then refreshes chart themes when a main window
        /// view model exists.
        /// </summary>
        public void ChangePredefinedClr()
        {
            if (NorenStores.bluColorCustViewModel == null)
            {
                NorenStores.bluColorCustViewModel = new BluColorCustViewModel();
            }
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrBuyOrder, BrineLor.ClrBuyOrderColor1, BrineLor.ClrBuyOrderColor2, ColorCustomize.BuyOrder);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrSellOrder, BrineLor.ClrSellOrderColor1, BrineLor.ClrSellOrderColor2, ColorCustomize.SellOrder);

            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrBuyTrade, BrineLor.ClrBuyTradeColor1, BrineLor.ClrBuyTradeColor2, ColorCustomize.BuyTrade);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrSellTrade, BrineLor.ClrSellTradeColor1, BrineLor.ClrSellTradeColor2, ColorCustomize.SellTrade);

            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrTradeModifyBuy, BrineLor.ClrTradeModifyBuyColor1, BrineLor.ClrTradeModifyBuyColor2, ColorCustomize.TradeModifyBuy);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrTradeModifySell, BrineLor.ClrTradeModifySellColor1, BrineLor.ClrTradeModifySellColor2, ColorCustomize.TradeModifySell);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrCancelOrder, BrineLor.ClrCancelOrderColor1, BrineLor.ClrCancelOrderColor2, ColorCustomize.CancelOrder);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrRejectedOrder, BrineLor.ClrRejectedOrderColor1, BrineLor.ClrRejectedOrderColor2, ColorCustomize.Rejectedrder);
            NorenStores.bluColorCustViewModel.SetAtIndex(BrineLor.ClrAlert, BrineLor.ClrAlertColor1, BrineLor.ClrAlertColor2, ColorCustomize.BluAlert);
            NorenStores.mainWindowViewModel?.UpdateChartThemes();
        }
        /// <summary>
        /// When includeInThreadSafeCmd is true, the add is marshalled to the application dispatcher
        /// with Invoke at Background priority, which blocks the caller until the add completes.
        /// When it is false, the add runs on the calling thread.
        /// </summary>
        public void LogMessage(string msg, string severity, bool includeInThreadSafeCmd, NorenConstants.LogMsgType logType)
        {
            if (includeInThreadSafeCmd)
            {
                Application.Current.Dispatcher.Invoke(() => LogMessage(msg, severity, logType), DispatcherPriority.Background);
            }
            else
            {
                LogMessage(msg, severity, logType);

            }
        }

        private void LogMessage(string msg, string severity, NorenConstants.LogMsgType logType)
        {
            try
            {
                // Above 100000 entries the list is trimmed with TrimCollection(1000) before the
                // new item is added.
                if (Logslist.Count > 100000)
                {
                    Logslist.TrimCollection(1000);
                }

                Brush foreGround = _inputTextBrushDefault; //Default forecolor
                if (_brushDictionary.TryGetValue(logType, out Brush brush))
                {
                    foreGround = brush;
                }
                // A null or empty severity becomes DefaultSeverity; the value is stored in
                // BrokerName, which ClearLogs matches against.
                string speciality = !string.IsNullOrEmpty(severity) ? severity : BrineLor.DefaultSeverity;

                // Index takes the count before the add, so the first item in an empty list gets 0.
                LogItem itemAdded = new LogItem()
                {
                    Index = Logslist.Count,
                    LogTime = DateTime.Now.ToString(BrineLor.LogTimeFormat, System.Globalization.CultureInfo.InvariantCulture),
                    BrokerName = speciality,
                    LogMsg = msg,
                    Foreground = foreGround,
                    colorCustomize = GetLogTypeToObjType(logType)
                };
                if (IsShowOnlyOrderChecked)
                {
                    // Relies on the enum's ordering: only log types declared after STrade count as
                    // order entries for selLogItem.
                    if (logType > NorenConstants.LogMsgType.STrade)
                        selLogItem = itemAdded;
                }
                else
                    selLogItem = itemAdded;
                // The same item goes to the on-screen list and to the file logger queue.
                Logslist.AddNext(itemAdded);
                sessionLogger.Enqueue(itemAdded);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Maps a log type to the colour category used for customised row colours. BTrade and
        /// STrade map to the order categories, while BTrade2 and STrade2 map to the trade
        /// categories. Any unlisted type maps to Default.
        /// </summary>
        public ColorCustomize GetLogTypeToObjType(NorenConstants.LogMsgType logType)
        {
            switch (logType)
            {
                case NorenConstants.LogMsgType.BOrder:
                    return ColorCustomize.BuyOrder;
                case NorenConstants.LogMsgType.SOrder:
                    return ColorCustomize.SellOrder;
                case NorenConstants.LogMsgType.BTrade2:
                    return ColorCustomize.BuyTrade;
                case NorenConstants.LogMsgType.STrade2:
                    return ColorCustomize.SellTrade;
                case NorenConstants.LogMsgType.Rejectedrder:
                    return ColorCustomize.Rejectedrder;
                case NorenConstants.LogMsgType.CancelOrder:
                    return ColorCustomize.CancelOrder;
                case NorenConstants.LogMsgType.MTrade2:
                    return ColorCustomize.TradeModifyBuy;
                case NorenConstants.LogMsgType.STrade2M:
                    return ColorCustomize.TradeModifySell;
                case NorenConstants.LogMsgType.BTrade:
                    return ColorCustomize.BuyOrder;
                case NorenConstants.LogMsgType.STrade:
                    return ColorCustomize.SellOrder;
                case NorenConstants.LogMsgType.BluAlert:
                    return ColorCustomize.BluAlert;
                default:
                    return ColorCustomize.Default;
            }
        }

        #endregion Internal Methods
        private void OnBestFitColumn()
        {
            // The null-conditional makes this a no-op before SetLogger has run.
            Logger?.tv_Logs.BestFitColumns();
        }

        private void OnUserCustomize()
        {
            ChangePredefinedClr();
        }
    }
    /// <summary>
    /// Multi-value converter that formats only the first value as a long. The result is null for an
    /// unset value, null, zero, or anything that cannot be unboxed as long; a boxed int, for
    /// example, throws on the cast and yields null. Other values are formatted with
    /// BrineLor.LongFormat.
    /// </summary>
    public sealed class Longtostringformatter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == System.Windows.DependencyProperty.UnsetValue)
                return null;
            if (values[0] == null)
                return null;

            try
            {
                long longValue = (long)values[0];
                if (longValue == 0)
                    return null;
                //Long to string

                return string.Format(BrineLor.LongFormat, longValue);
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; the formatted text is never parsed back.
            throw new NotSupportedException();
        }
    }


}
