/*
 * Tracks open positions per trading symbol for a circuit-limit alert window, shows the chosen
 * symbol's positions and orders, and squares off positions or cancels orders from the user's
 * selection. AddToPositionList fills dictSymbolPositionInfo and AlertSymbolList, then
 * UpdateCircuitWindow either calls UFT_Invoker or refreshes the visible window. Setting
 * SelectedSymbol rebuilds PositionsList, OrderList and CurrentScrip from that dictionary and from
 * OrdersStore. The square-off command runs on the WPF dispatcher, puts short positions before long
 * ones, and sends each position to SquareOffPosition or BuyBackPosition, which size the order
 * through CheckQtyValidation and send it with UFT_Helper.SendRMSSquareOff. Cancelling reads the
 * selected rows of the window given to InitAlertWin, so that call must come first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using MilaBex;
using OmsProtos;
using static SyvaDex.UFT_Stores.OrdersStore;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;
using static SyvaDex.UFTConstants;
using static MilaBex.UFT_Convertor;
using SyvaDex.Windows;

namespace SyvaDex
{
    public sealed class CircuitLimitAlertViewModel : BaseWinViewModel
    {
        #region variables

        /// <summary>
        /// Joins account, segment, product and token into one position key, e.g.
        /// "ACC1|SEG1|P1|100", so two positions in the same symbol are told apart by all four
        /// parts.
        /// </summary>
        private const string KeySeparator = "|";

        public string _selectedSymbol = "";
        private MarketWatchItem _currentScrip;
        private ObservableCollection<PositionsItem> _positionsList;
        private ObservableCollection<OrderBookItem> _orderList;
        private PositionsItem _selectedItem;
        private OrderBookItem _selectedOrdItem;
        private ObservableCollection<OrderBookItem> _selectedOrderItems;
        private ObservableCollection<PositionsItem> _selectedPositionItems;
        /// <summary>
        /// Maps a trading symbol to every accepted position in it; GetPositions copies the list for
        /// SelectedSymbol into PositionsList, so both hold the same PositionsItem objects.
        /// </summary>
        public Dictionary<string, List<PositionsItem>> dictSymbolPositionInfo = new Dictionary<string, List<PositionsItem>>();
        private List<string> _prodList;
        private Dictionary<string, PositionsItem> posUpdates = new Dictionary<string, PositionsItem>();
        /// <summary>
        /// Symbols offered in the symbol combobox, in the order they were first seen;
        /// AddToPositionList selects the last entry.
        /// </summary>
        private ObservableCollection<string> _alertSymbolList;
        private RCommand<object> _cmdClickSquareOff;
        private RCommand<object> _cmdCancelOrder;
        /// <summary>
        /// Market protection percentage kept as text; _ClickSquareOff parses it and rejects values
        /// outside 0 to 100 before any order is sent.
        /// </summary>
        private string _mktProPerc = "12";

        /// <summary>
        /// The curr* fields hold the arguments of the square-off now in progress so that InitPopup
        /// can repeat the same call when the popup's checkbox changes.
        /// </summary>
        MarketWatchItem currMwItem;
        PositionsItem currPosItem;
        UFT_Popup currPopUpMsg;
        long currBuyQty;
        long currSellQty;
        long currOpenQty;

        bool currAllPos;
        bool currShowMainWindown;
        bool currShowMessage;

        /// <summary>
        /// Chooses which call InitPopup repeats: true sends it to BuyBackPosition, false to
        /// SquareOffPosition.
        /// </summary>
        bool isShortPosition;
        /// <summary>
        /// Set just before and cleared just after each SquareOffPosition or BuyBackPosition call in
        /// _ClickSquareOff; InitPopup does nothing outside that window.
        /// </summary>
        bool isSquareOffPending;

        #endregion

        #region properties"

        /// <summary>
        /// Static, so it is shared by every instance of the view model; it holds the last positive
        /// order quantity that SquareOffPosition or BuyBackPosition went on to handle.
        /// </summary>
        static long _mycount = 0;
        public static long GetMyCount() { return _mycount; }
        public static void SetMyCount(Int64 value) { _mycount = value; }
        public string SelectedSymbol
        {
            get
            {
                return _selectedSymbol;
            }
            set
            {
                // Ordinal comparison returns early for an unchanged symbol, so re-selecting the
                // same symbol does not rebuild the books.
                if (string.Equals(_selectedSymbol, value, StringComparison.Ordinal))
                    return;

                _selectedSymbol = value;

                NotifyPropertyChanged("SelectedSymbol");

                // Order matters: InitInfoBar reads PositionsList[0], so GetPositions must fill
                // PositionsList before it runs. An empty symbol only raises the change notice and
                // leaves the lists as they were.
                if (!string.IsNullOrEmpty(SelectedSymbol))
                {
                    InitializeOrderPosBooks();
                    GetPositions();
                    InitInfoBar();
                }
            }
        }

        public MarketWatchItem CurrentScrip
        {
            get
            {
                return _currentScrip;
            }
            set
            {
                if (Equals(_currentScrip, value))
                    return;

                _currentScrip = value;
                NotifyPropertyChanged("CurrentScrip");
            }
        }

        public string mktProtPerc
        {
            get
            {
                return _mktProPerc;
            }
            set
            {
                if (string.Equals(_mktProPerc, value, StringComparison.Ordinal))
                    return;

                _mktProPerc = value;
                NotifyPropertyChanged("mktProtPerc");
            }
        }

        /// <summary>
        /// Read again from userData on every access, so any change in the user's exchange segments
        /// shows up without a cached copy.
        /// </summary>
        public List<string> EnabledExch
        {
            get
            {
                return NorenStores.userData.GetExchSegmentList();
            }
        }
        public ObservableCollection<PositionsItem> PositionsList
        {
            get
            {
                return _positionsList;
            }
            set
            {
                if (Equals(_positionsList, value))
                    return;

                _positionsList = value;
                NotifyPropertyChanged("PositionsList");
            }
        }

        public ObservableCollection<OrderBookItem> OrderList
        {
            get
            {
                return _orderList;
            }
            set
            {
                if (Equals(_orderList, value))
                    return;

                _orderList = value;
                NotifyPropertyChanged("OrderList");
            }
        }

        public PositionsItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (Equals(_selectedItem, value))
                    return;

                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public OrderBookItem SelectedOrdItem
        {
            get
            {
                return _selectedOrdItem;
            }
            set
            {
                if (Equals(_selectedOrdItem, value))
                    return;

                _selectedOrdItem = value;
                NotifyPropertyChanged("SelectedOrdItem");
            }
        }

        public ObservableCollection<OrderBookItem> SelectedOrderItems
        {
            get
            {
                return _selectedOrderItems;
            }
            set
            {
                if (Equals(_selectedOrderItems, value))
                    return;

                _selectedOrderItems = value;
                NotifyPropertyChanged("SelectedOrderItems");
            }
        }

        public ObservableCollection<PositionsItem> SelectedPositionItems
        {
            get
            {
                return _selectedPositionItems;
            }
            set
            {
                if (Equals(_selectedPositionItems, value))
                    return;

                _selectedPositionItems = value;
                NotifyPropertyChanged("SelectedPositionItems");
            }
        }

        public List<string> ProdList
        {
            get
            {
                return _prodList;
            }
            set
            {
                if (Equals(_prodList, value))
                    return;

                _prodList = value;
                NotifyPropertyChanged("ProdList");
            }
        }

        public ObservableCollection<string> AlertSymbolList
        {
            get
            {
                return _alertSymbolList;
            }
            set
            {
                if (Equals(_alertSymbolList, value))
                    return;

                _alertSymbolList = value;
                NotifyPropertyChanged("AlertSymbolList");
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
                NotifyPropertyChanged("cmdClickSquareOff");
            }
        }

        public RCommand<object> cmdCancelOrder
        {
            get { return _cmdCancelOrder; }
            set
            {
                if (Equals(_cmdCancelOrder, value))
                    return;

                _cmdCancelOrder = value;
                NotifyPropertyChanged("cmdCancelOrder");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Collections are created here and never set to null by this class, so the methods below
        /// can call Clear, Add and Contains on them without null checks.
        /// </summary>
        public CircuitLimitAlertViewModel()
        {
            AlertSymbolList = new ObservableCollection<string>();
            PositionsList = new ObservableCollection<PositionsItem>();
            OrderList = new ObservableCollection<OrderBookItem>();
            SelectedOrderItems = new ObservableCollection<OrderBookItem>();
            SelectedPositionItems = new ObservableCollection<PositionsItem>();
            cmdClickSquareOff = new RCommand<object>("cmdClickSquareOff", _ClickSquareOff);
            cmdCancelOrder = new RCommand<object>("cmdCancelOrder", _ClickCancelOrder);
        }

        #endregion Constructors

        #region Commands
        public CircuitLimitAlertWin alertWin;
        /// <summary>
        /// Must be called before _ClickCancelOrder, which reads the selected rows straight from
        /// this window's order grid; while it is null, UpdateCircuitWindow hands off to UFT_Invoker
        /// instead of refreshing.
        /// </summary>
        public void InitAlertWin(CircuitLimitAlertWin win) { alertWin = win; }

        /// <summary>
        /// Replaces PositionsList with the stored positions for SelectedSymbol; a symbol not in the
        /// dictionary leaves the list empty.
        /// </summary>
        public void GetPositions()
        {
            PositionsList.Clear();
            if (dictSymbolPositionInfo.ContainsKey(SelectedSymbol))
            {
                foreach (PositionsItem positemsInfo in dictSymbolPositionInfo[SelectedSymbol])
                {
                    PositionsList.Add(positemsInfo);
                }
            }
        }

        /// <summary>
        /// Same rebuild as the SelectedSymbol setter, but it runs even when the symbol has not
        /// changed, so new data for the current symbol reaches the view.
        /// </summary>
        public void RefreshAlertData()
        {

            if (!string.IsNullOrEmpty(SelectedSymbol))
            {
                GetPositions();
                InitializeOrderPosBooks();
                InitInfoBar();
            }
        }
        /// <summary>
        /// Only acts once a window is registered, and unlike RefreshAlertData it leaves
        /// CurrentScrip as it is.
        /// </summary>
        public void SetOrderWindowSymbol()
        {

            if (!(alertWin is null))
            {
                if (!string.IsNullOrEmpty(SelectedSymbol))
                {
                    GetPositions();
                    InitializeOrderPosBooks();
                }
            }
        }

        /// <summary>
        /// Rebuilds OrderList from the full order book, keeping only orders whose TradingSymbol is
        /// exactly SelectedSymbol.
        /// </summary>
        public void InitializeOrderPosBooks()
        {
            if(OrderList.Count > 0) OrderList.Clear();
            
            foreach (OrderBookItem item in OrdersStore.BookNorenCollection())
            {
                if (item.TradingSymbol == this.SelectedSymbol)
                {
                    OrderList.Add(item);
                }
            }
        }
        /// <summary>
        /// Takes the market-watch item of the first listed position as the scrip for the info bar;
        /// with no positions, CurrentScrip keeps its earlier value.
        /// </summary>
        public void InitInfoBar()
        {
            
            if (PositionsList.Count > 0)
            {
                CurrentScrip = PositionsList[0]?.mwItem;
                
            }
        }

        /// <summary>
        /// Accepts a position only when its account is among all known accounts or among the
        /// accounts for its segment. It then takes one of two paths: a direct path for enabled
        /// exchange segments, and an interop path for a position whose own segment is not enabled
        /// but which has an interop segment and more than one child item.
        /// </summary>
        public void AddToPositionList(PositionsItem pItem)
        {
            ObservableCollection<string> myAccounts = new ObservableCollection<string>();
            // A segment of "Unknown" falls back to the first child's segment for the account
            // lookup, so such an item needs at least one child here.
            if (pItem.ExchSeg == "Unknown")
            {
                myAccounts = NorenStores.entityStore.GetAccountsForExchange(pItem.ChilldItems[0].ExchSeg);
            }
            else
            {
                myAccounts = NorenStores.entityStore.GetAccountsForExchange(pItem.ExchSeg);
            }

            if (NorenStores.entityStore.GetAccounts().Contains(pItem.AcctId) || myAccounts.Contains(pItem.AcctId))
            {
                List<PositionsItem> myPosItemList;

                if (EnabledExch.Contains(pItem.ExchSeg))
                {
                    // Flat positions (NetQty of 0) are never added, and neither are products that
                    // the segment does not offer for regular orders.
                    if (pItem.NetQty != 0)
                    {
                        ProdList = NorenStores.userData.GetProductTypes(pItem.ExchSeg, UFTConstants.OrderMode.Regular, false , false , false, string.Empty);

                        if (ProdList.Contains(pItem.Product))
                        {


                            #region AddToPosition

                            string newPosKey = pItem.AcctId + KeySeparator + pItem.ExchSeg + KeySeparator + pItem.Product + KeySeparator + pItem.Token;

                            //collection for displayable symbols in the symbol combobox
                            if (!AlertSymbolList.Contains(pItem.TradingSymbol))
                                AlertSymbolList.Add(pItem.TradingSymbol);

                            if (dictSymbolPositionInfo.TryGetValue(pItem.TradingSymbol, out myPosItemList))
                            {
                                // Finds a stored position with the same four-part key; a match is
                                // updated in place with InitPositionsItem, so the object already
                                // bound in PositionsList stays the same.
                                int index1 = myPosItemList.FindIndex(o1 => o1.AcctId + KeySeparator + o1.ExchSeg + KeySeparator + o1.Product + KeySeparator + o1.Token == newPosKey);
                                if (index1 < 0)
                                {
                                    myPosItemList.Add(pItem);
                                }
                                else
                                {
                                    myPosItemList[index1].InitPositionsItem(pItem, false, false);
                                }
                            }
                            else
                            {
                                // First position seen for this symbol starts a new list under the
                                // symbol key.
                                myPosItemList = new List<PositionsItem>();
                                myPosItemList.Add(pItem);
                                dictSymbolPositionInfo.TryAdd(pItem.TradingSymbol, myPosItemList);
                            }
                            // Runs before the AppStatus check, so the window is opened or
                            // refreshed even while the app is not yet Ready.
                            UpdateCircuitWindow();
                            #endregion AddToPosition

                            #region Add To Alert
                            // Only once the app is Ready does it jump to the last symbol added to
                            // AlertSymbolList. RefreshAlertData then rebuilds the books even when
                            // the setter returned early because that symbol was already selected.
                            if (NorenStores.AppStatus == AppStatus.Ready)
                            {
                                if (AlertSymbolList.Count > 0)
                                {
                                    SelectedSymbol = AlertSymbolList[AlertSymbolList.Count - 1];
                                }
                                RefreshAlertData();
                                return;
                            }
                            #endregion
                        }
                    }
                }
                else
                {
                    // Interop path: the position is keyed, and its product looked up, by its first
                    // child's segment and token rather than its own.
                    if (!String.IsNullOrEmpty(pItem.InteropExchSeg) && pItem.NetQty != 0 && pItem.ChilldItems.Count > 1)
                    {
                        ProdList = NorenStores.userData.GetProductTypes(pItem.ChilldItems[0].ExchSeg, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);

                        if (ProdList.Contains(pItem.Product))
                        {
                            #region AddToPosition

                            string newPosKey = pItem.AcctId + KeySeparator + pItem.ChilldItems[0].ExchSeg + KeySeparator + pItem.Product + KeySeparator + pItem.ChilldItems[0].Token;

                            //collection for displayable symbols in the symbol combobox
                            if (!AlertSymbolList.Contains(pItem.TradingSymbol))
                                AlertSymbolList.Add(pItem.TradingSymbol);

                            if (dictSymbolPositionInfo.TryGetValue(pItem.TradingSymbol, out myPosItemList))
                            {
                                // The lambda reads ChilldItems[0] of every stored item for this
                                // symbol, so each of them needs at least one child item.
                                int index1 = myPosItemList.FindIndex(o1 => o1.AcctId + KeySeparator + o1.ChilldItems[0].ExchSeg + KeySeparator + o1.Product + KeySeparator + o1.ChilldItems[0].Token == newPosKey);
                                if (index1 < 0)
                                {
                                    myPosItemList.Add(pItem);
                                }
                                else
                                {
                                    myPosItemList[index1].InitPositionsItem(pItem, false, false);
                                }
                            }
                            else
                            {
                                myPosItemList = new List<PositionsItem>();
                                myPosItemList.Add(pItem);
                                // Add cannot hit an existing key here, because TryGetValue just
                                // found none for this symbol.
                                dictSymbolPositionInfo.Add(pItem.TradingSymbol, myPosItemList);
                            }
                            #endregion AddToPosition

                            #region Add To Alert
                            UpdateCircuitWindow();
                            if (NorenStores.AppStatus == AppStatus.Ready)
                            {
                                if (AlertSymbolList.Count > 0)
                                {
                                    SelectedSymbol = AlertSymbolList[AlertSymbolList.Count - 1];
                                }
                                RefreshAlertData();
                            }
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If no window is registered or the window is hidden, the call goes to
        /// UFT_Invoker.InvokeWindow_CircuitAlertInterop and returns; only a visible window gets
        /// RefreshAlertData.
        /// </summary>
        public void UpdateCircuitWindow()
        {
            if (alertWin == null)
            {
                UFT_Invoker.InvokeWindow_CircuitAlertInterop();
                return;
            }
            if (!alertWin.IsVisible)
            { 
                UFT_Invoker.InvokeWindow_CircuitAlertInterop();
                return;
            }

            RefreshAlertData();
        }
        
        public void _ClickSquareOff(object parameter)
        {
            // The whole command runs later on the UI dispatcher, so the selection and setting
            // values are read when the queued work runs, not when the command fires.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                string calledFrom = null;
                bool isCalledFromToolBar = false;
                MarketWatchItem mwItem = null;
                //if parameter is not null and is string type assign name of the exchange
                if (parameter != null && parameter is string)
                {
                    calledFrom = parameter as string;
                    isCalledFromToolBar = true;
                }

                List<PositionsItem> myPositionItems = new List<PositionsItem>();

                // Rebuilds the selection as short positions first, then long ones, then flat ones,
                // so buy-backs are sent before sell square-offs.
                if (SelectedPositionItems != null)
                {
                    foreach (PositionsItem itempos1 in SelectedPositionItems)
                    {
                        if (itempos1.NetQty < 0) myPositionItems.Add(itempos1);
                    }

                    foreach (PositionsItem itempos2 in SelectedPositionItems)
                    {
                        if (itempos2.NetQty > 0) myPositionItems.Add(itempos2);
                    }

                    foreach (PositionsItem itempos3 in SelectedPositionItems)
                    {
                        if (itempos3.NetQty == 0) myPositionItems.Add(itempos3);
                    }
                }

                if (myPositionItems == null || (myPositionItems != null && myPositionItems.Count == 0))
                {
                    UFT_Helper.ShowMessageBox(null, "Information", "Please select one or more positions to square off !", IconType.Information);
                    return;
                }
                double marketProtection;
                marketProtection = UFT_Convertor.GetDoubleValue(mktProtPerc);
                // Parsed value must lie within 0 to 100 inclusive: "12" gives 12.0 and passes,
                // while "150" stops the command with a message.
                if (marketProtection > 100.00 || marketProtection < 0.00)
                {
                    UFT_Helper.ShowMessageBox(null, "Information", "Please provide Market protection between 0 to 100 percent !", IconType.Information);
                    return;
                }
                //if selection are mutiple
                bool isMulti = true;

                if (myPositionItems.Count > 1)
                {
                    //we need to check actual orders we will place minimum 1 order is must
                    isMulti = false;
                    // Counts positions that are not flat; e.g. three selected with net quantities
                    // 5, -2 and 0 give a count of 2, shown in the confirmation title.
                    int orderCountCheck = 0;
                    foreach (PositionsItem item in myPositionItems)
                    {
                        if (item.NetQty != 0) { orderCountCheck++; }
                    }

                    //if no orders found show this message
                    if (orderCountCheck == 0)
                    {
                        UFT_Helper.ShowMessageBox(null, "Information", "No Positions to Squareoff !", IconType.Information);
                        return;
                    }
                    else
                    {
                        int resultM = -1;

                        bool isHigh = NorenStores.settingsStore.GetValue(UFTConstants.ConfirmSquareOffKey, false);

                        UFT_Popup myPopup1 = new UFT_Popup();
                        myPopup1.SetCheckOption("Do not show this message again", isHigh);
                        string title = "Confirm Square Off ( " + orderCountCheck.ToString() + " positions)";
                        myPopup1.ShowMessage(null, "Confirmation", title, ref resultM, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                        // Only a result of 1 from the Yes/No popup goes on; the checkbox state is
                        // then saved under ConfirmSquareOffKey.
                        if (resultM != 1)
                        {
                            return;
                        }
                        else
                        {
                            NorenStores.settingsStore.SetValue(UFTConstants.ConfirmSquareOffKey, myPopup1.GetCheckOption(), false);

                        }
                    }
                }

                // Stays false throughout and reaches SquareOffPosition and BuyBackPosition as
                // their showMainWindow argument.
                bool _placedOrder = false;

                foreach (PositionsItem posItem in myPositionItems)
                {
                    // Products that convert from "BI" or "LI" in cash form are skipped; a warning
                    // is shown only for a single selection.
                    if (posItem.Product == ExchProd_Data.ConvertProduct("BI", MilaBex.NorenConstants.UFTDataForm.Cash) ||
                        posItem.Product == ExchProd_Data.ConvertProduct("LI", MilaBex.NorenConstants.UFTDataForm.Cash))
                    {
                        //cash cannot be sqspof using POSP
                        if (isMulti)
                        {
                            var sss = string.Format("{0} product not supported by Position Square of", posItem.Product);
                            UFT_Helper.ShowMessageBox(null, "Information", sss, IconType.Warning);
                        }
                        continue;

                    }
                    if (calledFrom != null)
                    {
                        mwItem = posItem.mwItem;
                    }

                    // Setting value goes to the fourth argument, allPos, which decides whether
                    // open opposite orders are subtracted from the quantity to close.
                    bool showMessage = NorenStores.settingsStore.GetValue(UFTConstants.ConfirmSquareOffKey, false);
                    UFT_Popup myPopup = new UFT_Popup();

                    myPopup.SetCheckOption("Do not show this message again", showMessage);
                    // Registers InitPopup as this popup's checkbox callback; it reads the curr*
                    // snapshot stored by InitPositionInfo just below.
                    myPopup.SetCheckedChanged(InitPopup);

                    // Long positions are sold off through SquareOffPosition and short ones are
                    // bought back through BuyBackPosition. The pending flag is set only for the
                    // length of that call.
                    if (posItem.NetQty > 0)
                    {
                        isShortPosition = false;
                        isSquareOffPending = true;
                        InitPositionInfo(posItem, mwItem, myPopup, 0, 0, 0, isMulti, _placedOrder, isCalledFromToolBar);
                        SquareOffPosition(posItem, mwItem, myPopup, showMessage, 0, 0, 0, isMulti, _placedOrder, isCalledFromToolBar);
                        isSquareOffPending = false;
                    }
                    else if (posItem.NetQty < 0)
                    {
                        isShortPosition = true;
                        isSquareOffPending = true;
                        InitPositionInfo(posItem, mwItem, myPopup, 0, 0, 0, isMulti, _placedOrder, isCalledFromToolBar);
                        BuyBackPosition(posItem, mwItem, myPopup, showMessage, 0, 0, 0, isMulti, _placedOrder, isCalledFromToolBar);
                        isSquareOffPending = false;
                    }
                    else
                    {
                        // Flat positions are passed over; the message appears only for a single
                        // selection.
                        if (!isMulti) continue;
                        UFT_Helper.ShowMessageBox(null, "Information", "No Positions to Squareoff !", IconType.Information);
                        continue;
                    }


                    // Saves the popup's checkbox after each position, so the next position's popup
                    // starts from the latest choice.
                    NorenStores.settingsStore.SetValue(UFTConstants.ConfirmSquareOffKey, myPopup.GetCheckOption(), false);
                }
            });
        }

        /// <summary>
        /// Only stores its arguments; in _ClickSquareOff the arguments arrive in a different order
        /// from the square-off methods: isMulti lands in allPos, _placedOrder in showMainWindow and
        /// the toolbar flag in showMessage.
        /// </summary>
        public void InitPositionInfo(PositionsItem posItem, MarketWatchItem mwItem, UFT_Popup uFT_Popup, long buyQty, long sellQty, long openQty, bool allPos, bool showMainWindow, bool showMessage)
        {
            currPosItem = posItem;
            currMwItem = mwItem;
            currPopUpMsg = uFT_Popup;
            currBuyQty = buyQty;
            currSellQty = sellQty;
            currOpenQty = openQty;
            currAllPos = allPos;
            currShowMainWindown = showMainWindow;
            currShowMessage = showMessage;
        }

        /// <summary>
        /// Repeats the pending square-off with isHigh, the new checkbox state, in the allPos slot
        /// and the stored values in the rest, the same layout that _ClickSquareOff uses for direct
        /// calls.
        /// </summary>
        public void InitPopup(bool isHigh)
        {
            
            if (isSquareOffPending)
            {
                if (isShortPosition)
                {
                    BuyBackPosition(currPosItem, currMwItem, currPopUpMsg, isHigh, currBuyQty, currSellQty, currOpenQty, currAllPos, currShowMainWindown, currShowMessage);
                }
                else
                {
                    SquareOffPosition(currPosItem, currMwItem, currPopUpMsg, isHigh, currBuyQty, currSellQty, currOpenQty, currAllPos, currShowMainWindown, currShowMessage);
                }

            }
        }

        /// <summary>
        /// Sells off a long position. With allPos set the quantity is net buy minus net sell, e.g.
        /// 100 - 40 = 60; otherwise open sell orders are subtracted too, e.g. 100 - (40 + 20) = 40.
        /// </summary>
        public void SquareOffPosition(PositionsItem posItem, MarketWatchItem mwItem,
           UFT_Popup uFT_Popup, bool allPos, long buyQty, long sellQty, long openQty,
           bool queryForQuantity, bool showMainWindow, bool showMessage)
        {
            int retVal = -1;
            long orderQty = 0;

            if (allPos == true)
            {
                orderQty = posItem.NetBuyQty - posItem.NetSellQty;
            }
            else
            {
                orderQty = posItem.NetBuyQty - (posItem.NetSellQty + posItem.OpenSellQty);
            }

            if (orderQty != 0)
            {
                // CheckQtyValidation converts the quantity; a result of 0 means nothing can be
                // ordered, so the method stops without a message of its own.
                orderQty = this.CheckQtyValidation(posItem, mwItem, orderQty, buyQty, sellQty, queryForQuantity);

                if (orderQty == 0)
                {
                    return;
                }
            }

            long displayQty = 0; string tSymbol = null;
            // Symbol and display quantity come from the passed market-watch item when there is
            // one, otherwise from the position's own item.
            if (mwItem == null)
            {
                tSymbol = posItem.TradingSymbol;
                displayQty = UFT_Convertor.GetDisplayQty(orderQty, posItem.mwItem.ScripInfo);
            }
            else
            {
                tSymbol = mwItem.Trading_Symbol;
                displayQty = UFT_Convertor.GetDisplayQty(orderQty, mwItem.ScripInfo);
            }

            if (orderQty > 0)
            {
                SetMyCount(orderQty);

                // queryForQuantity asks for Yes/No first; without it, the order is sent at once
                // and the row is marked for highlighting.
                if (queryForQuantity)
                {
                    string message = "Current SellQty of " + tSymbol +" is more than placed Buy Limit Orders!" 
                        +" Do you want to place Market Order of Qty "+ displayQty.ToString() + "?";
                    uFT_Popup.ShowMessage(null, "Confirmation", message, ref retVal, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                }
                if (!queryForQuantity || retVal == 1)
                {
                    posItem.bhighlightRow = true;
                    UFT_Helper.SendRMSSquareOff(showMainWindow, false, uFT_Popup.GetCheckOption(), false, false, showMessage, posItem, openQty, mktProtPerc, mwItem, null);
                    return;
                }

                
            }
            else
            {
                // A zero or negative quantity sends an order only when queryForQuantity is set and
                // the OK popup returns 1.
                if (queryForQuantity)
                {
                    uFT_Popup.ShowMessage(null, "Information", "Position is zero on selected symbol !", ref retVal, MsgBoxButtons.OK, IconType.Warning, true, string.Empty);
                    if(retVal == 1)
                    {
                        posItem.bhighlightRow = true;
                        UFT_Helper.SendRMSSquareOff(showMainWindow, false, uFT_Popup.GetCheckOption(), true, false, showMessage, posItem, openQty, mktProtPerc, mwItem, null);
                    }
                    
                }
                return;
            }
        }

        /// <summary>
        /// Arguments arrive by position: the callers pass their buyQty as openQty and their sellQty
        /// as buyQty, so the lot branch runs only when a nonzero sellQty is given and is no larger
        /// than the square-off quantity.
        /// </summary>
        public long CheckQtyValidation(PositionsItem posItem, MarketWatchItem mwItem, long SquareOffQty, long openQty, long buyQty, bool checkAssignMainWindow)
       { 
            if (mwItem == null)
            {
                mwItem = posItem.mwItem;
            }

            if (buyQty != 0 && buyQty <= SquareOffQty)
            {
                // Rounds down to whole lots by integer division, e.g. 130 with a LotSize of 50
                // gives 130 / 50 * 50 = 100. Below one lot the result is 0, which makes the
                // callers stop.
                long lotQty = UFT_Convertor.GetActualQty(buyQty, mwItem.ScripInfo);
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    lotQty = lotQty / mwItem.ScripInfo.LotSize;
                    lotQty = lotQty * mwItem.ScripInfo.LotSize;
                }

                if (lotQty == 0)
                {
                    if (checkAssignMainWindow)
                    {
                        UFT_Helper.ShowMessageBox(null, "Information", "Buy Back Qty of " + posItem.TradingSymbol + " is less than one lot and cannot place order !", IconType.Warning);
                    }
                   
                }
                SquareOffQty = lotQty;
            }
            else
            {
                // With no usable cap, the whole quantity is converted through GetActualQty instead
                // of being rounded to lots.
                SquareOffQty = UFT_Convertor.GetActualQty(SquareOffQty, mwItem.ScripInfo);
            }

            return SquareOffQty;
        }


        /// <summary>
        /// Mirror of SquareOffPosition for short positions: with allPos set the quantity is net
        /// sell minus net buy, e.g. 80 - 30 = 50; otherwise open buy orders are subtracted as well.
        /// </summary>
        public void BuyBackPosition(PositionsItem posItem, MarketWatchItem mwItem,
            UFT_Popup uFT_Popup, bool allPos, long buyQty, long sellQty, long openQty,
            bool queryForQuantity, bool showMainWindow, bool showMessage)
        {
            int result = -1;

            long orderQty = 0;

            if (allPos == true)
            {
                orderQty = posItem.NetSellQty - posItem.NetBuyQty;
            }
            else
            {
                orderQty = posItem.NetSellQty - (posItem.NetBuyQty + posItem.OpenBuyQty);
            }

            if (orderQty != 0)
            {
                orderQty = this.CheckQtyValidation(posItem, mwItem, orderQty, buyQty, sellQty, queryForQuantity);
                if (orderQty == 0) { return; }
            }

            // Display quantity here always uses the position's own market-watch item, even when a
            // separate mwItem was passed.
            long displayQty = UFT_Convertor.GetDisplayQty(orderQty, posItem.mwItem.ScripInfo);
            string tSymbol = null;
            if (mwItem == null)
            {
                tSymbol = posItem.TradingSymbol;
            }
            else
            {
                tSymbol = mwItem.Trading_Symbol;
            }

            if (orderQty > 0)
            {
                SetMyCount(orderQty);

                if (queryForQuantity)
                {
                    string message = "Current BuyQty of " + tSymbol + " is more than placed Sell Limit Orders!" 
                        + " Do you want to place Market Order of Qty " + displayQty.ToString() + "?";
                    uFT_Popup.ShowMessage(null, "Confirmation", message, ref result, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);

                }

                if (!queryForQuantity || result == 1)
                {
                    posItem.bhighlightRow = true;
                    UFT_Helper.SendRMSSquareOff(showMainWindow, false, uFT_Popup.GetCheckOption(), true, false, showMessage, posItem, openQty, mktProtPerc, mwItem, null);
                    return;
                }
            }
            else
            {

                if (queryForQuantity)
                {
                    uFT_Popup.ShowMessage(null, "Information", "Position is zero on selected symbol !", ref result, MsgBoxButtons.OK, IconType.Warning, true, string.Empty);
                    if (result == 1)
                    {
                        posItem.bhighlightRow = true;
                        UFT_Helper.SendRMSSquareOff(showMainWindow, false, uFT_Popup.GetCheckOption(), true, false, showMessage, posItem, openQty, mktProtPerc, mwItem, null);
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Works on the rows selected in the window's order grid, not on SelectedOrderItems, and
        /// keeps only orders that DataValidator.CanCancelOrder accepts.
        /// </summary>
        public void _ClickCancelOrder(object parameter)
        {
            List<OrderBookItem> myOrderItems = new List<OrderBookItem>();

            IList<DevExpress.Xpf.Grid.GridRowInfo> _selRow;

            string messagePending = string.Empty;

            _selRow = this.alertWin.OrderTableView.GetSelectedRows();

            //if no row selected show message
            if (_selRow == null || _selRow.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Information", "Please select at Least 1 Order to cancel !", IconType.Information);
                return;
            }

            //iterate though the row
            foreach (DevExpress.Xpf.Grid.GridRowInfo _oItem in _selRow)
            {
                OrderBookItem newOrderItem;
                newOrderItem = _oItem.Row as OrderBookItem;

                if (newOrderItem != null)
                {
                    //validattion of order 's current state
                    if (DataValidator.CanCancelOrder(newOrderItem, ref messagePending, false, true))
                    {
                        myOrderItems.Add(newOrderItem);
                    }
                }
            }

            if (myOrderItems.Count == 0)
            {
                // messagePending holds the text left by CanCancelOrder; it is shown only when a
                // single row was selected, because with several rows it would describe just one of
                // them.
                if (_selRow.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Information", messagePending, IconType.Information);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Information", "Please make sure that at least one order is waiting in Pending State!", IconType.Information);
                }
                return;
            }



            int ret1 = -1;

            // Confirmation is on unless ConfirmCancelOrderKey has been saved as false; only a
            // result of 1 goes on to cancel.
            if (NorenStores.settingsStore.GetValue(UFTConstants.ConfirmCancelOrderKey, true) == true)
            {
                if (myOrderItems.Count == 1)
                {


                    string messageCancelO;


                    messageCancelO = "Do you want to Cancel order no. " + myOrderItems[0].OrderNum + " ?";

                    ret1 = UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", messageCancelO, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);
                   
                }
                else
                {
                    string message = "Do you want to Cancel " + myOrderItems.Count + " orders?";

                    ret1 = UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", message, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty);


                }
                if (ret1 != 1) return;
            }


            bool multiFlag = false;
            if (myOrderItems.Count > 1)
            {
                //Output adapter needs to know , weather request record to form a batch or single
                multiFlag = true;
            }
            // One cancel request per order, keyed by the order number parsed as an unsigned long
            // and sent with the order's own exchange.
            foreach (OrderBookItem _newOrd in myOrderItems)
            {
                //outgoing cancel request packet
                CancelOrderParams cancelReqParam = new CancelOrderParams();

                cancelReqParam.NorenOrdNum = UFT_Convertor.GetULongValue(_newOrd.OrderNum);
                cancelReqParam.OrdSrc = "uft";

                //source user id
                cancelReqParam.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(cancelReqParam, multiFlag, _newOrd.Exchange);
            }

            // Repaints the order book once after all requests are sent, not once per order.
            NorenStores.orderStore.RepaintOrderBook();
        }
        #endregion "Commands"
    }
}
