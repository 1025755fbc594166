using CozyMQ;
using MilaBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using System.Windows.Controls;
using IconType = MilaBex.NorenConstants.IconType;
using MsgBoxButtons = MilaBex.NorenConstants.MsgBoxButtons;
using UFTDataForm = MilaBex.NorenConstants.UFTDataForm;
using System.Data.SQLite;
using SyvaDex.Windows;

namespace SyvaDex
{
    /// <summary>
    /// Represents the view model for the position alert interoperability.
    /// </summary>
    public sealed class PosAlertInteropViewModel : BaseWinViewModel
    {
        private PositionAlertInterop positionAlertWindow;
        private ICommand clickClosePositionCommand;
        private RCommand<object> clickSquareOffCommand;
        private RelayCommand refreshCommand;
        private RelayCommand checkAllCommand;
        private RelayCommand unCheckAllCommand;
        private bool isWrongDataSelected;
        
        /// <summary>
        /// Confirmation before square off starts on, and it is read by ConfirmSquareOff.
        /// </summary>
        private bool isSquareOffConfirm = true;
        private bool isVisibleSqrQty = true;
        private PositionsItem selectedItem;
        /// <summary>
        /// Static, so the last square-off quantity is shared by every window instance.
        /// </summary>
        private static long lastSquareOffQty;
        private string sqrQty;
        private string sqrPercQty;
        private bool isVisibleSqrPercQty;
        private string sqrQtyText = ">";
        private Dictionary<string, PositionsItem> positionsByKey = new Dictionary<string, PositionsItem>();
        #region Properties 
        private List<string> prodList;
        private ObservableCollection<PositionsItem> positionsList;
        
        /// <summary>
        /// This is kept as text and parsed on each use, so invalid text reaches the 0 to 100 range
        /// check rather than failing at input time.
        /// </summary>
        private string marketProtectionPercent = "1.00";
        private bool squareOffMenuEnabled = true;
        private bool isInteropSelected = true;
        private bool squareOffEnabled = true;
        private ObservableCollection<PositionsItem> selectedPositionItems;
        private PositionsItem sqrOffPositionItem;
        private bool isRefreshClicked;
        private ObservableCollection<PositionsItem> selectedList;
        private MarketWatchItem pendingMarketWatchItem;
        private PositionsItem pendingPositionItem;
        private UFT_Popup pendingPopup;
        private long pendingAllQty;
        private long pendingQty;
        private long pendingPercentage;
        private bool pendingSingleSelect;
        private bool pendingShowConfirmPopup;
        private bool pendingShowSquareOffConfirm;
        private bool isBuySquareOff;
        private bool isSquareOffInProgress;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PosAlertInteropViewModel"/> class.
        /// </summary>
        public PosAlertInteropViewModel()
        {
            PositionsList = new ObservableCollection<PositionsItem>();
            SelectedPositionItems = new ObservableCollection<PositionsItem>();
            SelectedPositionItems.CollectionChanged += OnSelectedPositionItemsChanged;
            cmdClickClosePosition = new RelayCommand(new Action(EnableClosePosition));
            cmdClickSquareOff = new RCommand<object>("0", new Action<object>(this.SquareOff));
            cmdCheckAll = new RelayCommand(new Action(CheckAll));
            cmdUnCheckAll = new RelayCommand(new Action(UnCheckAll));
            cmdRefresh = new RelayCommand(new Action(NotifyRefresh));
        }

        /// <summary>
        /// Gets or sets the command to click on a position.
        /// </summary>
        public ICommand cmdClickClosePosition
        {
            get { return clickClosePositionCommand; }
            set
            {
                if (Equals(clickClosePositionCommand, value))
                    return;
                clickClosePositionCommand = value;
                OnPropertyChanged("cmdClickClosePosition");
            }
        }

        /// <summary>
        /// Gets or sets the command to click on a position to square off.
        /// </summary>
        public RCommand<object> cmdClickSquareOff
        {
            get { return clickSquareOffCommand; }
            set
            {
                if (Equals(clickSquareOffCommand, value))
                    return;
                clickSquareOffCommand = value;
                OnPropertyChanged("cmdClickSquareOff");
            }
        }

        /// <summary>
        /// Gets or sets the command to refresh.
        /// </summary>
        public RelayCommand cmdRefresh
        {
            get { return refreshCommand; }
            set
            {
                if (Equals(refreshCommand, value))
                    return;
                refreshCommand = value;
                OnPropertyChanged("cmdRefresh");
            }
        }

        /// <summary>
        /// Gets or sets the command to check all positions.
        /// </summary>
        public RelayCommand cmdCheckAll
        {
            get { return checkAllCommand; }
            set
            {
                if (Equals(checkAllCommand, value))
                    return;
                checkAllCommand = value;
                OnPropertyChanged("cmdCheckAll");
            }
        }

        /// <summary>
        /// Gets or sets the command to uncheck all positions.
        /// </summary>
        public RelayCommand cmdUnCheckAll
        {
            get { return unCheckAllCommand; }
            set
            {
                if (Equals(unCheckAllCommand, value))
                    return;
                unCheckAllCommand = value;
                OnPropertyChanged("cmdUnCheckAll");
            }
        }

        /// <summary>
        /// Indicates whether wrong data is selected or not.
        /// </summary>
        public bool IsWrongDataSelected
        {
            get { return isWrongDataSelected; }
            set
            {
                if (isWrongDataSelected == value)
                    return;
                isWrongDataSelected = value;
                OnPropertyChanged("IsWrongDataSelected");
            }
        }


        /// <summary>
        /// Indicates whether square off confirmation is selected or not.
        /// </summary>
        public bool IsSquareOffConfirm
        {
            get { return isSquareOffConfirm; }
            set
            {
                if (isSquareOffConfirm == value)
                    return;
                isSquareOffConfirm = value;
                OnPropertyChanged("IsSquareOffConfirm");
            }
        }

        /// <summary>
        /// Gets or sets the selected item in the position grid.
        /// </summary>
        public PositionsItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Gets the last square-off quantity.
        /// </summary>
        public static long GetLastSquareOffQty() => lastSquareOffQty;

        /// <summary>
        /// Sets the last square-off quantity.
        /// </summary>
        public static void SetLastSquareOffQty(long qty) => lastSquareOffQty = qty;

        /// <summary>
        /// Gets a list of enabled exchanges.
        /// </summary>
        public List<string> EnabledExch => NorenStores.userData.UserExchSegs;


        #region Properties

        /// <summary>
        /// Gets or sets the square-off quantity.
        /// </summary>
        public string SqrQty
        {
            get { return sqrQty; }
            set
            {
                if (string.Equals(sqrQty, value, StringComparison.Ordinal))
                    return;
                sqrQty = value;
                OnPropertyChanged("SqrQty");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the square-off quantity is visible.
        /// </summary>
        public bool IsVisibleSqrQty
        {
            get { return isVisibleSqrQty; }
            set
            {
                if (isVisibleSqrQty == value)
                    return;
                isVisibleSqrQty = value;
                OnPropertyChanged("IsVisibleSqrQty");
            }
        }

        /// <summary>
        /// Gets or sets the square-off percentage quantity.
        /// </summary>
        public string SqrPercQty
        {
            get { return sqrPercQty; }
            set
            {
                if (string.Equals(sqrPercQty, value, StringComparison.Ordinal))
                    return;
                sqrPercQty = value;
                OnPropertyChanged("SqrPercQty");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the square-off percentage quantity is visible.
        /// </summary>
        public bool IsVisibleSqrPercQty
        {
            get { return isVisibleSqrPercQty; }
            set
            {
                if (isVisibleSqrPercQty == value)
                    return;
                isVisibleSqrPercQty = value;
                OnPropertyChanged("IsVisibleSqrPercQty");
            }
        }

        /// <summary>
        /// Gets or sets the square-off quantity text.
        /// </summary>
        public string SqrQtyText
        {
            get { return sqrQtyText; }
            set
            {
                if (string.Equals(sqrQtyText, value, StringComparison.Ordinal))
                    return;
                sqrQtyText = value;
                OnPropertyChanged("SqrQtyText");
            }
        }
        
        /// <summary>
        /// Gets or sets the list of production.
        /// </summary>
        public List<string> ProdList
        {
            get { return prodList; }
            set
            {
                if (Equals(prodList, value))
                    return;
                prodList = value;
                OnPropertyChanged("ProdList");
            }
        }

        /// <summary>
        /// Gets or sets the list of positions.
        /// </summary>
        public ObservableCollection<PositionsItem> PositionsList
        {
            get { return positionsList; }
            set
            {
                if (Equals(positionsList, value))
                    return;
                positionsList = value;
                OnPropertyChanged("PositionsList");
            }
        }

        public ObservableCollection<PositionsItem> SelectedPositionItems
        {
            get { return selectedPositionItems; }
            set
            {
                if (Equals(selectedPositionItems, value))
                    return;
                selectedPositionItems = value;
                OnPropertyChanged("SelectedPositionItems");
            }
        }
      
        
        /// <summary>
        /// Gets or sets the market protection percentage.
        /// </summary>
        public string mktProtPerc
        {
            get { return marketProtectionPercent; }
            set
            {
                if (string.Equals(marketProtectionPercent, value, StringComparison.Ordinal))
                    return;
                marketProtectionPercent = value;
                OnPropertyChanged("mktProtPerc");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the square-off menu is enabled.
        /// </summary>
        public bool SquareOffMenuEnabled
        {
            get { return squareOffMenuEnabled; }
            set
            {
                if (squareOffMenuEnabled == value)
                    return;
                squareOffMenuEnabled = value;
                OnPropertyChanged("SquareOffMenuEnabled");
            }
        }

        public bool IsInteropSelected
        {
            get { return isInteropSelected; }
            set
            {
                if (isInteropSelected == value)
                    return;
                isInteropSelected = value;
                OnPropertyChanged("IsInteropSelected");
            }
        }

        public PositionsItem sqrOffPosItem
        {
            get { return sqrOffPositionItem; }
            set
            {
                if (Equals(sqrOffPositionItem, value))
                    return;
                sqrOffPositionItem = value;
                OnPropertyChanged("sqrOffPosItem");
            }
        }

        public bool SquareOffEnabled
        {
            get { return squareOffEnabled; }
            set
            {
                if (squareOffEnabled == value)
                    return;
                squareOffEnabled = value;
                OnPropertyChanged("SquareOffEnabled");
            }
        }

        public bool IsRefreshClicked
        {
            get { return isRefreshClicked; }
            set
            {
                if (isRefreshClicked == value)
                    return;
                isRefreshClicked = value;
                OnPropertyChanged("IsRefreshClicked");
            }
        }
        #endregion
        /// <summary>
        /// Checks or unchecks all positions in the list.
        /// </summary>
        /// <param name="isChecked">A boolean value indicating whether to check (true) or uncheck (false) all positions.</param>
        public void SetAllChecked(bool isChecked)
        {
            foreach (PositionsItem item in PositionsList)
            {
                item.CheckState = isChecked;
            }
        }

        /// <summary>
        /// Assigns the specified PosAlertInteropControl to the PosAlertInterop viewmodel object.
        /// </summary>
        /// <param name="window">The PosAlertInteropControl object to assign.</param>
        public void SetWindow(PositionAlertInterop window)
        {
            this.positionAlertWindow = window;
        }

        /// <summary>
        /// Adds a new position to the position grid.
        /// </summary>
        public void AddPosition(PositionsItem h)
        {
            // The first position that arrives after a refresh request wipes the list, the key
            // index and the selection. The refreshed feed then rebuilds them from scratch, and the
            // flag is cleared so later positions add on top of it.
            if(IsRefreshClicked)
            {
                PositionsList.Clear();
                positionsByKey.Clear();       
                SelectedPositionItems.Clear();
                IsRefreshClicked = false;
            }
            string key = string.Empty;

            if (NorenStores.entityStore.GetAccounts().Contains(h.AcctId))
            {
                PositionsItem pos;
                if (EnabledExch.Contains(h.ExchSeg))
                {
                    if (h.NetQty != 0)
                    {
                        ProdList = NorenStores.userData.GetProductTypes(h.ExchSeg, UFTConstants.OrderMode.Regular, 
                            false, false, false, string.Empty);
                        if (ProdList.Contains(h.Product))
                        {
                            // Positions are indexed by "account|segment|product|token", for
                            // example "AC1|SEG|PRD|101". The same format is rebuilt in
                            // RemoveAccountPositions(List<string>) and SquareOffChecked, so all of them must change together or
                            // removals will silently miss.
                            key = h.AcctId + "|" + h.ExchSeg + "|" + h.Product + "|" + h.Token;
                            // A known key updates the existing item in place through UpdatePosition instead
                            // of replacing it. This keeps grid rows and selections bound to the
                            // same object.
                            if(positionsByKey.TryGetValue(key, out pos))
                            {
                                if (pos != null)
                                    pos.UpdatePosition(h, false, false);
                            }
                            else
                            {
                                // A new position goes into the list, the index and the selection
                                // together. New positions therefore start out selected for square
                                // off. Remove any of them and the list and index drift apart.
                                PositionsList.Add(h);
                                positionsByKey.TryAdd(key, h);
                                SelectedPositionItems.Add(h);
                                h.UpdatePosition(key);
                            }                           
                            // This runs after every accepted add or update, but not for positions
                            // that are rejected.
                            NorenStores.uft_GCommands.llIliIi1il11.FinalExecute(null);
                            return;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(h.InteropExchSeg) &&
                  h.NetQty != 0 && h.ChilldItems.Count > 1)
                {
                    ProdList = NorenStores.userData.GetProductTypes(h.ChilldItems[0].ExchSeg, UFTConstants.OrderMode.Regular,
                            false, false, false, string.Empty);
                    if (ProdList.Contains(h.Product))
                    {
                        // The child 0 key is probed first, so an item stored under either leg's
                        // key is updated rather than duplicated.
                        key = h.AcctId + "|" + h.ChilldItems[0].ExchSeg + "|" + h.Product + "|" + h.ChilldItems[0].Token;

                        if (positionsByKey.TryGetValue(key, out pos))
                        {
                            if (pos != null)
                                pos.UpdatePosition(h, false, false);                            
                        }
                        else
                        {
                            if (h.ChilldItems.Count >= 2)
                            {
                                // When neither leg is indexed, the item is stored under the child
                                // 1 key. Later lookups must try both legs to find it.
                                key = h.AcctId + "|" + h.ChilldItems[1].ExchSeg + "|" + h.Product + "|" + h.ChilldItems[1].Token;

                                if (positionsByKey.TryGetValue(key, out pos))
                                {
                                    if (pos != null)
                                        pos.UpdatePosition(h, false, false);
                                }
                                else
                                {
                                    PositionsList.Add(h);
                                    positionsByKey.TryAdd(key, h);
                                    SelectedPositionItems.Add(h);
                                    h.UpdatePosition(key);
                                }
                            }
                            else
                            {
                                PositionsList.Add(h);
                                positionsByKey.TryAdd(key, h);
                                SelectedPositionItems.Add(h);
                                h.UpdatePosition(key);
                            }                                
                        }         

                        NorenStores.uft_GCommands.llIliIi1il11.FinalExecute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the positions of an account on the given exchanges from the position list.
        /// </summary>
        /// <param name="accountExchanges">The account followed by the exchange segments.</param>
        public void RemoveAccountPositions(List<string> accountExchanges)
        {
            string key;
            List<string> check = new List<string>();
            key = string.Empty;
            // accountExchanges[0] is the account and the remaining entries are segments. Matching
            // uses Contains, a substring test, so a short account or segment also matches longer
            // ones that contain it. An empty list throws on index 0.
            var accountPositions = from item in this.PositionsList
                      where item.AcctId.Contains(accountExchanges[0])
                      select item;
            for (int i = 1; i < accountExchanges.Count; i++)
            {
                foreach (var ii in from item in accountPositions
                                   where item.ExchSeg.Contains(accountExchanges[i])
                                   select item)
                {
                    // Interop items contribute one key per child leg, because the leg they were
                    // indexed under is not recorded. Keys that are not in the index are ignored by
                    // RemovePosition(string).
                    if (!string.IsNullOrEmpty(ii.InteropExchSeg))
                    {
                        if (ii.ChilldItems.Count == 1)
                        {
                            key = ii.AcctId + "|" + ii.ChilldItems[0].ExchSeg + "|" + ii.Product + "|" + ii.ChilldItems[0].Token;
                            check.Add(key);
                        }
                        else if (ii.ChilldItems.Count == 2)
                        {

                            key = ii.AcctId + "|" + ii.ChilldItems[0].ExchSeg + "|" + ii.Product + "|" + ii.ChilldItems[0].Token;
                            check.Add(key);
                            key = ii.AcctId + "|" + ii.ChilldItems[1].ExchSeg + "|" + ii.Product + "|" + ii.ChilldItems[1].Token;
                            check.Add(key);
                        }
                    }
                    else
                    {                        
                        key = ii.AcctId + "|" + ii.ExchSeg + "|" + ii.Product + "|" + ii.Token;
                        check.Add(key);
                    }

                }
            }

            RemovePositions(check);
        }

        /// <summary>
        /// Removes the positions with the specified keys from the list of positions.
        /// </summary>
        /// <param name="keys">The keys of the positions to remove.</param>
        public void RemovePositions(List<string> keys)
        {
            foreach (string item in keys)
            {
                this.RemovePosition(item);
            }
        }

        /// <summary>
        /// Removes a position from the list of positions.
        /// </summary>
        /// <param name="key">The key of the position to remove.</param>
        public void RemovePosition(string key)
        {
            // An unknown key is a no-op, so passing duplicate or stale keys is harmless.
            PositionsItem pos;
            if(positionsByKey.TryGetValue(key, out pos))
            {
                // The item is removed from the grid list and the index, but it is not removed from
                // SelectedPositionItems.
                PositionsList.Remove(pos);
                positionsByKey.Remove(key);
            }            
        }

        /// <summary>
        /// Squares off the selected positions.
        /// </summary>
        public void SquareOffSelected()
        {
            this.SquareOff((object)null);
        }

        /// <summary>
        /// Called when the square off is cancelled; does nothing.
        /// </summary>
        public void OnSquareOffCancelled()
        {

        }
        /// <summary>
        /// Places square-off market protection order for all checked position.
        /// </summary>
        public void SquareOffChecked()
        {
            long actualQty;
            List<string> keys = new List<string>();               
            
            foreach (var ii in PositionsList)
            {
                if (ii.CheckState)
                {
                    string key = ii.AcctId + "|" + ii.ExchSeg + "|" + ii.Product + "|" + ii.Token; 
                                    
                    actualQty = 0;
                    // The open side is decided from carry-forward plus day quantities. For
                    // example, buys 50+100 against sells 0+30 give a net long of 120, which is
                    // squared off with a "BlockOrder"; the reverse case uses "SaleOrder".
                    if ((ii.CfBuyQty + ii.DayBuyQty) > (ii.CfSellQty + ii.DaySellQty))
                    {
                        actualQty = (ii.CfBuyQty + ii.DayBuyQty) - (ii.CfSellQty + ii.DaySellQty);
                        // The raw difference is converted through the scrip info before it is sent
                        // as the order quantity.
                        actualQty = UFT_Convertor.GetActualQty(actualQty,
                            ii.mwItem.ScripInfo);                        
                        UFT_Helper.SquareOffPosition(ii, "BlockOrder",
                            actualQty, positionAlertWindow.Title, mktProtPerc);
                    }
                    else if ((ii.CfBuyQty + ii.DayBuyQty) < (ii.CfSellQty + ii.DaySellQty))
                    {
                        actualQty = (ii.CfSellQty + ii.DaySellQty) - (ii.CfBuyQty + ii.DayBuyQty);
                        actualQty = UFT_Convertor.GetActualQty(actualQty,
                            ii.mwItem.ScripInfo);                        
                        UFT_Helper.SquareOffPosition(ii, "SaleOrder",
                            actualQty, positionAlertWindow.Title, mktProtPerc);
                    }
                    else
                    {
                        // A flat position only gets a message. The continue keeps its key out of
                        // the removal list, so it stays in the grid.
                        UFT_Helper.ShowLogMessage($"Square off not allowed for position: {key}", string.Empty);
                        continue;
                    }

                    // Only positions that had an order placed are collected here, and they are
                    // removed from the grid after the loop.
                    keys.Add(key);
                }
            }
            
            //remove empty or completed sqr off records
            this.RemovePositions(keys);
            // The window is offered for closing only when acmb returns false; CloseIfEmpty then closes it
            // only if the list is empty.
            if(!UFT_Helper.IsRoleEnabled("happens only if sqr off records are created"))
            {
                this.CloseIfEmpty();
            }
        }

        /// <summary>
        /// Gets or sets a list of selected PositionsItem objects.
        /// </summary>
        public ObservableCollection<PositionsItem> SelectedList
        {
            get { return selectedList; }
            set
            {
                if (Equals(selectedList, value))
                    return;
                selectedList = value;
                OnPropertyChanged("SelectedList");
            }
        }

        /// <summary>
        /// Validates the selection and squares off the selected positions, asking for confirmation if required.
        /// </summary>
        public void ConfirmSquareOff()
        {
            // Check if the position item list contains any items
            if (SelectedPositionItems.Count == 0)
            {
                // Show a message if no items are selected for square off
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.positionAlerts, "Positions",
                    "No Positions selected for square off!", IconType.Warning);
                return;
            }

            // Convert the market protection percentage to a double value
            double mktProtValue = UFT_Convertor.GetDoubleValue(mktProtPerc);
            // Market protection must lie within 0 to 100 inclusive. Out-of-range input focuses the
            // entry field and stops before any order or confirmation.
            if (mktProtValue > 100 || mktProtValue < 0)
            {
                positionAlertWindow.txtMktProtPerc.Focus();
                UFT_Helper.ShowMessageBox(positionAlertWindow, "Positions",
                    "Market protection should be between 0 to 100", IconType.Error);
                return;
            }

            // Construct the confirmation message
            var squareOffMsg = "Are you sure you want to square off " +
                SelectedPositionItems.Count.ToString();

            // Check if Square Off confirmation is required
            if (IsSquareOffConfirm)
            {
                // Display a confirmation dialog
                positionAlertWindow.confirmationPopup.Show(positionAlertWindow.mainPanel, squareOffMsg,
                    new Action(SquareOffSelected), new Action(this.OnSquareOffCancelled));
            }
            else
            {
                this.SquareOff((object)null);                
            }
        }

        /// <summary>
        /// Sets IsRefreshClicked to true.
        /// </summary>
        public void SetRefreshClicked()
        {
            // Nothing is cleared here. The next incoming position does the clearing, so the old
            // rows stay visible until fresh data arrives.
            IsRefreshClicked = true;
        }

        /// <summary>
        /// Called when the collection changes and verifies if SelectedPositionItems contains any wrong data.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSelectedPositionItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The selection is copied before scanning, and the flag is recomputed from false on
            // every change. It is true exactly when any selected item is marked as wrong data.
            List<PositionsItem> currentSelectedItems = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                currentSelectedItems.AddRange(SelectedPositionItems);
            }

            IsWrongDataSelected = false;
            foreach (var item in currentSelectedItems)
            {
                if (item.IsWrongData)
                {
                    IsWrongDataSelected = true;
                    break;
                }
            }
        }

        public void CloseIfEmpty()
        {
            // With a null list, the comparison is false, so the window stays open. It closes only
            // for an existing, empty list.
            if (PositionsList?.Count == 0)
            {
                this.positionAlertWindow?.Close();                
            }
        }
        /// <summary>
        /// Squares off the selected positions with market protection.
        /// </summary>
        public void SquareOff(object parameter)
        {
            // Start dispatching to the main thread
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                bool singleSelect = false;
                string scripKey = null;
                // Only a string parameter marks a single-position square off. Null (from SquareOffSelected and
                // ConfirmSquareOff) means the whole selection.
                if (parameter != null && parameter is string)
                {
                    // A single selection passes its scrip key
                    scripKey = parameter as string;
                    singleSelect = true;
                }

                long percentQty = 0,
                    fullQty = 0,
                    qty = 0;

                // Get the quantity values from the UI
                qty = Convert.ToInt64(SqrQty);
                percentQty = 0;
                // Check if the percentage quantity is valid
                if (!string.IsNullOrEmpty(SqrPercQty))
                    percentQty = Convert.ToInt64(SqrPercQty);

                // Create a sorted list for checking sell or long positions first
                List<PositionsItem> sorted = new List<PositionsItem>();
                // The selection is ordered shorts first, then longs, then flat positions, so
                // buy-backs are processed before sells.
                if (SelectedPositionItems != null)
                {
                    // Sort the selected position items and add to the sorted list
                    foreach (PositionsItem pos in SelectedPositionItems)
                    {
                        if (pos.NetQty < 0)
                            sorted.Add(pos);
                    }
                    foreach (PositionsItem pos in SelectedPositionItems)
                    {
                        if (pos.NetQty > 0)
                            sorted.Add(pos);
                    }
                    foreach (PositionsItem pos in SelectedPositionItems)
                    {
                        if (pos.NetQty == 0)
                            sorted.Add(pos);
                    }
                }

                // Check if the sorted list is empty
                if (sorted == null || ((sorted != null && sorted.Count == 0)))
                {
                    // Show a message indicating no positions are selected
                    UFT_Helper.ShowMessageBox(null, "Positions",
                        "Please select position to sqr off quantity!", IconType.Error);
                    return;
                }

                // Check if the market protection value is valid
                double marketProtValue = UFT_Convertor.GetDoubleValue(mktProtPerc);

                // The range check is repeated because this method is also reached without going
                // through ConfirmSquareOff.
                if (marketProtValue > 100 || marketProtValue < 0)
                {
                    positionAlertWindow.txtMktProtPerc.Focus();
                    UFT_Helper.ShowMessageBox(null, "Positions",
                        "Market protection should be between 0 to 100", IconType.Error);
                    return;
                }

                bool askGlobalConfirmation = true;
                // With several positions, per-position warnings are suppressed. One Yes/No prompt
                // covers the open ones instead, and flat positions are counted out.
                if (sorted.Count > 1)
                {
                    askGlobalConfirmation = false;
                    int nmCnt = 0;
                    foreach (PositionsItem pos in sorted)
                    {
                        if (pos.NetQty != 0)
                            nmCnt++;
                    }
                    // If every selected position is flat, nothing is prompted or sent.
                    if (nmCnt == 0)
                    {
                        UFT_Helper.ShowMessageBox(null, "Positions",
                            "Open Qty is 0", IconType.Error);
                        return;
                    }

                    int btnNumber = -1;

                    bool useDarkTheme = NorenStores.settingsStore.GetValue(UFTConstants.aazv, false);
                    // Create a confirmation popup
                    UFT_Popup dPopup = new UFT_Popup();
                    dPopup.SetCheckOption("Positions", useDarkTheme);

                    // Show a confirmation message for multiple positions
                    string confirmMsg = $"Only Qty of {nmCnt} open positions will be square off. Do you want to Proceed?";
                    dPopup.ShowMessage(null, "Positions", confirmMsg, ref btnNumber, MsgBoxButtons.YesNo, IconType.Question);
                    // Any answer other than button 1 cancels the whole batch.
                    if (btnNumber != 1)
                        return;

                    // Persist the preference for showing the confirmation message
                    NorenStores.settingsStore.SetValue(UFTConstants.aazv,
                        dPopup.GetCheckOption(), false);
                }

                // Declare variables for processing positions
                bool showConfirmation = false;
                MarketWatchItem mwItem = null;
                foreach (PositionsItem pos in sorted)
                {
                    // LNT and CNC products are skipped. The warning appears only when per-position
                    // messages are allowed.
                    if (pos.Product == ExchProd_Data.ConvertProduct("LNT", UFTDataForm.X) ||
                        pos.Product == ExchProd_Data.ConvertProduct("CNC", UFTDataForm.X))
                    {
                        // Show a message indicating the product is not supported
                        if (askGlobalConfirmation)
                        {
                            string msg3 = $"{pos.Product} position square off is not supported";
                            UFT_Helper.ShowMessageBox(null, "Positions", msg3, IconType.Warning);
                        }
                        continue;
                    }
                    // A scrip lookup happens only for a single-select key. Otherwise mwItem stays
                    // null, and the quantity and symbol helpers fall back to the position's own
                    // item.
                    if (scripKey != null)
                        mwItem = ScripsStore.GetPeerOnExch(pos.UniqueKey, scripKey);

                    // Create a popup for quantity buy or sell confirmation

                    bool GetCurrentTheme = NorenStores.settingsStore.GetValue(UFTConstants.aazv, false);
                    UFT_Popup popUp = new UFT_Popup();
                    popUp.SetCheckOption("Positions", GetCurrentTheme);
                    // The popup's close callback goes to ResumePendingSquareOff(bool), which resumes from the pending
                    // fields stored just before.
                    popUp.SetCheckedChanged(new Action<bool>(this.ResumePendingSquareOff));
                    // Check the net quantity of the position and perform buy or sell logic
                    if (pos.NetQty != 0)
                    {
                        if (pos.NetQty > 0)
                        {
                            // Sell Logic
                            isBuySquareOff = false;
                            isSquareOffInProgress = true;
                            // The pending parameters are stored first, so a callback raised during
                            // the next call has them available.
                            this.StorePendingSquareOff(pos, mwItem, popUp, percentQty, qty, fullQty,
                                askGlobalConfirmation, showConfirmation, singleSelect);
                            this.PlaceSellSquareOff(pos, mwItem, popUp, GetCurrentTheme, percentQty, qty, fullQty,
                                askGlobalConfirmation, showConfirmation, singleSelect);
                            isSquareOffInProgress = false;
                        }
                        else
                        {
                            //buy logic                            
                            isBuySquareOff = true;
                            isSquareOffInProgress = true;
                            this.StorePendingSquareOff(pos, mwItem, popUp, percentQty, qty, fullQty,
                                askGlobalConfirmation, showConfirmation, singleSelect);
                            this.PlaceBuySquareOff(pos, mwItem, popUp, GetCurrentTheme, percentQty, qty, fullQty,
                                askGlobalConfirmation, showConfirmation, singleSelect);
                            isSquareOffInProgress = false;
                        }
                    }
                    else
                    {
                        // A flat position is skipped, and its preference is not persisted.
                        if (askGlobalConfirmation)
                        {
                            UFT_Helper.ShowMessageBox(null, "Positions",
                                "Open Qty is 0", IconType.Error);
                        }
                        continue;
                    }

                    // Persist the preference for showing the confirmation message
                    NorenStores.settingsStore.SetValue(UFTConstants.aazv,
                        popUp.GetCheckOption(), false);                    
                }
            });
        }

        /// <summary>
        /// Stores the parameters of the square off until the popup is closed.
        /// </summary>
        /// <param name="positionsItem">The position item to square off.</param>
        /// <param name="marketWatchItem">The market watch item associated with the position item.</param>
        /// <param name="uftPopup">The UFT popup window.</param>
        /// <param name="buyAllQty">The first quantity value.</param>
        /// <param name="qty">The quantity to square off.</param>
        /// <param name="percentage">The third quantity value.</param>
        /// <param name="singleSelect">A flag indicating whether it is a single select operation.</param>
        /// <param name="showConfirmPopup">A flag indicating whether to show a confirmation popup.</param>
        /// <param name="showSquareOffConfirm">A flag indicating whether to show a square-off confirmation.</param>
        public void StorePendingSquareOff(PositionsItem positionsItem, MarketWatchItem marketWatchItem,
            UFT_Popup uftPopup, long buyAllQty, long qty , 
            long percentage, bool singleSelect, 
            bool showConfirmPopup, bool showSquareOffConfirm)
        {
            // These fields hold a single pending square off. A later call overwrites them, so only
            // the latest position can be resumed.
            this.pendingPositionItem = positionsItem;
            this.pendingMarketWatchItem = marketWatchItem;
            this.pendingPopup = uftPopup;
            this.pendingAllQty = buyAllQty;
            this.pendingQty = qty;
            this.pendingPercentage = percentage;
            this.pendingSingleSelect = singleSelect;
            this.pendingShowConfirmPopup = showConfirmPopup;
            this.pendingShowSquareOffConfirm = showSquareOffConfirm; 
        }

        //call after this popup closed
        public void ResumePendingSquareOff(bool islong)
        {
            // Callbacks arriving outside an active square off are ignored.
            if(this.isSquareOffInProgress)
            {
                if (this.isBuySquareOff)
                {
                    this.PlaceBuySquareOff(this.pendingPositionItem, this.pendingMarketWatchItem, pendingPopup, islong,
           pendingAllQty, pendingQty, pendingPercentage, pendingSingleSelect, pendingShowConfirmPopup, pendingShowSquareOffConfirm);
                }
                else
                {
                    this.PlaceSellSquareOff(this.pendingPositionItem, this.pendingMarketWatchItem, pendingPopup, islong,
           pendingAllQty, pendingQty, pendingPercentage, pendingSingleSelect, pendingShowConfirmPopup, pendingShowSquareOffConfirm);
                }
            }            
        }

        /// <summary>
        /// Places a buy order that squares off a short position.
        /// </summary>
        /// <param name="positionsItem">The position item to square off.</param>
        /// <param name="marketWatchItem">The market watch item.</param>
        /// <param name="uftPopup">The UFT popup.</param>
        /// <param name="sellAllQty">The first quantity value.</param>
        /// <param name="qty">The quantity to square off.</param>
        /// <param name="percentage">The third quantity value.</param>
        /// <param name="singleSelect">Flag indicating if it is a single select.</param>
        /// <param name="showConfirmPopup">Flag indicating if the confirmation popup should be shown.</param>
        /// <param name="showSquareOffConfirm">Flag indicating if the square off confirmation should be shown.</param>
        public void PlaceBuySquareOff(PositionsItem positionsItem, MarketWatchItem marketWatchItem,
    UFT_Popup uftPopup, bool islong, long sellAllQty, long qty, long percentage, 
        bool singleSelect, bool showConfirmPopup, bool showSquareOffConfirm)
        {
            long actualQty = 0;
            // The islong flag from the popup selects the formula. When it is true, only net
            // quantities count. Otherwise, open buy orders are also deducted. For example, sells
            // 100, buys 20 and open buys 30 give 50 to buy back.
            if (islong)
            {
                actualQty = positionsItem.NetSellQty - positionsItem.NetBuyQty;
            }
            else
            {
                actualQty = positionsItem.NetSellQty -
                    (positionsItem.NetBuyQty + positionsItem.OpenBuyQty);
            }
            // A zero difference skips the adjustment and falls through to the invalid-quantity
            // branch. If the adjustment turns a nonzero quantity into 0, the method returns
            // silently.
            if (actualQty != 0)
            {
                actualQty = GetSquareOffQty(positionsItem, marketWatchItem, actualQty, sellAllQty,
                    qty, singleSelect);
                if (actualQty == 0)
                    return;
            }
            int btnNumber = -1;
            long quantity = UFT_Convertor.GetDisplayQty(actualQty, positionsItem.mwItem.ScripInfo);
            string tsym = null;
            if (marketWatchItem == null)
            {
                tsym = positionsItem.TradingSymbol;
            }
            else
            {
                tsym = marketWatchItem.Trading_Symbol;
            }
            if (actualQty > 0)
            {
                // This records the quantity in the static last square-off value, which is shared
                // by all instances.
                SetLastSquareOffQty(actualQty);
                if (singleSelect)
                {
                    string msg1 = $"Do you want to Sqr off {tsym} of {quantity} into Market order?";                    
                    uftPopup.ShowMessage(null,"Positions",
                        msg1, ref btnNumber, MsgBoxButtons.YesNo, IconType.Question);
                }
                // For multiple positions the order goes out without a per-position prompt. For a
                // single one, it needs button 1.
                if (!singleSelect || btnNumber == 1)
                    UFT_Helper.SquareOffPosition(showConfirmPopup,
                        false, uftPopup.GetCheckOption(), true,
                        false, showSquareOffConfirm, positionsItem,
                        percentage, mktProtPerc, marketWatchItem);
            }
            else
            {
                // A zero or negative quantity places nothing, unless a single-select user picks
                // button 1 on the OK/Retry warning.
                if (singleSelect)
                {
                    uftPopup.ShowMessage(null, "Positions",
                        "Invalid position qty, only interested in RM Parked position!",
                        ref btnNumber, MsgBoxButtons.OKRetry, IconType.Warning);
                    if (btnNumber == 1)
                        UFT_Helper.SquareOffPosition(showConfirmPopup,
                            false, uftPopup.GetCheckOption(), true,
                            false, showSquareOffConfirm, positionsItem,
                            percentage, mktProtPerc, marketWatchItem);
                }
                return;
            }
        }

        /// <summary>
        /// Calculates the quantity to square off based on the position details and market watch item.
        /// If a quantity is entered, adjusts the quantity accordingly.
        /// </summary>
        /// <param name="posItem">The position item containing position details.</param>
        /// <param name="mwItem">The market watch item containing scrip information.</param>
        /// <param name="qty">The initial quantity to square off.</param>
        /// <param name="percentage">The percentage quantity; not used.</param>
        /// <param name="buyQty">The desired quantity to square off, if applicable.</param>
        /// <param name="singleSelect">Indicates if a single position is selected for the order.</param>
        /// <returns>The adjusted quantity to square off.</returns>
        public long GetSquareOffQty(PositionsItem posItem, MarketWatchItem mwItem, long qty, long percentage, long buyQty, bool singleSelect)
        {
            // Falls back to the position's own market watch item when no scrip lookup was done.
            if(mwItem == null)            
                mwItem = posItem.mwItem;
            

            // Check if the desired quantity is provided and is less than or equal to the initial quantity
            if (buyQty != 0 && buyQty <= qty)
            {
                long actualQty = UFT_Convertor.GetActualQty(buyQty, mwItem.ScripInfo);
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    // The result is rounded down to whole lots. For example, 130 with a lot size
                    // of 50 gives 100, and 30 gives 0, which cancels the order.
                    actualQty /= mwItem.ScripInfo.LotSize;
                    actualQty *= mwItem.ScripInfo.LotSize;
                }
                // If the quantity is 0 and it is a single selection, show an error message
                if (actualQty == 0)
                {
                    if (singleSelect)
                        UFT_Helper.ShowMessageBox(null, "Positions",
                            "Invalid Buy Qty", IconType.Warning);
                }
                qty = actualQty;                
            }
            else
            {
                qty = UFT_Convertor.GetActualQty(qty, mwItem.ScripInfo);
            }
            return qty;
        }

        /// <summary>
        /// Places a sell order that squares off a long position.
        /// </summary>
        /// <param name="positionsItem">The position item to square off.</param>
        /// <param name="marketWatchItem">The market watch item.</param>
        /// <param name="uftPopup">The UFT popup.</param>
        /// <param name="buyAllQty">The first quantity value.</param>
        /// <param name="qty">The quantity to square off.</param>
        /// <param name="percentage">The third quantity value.</param>
        /// <param name="singleSelect">Flag indicating whether it is a single select.</param>
        /// <param name="showConfirmPopup">Flag indicating whether the confirmation popup should be shown.</param>
        /// <param name="showSquareOffConfirm">Flag indicating whether the square off confirmation should be shown.</param>
        public void PlaceSellSquareOff(PositionsItem positionsItem, MarketWatchItem marketWatchItem,
            UFT_Popup uftPopup, bool islong, long buyAllQty, long qty, long percentage, 
            bool singleSelect, bool showConfirmPopup, bool showSquareOffConfirm)
        {
            int btnNumber = -1;
            long actualQty = 0;
            if (islong)
            {
                // The mirror of the buy side: net buys minus net sells when islong is true,
                // otherwise also minus open sell orders. For example, 100 - (20 + 30) = 50 to
                // sell.
                actualQty = positionsItem.NetBuyQty - positionsItem.NetSellQty;
            }
            else
            {
                actualQty = positionsItem.NetBuyQty -
                    (positionsItem.NetSellQty + positionsItem.OpenSellQty);
            }
            if (actualQty != 0)
            {
                actualQty = GetSquareOffQty(positionsItem, marketWatchItem, actualQty, buyAllQty, qty, singleSelect);
                if (actualQty == 0)
                    return;
            }

            long quantity = 0;
            string tsym = null;
            // The display quantity uses the looked-up scrip info when there is one, otherwise the
            // position's own.
            if (marketWatchItem == null)
            {
                tsym = positionsItem.TradingSymbol;
                quantity = UFT_Convertor.GetDisplayQty(actualQty, positionsItem.mwItem.ScripInfo);
            }
            else
            {
                tsym = marketWatchItem.Trading_Symbol;
                quantity = UFT_Convertor.GetDisplayQty(actualQty, marketWatchItem.ScripInfo);
            }



            if (actualQty > 0)
            {
                SetLastSquareOffQty(actualQty);
                if (singleSelect)
                {
                    var msg2 = $"Do you want to Sqr off {tsym} of {quantity} into Market order?";                    
                    uftPopup.ShowMessage(null, "Positions",
                        msg2, ref btnNumber, MsgBoxButtons.YesNo, IconType.Question);
                }
                // The fourth argument is false here and true on the buy side, which marks this as
                // the sell order.
                if (!singleSelect || btnNumber == 1)
                    UFT_Helper.SquareOffPosition(showConfirmPopup,
                        false, uftPopup.GetCheckOption(), false,
                        false, showSquareOffConfirm, positionsItem,
                        percentage, mktProtPerc, marketWatchItem);
            }
            else
            {
                // As on the buy side, a non-positive quantity places nothing unless a
                // single-select user answers button 1.
                if (singleSelect)
                {
                    uftPopup.ShowMessage(null, "Positions",
                        "Invalid position qty, only interested in RM Parked position!",
                        ref btnNumber, MsgBoxButtons.OKRetry, IconType.Warning);
                    if (btnNumber == 1)
                        UFT_Helper.SquareOffPosition(showConfirmPopup,
                            false, uftPopup.GetCheckOption(), false,
                            false, showSquareOffConfirm, positionsItem,
                            percentage, mktProtPerc, marketWatchItem);
                }
                return;
            }

        }

        private void EnableClosePosition()
        {
            ConfirmSquareOff();
        }

        private void CheckAll()
        {
            this.SetAllChecked(true);
        }

        private void UnCheckAll()
        {
            this.SetAllChecked(false);
        }

        private void NotifyRefresh()
        {
            SetRefreshClicked();
        }
    }
}
