/*
 * Keeps a live, grid-bound list of algo positions and the totals, inputs and commands around it.
 * GetPositions sends a request tagged with a fresh request number and the newest update time seen
 * so far. Replies arrive through one callback that moves to the UI dispatcher: position records
 * are merged into PositionsList through a keyed dictionary inside a batch update, and an
 * acknowledgement that carries the latest request number closes that batch and re-enables
 * square-off. Timer ticks, or a manual refresh, total the grid's visible rows into status-bar
 * strings. The buy, sell and background brushes are static, so every instance shares them, and
 * they are saved together as one "|"-joined setting. SetAlgoPositionsWin must run before any
 * command that touches the window or the square-off helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Base timer view model; OnTimerTick and OnTimerReset below are its hooks, and the constructor
    /// passes 5000 and true to it.
    /// </summary>
    public sealed class AlgoPositionsVM : BaseTimerViewModel
    {
        #region Private Members

        /// <summary>
        /// When true, each tick also totals lot counts and appends them to the quantity status-bar
        /// strings.
        /// </summary>
        public bool IsVisibleSatus;
        private bool _bMasterMode;
        private PositionsItem _selectedPositionItem;
        private RelayCommand _getPositionsCommand;
        private RelayCommand _cmdClickRefresh;
        private RCommand<Object> _cmdGreekNeutralizer;
        private RCommand<Object> _cmdClickSquareOff;
        private RelayCommand _cmdCopyScrips;
        private RelayCommand _clearFilterCommand;
        private RelayCommand _cmdPayOffLineGraphAll;
        private RelayCommand _cmdRefrshScrips;
        /// <summary>
        /// Highest nonzero UpdateTime taken from responses, sent back with each GetPositions
        /// request; ClearWin resets it to 0.
        /// </summary>
        private ulong _lastUpdateTime;
        /// <summary>
        /// Host window, set by SetAlgoPositionsWin; ClearFilter, ClickSquareOff and the status-bar
        /// totals read the grid and inputs through it.
        /// </summary>
        private AlgoPositionsWin _algoPositionsWin;
        private ObservableCollectionCore<PositionsItem> _PositionsList;
        private ObservableCollection<PositionsItem> _SelectedNetPositionItems;
        /// <summary>
        /// Counter behind RequestNumber, used to match an acknowledgement to the latest request.
        /// </summary>
        private long RequestNo;
        private long _responseCount;
        /// <summary>
        /// Maps the key "AlertMode|ExchSeg|Token|AcctId|Product" to the row now shown for it, so
        /// that a later update replaces that row instead of adding a second one.
        /// </summary>
        private Dictionary<string, PositionsItem> _PositionsDict;
        private string _mktProtPerc = string.Empty;
        private string _sqrQty;
        private bool _sqrPercQty;
        /// <summary>
        /// Backing field of SqrPercQty, the percentage text; _sqrPercQty above is the bool that
        /// picks percentage mode.
        /// </summary>
        private string _sqrPerc;
        private string priceTxt = string.Empty;
        private bool _isVisibleSqrQty = true;
        private bool _isVisibleSqrPercQty;
        /// <summary>
        /// Square-off helper built from the window's three input boxes; it is null until
        /// SetAlgoPositionsWin runs.
        /// </summary>
        private PosActUtill _posActUtill;
        private string _sqrQtyText = "Quantity";
        /// <summary>
        /// Trading symbols already requested by RefreshScrips, which uses them to skip repeats
        /// within one pass.
        /// </summary>
        public List<string> subScrips;
        /// <summary>
        /// One list, reused by every CopyScrips call and handed to NorenStores.CopiedItems.
        /// </summary>
        private ObservableCollection<PositionsItem> _PositionsItems = new ObservableCollection<PositionsItem>();
        #endregion ////


        #region Public Members


        /// <summary>
        /// Static, so one colour is shared by all instances; ReadSqrPerc replaces it with the saved
        /// value when a setting exists.
        /// </summary>
        static Brush _BuyOrderClr = new SolidColorBrush(Colors.Blue);
      

        static Brush _SellOrderClr = new SolidColorBrush(Colors.Red);
        private string _StatusBarBuyQty;
        private string _StatusBarSellQty;
        private string _StatusBarBuyVal;
        private string _StatusBarSellVal;
        private string _StatusBarNetVal;
        private string _StatusBarMTM;
        private string _StatusBarPNL;
        private string _StatusBarNetQty;
        private bool _squareOffEnabled = true;
        /// <summary>
        /// Number for the next Greek Neutralizer window; it only increases after a window's view
        /// model has been found.
        /// </summary>
        public int GreekCounter = 1;
        #endregion ////

        

        /// <summary>
        /// The constructor creates the collections before binding the commands, and it reads the
        /// saved colours last because that step may save the setting again.
        /// </summary>
        public AlgoPositionsVM() : base(5000, true)
        {
            _PositionsDict = new Dictionary<string, PositionsItem>();

            // Initialize commands
            this.PositionsList = new ObservableCollectionCore<PositionsItem>();
            this.SelectedNetPositionItems = new ObservableCollection<PositionsItem>();
            this.subScrips = new List<string>();
            cmdGetPos = new RelayCommand(GetPositions);
            cmdClearFilter = new RelayCommand(ClearFilter);
            cmdPayOffLineGraphAll = new RelayCommand(PayOffLinesGraphAll);
            cmdCopyScrips = new RelayCommand(CopyScrips);
            cmdClickRefresh  = new RelayCommand(RefreshCommand);
            cmdRefrshScrips = new RelayCommand(RefreshScrips);
            cmdGreekNeutralizer = new RCommand<Object>("Greek RefreshCommand Neutralizer", GreekNeutralizer);
            cmdClickSquareOff = new RCommand<Object>("Square Off", ClickSquareOff);
            // Only users with the master privilege turn on master mode.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.UP_MASTER)
            {
                this.bMasterMode = true;
            }
            ReadSqrPerc();
        }

        #region Public Members

        public bool bMasterMode
        {
            get { return _bMasterMode; }
            set
            {
                if (_bMasterMode == value)
                    return;

                _bMasterMode = value;
                NotifyPropertyChanged(nameof(bMasterMode));
            }
        }

        public PositionsItem SelectedPositionItem
        {
            get { return _selectedPositionItem; }
            set
            {
                if (Equals(_selectedPositionItem, value))
                    return;

                _selectedPositionItem = value;
                NotifyPropertyChanged(nameof(SelectedPositionItem));
            }
        }

        /// <summary>
        /// Each command property follows the same pattern: the setter does nothing when the same
        /// instance is assigned, and otherwise raises a change notice so that bindings pick up the
        /// new command.
        /// </summary>
        public RelayCommand cmdGetPos
        {
            get { return _getPositionsCommand; }
            set
            {
                if (Equals(_getPositionsCommand, value))
                    return;

                _getPositionsCommand = value;
                NotifyPropertyChanged(nameof(cmdGetPos));
            }
        }

        public RelayCommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                if (Equals(_cmdClickRefresh, value))
                    return;

                _cmdClickRefresh = value;
                NotifyPropertyChanged(nameof(cmdClickRefresh));
            }
        }

        public ulong lastUpdateTime
        {
            get { return _lastUpdateTime; }
            set
            {
                if (_lastUpdateTime == value)
                    return;

                _lastUpdateTime = value;
                NotifyPropertyChanged(nameof(lastUpdateTime));
            }
        }

        public ObservableCollectionCore<PositionsItem> PositionsList
        {
            get { return _PositionsList; }
            set
            {
                if (Equals(_PositionsList, value))
                    return;

                _PositionsList = value;
                NotifyPropertyChanged(nameof(PositionsList));
            }
        }
        public ObservableCollection<PositionsItem> SelectedNetPositionItems
        {
            get { return _SelectedNetPositionItems; }
            set
            {
                if (Equals(_SelectedNetPositionItems, value))
                    return;

                _SelectedNetPositionItems = value;
                NotifyPropertyChanged(nameof(SelectedNetPositionItems));
            }
        }
        /// <summary>
        /// The getter and setter use RequestNo directly; GetPositions calls ++ on this property,
        /// which raises a change notice for each request.
        /// </summary>
        public long RequestNumber
        {
            get { return RequestNo; }
            set
            {
                if (RequestNo == value)
                    return;

                RequestNo = value;
                NotifyPropertyChanged(nameof(RequestNumber));
            }
        }

        public long ResponseCount
        {
            get { return _responseCount; }
            set
            {
                if (_responseCount == value)
                    return;

                _responseCount = value;
                NotifyPropertyChanged(nameof(ResponseCount));
            }
        }

        public string PriceTxt
        {
            get { return priceTxt; }
            set
            {
                if (string.Equals(priceTxt, value, StringComparison.Ordinal))
                    return;

                priceTxt = value;
                NotifyPropertyChanged(nameof(PriceTxt));
            }
        }

        public string SqrQty
        {
            get { return _sqrQty; }
            set
            {
                if (string.Equals(_sqrQty, value, StringComparison.Ordinal))
                    return;

                _sqrQty = value;
                NotifyPropertyChanged(nameof(SqrQty));
            }
        }

        public bool IsVisibleSqrQty
        {
            get { return _isVisibleSqrQty; }
            set
            {
                if (_isVisibleSqrQty == value)
                    return;

                _isVisibleSqrQty = value;
                NotifyPropertyChanged(nameof(IsVisibleSqrQty));
            }
        }

        public string SqrPercQty
        {
            get { return _sqrPerc; }
            set
            {
                if (string.Equals(_sqrPerc, value, StringComparison.Ordinal))
                    return;

                _sqrPerc = value;
                NotifyPropertyChanged(nameof(SqrPercQty));
            }
        }

        public string mktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                if (string.Equals(_mktProtPerc, value, StringComparison.Ordinal))
                    return;

                _mktProtPerc = value;
                NotifyPropertyChanged(nameof(mktProtPerc));
            }
        }

        public string SqrQtyText
        {
            get { return _sqrQtyText; }
            set
            {
                if (string.Equals(_sqrQtyText, value, StringComparison.Ordinal))
                    return;

                _sqrQtyText = value;
                NotifyPropertyChanged(nameof(SqrQtyText));
            }
        }

        /// <summary>
        /// Private selector for percentage mode. It also raises notices for IsSqrPercQty and
        /// SqrQtyText, because both depend on it.
        /// </summary>
        private bool SqrPercQtySelected
        {
            get { return _sqrPercQty; }
            set
            {
                if (_sqrPercQty == value)
                    return;

                _sqrPercQty = value;
                NotifyPropertyChanged(nameof(IsSqrPercQty));
                NotifyPropertyChanged(nameof(SqrQtyText));
            }
        }
        
        public bool IsVisibleSqrPercQty
        {
            get { return _isVisibleSqrPercQty; }
            set
            {
                if (_isVisibleSqrPercQty == value)
                    return;

                _isVisibleSqrPercQty = value;
                NotifyPropertyChanged(nameof(IsVisibleSqrPercQty));
            }

        }

        /// <summary>
        /// Switches square-off input between a quantity and a percentage. Each switch empties the
        /// field of the mode being left and swaps which input is visible. For example, turning this
        /// on sets the label to "Percentage", clears SqrQty and shows only the percentage box.
        /// </summary>
        public bool IsSqrPercQty
        {
            get
            {
                return SqrPercQtySelected;
            }
            set
            {
                if (IsSqrPercQty == value)
                    return;

                SqrPercQtySelected = value;
                if (SqrPercQtySelected)
                {
                    SqrQtyText = "Percentage";
                    SqrQty = null;
                    IsVisibleSqrQty = false; IsVisibleSqrPercQty = true;
                }
                else
                {
                    SqrQtyText = "Quantity";
                    SqrPercQty = null;
                    IsVisibleSqrPercQty = false;
                    IsVisibleSqrQty = true;
                }
                NotifyPropertyChanged(nameof(IsSqrPercQty));
            }
        }

        /// <summary>
        /// Must run before ClickSquareOff or ClearFilter, since both use fields that stay null
        /// until this call. ClearInputBoxes is passed in as the helper's callback.
        /// </summary>
        public void SetAlgoPositionsWin(AlgoPositionsWin inpWin)
        {
            _algoPositionsWin = inpWin;
            this._posActUtill = new PosActUtill(_algoPositionsWin.inputBox1, _algoPositionsWin.inputBox2, _algoPositionsWin.inputBox3, ClearInputBoxes);

        }

        /// <summary>
        /// Used as the square-off helper's callback. It empties both inputs and disables square-off
        /// until an acknowledgement for the latest request or ClearWin enables it again.
        /// </summary>
        private void ClearInputBoxes()
        {
            SqrQty = null;
            SqrPercQty = null;
            SquareOffEnabled = false;
        }

        public RelayCommand cmdClearFilter
        {
            get { return _clearFilterCommand; }
            set
            {
                if (Equals(_clearFilterCommand, value))
                    return;

                _clearFilterCommand = value;
                NotifyPropertyChanged(nameof(cmdClearFilter));
            }
        }

        public RelayCommand cmdPayOffLineGraphAll
        {
            get { return _cmdPayOffLineGraphAll; }
            set
            {
                if (Equals(_cmdPayOffLineGraphAll, value))
                    return;

                _cmdPayOffLineGraphAll = value;
                NotifyPropertyChanged(nameof(cmdPayOffLineGraphAll));
            }
        }


        public RCommand<object> cmdGreekNeutralizer
        {
            get { return _cmdGreekNeutralizer; }
            set
            {
                if (Equals(_cmdGreekNeutralizer, value))
                    return;

                _cmdGreekNeutralizer = value;
                NotifyPropertyChanged(nameof(cmdGreekNeutralizer));
            }
        }

        public RCommand<object> cmdClickSquareOff
        {
            get { return _cmdClickSquareOff; }
            set
            {
                if (Equals(_cmdClickSquareOff, value))
                    return;

                _cmdClickSquareOff = value;
                NotifyPropertyChanged(nameof(cmdClickSquareOff));
            }
        }

        public RelayCommand cmdCopyScrips 
        {
            get { return _cmdCopyScrips; }
            set
            {
                if (Equals(_cmdCopyScrips, value))
                    return;

                _cmdCopyScrips = value;
                NotifyPropertyChanged(nameof(cmdCopyScrips));
            }
        }

        public RelayCommand cmdRefrshScrips
        {
            get { return _cmdRefrshScrips; }
            set
            {
                if (Equals(_cmdRefrshScrips, value))
                    return;

                _cmdRefrshScrips = value;
                NotifyPropertyChanged(nameof(cmdRefrshScrips));
            }
        }

        /// <summary>
        /// The setter saves the colours right away through SetBuySellClr, even while ReadSqrPerc is
        /// still loading them.
        /// </summary>
        public static Brush BuyOrderClr
        {
            get { return _BuyOrderClr; } 
            set
            { 
                _BuyOrderClr = value;
                SetBuySellClr();
            }
        }

      
        public static Brush SellOrderClr
        {
            get { return _SellOrderClr; }
            set
            {
                _SellOrderClr = value;
                SetBuySellClr();
            }
        }
        
        /// <summary>
        /// Saves "buy|sell|background" as one setting, the same order ReadSqrPerc splits on.
        /// Nothing is saved while the background brush is null.
        /// </summary>
        public static void SetBuySellClr()
        {
             
            if (getsBackground() == null)
                return;
            string str = BuyOrderClr.ToString() + "|" + SellOrderClr.ToString() + "|" + getsBackground().ToString();
            UFT_SettingStore.SaveSetting(UFTConstants.PositionClr, str, string.Empty);
        } 
        /// <summary>
        /// The status-bar strings are written by OnTimerTick and set to null by
        /// NullificationStatusBar; equal text raises no change notice.
        /// </summary>
        public string StatusBarBuyQty
        {
            get
            {
                return _StatusBarBuyQty;
            }
            set
            {
                if (string.Equals(_StatusBarBuyQty, value, StringComparison.Ordinal))
                    return;

                _StatusBarBuyQty = value;
                NotifyPropertyChanged(nameof(StatusBarBuyQty));
            }
        }


        public string StatusBarSellQty
        {
            get
            {
                return _StatusBarSellQty;
            }
            set
            {
                if (string.Equals(_StatusBarSellQty, value, StringComparison.Ordinal))
                    return;

                _StatusBarSellQty = value;
                NotifyPropertyChanged(nameof(StatusBarSellQty));
            }
        }
        public string StatusBarBuyVal
        {
            get
            {
                return _StatusBarBuyVal;
            }
            set
            {
                if (string.Equals(_StatusBarBuyVal, value, StringComparison.Ordinal))
                    return;

                _StatusBarBuyVal = value;
                NotifyPropertyChanged(nameof(StatusBarBuyVal));
            }
        }
        public string StatusBarSellVal
        {
            get
            {
                return _StatusBarSellVal;
            }
            set
            {
                if (string.Equals(_StatusBarSellVal, value, StringComparison.Ordinal))
                    return;

                _StatusBarSellVal = value;
                NotifyPropertyChanged(nameof(StatusBarSellVal));
            }
        }
        public string StatusBarNetVal
        {
            get
            {
                return _StatusBarNetVal;
            }
            set
            {
                if (string.Equals(_StatusBarNetVal, value, StringComparison.Ordinal))
                    return;

                _StatusBarNetVal = value;
                NotifyPropertyChanged(nameof(StatusBarNetVal));
            }
        }
        public string StatusBarMTM
        {
            get
            {
                return _StatusBarMTM;
            }
            set
            {
                if (string.Equals(_StatusBarMTM, value, StringComparison.Ordinal))
                    return;

                _StatusBarMTM = value;
                NotifyPropertyChanged(nameof(StatusBarMTM));
            }
        }

        public string StatusBarPNL
        {
            get
            {
                return _StatusBarPNL;
            }
            set
            {
                if (string.Equals(_StatusBarPNL, value, StringComparison.Ordinal))
                    return;

                _StatusBarPNL = value;
                NotifyPropertyChanged(nameof(StatusBarPNL));
            }
        }
        public string StatusBarNetQty
        {
            get
            {
                return _StatusBarNetQty;
            }
            set
            {
                if (string.Equals(_StatusBarNetQty, value, StringComparison.Ordinal))
                    return;

                _StatusBarNetQty = value;
                NotifyPropertyChanged(nameof(StatusBarNetQty));
            }
        }

        /// <summary>
        /// Cleared by ClearInputBoxes. It is set to true again when the acknowledgement for the
        /// latest request arrives, or by ClearWin.
        /// </summary>
        public bool SquareOffEnabled
        {
            get { return _squareOffEnabled; }
            set
            {
                if (_squareOffEnabled == value)
                    return;

                _squareOffEnabled = value;
                NotifyPropertyChanged(nameof(SquareOffEnabled));
            }
        }

     

        /// <summary>
        /// Looks up the grid's total-summary background brush for the current theme. If the
        /// resource is missing or is not a Brush, the value is null, and SetBuySellClr will not
        /// save until setBackground provides one.
        /// </summary>
        static Brush tabBackground = System.Windows.Application.Current.TryFindResource(new DevExpress.Xpf.Grid.Themes.TableViewThemeKeyExtension() { ResourceKey = DevExpress.Xpf.Grid.Themes.TableViewThemeKeys.TotalSummaryDefaultBackground, ThemeName = DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName }) as System.Windows.Media.Brush; 

        public static Brush TabBackground
        {
            get { return tabBackground; }
            set
            {
                tabBackground = value;
                
            }
        }

        #endregion ////

        #region API call graphics

        /// <summary>
        /// The number is incremented before it is sent, so RequestNumber always holds the request
        /// whose acknowledgement PositionsPackRecived waits for. The reply callback is
        /// PositionsPackRecived.
        /// </summary>
        public void GetPositions()
        {
            GetAllPositions GetLimtRequest = new GetAllPositions();
            string request_num;
            request_num = (++RequestNumber).ToString();
            GetLimtRequest.UpdateTime = this.lastUpdateTime;
            ReqBroker.SendGetAlgoPositions(PositionsPackRecived, GetLimtRequest, request_num);
        }

        private void PositionsPackRecived(IExtensible inpExtensible, bool inpRequest, byte[] inpPack,
            byte[] inpSerliazed)
        {
            // The network callback moves to the UI thread and waits there, because it changes
            // bound collections and properties.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
            {

                String inpJSon = String.Empty;
                if (inpPack != null)
                {
                    inpJSon = System.Text.Encoding.ASCII.GetString(inpPack);
                }

                // For an acknowledgement, inpPack holds the request number as ASCII text. Only the
                // latest one counts: after two calls RequestNumber is 2, so an acknowledgement
                // reading "1" leaves the batch update open.
                if (inpRequest == true)
                {
                    if (inpJSon == this.RequestNumber.ToString() == true)
                    {
                        if (this.PositionsList != null)
                        {
                            // This closes the batch that ResponseReceived opened, so the grid
                            // shows every record received for the request at once.
                            if (this.PositionsList.IsLockUpdate) this.PositionsList.EndUpdate();
                            SquareOffEnabled = true;
                        }
                    }
                }
                else
                {
                    // Any other packet is a compressed, serialized GetPositions record; if it
                    // cannot be turned into an object it is ignored.
                    GetPositions companyOrders =
                        UFT_Convertor.ProtoDeSerializer<GetPositions>(inpSerliazed, Compression: true);
                    if (companyOrders != null)
                    {
                        ResponseReceived(companyOrders);
                    }
                }
            });
        }

        /// <summary>
        /// Merges one position record into PositionsList. Records from groups or segments the user
        /// may not see are dropped before the list is touched. Records with no quantity remove
        /// their row. All other records replace the row with the same key, or are appended.
        /// </summary>
        public void ResponseReceived(GetPositions responseOrders)
        {
           
            if (responseOrders == null)
            {
                return;
            }

            bool lUpdated = false;
            // Only records with a nonzero UpdateTime take part in keyed replacement or removal,
            // and lastUpdateTime only moves forward: with 500 stored, a record stamped 400 leaves
            // it at 500.
            if (responseOrders.UpdateTime != 0)
            {
                lUpdated = true;
                if (this.lastUpdateTime < responseOrders.UpdateTime)
                {
                    this.lastUpdateTime = responseOrders.UpdateTime;
                }
            }

            // For an exchange group, the user needs an access entry for the group, and one child
            // order on a disabled segment is enough to drop the whole record.
            if (NorenStores.userData.IsExchGroup(responseOrders.ExchSeg))
            {
                if (NorenStores.userData.ExchGroupAccess.ContainsKey(responseOrders.ExchSeg) == false)
                    return;
                if (responseOrders.ChildOrders != null)
                {
                    foreach (ChildOrders t in responseOrders.ChildOrders)
                    {
                        if (t != null)
                        {
                            if (NorenStores.userData.IsExchSegEnabled(t.ExchSeg) == false)
                                return;
                        }
                    }
                }
            }
            else if (NorenStores.userData.IsExchSegEnabled(responseOrders.ExchSeg) == false)
                return;

            bool IsNewInserted = false;

            // Opens a batch update if none is open. It stays open until a matching acknowledgement
            // arrives or OnTimerTick runs with a null sender.
            if (PositionsList.IsLockUpdate == false)
                PositionsList.BeginUpdate();

            // Day and carry-forward buy and sell quantities are all zero, so the position no
            // longer exists and its row is removed instead of shown.
            if (responseOrders.DayBuyQty == 0 && responseOrders.DaySellQty == 0 &&
                responseOrders.CfBuyQty == 0 && responseOrders.CfSellQty == 0)
            {
                UpdateCheckBoxSwithces(lUpdated, responseOrders);

                return;
            }

            var pitem = new PositionsItem(responseOrders, true);
            if (lUpdated)
            {
                // Rows are identified by alert mode, segment, token, account and product; records
                // that differ in any of these fields get separate rows.
                string key = responseOrders.AlertMode + "|" + responseOrders.ExchSeg + "|" + responseOrders.Token + "|" + responseOrders.AcctId + "|" + responseOrders.Product;
                if (this._PositionsDict.ContainsKey(key))
                {
                    // The old row leaves the list and is unsubscribed before the new one replaces
                    // it in the dictionary, so the old row no longer receives updates.
                    PositionsList.Remove(this._PositionsDict[key]);

                    this._PositionsDict[key].UnsubscribeItem();
                    this._PositionsDict[key] = pitem;
                }
                else
                {
                    this._PositionsDict.Add(key, pitem);
                }
            }
            if (IsNewInserted == true)
                return;


            // A record with UpdateTime 0 is appended without a dictionary entry, so a later record
            // for the same key adds another row instead of replacing it.
            PositionsList.Add(pitem);
        }
        /// <summary>
        /// Removes the keyed row for a record whose quantities are all zero. It is skipped when
        /// UpdateTime is 0, because such rows were never keyed.
        /// </summary>
        private void UpdateCheckBoxSwithces(bool lUpdated, GetPositions responseOrders)
        {
            if (lUpdated == false)
                return;

            string key = responseOrders.AlertMode + "|" + responseOrders.ExchSeg + "|" + responseOrders.Token + "|" + responseOrders.AcctId + "|" + responseOrders.Product;

            if (this._PositionsDict.ContainsKey(key))
            {
                var item = this._PositionsDict[key];

                this.PositionsList.Remove(item);
                item.UnsubscribeItem();
                this._PositionsDict.Remove(key);
            }
        }

       /// <summary>
       /// Loads the saved "buy|sell|background" brushes. Each assignment saves the setting again,
       /// and setting the background also refreshes the shared positions view model. If the value
       /// has fewer than three parts, the exception is swallowed, and any brushes already assigned
       /// are kept.
       /// </summary>
       public static  void ReadSqrPerc()
        {
            var str = UFT_SettingStore.GetSetting(UFTConstants.PositionClr, false);
            if (str != null)
            {
                try
                {
                    var arydata = str.Value.Split('|');
                    BuyOrderClr = UFT_Helper.GetBrushFromID(arydata[0]);
                    SellOrderClr = UFT_Helper.GetBrushFromID(arydata[1]);

                    
                    setBackground(UFT_Helper.GetBrushFromID(arydata[2]));
                }
                catch
                {

                }
              
            
        }
        }

       

        private void ClearFilter()
        {
            // Uses the window's own clear-filters handler, passing null for sender and event
            // arguments.
            _algoPositionsWin.tableView.ClearFiltersBtnClick(null, null);
        }

        /// <summary>
        /// Graphs the options positions that share an underlying and expiry with the selected row.
        /// The graph window opens only when at least one row matches.
        /// </summary>
        public void PayOffLinesGraphAll()
        {
            ObservableCollection<PositionsItem> positionsItems = new ObservableCollection<PositionsItem>();
            if (this.SelectedPositionItem == null)
            {
                return;
            }

            // If the selected row has no underlying, nothing can match, because rows with a null
            // underlying are skipped below. A null selected expiry matches only rows whose expiry
            // is also null.
            SyvaDex.UFT_Stores.MarketWatchItem UndScrip = this.SelectedPositionItem?.mwItem?.UndScrip;
            string selScripExpDate = this.SelectedPositionItem.mwItem?.ScripInfo?.ExpiryDate;
            foreach (var positionItem in PositionsList)
            {
                // Only open positions with the same expiry as the selected row, with underlying
                // set, whose OptionType is "CE" or "PE", and whose underlying is the same instance
                // as the selected row's are graphed.
                if (positionItem.NetQty == 0) continue;
                if (positionItem.mwItem?.ScripInfo?.ExpiryDate != selScripExpDate) continue;
                if (positionItem.mwItem != null)
                {
                    if (positionItem.mwItem?.UndScrip != null)
                    {
                        if (positionItem.mwItem.OptionType == "CE" || positionItem.mwItem.OptionType == "PE")
                        {
                            if (positionItem.mwItem.UndScrip == UndScrip)
                            {
                                positionsItems.Add(positionItem);
                            }
                        }
                    }
                }
            }

            if (positionsItems.Count > 0)
            {
                UFT_Invoker.InvokeWindow_PayOffPosGraph(positionsItems, true, "Graph : Filtered First DeriScrip", false, "Positions", "PayOffLineGraph");
            }

        }

        /// <summary>
        /// Opens a new Greek Neutralizer window named with the counter, for example "Greek
        /// Neutralizer1", then looks up its view model by that same name and adds the selected
        /// position to it.
        /// </summary>
        public void GreekNeutralizer(Object obj)
        {
            if (this.SelectedPositionItem == null)
            { return; }
            UFT_Invoker.InvokeGreekNeural($"Greek Neutralizer{GreekCounter}");
            var greekWin = GreekStore.GetViewModel("Greek Neutralizer" + GreekCounter);
            if (greekWin != null)
            {
                greekWin.AddPosition(this.SelectedPositionItem);
                // The counter moves on only after a successful lookup, so a failed lookup reuses
                // the same name next time.
                GreekCounter++;
            }
        }

        /// <summary>
        /// Passes the command parameter, both quantity inputs, the price, market protection, the
        /// mode and the selected rows to the helper. The helper then calls ClearInputBoxes back.
        /// </summary>
        public void ClickSquareOff(object _cmdClickSquareOff)
        {
            _posActUtill.SquareOffByFilters(_algoPositionsWin.WinCaption, _cmdClickSquareOff, SqrQty, SqrPercQty, priceTxt, mktProtPerc, IsSqrPercQty, SelectedNetPositionItems);
        }

        public void CopyScrips()
        {

            // A single list instance is reused, so NorenStores.CopiedItems holds
            // this same collection and sees later copies replace its contents.
            _PositionsItems.Clear();
            // The selected items are copied one by one, so later changes to the grid selection do
            // not change what was copied.
            foreach (var item in SelectedNetPositionItems)
            {

                _PositionsItems.Add(item);


            }
            NorenStores.CopiedItems = _PositionsItems;

        }

        /// <summary>
        /// Calls OnTimerTick with a null sender, which closes any open batch update and recomputes
        /// the totals without running the base tick, and then resets the timer.
        /// </summary>
        public void RefreshCommand()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }

        /// <summary>
        /// Requests scrip info once for each distinct trading symbol, using the exchange segment
        /// and token of the first row with that symbol. The list is emptied first, so each call
        /// requests every symbol again.
        /// </summary>
        private void RefreshScrips()
        {
            subScrips.Clear();
            foreach (var item in this.PositionsList)
            {
                if (!this.subScrips.Contains(item.TradingSymbol))
                {
                    this.subScrips.Add(item.TradingSymbol);
                    ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, item.ExchSeg, item.Token);
                }
            }
        }






        #endregion ////

        /// <summary>
        /// Empties the status bar before the base class handles the reset.
        /// </summary>
        public override void OnTimerReset(object state, EventArgs args)
        {
            NullificationStatusBar();
            base.OnTimerReset(state, args);
        }
        /// <summary>
        /// A null sender marks a manual refresh. That path force-closes a pending batch update and
        /// skips the base tick at the end.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (sender == null)
            {
                if (PositionsList.IsLockUpdate == true)
                PositionsList.EndUpdate();

            }
            if (this._algoPositionsWin != null)
            {
                long buyqty = 0;
                long sellqty = 0;
                long netqty = 0;
                double buyval = 0;
                double sellval = 0;
                double netval = 0;
                double MTM = 0;
                double pnl = 0;
                long buyqtyL = 0;
                long sellqtyL = 0;
                long netqtyL = 0;
                // Only rows the grid currently shows are added up, so the totals follow the active
                // filter.
                if (((DataControlBase)_algoPositionsWin.positionsGrid).VisibleItems != null)
                {
                    foreach (PositionsItem item in ((DataControlBase)_algoPositionsWin.positionsGrid).VisibleItems)
                    {
                        if (item != null)
                        {
                            buyqty += item.NetBuyQty;
                            sellqty += item.NetSellQty;

                            netqty += (item.NetQty);
                            buyval += item.NetBuyVal;
                            sellval += item.NetSellVal;
                            netval += item.NetVal;
                            MTM += item.MToM;
                            pnl += item.PNL;
                            if (IsVisibleSatus == true)
                            {
                                buyqtyL += item.NetBuyQtyLots;
                                sellqtyL += item.NetSellQtyLots;
                                netqtyL += item.NetQtyLots;
                            }
                        }

                    }
                }

                {
                    int Prec = NorenStores.userData.get_DisplayPrecision();
                    // The "#,###" format adds group separators and shows zero as an empty string:
                    // 1234567 becomes "1,234,567", and 0 becomes "".
                    StatusBarBuyQty = buyqty.ToString("#,###");
                    StatusBarBuyVal = UFT_Convertor.GetDecimalPreci_Str(buyval, Prec);
                    StatusBarSellVal = UFT_Convertor.GetDecimalPreci_Str(sellval, Prec);
                    StatusBarSellQty = sellqty.ToString("#,###");
                    StatusBarMTM = UFT_Convertor.GetDecimalPreci_Str(MTM, Prec);
                    StatusBarPNL = UFT_Convertor.GetDecimalPreci_Str(pnl, Prec);
                    StatusBarNetVal = UFT_Convertor.GetDecimalPreci_Str(netval, Prec);
                    StatusBarNetQty = netqty.ToString("#,###");
                    if (IsVisibleSatus == true)
                    {
                        // Appends the lot totals, for example "1,200    ( Lots 3 Lots )".
                        StatusBarBuyQty = StatusBarBuyQty + "    ( Lots " + buyqtyL.ToString("#,###")+" "+ GetPlural(buyqtyL)+" )"  ;
                        StatusBarSellQty = StatusBarSellQty + "    ( Lots " + sellqtyL.ToString("#,###") +" "+ GetPlural(sellqtyL) + " )"  ;
                        StatusBarNetQty = StatusBarNetQty + "    ( Lots " + netqtyL.ToString("#,###")+ " "+ GetPlural(netqtyL) + " )"  ;
                    }
                }
            }

            if (sender != null)
                base.OnTimerTick(sender, e);
        }
        /// <summary>
        /// Uses the absolute value, so -2 gives "Lots", and 0, 1 and -1 give "Lot".
        /// </summary>
        string GetPlural(long number)
        {
           if(Math.Abs(number) >1) return "Lots";
            return "Lot";
        }

        public void NullificationStatusBar()
        {
            StatusBarBuyQty = null;
            StatusBarSellQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarNetVal = null;
            StatusBarMTM = null;
            StatusBarPNL = null;
            StatusBarNetQty = null;
        }

        #region Clearboard

        /// <summary>
        /// Empties the grid and the inputs and re-enables square-off. With lastUpdateTime at 0, the
        /// next GetPositions sends an UpdateTime of 0.
        /// </summary>
        internal void ClearWin()
        {
            this.PositionsList.Clear();
            this.lastUpdateTime = 0;
            PriceTxt = string.Empty;
            SqrPercQty = null;
            mktProtPerc = "";
            SqrQty = null;
            SquareOffEnabled = true;
        }

        public static Brush getsBackground()
        {
            return TabBackground;
        }

        /// <summary>
        /// A null brush is stored, but nothing is saved or refreshed. A non-null brush saves all
        /// three colours and asks the shared positions view model to rebuild its list.
        /// </summary>
        public static void setBackground(Brush inpBrush)
        {
            TabBackground = inpBrush;
            if(TabBackground != null)
            {
                SetBuySellClr();
                NorenStores.positionsViewModel?.RefreshPositionsList();
            }
        }

        #endregion ////

    }
}
