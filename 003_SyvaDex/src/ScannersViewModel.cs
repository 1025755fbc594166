/*
 * Backs the scanner window: it holds the chosen exchange, scanner type and group, and two result
 * lists bound to the grid. SetProperties fills the type list for a command and sets the window
 * caption. GetData maps the selected type to a command string, sends a primary scanner request
 * and, when that string has a second part, keeps keys for a secondary request. Callbacks marshal
 * each reply onto the UI thread and drop it unless its request id matches the latest one. A failed
 * primary request triggers the secondary one, whose rows go to the low list, and a dispatcher
 * timer repeats GetData while the broker reports ready.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Utils.Extensions;
using DevExpress.Xpf.Core.DataEditorsInternal;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using static MilaBex.NorenConstants;
namespace SyvaDex
{
    public sealed class ScannersViewModel : BaseWinViewModel
    {
        // Variables //
        string _dlgActionType;
        string _uncheckedStatement;
        string _checkedStatement;
        List<string> _enabledExch;
        string _exchange;
        /// <summary>
        /// Incremented once per request sent; its value becomes reqId, which tags the request.
        /// </summary>
        int _reqCount;
        /// <summary>
        /// Id of the most recent request; callbacks compare it with the second '|' field of the
        /// reply so replies to older requests are ignored.
        /// </summary>
        string reqId = string.Empty;
        ObservableCollection<string> _groupList;
        ScannerItem _selectedScItem;
        ScannerItem _selectedHighItem;
        ScannerItem _selectedLowItem;
        string _selectedGroup;
        RelayCommand _cmdGetScannerDetails;
        ObservableCollection<string> _typesList;
        /// <summary>
        /// Set by AssigningWinObj; SetProperties dereferences it, so the window must assign itself
        /// before SetProperties is called.
        /// </summary>
        public UFT_DockWindow? dockwindowScanners;
        string _selectedType;
        string _windowTitle;
        /// <summary>
        /// Receives rows from primary responses, while ScannerDataListLow receives rows from the
        /// secondary request.
        /// </summary>
        ObservableCollection<ScannerItem> _scannerDataList;
        ObservableCollection<ScannerItem> _scannerDataListLow;
        /// <summary>
        /// Holds the secondary command and group for the fallback request; GetData fills it only
        /// when the command string has a second part, and an empty key list makes a primary error
        /// just re-enable the Get button.
        /// </summary>
        KeyFields null_scanner = new KeyFields();
        /// <summary>
        /// Public because the window checks IsEnabled and stops it on close.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer timer_Scanners;
        /// <summary>
        /// False while a request is pending; only the two error callbacks and Clear set it back to
        /// true.
        /// </summary>
        bool _enableGetBtn = true;
        string _lastRefreshTime;
        string _header1;
        string _header2;
        // Constructor //
        public ScannersViewModel()
        {
            // The order matters because Clear takes EnabledExch[0] as the default exchange, so the
            // first exchange added here becomes the default.
            EnabledExch = new List<string>();
            EnabledExch.Add(NorenConstants.UFT_EXCHANGE_BSE);
            EnabledExch.Add(NorenConstants.UFT_EXCHANGE_NSE);
            EnabledExch.Add(NorenConstants.UFT_EXCHANGE_MCX);
            GroupList = new ObservableCollection<string>();
            cmdGetScannerDetails = new RelayCommand(CmdGetScannerDetails_Execute);
            TypesList = new ObservableCollection<string>();
            ScannerDataList = new ObservableCollection<ScannerItem>();
            ScannerDataListLow = new System.Collections.ObjectModel.ObservableCollection<ScannerItem>();
            timer_Scanners = new System.Windows.Threading.DispatcherTimer();
            // 30000 ms gives one automatic refresh every 30 seconds while the timer runs.
            timer_Scanners.Interval = TimeSpan.FromMilliseconds(30000);
            timer_Scanners.Tick += Timer_ScannersTick;
        }
        // Properties //
        public string DlgActionType
        {
            get { return _dlgActionType; }
            set
            {
                // Every setter in this class returns early when the value is unchanged, so no
                // change notification is raised for a repeated assignment.
                if (string.Equals(_dlgActionType, value, StringComparison.Ordinal))
                    return;
                _dlgActionType = value;
                OnPropertyChanged(nameof(DlgActionType));
            }
        }
        public string UncheckedStatement
        {
            get { return _uncheckedStatement; }
            set
            {
                if (string.Equals(_uncheckedStatement, value, StringComparison.Ordinal))
                    return;
                _uncheckedStatement = value;
                OnPropertyChanged(nameof(UncheckedStatement));
            }
        }
        public string CheckedStatement
        {
            get { return _checkedStatement; }
            set
            {
                if (string.Equals(_checkedStatement, value, StringComparison.Ordinal))
                    return;
                _checkedStatement = value;
                OnPropertyChanged(nameof(CheckedStatement));
            }
        }
        public List<string> EnabledExch
        {
            get { return _enabledExch; }
            set
            {
                // For collections, Equals compares references: assigning a new list raises the
                // notification, while adding to or removing from the current list does not.
                if (Equals(_enabledExch, value))
                    return;
                _enabledExch = value;
                OnPropertyChanged(nameof(EnabledExch));
            }
        }
        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (string.Equals(_exchange, value, StringComparison.Ordinal))
                    return;
                _exchange = value;
                OnPropertyChanged(nameof(Exchange));
            }
        }
        public int ReqCount
        {
            get { return _reqCount; }
            set
            {
                if (_reqCount == value)
                    return;
                _reqCount = value;
                OnPropertyChanged(nameof(ReqCount));
            }
        }
        public ObservableCollection<string> GroupList
        {
            get { return _groupList; }
            set
            {
                if (Equals(_groupList, value))
                    return;
                _groupList = value;
                OnPropertyChanged(nameof(GroupList));
            }
        }
        public ScannerItem SelectedScItem
        {
            get { return _selectedScItem; }
            set
            {
                if (Equals(_selectedScItem, value))
                    return;
                _selectedScItem = value;
                OnPropertyChanged(nameof(SelectedScItem));
            }
        }
        public ScannerItem SelectedHighItem
        {
            get { return _selectedHighItem; }
            set
            {
                if (Equals(_selectedHighItem, value))
                    return;
                _selectedHighItem = value;
                OnPropertyChanged(nameof(SelectedHighItem));
            }
        }
        public ScannerItem SelectedLowItem
        {
            get { return _selectedLowItem; }
            set
            {
                if (Equals(_selectedLowItem, value))
                    return;
                _selectedLowItem = value;
                OnPropertyChanged(nameof(SelectedLowItem));
            }
        }
        public string SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                if (string.Equals(_selectedGroup, value, StringComparison.Ordinal))
                    return;
                _selectedGroup = value;
                OnPropertyChanged(nameof(SelectedGroup));
            }
        }
        public RelayCommand cmdGetScannerDetails
        {
            get { return _cmdGetScannerDetails; }
            set
            {
                if (Equals(_cmdGetScannerDetails, value))
                    return;
                _cmdGetScannerDetails = value;
                OnPropertyChanged(nameof(cmdGetScannerDetails));
            }
        }
        public ObservableCollection<string> TypesList
        {
            get { return _typesList; }
            set
            {
                if (Equals(_typesList, value))
                    return;
                _typesList = value;
                OnPropertyChanged(nameof(TypesList));
            }
        }
        public string SelectedType
        {
            get { return _selectedType; }
            set
            {
                if (string.Equals(_selectedType, value, StringComparison.Ordinal))
                    return;
                _selectedType = value;
                OnPropertyChanged(nameof(SelectedType));
            }
        }
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                if (string.Equals(_windowTitle, value, StringComparison.Ordinal))
                    return;
                _windowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }
        public ObservableCollection<ScannerItem> ScannerDataList
        {
            get { return _scannerDataList; }
            set
            {
                if (Equals(_scannerDataList, value))
                    return;
                _scannerDataList = value;
                OnPropertyChanged(nameof(ScannerDataList));
            }
        }
        public ObservableCollection<ScannerItem> ScannerDataListLow
        {
            get { return _scannerDataListLow; }
            set
            {
                if (Equals(_scannerDataListLow, value))
                    return;
                _scannerDataListLow = value;
                OnPropertyChanged(nameof(ScannerDataListLow));
            }
        }
        public bool EnableGetBtn
        {
            get { return _enableGetBtn; }
            set
            {
                if (_enableGetBtn == value)
                    return;
                _enableGetBtn = value;
                OnPropertyChanged(nameof(EnableGetBtn));
            }
        }
        public string LastRefreshTime
        {
            get { return _lastRefreshTime; }
            set
            {
                if (string.Equals(_lastRefreshTime, value, StringComparison.Ordinal))
                    return;
                _lastRefreshTime = value;
                OnPropertyChanged(nameof(LastRefreshTime));
            }
        }
        public string header1
        {
            get { return _header1; }
            set
            {
                if (string.Equals(_header1, value, StringComparison.Ordinal))
                    return;
                _header1 = value;
                OnPropertyChanged(nameof(header1));
            }
        }
        public string header2
        {
            get { return _header2; }
            set
            {
                if (string.Equals(_header2, value, StringComparison.Ordinal))
                    return;
                _header2 = value;
                OnPropertyChanged(nameof(header2));
            }
        }
        /// <summary>
        /// Loads the groups for the current exchange when none are present, so the first tick has a
        /// SelectedGroup to send; SetScannerGroup ignores a null or blank Exchange.
        /// </summary>
        public void StartScannerTimer()
        {
            if (!timer_Scanners.IsEnabled)
            {
                timer_Scanners.Start();
                if (GroupList.Count == 0)
                    SetScannerGroup(Exchange);
            }
        }
        private void Timer_ScannersTick(object? sender, EventArgs e)
        {
            // While the broker is not ready the tick does nothing, but the timer keeps running and
            // tries again on the next tick.
            if (MilaBex.NorenUtils.GetReqBrokerStatus() == false)
                return;
            if (GroupList.Count == 0)
                SetScannerGroup(Exchange);
            // Passing false skips the group-list reload that only the button path performs.
            GetData(false);
        }
        public void AssigningWinObj(UFT_DockWindow obj)
        {
            dockwindowScanners = obj;
        }
        // Methods //
        public void Clear()
        {
            // The exchange is reset to the first one added in the constructor.
            Exchange = EnabledExch[0];
            TypesList.Clear();
            ScannerDataList.Clear();
            ScannerDataListLow.Clear();
            EnableGetBtn = true;
        }
        public string GetWindowTitleSync()
        {
            return WindowTitle;
        }
        /// <summary>
        /// Fills TypesList for the command and selects its first entry; an unmatched command leaves
        /// TypesList empty and keeps the previous SelectedType and caption.
        /// </summary>
        public void SetProperties(string dlgActionType)
        {
            DlgActionType = dlgActionType;

            TypesList.Clear();

            switch (dlgActionType)
            {
                case UFT_COMMAND_SCANNER_NSE:

                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_ANALYSIS);
                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_TOP_20);

                    // Requires dockwindowScanners to have been set through AssigningWinObj.
                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_SCANNERSNSE;

                    SelectedType = TypesList[0];

                    break;

                case UFT_COMMAND_SCANNER_MCX:

                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_MCXOI);
                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_MCXVOL);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_SCANNERSMCX;

                    SelectedType = TypesList[0];
                    break;

                case UFT_COMMAND_SCANNER_BSE:

                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_BSEOI);
                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_BSEVOL);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_SCANNERSBSE;

                    SelectedType = TypesList[0];
                    break;

                case UFT_COMMAND_SCANNER_INDEX:

                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_INDEX_ANALYSIS);
                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_INDEX_TOP_20);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_INDEXSCANNERS;

                    SelectedType = TypesList[0];
                    break;

                case UFT_COMMAND_SCANNER_CIRCUIT:

                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_UPPER_CIRCUIT);
                    TypesList.Add(NorenConstants.UFT_OPTION_CONTENT_LOWER_CIRCUIT);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_CIRCUITSCANNERS;

                    SelectedType = TypesList[0];
                    break;

                case UFT_COMMAND_SCANNER_HOME:

                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_DATA);
                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_ADV_SR);
                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_ADV_SR_COEF);
                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_ADV_SR_COEF_MORE);
                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_REL_MOMENTUM);
                    TypesList.Add(NorenConstants.UFT_OPTION_REALTIME_REL_MOMENTUM_NEG);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_HOMESCANNERS;

                    SelectedType = TypesList[0];

                    break;

                case UFT_COMMAND_SCANNER_PIVOT:

                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_R3);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_R2);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_R1);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_PP);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_S1);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_S2);
                    TypesList.Add(NorenConstants.UFT_OPTION_PIVOT_S3);

                    dockwindowScanners.Caption = NorenConstants.UFT_MENU_PIVOTSCANNERS;

                    SelectedType = TypesList[0];
                    break;
            }

        }
        /// <summary>
        /// Builds two column headers from the selected type, removing a different marker from each:
        /// for "(Index) Gainers (Scripwise)", header1 becomes "Gainers (Scripwise)" and header2
        /// becomes "(Index) Gainers".
        /// </summary>
        public void AssignHeader()
        {
            string scanner = SelectedType;

            header1 = scanner.Replace("(Index) ", string.Empty);
            header2 = scanner.Replace(" (Scripwise)", string.Empty);
        }
        /// <summary>
        /// Maps a display type from TypesList to its request command string; a type with no case
        /// here yields an empty string. A result may hold a second command after '|', and GetData
        /// uses it for the fallback request.
        /// </summary>
        public string GetScannerConstant(string type)
        {
            switch (type)
            {
                case NorenConstants.UFT_OPTION_CONTENT_ANALYSIS:
                    return NorenConstants.UFT_CMDSTR_GETANALYSIS;

                case NorenConstants.UFT_OPTION_CONTENT_TOP_20:
                    return NorenConstants.UFT_CMDSTR_GETTOP20;

                case NorenConstants.UFT_OPTION_CONTENT_MCXOI:
                    return NorenConstants.UFT_CMDSTR_GETMCXOI;

                case NorenConstants.UFT_OPTION_CONTENT_MCXVOL:
                    return NorenConstants.UFT_CMDSTR_GETMCXVOL;

                case NorenConstants.UFT_OPTION_CONTENT_BSEOI:
                    return NorenConstants.UFT_CMDSTR_GETBSEOI;

                case NorenConstants.UFT_OPTION_CONTENT_BSEVOL:
                    return NorenConstants.UFT_CMDSTR_GETBSEVOL;

                case NorenConstants.UFT_OPTION_CONTENT_INDEX_ANALYSIS:
                    return NorenConstants.UFT_CMDSTR_GETINDEXANALYSIS;

                case NorenConstants.UFT_OPTION_CONTENT_INDEX_TOP_20:
                    return NorenConstants.UFT_CMDSTR_GETINDEXTOP20;

                case NorenConstants.UFT_OPTION_CONTENT_UPPER_CIRCUIT:
                    return NorenConstants.UFT_CMDSTR_GETUPPERCIRCUIT;

                case NorenConstants.UFT_OPTION_CONTENT_LOWER_CIRCUIT:
                    return NorenConstants.UFT_CMDSTR_GETLOWERCIRCUIT;

                case NorenConstants.UFT_OPTION_REALTIME_DATA:
                    return NorenConstants.UFT_CMDSTR_GETREALTIMEDATA;

                case NorenConstants.UFT_OPTION_REALTIME_ADV_SR:
                    return NorenConstants.UFT_CMDSTR_GETADVSR;

                case NorenConstants.UFT_OPTION_REALTIME_ADV_SR_COEF:
                    return NorenConstants.UFT_CMDSTR_GETADVSR_COEF;

                case NorenConstants.UFT_OPTION_REALTIME_ADV_SR_COEF_MORE:
                    return NorenConstants.UFT_CMDSTR_GETADVSR_COEF_MORE;

                case NorenConstants.UFT_OPTION_REALTIME_REL_MOMENTUM:
                    return NorenConstants.UFT_CMDSTR_GETREL_MOMENTUM;

                case NorenConstants.UFT_OPTION_REALTIME_REL_MOMENTUM_NEG:
                    return NorenConstants.UFT_CMDSTR_GETREL_MOMENTUM_NEG;

                case NorenConstants.UFT_OPTION_PIVOT_R3:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_R3;

                case NorenConstants.UFT_OPTION_PIVOT_R2:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_R2;

                case NorenConstants.UFT_OPTION_PIVOT_R1:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_R1;

                case NorenConstants.UFT_OPTION_PIVOT_PP:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_PP;

                case NorenConstants.UFT_OPTION_PIVOT_S1:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_S1;

                case NorenConstants.UFT_OPTION_PIVOT_S2:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_S2;

                case NorenConstants.UFT_OPTION_PIVOT_S3:
                    return NorenConstants.UFT_CMDSTR_GETPIVOT_S3;
            }

            return string.Empty;
        }
        /// <summary>
        /// Restarts the refresh timer when the window is active and the timer is stopped; nothing
        /// else happens here.
        /// </summary>
        public void ZoomFont()
        {
            if (dockwindowScanners != null && dockwindowScanners.IsActive)
            {
                if (!timer_Scanners.IsEnabled)
                    timer_Scanners.Start();
            }
        }
        public void GetData(bool showDialog = true)
        {
            // The lists and the fallback keys are emptied first, so each refresh replaces the rows
            // of the previous one instead of appending to them, and an old secondary command is
            // not reused.
            ScannerDataList.Clear();
            ScannerDataListLow.Clear();
            null_scanner.Keys.Clear();
            
            // Only the button path (showDialog true) reloads the groups, and only when none are
            // loaded.
            if (showDialog == true && GroupList.Count == 0)
            {
                NorenStores.userData.GetScannerGroupList();

            }

            // Without a type and a group no request is sent, but the lists have already been
            // emptied.
            if (string.IsNullOrEmpty(SelectedType) || string.IsNullOrEmpty(SelectedGroup))
                return;

            string[] strSplit = new string[2];

            string strScanneerType = GetScannerConstant(SelectedType);

            // The new string[2] above is replaced by this result: for a command "A|B", strSplit[0]
            // is "A" and is sent now, while "B" becomes the fallback; without a '|' the array has
            // one element and no fallback is prepared.
            strSplit = strScanneerType.Split('|');

            // Pre-increment: the first request sets ReqCount to 1 and reqId to "1", and the tag
            // "group|1" carries it so replies can be matched.
            reqId = (++ReqCount).ToString();

            // Request keys are the command first and the group second; the fallback keys below use
            // the same order.
            KeyFields fields = new KeyFields();
            fields.Keys.Add(strSplit[0]);
            fields.Keys.Add(SelectedGroup);

            MilaBex.ReqBroker.SendGetScannerDetailsRequest(Exchange, fields,OnScannerBaseResponse, SelectedGroup +"|" + reqId);

            if (strSplit.Length > 1)
            {
                null_scanner.Keys.Add(strSplit[1]);
                null_scanner.Keys.Add(SelectedGroup);
            }

            // Disabled until an error callback or Clear re-enables it.
            EnableGetBtn = false;
            // Uses local time in the current culture's default format.
            LastRefreshTime = DateTime.Now.ToString();
        }
        /// <summary>
        /// Shows an information box and returns false when no group is selected.
        /// </summary>
        public bool CheckScanners()
        {
            if (string.IsNullOrEmpty(SelectedGroup))
            {
                UFT_Helper.ShowMessageBox(null, EvleriaStrings.UFT_NOTIFICATION_ITEMTYPE, NorenConstants.UFT_APP_DISPLAYNAME, NorenConstants.IconType.Information);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rebuilds GroupList from the user's privilege entries for the given key and selects the
        /// first one; if the key is missing, the list stays empty and SelectedGroup keeps its old
        /// value.
        /// </summary>
        public void SetScannerGroup(string exch)
        {
            if (string.IsNullOrWhiteSpace(exch))
                return;

            GroupList.Clear();
            if(NorenStores.userData.UserPrevilagesList.ContainsKey(exch))
            {
                foreach (var item in NorenStores.userData.UserPrevilagesList[exch])
                {
                    GroupList.Add(item);
                }

                if (GroupList.Count > 0)
                    SelectedGroup = GroupList[0];
            }
           
        }
        /// <summary>
        /// Adds a row only when the symbol is found in ScripsStore for the current Exchange,
        /// because the scrip info is needed to convert the paisa prices; an empty or unknown symbol
        /// is dropped without a message.
        /// </summary>
        public void AddAnalysisItem(ContentAnalysisItem response, bool addInHighRankList)
        {
            ScannerItem item = new ScannerItem();

            if (!string.IsNullOrEmpty(response.TradingSymbol))
            {
                ScripData? info = ScripsStore.GetByTradingSymbol(Exchange, response.TradingSymbol)?.ScripInfo;

                if (info != null)
                {
                    item.TrdSym = response.TradingSymbol;
                    item.LTP = PriceConvertor.ConvertPaisaToRupees(response.Ltp, info);
                    item.AvgPrice = PriceConvertor.ConvertPaisaToRupees(response.Atp, info);
                    // The exchange is passed so the Unix time is converted for that exchange.
                    item.LTT = UFT_Convertor.GetTimeFromUnixTime((ulong)response.Ltt, Exchange);
                    item.PercChange = UFT_Convertor.GetInPreci(response.LtpChangePerc, 2);
                    // Keeps the whole store entry on the row along with the converted fields.
                    item.mwItem = ScripsStore.GetByTradingSymbol(Exchange, response.TradingSymbol);
                    item.Volume = response.Volume;

                    // True for primary responses, which go to ScannerDataList; false for secondary
                    // responses, which go to ScannerDataListLow.
                    if (addInHighRankList == true)
                        ScannerDataList.Add(item);
                    else
                        ScannerDataListLow.Add(item);
                }
            }
        }
        public void OnScannerBaseResponse(IExtensible objResult, bool isError, byte[] bMessage, byte[] bHeader)
        {
            // Invoke runs the body on the UI thread, where the bound collections must be changed,
            // and blocks the calling thread until it finishes.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                string sMessage = string.Empty;
                string[] sMsg = new string[0];

                if (bMessage != null)
                {
                    // The message is read as ASCII and split on '|': the first field holds the
                    // error text and the second holds the request id.
                    sMessage = Encoding.ASCII.GetString(bMessage);
                    sMsg = sMessage.Split('|');
                }

                if (isError)
                {
                    //Error
                    UFT_Helper.ShowLogMessage(string.Concat(EvleriaStrings.UFT_VALIDATION_ERR, ":" ,sMsg[0]),string.Empty,LogMsgType.ErrorLog);

                    // When the command had a second part, the fallback is sent with a fresh reqId,
                    // so any later primary replies no longer match and are dropped.
                    if(null_scanner.Keys.Count > 0)
                    {
                        reqId = (++ReqCount).ToString();
                        MilaBex.ReqBroker.SendGetScannerDetailsRequest(Exchange, null_scanner, OnScannerSecondaryResponse, SelectedGroup + "|" + reqId);
                    }
                    else
                    {
                        EnableGetBtn = true;
                    }
                }
                else
                {
                    //Success
                    if (reqId == sMsg[1])
                        AddAnalysisItem(objResult as ContentAnalysisItem, true);
                }
            });
        }
        // Command Methods //

        void CmdGetScannerDetails_Execute()
        {
            // Uses the default showDialog true, so an empty group list is reloaded before the
            // request.
            GetData();
        }
        /// <summary>
        /// Same handling as OnScannerBaseResponse, but rows go to the low list and an error only
        /// re-enables the Get button, because there is no further fallback.
        /// </summary>
        public void OnScannerSecondaryResponse(IExtensible objResult, bool isError, byte[] bMessage, byte[] bHeader)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                string sMessage = string.Empty;
                string[] sMsg = new string[0];

                if (bMessage != null)
                {
                    sMessage = Encoding.ASCII.GetString(bMessage);
                    sMsg = sMessage.Split('|');
                }

                if (isError)
                {
                    //Error
                    UFT_Helper.ShowLogMessage(string.Concat(EvleriaStrings.UFT_VALIDATION_ERR, ":",sMsg[0]), string.Empty, LogMsgType.ErrorLog);
                    EnableGetBtn = true;
                }
                else
                {
                    //Success
                    if (reqId == sMsg[1])
                        AddAnalysisItem(objResult as ContentAnalysisItem, false);
                }
            });
        }
    }

}
