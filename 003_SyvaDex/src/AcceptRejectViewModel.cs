/*
 * Backs the window where incoming basket, line, sub-line and basket-cancel approval requests are
 * accepted, rejected or assigned. Incoming BasketOrderParams alerts can be answered at once by the
 * IsUserOwner methods, or turned into BasketAcceptItemData rows by BasketAcceptItemDataUpdate,
 * which stores each row in AccRejBluBooksMgmt under a key built by MapKeyGen.
 * AcceptRejectBasketOrder then pushes new rows into BasketsList, the collection the view's grid
 * shows. The accept and reject commands walk the grid's visible, checked rows and send a
 * BasketOrderAck for each through NorenBluApi.BluOrdBroker. They then drop the answered rows and,
 * once no row is visible, close the window and stop the shared bluStore notification timer.
 * SetWindow supplies AcceptRejectWndView, which the grid-facing methods read directly, so it has
 * to be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using CozyMQSpace.Core.Utils;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using SyvaDex.UFT_Stores;
using static SyvaDex.UFT_Helper;

namespace SyvaDex
{
    /// <summary>
    /// Holds one pending-request list and one key map, both changed in place by the alert handlers
    /// and the window commands; SetProperty and OnPropertyChanged come from BaseWinViewModel and
    /// raise the change notifications the view binds to.
    /// </summary>
    public sealed class AcceptRejectViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Window whose gridControl supplies VisibleItems, column filters and FilterString; set
        /// through SetWindow and read directly by the accept, reject, filter and launch methods.
        /// </summary>
        public AcceptRejectWindow AcceptRejectWndView;

        private RelayCommand _cmdAcceptBasket;
        private RelayCommand _cmdAssign;
        private RelayCommand _cmdRejectBasket;
        private RelayCommand _cmdExportBasket;
        private RelayCommand _cmdCheckUncheckBasket;
        private RelayCommand _cmdCheckAll;
        private RelayCommand _cmdUnCheckAll;
        private OrderInfo _oMode;
        private ObservableCollection<BasketAcceptItemData> selectedItems;
        private ObservableCollectionCore<BasketAcceptItemData> _basketsList;
        /// <summary>
        /// Maps a request key to its row: the basket id for basket and cancel requests,
        /// "basket_line" for line requests and "basket_line_subline" for sub-line requests, as
        /// built by MapKeyGen. Rows leave BasketsList and this map through separate calls, so an
        /// entry can still sit here after its row has left the grid.
        /// </summary>
        public Dictionary<string, BasketAcceptItemData> AccRejBluBooksMgmt;
        private bool _isBluBookInvoke;
        private string _rejReason;
        private string _windowTitle;
        private string _sMapKey;
        private string _sRemoveKey;
        private bool _isBlkVol;
        private bool _isPriceLimit;
        private bool _isAPperc;
        private bool _isCIperc;
        private bool _isIssueCap;
        private int _defVolume;
        private double _deflimitX;
        private double _defapx1;
        private double _defapx2;
        private double _defapx3;
        private double _defCIx1;
        private double _defCIx2;
        private double _defCIx3;
        private double _defICx;
        /// <summary>
        /// Backing field of SelectedItem; writing it directly skips the null fallback and
        /// ProcessSeletedBookRecord.
        /// </summary>
        public BasketAcceptItemData selectedBasketItem;
        /// <summary>
        /// Starts true, matching the flags UButtonEnabled sets for Blu and CancelBlu.
        /// </summary>
        private bool _isBasket = true;
        private bool _isLine;
        private bool _isSubLine;
        private bool _visBluAlertfor1T;
        private BasketAcceptItemData _acceptRejectBluParams;
        private Brush _acceptRejectBack;
        private string _selectedUser;
        private bool _isUserEnabled = true;
        private bool _isOnlyBasketOrder;
        private bool _showAssignOption;
        /// <summary>
        /// Starts true, so AcceptBasket opens qualifying rows in bluAlertStore unless this is
        /// cleared first.
        /// </summary>
        private bool _isBluAlertCkd = true;
        /// <summary>
        /// Set by OpenWindow after it launches the window; while true, OpenAcceptRejectionWindow
        /// posts nothing.
        /// </summary>
        private bool _windowRequestedFlag;

        /// <summary>
        /// Background brushes picked by TransType: WinBuyBack when it equals BuyText and
        /// WinSellBack for any other value, so any non-buy value gets the sell brush.
        /// </summary>
        public Brush WinBuyBack = new BrushConverter().ConvertFrom("#0A75A7") as SolidColorBrush;
        public Brush WinSellBack = new BrushConverter().ConvertFrom("#A82507") as SolidColorBrush;

        /// <summary>
        /// Creates the empty row list, key map and selection collection, and wires the accept,
        /// assign, reject and check commands to their handlers.
        /// </summary>
        public AcceptRejectViewModel()
        {
            BasketsList = new ObservableCollectionCore<BasketAcceptItemData>();

            cmdAcceptBasket = new RelayCommand(OnAcceptBasket);
            cmdAssign = new RelayCommand(OnAssignBasket);
            cmdRejectBasket = new RelayCommand(OnRejectBasket);
            cmdCheckAll = new RelayCommand(OnSelectAll);
            cmdUnCheckAll = new RelayCommand(OnUnSelectAll);
            cmdCheckUncheckBasket = new RelayCommand(OnSelectOrderToggle);

            AccRejBluBooksMgmt = new Dictionary<string, BasketAcceptItemData>();
            SelectedItems = new ObservableCollection<BasketAcceptItemData>();

            // EnabledUser is the shared user list from userData, so the logged-in user is seeded
            // and selected only when that list is empty; if it already has entries SelectedUser
            // stays null here, and AcceptBasket then falls back to LoggedInUser.
            if (EnabledUser.Count == 0)
            {
                EnabledUser.Add(NorenStores.userData.LoggedInUser);
                SelectedUser = EnabledUser[0];
            }
        }

        public RelayCommand cmdAcceptBasket { get => _cmdAcceptBasket; set => SetProperty(ref _cmdAcceptBasket, value); }

        public RelayCommand cmdAssign { get => _cmdAssign; set => SetProperty(ref _cmdAssign, value); }

        public RelayCommand cmdRejectBasket { get => _cmdRejectBasket; set => SetProperty(ref _cmdRejectBasket, value); }

        public RelayCommand cmdExportBasket { get => _cmdExportBasket; set => SetProperty(ref _cmdExportBasket, value); }

        public RelayCommand cmdCheckUncheckBasket { get => _cmdCheckUncheckBasket; set => SetProperty(ref _cmdCheckUncheckBasket, value); }

        public RelayCommand cmdCheckAll { get => _cmdCheckAll; set => SetProperty(ref _cmdCheckAll, value); }

        public RelayCommand cmdUnCheckAll { get => _cmdUnCheckAll; set => SetProperty(ref _cmdUnCheckAll, value); }

        /// <summary>
        /// Window-level mode, separate from each row's own oMode; IsAssignEnabled refuses
        /// assignment whenever it is CancelBlu, and ShowAcceptRejectWindow and OnTradePopup switch
        /// on it.
        /// </summary>
        public OrderInfo oMode { get => _oMode; set => SetProperty(ref _oMode, value); }

        /// <summary>
        /// Rows picked in the grid; SelectOrderToggle flips CheckState on each of them. Replacing
        /// the instance notifies, while adding to or removing from it does not go through this
        /// setter.
        /// </summary>
        public ObservableCollection<BasketAcceptItemData> SelectedItems
        {
            get => selectedItems;
            set
            {
                if (Equals(selectedItems, value))
                    return;

                SetProperty(ref selectedItems, value);
            }
        }

        /// <summary>
        /// Rows currently pending; AcceptRejectBasketOrder adds them in bulk, and the accept,
        /// reject and remove paths take them out. Removing a row here does not touch
        /// AccRejBluBooksMgmt.
        /// </summary>
        public ObservableCollectionCore<BasketAcceptItemData> BasketsList 
        {
            get
            {
                return _basketsList;
            }
            set
            {
                if (Equals(_basketsList, value))
                    return;

                SetProperty(ref _basketsList, value);
            }
        }

        public bool IsBluBookInvoke 
        { 
            get => _isBluBookInvoke; 
            set => SetProperty(ref _isBluBookInvoke, value); 
        }

        /// <summary>
        /// Must be non-empty for RejectBook to run, and is copied into every reject ack. The
        /// ordinal check treats a change in letter case as a new value.
        /// </summary>
        public string RejReason 
        { 
            get => _rejReason; 
            set
            {
                if (string.Equals(_rejReason, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _rejReason, value);
            } 
        }

        public string WindowTitle 
        { 
            get => _windowTitle;
            set
            {
                if (string.Equals(_windowTitle, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _windowTitle, value);
            }
        }

        /// <summary>
        /// Output of MapKeyGen, read straight after by BasketAcceptItemDataUpdate for lookup and
        /// insertion; being instance state, a MapKeyGen call for another alert in between would
        /// change which entry is used.
        /// </summary>
        public string sMapKey
        {
            get => _sMapKey;
            set
            {
                if (string.Equals(_sMapKey, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _sMapKey, value);
            }
        }

        /// <summary>
        /// Output of MapKeyRem and RemoveBroadcastBasket, used as the lookup key for the removal
        /// that follows.
        /// </summary>
        public string sRemoveKey
        {
            get => _sRemoveKey;
            set
            {
                if (string.Equals(_sRemoveKey, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _sRemoveKey, value);
            }
        }

        public bool IsBlkVol 
        {
            get => _isBlkVol;
            set => SetProperty(ref _isBlkVol, value);
        }

        public bool IsPriceLimit
        {
            get => _isPriceLimit;
            set => SetProperty(ref _isPriceLimit, value);
        }

        public bool IsAPperc
        {
            get => _isAPperc;
            set => SetProperty(ref _isAPperc, value);
        }

        public bool IsCIperc
        {
            get => _isCIperc;
            set => SetProperty(ref _isCIperc, value);
        }

        public bool IsIssueCap 
        { 
            get => _isIssueCap; 
            set => SetProperty(ref _isIssueCap, value); 
        }

        public int defVolume
        {
            get => _defVolume;
            set => SetProperty(ref _defVolume, value);
        }

        public double deflimitX
        {
            get => _deflimitX;
            set => SetProperty(ref _deflimitX, value);
        }

        public double defapx1
        {
            get => _defapx1;
            set => SetProperty(ref _defapx1, value);
        }

        public double defapx2
        {
            get => _defapx2;
            set => SetProperty(ref _defapx2, value);
        }

        public double defapx3
        {
            get => _defapx3;
            set => SetProperty(ref _defapx3, value);
        }

        public double defCIx1
        {
            get => _defCIx1;
            set => SetProperty(ref _defCIx1, value);
        }

        public double defCIx2
        {
            get => _defCIx2;
            set => SetProperty(ref _defCIx2, value);
        }

        public double defCIx3
        {
            get => _defCIx3;
            set => SetProperty(ref _defCIx3, value);
        }

        public double defICx
        {
            get => _defICx;
            set => SetProperty(ref _defICx, value);
        }

        /// <summary>
        /// Setting a row runs ProcessSeletedBookRecord, which repaints and retitles the window for
        /// that row. Setting null while rows exist selects BasketsList[0] instead by going through
        /// this setter again; null stays only when the list is empty or null.
        /// </summary>
        public BasketAcceptItemData SelectedItem 
        { 
            get => selectedBasketItem;
            set
            {
                if (Equals(selectedBasketItem, value))
                    return;

                SetProperty(ref selectedBasketItem, value);
                
                if (selectedBasketItem != null)
                {
                    ProcessSeletedBookRecord();
                }
                else
                {
                    // Example: with rows A and B in BasketsList, assigning null ends with
                    // SelectedItem being A and A's mode applied to the title and flags.
                    if (BasketsList?.Count > 0)
                    {
                        SelectedItem = BasketsList[0];
                    }
                }
            }
        }

        public bool IsBasket
        {
            get => _isBasket;
            set
            {
                if (_isBasket == value)
                    return;

                SetProperty(ref _isBasket, value);
            }
        }

        public bool Isline
        {
            get => _isLine;
            set
            {
                if (_isLine == value)
                    return;

                SetProperty(ref _isLine, value);
            }
        }

        public bool IsSubLine
        {
            get => _isSubLine;
            set
            {
                if (_isSubLine == value)
                    return;

                SetProperty(ref _isSubLine, value);
            }
        }

        /// <summary>
        /// Set only by ProcessSeletedBookRecord from the selected row's BasketLogic and sMode.
        /// </summary>
        public bool VisBluAlertfor1T 
        { 
            get => _visBluAlertfor1T;
            set
            {
                if (_visBluAlertfor1T == value)
                    return;

                SetProperty(ref _visBluAlertfor1T, value);
            }
        }

        /// <summary>
        /// Row whose details the window shows. ReferenceEquals means only a different instance
        /// counts as a change. IsAssignEnabled and SendAssignBookResponse read it, and
        /// SendAssignBookResponse dereferences it once assignment is allowed.
        /// </summary>
        public BasketAcceptItemData AcceptRejectBluParams 
        { 
            get => _acceptRejectBluParams;
            set{
                if (ReferenceEquals(_acceptRejectBluParams, value))
                    return;

                SetProperty(ref _acceptRejectBluParams, value);
            }
        }

        public Brush AcceptRejectBack
        {
            get => _acceptRejectBack;
            set
            {
                if (Equals(_acceptRejectBack, value))
                    return;

                SetProperty(ref _acceptRejectBack, value);
            }
        }

        /// <summary>
        /// Getter always reads the shared user list from userData; the setter keeps no field and
        /// only raises PropertyChanged when handed an instance that is not Equal to the current
        /// list.
        /// </summary>
        public ObservableCollection<string> EnabledUser
        {
            get => NorenStores.userData.get_UserList();
            set
            {
                if (Equals(EnabledUser, value))
                    return;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// User chosen for assignment; passed to the AcceptMgmt window and to SetBasketUser for
        /// basket-only rows, with LoggedInUser used when it is null or empty.
        /// </summary>
        public string SelectedUser
        {
            get => _selectedUser;
            set
            {
                if (string.Equals(_selectedUser, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _selectedUser, value);
            }
        }

        public bool IsUserEnabled
        {
            get => _isUserEnabled;
            set
            {
                if (_isUserEnabled == value)
                    return;

                SetProperty(ref _isUserEnabled, value);
            }
        }


        /// <summary>
        /// Window-level flag written by MapKeyGen for the latest alert; each row carries its own
        /// IsOnlyBasketOrder, which is the one AcceptBasket and IsAssignEnabled read.
        /// </summary>
        public bool IsOnlyBasketOrder 
        { 
            get => _isOnlyBasketOrder; 
            set
            {
                if (_isOnlyBasketOrder == value)
                    return;

                SetProperty(ref _isOnlyBasketOrder, value);
            }
        }

        /// <summary>
        /// Reset to false at the start of each alert update and in AcceptRejectBook and
        /// AcceptRejectBookBlu, and set true only by a one-row check through IsAssignEnabled.
        /// </summary>
        public bool ShowAssignOption 
        {
            get => _showAssignOption;
            set
            {
                if (_showAssignOption == value)
                    return;

                SetProperty(ref _showAssignOption, value);
            }
        }

        public bool IsBluAlertCkd 
        {
            get => _isBluAlertCkd;
            set
            {
                if (_isBluAlertCkd == value)
                    return;

                SetProperty(ref _isBluAlertCkd, value);
            }
        }

        /// <summary>
        /// Handles the assign command. Assignment is offered only when the grid shows exactly one
        /// row and IsAssignEnabled accepts it; otherwise ShowAssignOption becomes false and nothing
        /// opens. When AcceptRejectBluParams is not a grab request, the bluStore record for the
        /// visible row is opened in AcceptMgmt after this window closes and the timer stops; a grab
        /// request opens AcceptMgmt with AcceptRejectBluParams and leaves this window open.
        /// </summary>
        void SendAssignBookResponse()
        {
            bool IsApplicable = false;

            if (AcceptRejectWndView.gridControl.VisibleItems.Count == 1)
            {
                IsApplicable = IsAssignEnabled((BasketAcceptItemData)AcceptRejectWndView.gridControl.VisibleItems[0], OrderInfo.Blu);
            }

            ShowAssignOption = IsApplicable ? true : false;

            if (!ShowAssignOption)
                return;

            if (!AcceptRejectBluParams.GrabInd)
            {
                // ulong.Parse throws for an empty or non-numeric BasketOrdId; a missing BluDict
                // entry returns without closing anything.
                var recordToManage = NorenStores.bluStore.BluDict.GetValueOrDefault(ulong.Parse(((BasketAcceptItemData)AcceptRejectWndView.gridControl.VisibleItems[0]).BasketOrdId));
                if(recordToManage == null)
                    return;

                AcceptRejectWndView.Close();

                if(NorenStores.bluStore.notificationtimer.IsEnabled)
                    NorenStores.bluStore.notificationtimer.Stop();

                // AcceptMgmt receives the record, two false flags and SelectedUser, the same
                // argument shape as the grab branch below.
                NorenStores.uft_GCommands.OpenWindow("AcceptMgmt", new object[] { recordToManage, false, false, SelectedUser });
                return;
            }

            NorenStores.uft_GCommands.OpenWindow("AcceptMgmt", new object[] { AcceptRejectBluParams, false, false, SelectedUser });
        }

        /// <summary>
        /// Accepts one basket by its map key on behalf of the logged-in user, outside the grid
        /// loop. Empty ids and keys not in AccRejBluBooksMgmt are ignored. After sending the ack
        /// the row is cleared from bluStore and removed from both BasketsList and the map; the
        /// window is not closed and the timer not stopped even if the list becomes empty.
        /// </summary>
        public void AssignBook(string BasketOrderId)
        {
            if (string.IsNullOrEmpty(BasketOrderId))
                return;

            if (!AccRejBluBooksMgmt.ContainsKey(BasketOrderId))
                return;

            var basket = AccRejBluBooksMgmt[BasketOrderId];

            BasketOrderAck ackToSend = new BasketOrderAck();
            ackToSend.BasketOrderId = ulong.Parse(basket.BasketOrdId);
            ackToSend.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
            ackToSend.BasketOwnerUserId = NorenStores.userData.LoggedInUser;

            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + ackToSend.BasketOrderId.ToString(), ackToSend, basket.lMsg, NorenStores.bluApiMain.sBasketAssignReg);

            NorenStores.bluStore.bluClear(basket);

            BasketsList.Remove(basket);

            AccRejBluBooksMgmt.Remove(basket.BasketOrdId);
        }

        /// <summary>
        /// Returns true only for a non-null row when neither the passed Mode nor the window's oMode
        /// is CancelBlu, the displayed AcceptRejectBluParams, if any, is a basket-only order, and
        /// the row's BasketLogic and OrdSrc equal BasketLogic1 and OrderSource2. A null
        /// AcceptRejectBluParams does not block assignment.
        /// </summary>
        private bool IsAssignEnabled(BasketAcceptItemData order, OrderInfo Mode)
        {
            if(order == null)
                return false;

            if(Mode == OrderInfo.CancelBlu || oMode == OrderInfo.CancelBlu)
                return false;

            if(AcceptRejectBluParams != null && !AcceptRejectBluParams.IsOnlyBasketOrder)
                return false;

            if (order.BasketLogic != MilaBex.NorenConstants.BasketLogic1 || order.OrdSrc != MilaBex.NorenConstants.OrderSource2)
                return false;

            return true;
        }

        /// <summary>
        /// Applies the selected row to the window: shows it as AcceptRejectBluParams, picks the buy
        /// or sell background, sets title and mode flags through UButtonEnabled, and sets
        /// VisBluAlertfor1T only for OrderSource6 basket logic outside cancel mode. SelectedItem
        /// must be non-null; the SelectedItem setter calls this only in that case.
        /// </summary>
        public void ProcessSeletedBookRecord()
        {
            AcceptRejectBluParams = SelectedItem;

            AcceptRejectBack = AcceptRejectBluParams.TransType == MilaBex.NorenConstants.BuyText ? WinBuyBack : WinSellBack;

            UButtonEnabled(SelectedItem.oMode);

            if (SelectedItem.BasketLogic == MilaBex.NorenConstants.OrderSource6 && SelectedItem.sMode != MilaBex.NorenConstants.GetDescription(OrderInfo.CancelBlu))
            {
                VisBluAlertfor1T = true;
            }
            else
            {
                VisBluAlertfor1T = false;
            }
        }

        /// <summary>
        /// Sends an automatic acceptance for a basket alert without creating a row, as IsUserOwner
        /// does. Owner comes from the alert, broker and region from userData, and FamilyId is null
        /// when entityStore has no client for the account. lMsg must be a List&lt;Msg&gt; or null;
        /// any other type throws InvalidCastException at the cast.
        /// </summary>
        public void SendAlertResponse(BasketOrderParams alert, object lMsg)
        {
            BasketOrderAck ackToSend = new BasketOrderAck();

            ackToSend.BasketOrderId = alert.BasketOrderId;
            ackToSend.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
            ackToSend.BasketOwnerUserId = alert.BasketOwnerUserId;
            ackToSend.BrokerId = NorenStores.userData.get_LoggedInBroker();
            ackToSend.Region = NorenStores.userData.Region;
            ackToSend.FamilyId = NorenStores.entityStore.GetClientInfo(alert.AcctId)?.AcFamily;
            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + ackToSend.BasketOrderId.ToString(), ackToSend, (List<Msg>)lMsg, NorenStores.bluApiMain.sBasketAssignReg);
        }

        /// <summary>
        /// Line version of SendAlertResponse: carries basket and line ids, with no owner, broker or
        /// region. AlertInd is set only when the alert has Algoexec details and its basket id is
        /// already a key in bluAlertStore.SentBluAlgoOms.
        /// </summary>
        public void SendAlertResponseForLineOrder(BasketOrderParams alert, object lMsg)
        {
            BasketOrderAck ackToSend = new BasketOrderAck();

            ackToSend.BasketOrderId = alert.BasketOrderId;
            ackToSend.LineOrderId = alert.LineOrderId;
            ackToSend.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;

            if (alert.Algoexec != null)
            {
                if (NorenStores.bluAlertStore.SentBluAlgoOms.ContainsKey(alert.BasketOrderId.ToString()))
                {
                    ackToSend.AlertInd = true;
                }
            }

            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Line Assign: " + ackToSend.BasketOrderId + "_" + ackToSend.LineOrderId, ackToSend, (List<Msg>)lMsg, NorenStores.bluApiMain.sBasketLineAssignReg);
        }

        public void SendAlertResponseForSubLineOrder(BasketOrderParams alert, object lMsg)
        {
            BasketOrderAck ackToSend = new BasketOrderAck();

            ackToSend.BasketOrderId = alert.BasketOrderId;
            ackToSend.LineOrderId = alert.LineOrderId;
            ackToSend.SubLineOrderId = alert.SubLineOrderId;
            ackToSend.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;

            if (alert.Algoexec != null)
            {
                if (NorenStores.bluAlertStore.SentBluAlgoOms.ContainsKey(alert.BasketOrderId.ToString()))
                {
                    ackToSend.AlertInd = true;
                }
            }

            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("SubLine Assign: " + ackToSend.BasketOrderId + "_" + ackToSend.LineOrderId + "_" + ackToSend.SubLineOrderId, 
                ackToSend, (List<Msg>)lMsg, NorenStores.bluApiMain.sBasketSubLineAssignReg);
        }

        /// <summary>
        /// Automatic approval of a basket cancel request, sent through
        /// SendCancelBasketApproveResponse and the cancel register rather than the assign path.
        /// </summary>
        public void SendCancelApproveResponse(BasketOrderParams alert, object lMsg)
        {
            BasketOrderAck ackToSend = new BasketOrderAck();

            ackToSend.BasketOrderId = alert.BasketOrderId;
            ackToSend.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
            ackToSend.BasketOwnerUserId = alert.BasketOwnerUserId;
            NorenBluApi.BluOrdBroker.SendCancelBasketApproveResponse("Basket Cancel Assign: " + ackToSend.BasketOrderId, ackToSend, (List<Msg>)lMsg, NorenStores.bluApiMain.sBasketCancelAssignReg);
        }

        /// <summary>
        /// Accepts every checked visible row in two passes. The first pass only reports: it logs
        /// rows whose exchange is missing, not subscribed or without scrip data, and gathers
        /// exchange messages for the user to confirm. The second pass sends acks by row mode,
        /// updates bluStore and bluAlertStore, and queues rows for removal. Rows leave BasketsList
        /// after the loop; the window then closes and the timer stops if the grid shows nothing.
        /// </summary>
        public void AcceptBasket()
        {
            ObservableCollection<BasketAcceptItemData> lineTreeItems = new ObservableCollection<BasketAcceptItemData>();
            List<string> order = new List<string>();
            StringBuilder message = new StringBuilder();
            bool lt1 = false;
            string lt = string.Empty;
            if (AcceptRejectWndView.gridControl.VisibleItems.Count > 0)
            {
                foreach (BasketAcceptItemData basketLineOrder in AcceptRejectWndView.gridControl.VisibleItems)
                {
                    if (basketLineOrder != null)
                    {
                        if (string.IsNullOrEmpty(basketLineOrder.Exchange) || !NorenStores.userData.UserExchs.Contains(basketLineOrder.Exchange) || basketLineOrder.ScripInfo == null)
                        {
                            bool logMsg = false;
                            // BCD rows escape the subscription warning when the user holds CDS or
                            // BFO; any other failing row is logged and skips the message gathering
                            // below. lt keeps only the last logged text for the summary box.
                            if (!string.IsNullOrEmpty(basketLineOrder.Exchange) && basketLineOrder.Exchange.Equals("BCD"))
                            {
                                if (!NorenStores.userData.UserExchs.Contains("CDS") && !NorenStores.userData.UserExchs.Contains("BFO"))
                                {
                                    logMsg = true;
                                }
                            }
                            else
                            {
                                logMsg = true;
                            }
                            if (logMsg)
                            {
                                lt = "Please Subscribe to Exchnage :" + basketLineOrder.BasketOrdId;
                                UFT_Helper.ShowLogMessage(lt, "ACCEPT", LogMsgType.NORMAL);
                                continue;
                            }
                        }
                        // Messages are gathered only for checked rows whose scrip has IsOrderMsg
                        // set and a non-empty OrderMessage, and only for four basket-logic values;
                        // order lists symbols already added, so two checked rows on one symbol add
                        // a single "SYM:message" line.
                        if (basketLineOrder.ScripInfo != null && basketLineOrder.ScripInfo.IsOrderMsg && !string.IsNullOrEmpty(basketLineOrder.ScripInfo.OrderMessage) && basketLineOrder.CheckState == true)
                        {
                            if (basketLineOrder.BasketLogic == MilaBex.NorenConstants.BundleLogic1 || basketLineOrder.BasketLogic == MilaBex.NorenConstants.OrderSource6 || basketLineOrder.BasketLogic == MilaBex.NorenConstants.BundleLogic2 || basketLineOrder.BasketLogic == MilaBex.NorenConstants.BasketLogic1)
                            {
                                if (!order.Contains(basketLineOrder.TrdSym))
                                {
                                    order.Add(basketLineOrder.TrdSym);
                                    message.Append(basketLineOrder.TrdSym + ":" + basketLineOrder.ScripInfo.OrderMessage);
                                    message.AppendLine();
                                    lt1 = true;
                                }
                            }
                        }
                    }
                }
                // One warning box repeats the last subscription message; it does not stop the
                // sending pass.
                if (!string.IsNullOrEmpty(lt))
                {
                    ShowMessageBox(null, "ACCEPT", lt, IconType.WARNING);
                }
                // With any gathered message the user must confirm; unless the dialog returns OK,
                // the method returns before any ack is sent.
                if (lt1)
                {
                    message.Append("Are You Sure To Submit Order...?");
                    MessageBoxResult messageBoxResult1 = (MessageBoxResult)ShowMessageBox(null, "Following are the Exchange Messsage", message.ToString(), MsgBoxButtons.YesNo, IconType.QUESTION, true, string.Empty);
                    if (messageBoxResult1 != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                foreach (BasketAcceptItemData basketLineOrder in AcceptRejectWndView.gridControl.VisibleItems)
                {
                    // Sending filter: the row must be non-null, have an exchange and scrip data,
                    // and be checked.
                    if (basketLineOrder != null && !string.IsNullOrEmpty(basketLineOrder.Exchange) && basketLineOrder.ScripInfo != null && basketLineOrder.CheckState == true)
                    {
                        // With IsBluAlertCkd on, a non-cancel row with OrderSource6 basket logic
                        // is opened in bluAlertStore and logged, but only when UserLoginCheck
                        // passes for its account.
                        if (IsBluAlertCkd && basketLineOrder.BasketLogic == MilaBex.NorenConstants.OrderSource6 && basketLineOrder.sMode != MilaBex.NorenConstants.GetDescription(OrderInfo.CancelBlu) && NorenStores.bluAlertStore.UserLoginCheck(basketLineOrder.AccountId))
                        {
                            NorenStores.bluAlertStore.BluOpenBasket(basketLineOrder);
                            NorenStores.bluAlertStore.LogsDictionaryUpdate(basketLineOrder.BasketOrdId, false);
                        }
                        // Basket-only rows are registered in bluStore and tied to SelectedUser, or
                        // to LoggedInUser when no user is selected.
                        if (basketLineOrder.IsOnlyBasketOrder == true)
                        {
                            NorenStores.bluStore.RegisterBasketOrder(basketLineOrder.BasketOrdId);
                            if (!string.IsNullOrEmpty(SelectedUser))
                            {
                                NorenStores.bluStore.SetBasketUser(basketLineOrder.BasketOrdId, SelectedUser);
                            }
                            else
                            {
                                NorenStores.bluStore.SetBasketUser(basketLineOrder.BasketOrdId, NorenStores.userData.LoggedInUser);
                            }
                        }
                        // The row's oMode picks one of the Blu, Line and SubLine branches;
                        // CancelBlu is tested separately below, and since oMode holds a single
                        // value at most one branch runs.
                        if (basketLineOrder.oMode == OrderInfo.Blu)
                        {
                            var basketOrd = new BasketOrderAck();
                            basketOrd.BasketOrderId = GetULongValue(basketLineOrder.BasketOrdId);
                            basketOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
                            // An owner of "PRO" is replaced with the logged-in user; any other
                            // owner id is sent unchanged.
                            if (basketLineOrder.BasketOwnerId == "PRO")
                            {
                                basketOrd.BasketOwnerUserId = NorenStores.userData.LoggedInUser;
                            }
                            else
                            {
                                basketOrd.BasketOwnerUserId = basketLineOrder.BasketOwnerId;
                            }
                            basketOrd.BrokerId = NorenStores.userData.get_LoggedInBroker();
                            basketOrd.Region = NorenStores.userData.Region;
                            basketOrd.FamilyId = NorenStores.entityStore.GetClientInfo(basketLineOrder.AccountId)?.AcFamily;

                            // TrancheInd is set only for OrderSource6 basket logic when the
                            // TrancheInd configuration flag is true.
                            if (basketLineOrder.BasketLogic == MilaBex.NorenConstants.OrderSource6 && UFT_Helper.ConfigBoolValue("TrancheInd"))
                            {
                                basketOrd.TrancheInd = true;
                            }

                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + basketOrd.BasketOrderId, basketOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketAssignReg);

                            // bluClear runs for basket, line and sub-line accepts, but not for
                            // cancel approvals or for any reject.
                            NorenStores.bluStore.bluClear(basketLineOrder);
     
                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);

                        }
                        else if (basketLineOrder.oMode == OrderInfo.Line)
                        {
                            var lineOrd = new BasketOrderAck();
                            // Line and sub-line ids go through ulong.Parse, so a non-numeric id
                            // throws mid-loop after earlier rows have already been sent and before
                            // any row is removed from BasketsList.
                            lineOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            lineOrd.LineOrderId = ulong.Parse(basketLineOrder.LineOrdId);
                            lineOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Line Assign: " + lineOrd.BasketOrderId + "_" + lineOrd.LineOrderId, lineOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketLineAssignReg);

                            NorenStores.bluStore.bluClear(basketLineOrder);

                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }
                        else if (basketLineOrder.oMode == OrderInfo.SubLine)
                        {
                            var subLineOrd = new BasketOrderAck();
                            subLineOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            subLineOrd.LineOrderId = ulong.Parse(basketLineOrder.LineOrdId);
                            subLineOrd.SubLineOrderId = ulong.Parse(basketLineOrder.SubLineOrdId);
                            subLineOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("SubLine Assign: " + subLineOrd.BasketOrderId + "_" + subLineOrd.LineOrderId + "_" + subLineOrd.SubLineOrderId,
                                subLineOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketSubLineAssignReg);

                            NorenStores.bluStore.bluClear(basketLineOrder);

                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }

                        // Cancel approvals use SendCancelBasketApproveResponse with the row's own
                        // owner id and carry no broker, region or family.
                        if (basketLineOrder.oMode == OrderInfo.CancelBlu)
                        {
                            var cancelBasketOrd = new BasketOrderAck();
                            cancelBasketOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            cancelBasketOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationAccepted;
                            cancelBasketOrd.BasketOwnerUserId = basketLineOrder.BasketOwnerId;
                            NorenBluApi.BluOrdBroker.SendCancelBasketApproveResponse("Basket Cancel Assign: " + cancelBasketOrd.BasketOrderId, cancelBasketOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketCancelAssignReg);
                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }
                    }
                }
            }
            // Rows are removed only after both passes, so BasketsList is not edited inside the
            // loops above.
            foreach (BasketAcceptItemData basketLineOrder in lineTreeItems.ToList())
            {
                BasketsList.Remove(basketLineOrder);
            }
            // The test counts visible rows only, so when a filter hides other pending rows the
            // window still closes once every visible row is answered.
            if (AcceptRejectWndView.gridControl.VisibleItems.Count == 0)
            {
                AcceptRejectWndView.Close();

                if (NorenStores.bluStore.notificationtimer.IsEnabled)
                    NorenStores.bluStore.notificationtimer.Stop();
            }

        }

        /// <summary>
        /// Only stores the reference; it must run before any method that reads AcceptRejectWndView.
        /// </summary>
        public void SetWindow(AcceptRejectWindow window)
        {
            AcceptRejectWndView = window;
        }

        /// <summary>
        /// Rejects every checked visible row with RejReason, using the same mode branches as
        /// AcceptBasket but with the rejected status and without the exchange, scrip or
        /// confirmation checks; bluStore is left alone. An empty reason stops with a warning before
        /// anything is sent. The view's rejection text box is cleared at the end, even when nothing
        /// was checked.
        /// </summary>
        public void RejectBook()
        {
            if (string.IsNullOrEmpty(RejReason))
            {
                ShowMessageBox(this.AcceptRejectWndView, "UFT TRADER", "Please Add Rejection Code to Process!", IconType.WARNING);
                return;
            }

            ObservableCollection<BasketAcceptItemData> lineTreeItems = new ObservableCollection<BasketAcceptItemData>();

            if (AcceptRejectWndView.gridControl.VisibleItems.Count > 0)
            {
                foreach (BasketAcceptItemData basketLineOrder in AcceptRejectWndView.gridControl.VisibleItems)
                {
                    if (basketLineOrder.CheckState == true)
                    {
                        // Basket rejects carry broker and region; line and sub-line rejects carry
                        // only ids, status and reason.
                        if (basketLineOrder.oMode == OrderInfo.Blu)
                        {
                            var basketOrd = new BasketOrderAck();
                            basketOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            basketOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationRejected;
                            basketOrd.RejReason = RejReason;
                            basketOrd.BrokerId = NorenStores.userData.get_LoggedInBroker();
                            basketOrd.Region = NorenStores.userData.Region;

                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + basketOrd.BasketOrderId, basketOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketAssignReg);

                            lineTreeItems.Add(basketLineOrder);                          

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }
                        else if (basketLineOrder.oMode == OrderInfo.Line)
                        {
                            
                            var lineOrd = new BasketOrderAck();
                            lineOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            lineOrd.LineOrderId = ulong.Parse(basketLineOrder.LineOrdId);
                            lineOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationRejected;
                            lineOrd.RejReason = RejReason;

                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("Line Assign: " + lineOrd.BasketOrderId + "_" + lineOrd.LineOrderId, lineOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketLineAssignReg);

                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }
                        else if (basketLineOrder.oMode == OrderInfo.SubLine)
                        {
                            
                            var subLineOrd = new BasketOrderAck();
                            subLineOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            subLineOrd.LineOrderId = ulong.Parse(basketLineOrder.LineOrdId);
                            subLineOrd.SubLineOrderId = ulong.Parse(basketLineOrder.SubLineOrdId);
                            subLineOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationRejected;
                            subLineOrd.RejReason = RejReason;

                            NorenBluApi.BluOrdBroker.SendAssignBasketResponse("SubLine Assign: " + subLineOrd.BasketOrderId + "_" + subLineOrd.LineOrderId + "_" + subLineOrd.SubLineOrderId, 
                                subLineOrd, basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketSubLineAssignReg);

                            lineTreeItems.Add(basketLineOrder);

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                            
                        }

                        if (basketLineOrder.oMode == OrderInfo.CancelBlu)
                        {
                            var cancelBasketOrd = new BasketOrderAck();
                            cancelBasketOrd.BasketOrderId = ulong.Parse(basketLineOrder.BasketOrdId);
                            cancelBasketOrd.ReqStatus = MilaBex.NorenConstants.BasketOrderConfirmationRejected;
                            cancelBasketOrd.BasketOwnerUserId = basketLineOrder.BasketOwnerId;
                            cancelBasketOrd.RejReason = RejReason;
                            NorenBluApi.BluOrdBroker.SendCancelBasketApproveResponse("Basket Cancel Assign: " + cancelBasketOrd.BasketOrderId, cancelBasketOrd, 
                                basketLineOrder.lMsg, NorenStores.bluApiMain.sBasketCancelAssignReg);

                            lineTreeItems.Add(basketLineOrder);                            

                            AccRejBluBooksMgmt.Remove(basketLineOrder.BasketOrdId);
                        }
                    }
                }
            }

            // Removal follows the loop, as in AcceptBasket.
            foreach (BasketAcceptItemData basketLineOrder in lineTreeItems)
            {
                BasketsList.Remove(basketLineOrder);
            }

            if (AcceptRejectWndView.gridControl.VisibleItems.Count == 0)
            {
                AcceptRejectWndView.Close();

                if(NorenStores.bluStore.notificationtimer.IsEnabled)
                    NorenStores.bluStore.notificationtimer.Stop();
            }

            AcceptRejectWndView.RejReason.Clear();
        }

        /// <summary>
        /// Sets CheckState on every row in BasketsList, including rows a grid filter hides; accept
        /// and reject still act only on rows that are both visible and checked.
        /// </summary>
        public void CheckAll(bool StateToSet)
        {
            foreach (var ord in BasketsList)
            {
                ord.CheckState = StateToSet;
            }
        }

        /// <summary>
        /// Flips each selected row independently, so a mixed selection stays mixed: checked rows
        /// uncheck and unchecked rows check.
        /// </summary>
        public void SelectOrderToggle()
        {
            if (SelectedItems == null)
                return;

            foreach (var item in SelectedItems)
            {
                item.CheckState = !item.CheckState;
            }
        }

        /// <summary>
        /// Sets the window title and exactly one of IsBasket, Isline and IsSubLine per mode; Blu
        /// and CancelBlu differ only in title. Any other OrderInfo value leaves title and flags as
        /// they were.
        /// </summary>
        public void UButtonEnabled(OrderInfo orderInfo)
        {
            switch (orderInfo)
            {
                case OrderInfo.Blu:
                    WindowTitle = "Accept - Reject Basket (or) Allocation Order";
                    IsBasket = true;
                    Isline = false;
                    IsSubLine = false;
                    break;
                case OrderInfo.Line:
                    WindowTitle = "Accept - Reject Line Order";
                    Isline = true;
                    IsBasket = false;
                    IsSubLine = false;
                    break;
                case OrderInfo.SubLine:
                    WindowTitle = "Accept - Reject SubLine Order";
                    IsBasket = false;
                    Isline = false;
                    IsSubLine = true;
                    break;
                case OrderInfo.CancelBlu:
                    WindowTitle = "Accept - Reject Cancel Basket (or) Allocation Order";
                    IsBasket = true;
                    Isline = false;
                    IsSubLine = false;
                    break;
            }
        }

        /// <summary>
        /// Announces a new request: records which view bluStore should refresh, starts the shared
        /// notification timer if idle, then applies the toast, sound and popup switches from the
        /// notification settings. A missing settings entry means no notice, and SubLine has no
        /// case, so sub-line requests get only the refresh and timer. Toast and popup need a
        /// non-null alert; the sound checks do not.
        /// </summary>
        public void ButtonEnabledAndLogin(OrderInfo orderInfo, BasketOrderParams alert)
        {
            NorenStores.bluStore.SetWhomeNeedToRefresh(orderInfo);

            if (!NorenStores.bluStore.notificationtimer.IsEnabled)
            {
                NorenStores.bluStore.notificationtimer.Start();
            }

            switch (orderInfo)
            {
                case OrderInfo.Blu:
                    {
                        if (UFT_SettingStore.Notifications.TryGetValue("Accept - Reject Basket", out NotifyTabClass toastSettings1))
                        {
                            if (toastSettings1.Toast && alert != null)
                            {
                                NotifyManager.NotifyLog(("Basket (or) Allocation Logic order created by User: {") + alert.BasketOrderId.ToString() + (" Initiated By : ") + alert.BasketInitiatorUserId, false);
                            }
                            // Basket and line sounds play only while the window is visible; the
                            // cancel case below plays regardless of visibility.
                            if (toastSettings1.Sound && AcceptRejectWndView.IsVisible)
                            {
                                UFT_Helper.PlaySound();
                            }
                            if (toastSettings1.Popup && alert != null)
                            {
                                ShowPopUpMessage(null, MultiPopUpCategory.Basket, alert.BasketOrderId.ToString() + (" Initiated By : ") + alert.BasketInitiatorUserId, IconType.INFORMATION);
                            }
                        }
                        break;
                    }
                case OrderInfo.Line:
                    {
                        if (UFT_SettingStore.Notifications.TryGetValue("Accept - Reject Line", out NotifyTabClass toastSettings2))
                        {
                            if (toastSettings2.Toast && alert != null)
                            {
                                NotifyManager.NotifyLog(("Basket Logic order created by User: {") + alert.BasketOrderId.ToString() + ("_") + alert.LineOrderId.ToString(), false);
                            }
                            if (toastSettings2.Sound && AcceptRejectWndView.IsVisible)
                            {
                                UFT_Helper.PlaySound();
                            }
                            if (toastSettings2.Popup && alert != null)
                            {
                                ShowPopUpMessage(null, MultiPopUpCategory.Line, alert.BasketOrderId.ToString() + "_" + alert.LineOrderId.ToString(), IconType.INFORMATION);
                            }
                        }
                        break;
                    }
                case OrderInfo.CancelBlu:
                    {
                        // Cancel requests reuse the basket settings entry.
                        if (UFT_SettingStore.Notifications.TryGetValue("Accept - Reject Basket", out NotifyTabClass toastSettings4))
                        {
                            if (toastSettings4.Toast && alert != null)
                            {
                                NotifyManager.NotifyLog(("Basket (or) Allocation Logic Cancel order created by User: {") + alert.BasketOrderId.ToString() + (" Initiated By : ") + alert.BasketInitiatorUserId, false);
                            }
                            if (toastSettings4.Sound)
                            {
                                UFT_Helper.PlaySound();
                            }
                            if (toastSettings4.Popup && alert != null)
                            {
                                ShowPopUpMessage(null, MultiPopUpCategory.Basket, alert.BasketOrderId.ToString() + (" Initiated By : ") + alert.BasketInitiatorUserId, IconType.INFORMATION);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Event handler that plays the notification sound for the window's current oMode when that
        /// category's Sound setting is on; CancelBlu and other modes play nothing.
        /// </summary>
        private void OnTradePopup(object sender, EventArgs e)
        {
            switch (oMode)
            {
                case OrderInfo.Blu:
                    if (UFT_SettingStore.Notifications.ContainsKey("Accept - Reject Basket") && UFT_SettingStore.Notifications["Accept - Reject Basket"].Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    break;

                case OrderInfo.Line:
                    if (UFT_SettingStore.Notifications.ContainsKey("Accept - Reject Line") &&  UFT_SettingStore.Notifications["Accept - Reject Line"].Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    break;
                case OrderInfo.SubLine:
                    if (UFT_SettingStore.Notifications.ContainsKey("Accept - Reject SubLine") && UFT_SettingStore.Notifications["Accept - Reject SubLine"].Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    break;
            }
        }

        public void MapKeyGen(OrderInfo orderInfo, BasketOrderParams alert)
        {
            switch (orderInfo)
            {
                case OrderInfo.Blu:
                    if (alert.BasketLogic == MilaBex.NorenConstants.BasketLogic1 && alert.OrdSrc == MilaBex.NorenConstants.OrderSource2)
                    {
                        IsOnlyBasketOrder = true;
                    }
                    else
                    {
                        IsOnlyBasketOrder = false;
                    }
                    sMapKey = alert.BasketOrderId.ToString();
                    break;
                case OrderInfo.Line:
                    IsOnlyBasketOrder = false;
                    sMapKey = alert.BasketOrderId.ToString() + "_" + alert.LineOrderId.ToString();
                    break;
                case OrderInfo.SubLine:
                    IsOnlyBasketOrder = false;
                    sMapKey = alert.BasketOrderId.ToString() + "_" + alert.LineOrderId.ToString() + "_" + alert.SubLineOrderId.ToString();
                    break;
                case OrderInfo.CancelBlu:
                    IsOnlyBasketOrder = false;
                    sMapKey = alert.BasketOrderId.ToString();
                    break;
            }
        }

        /// <summary>
        /// Builds sRemoveKey with the same formats as MapKeyGen; CancelBlu has no case here, so for
        /// it sRemoveKey keeps the value it last had.
        /// </summary>
        public void MapKeyRem(OrderInfo orderInfo, BasketOrderParams alert)
        {
            switch (orderInfo)
            {
                case OrderInfo.Blu:
                    sRemoveKey = alert.BasketOrderId.ToString();
                    break;

                case OrderInfo.Line:
                    sRemoveKey = alert.BasketOrderId.ToString() + "_" + alert.LineOrderId.ToString();
                    break;

                case OrderInfo.SubLine:
                    sRemoveKey = alert.BasketOrderId.ToString() + "_" + alert.LineOrderId.ToString() + "_" + alert.SubLineOrderId.ToString();
                    break;
            }
        }

        /// <summary>
        /// Turns an alert into a row keyed by MapKeyGen. For a key already in AccRejBluBooksMgmt it
        /// refreshes owner, quantity, price, soft values, mode and messages on the existing row and
        /// returns null, so the caller gets a row only when a new one was created and mapped. A
        /// null value stored under the key also returns null. A new row also becomes the selected
        /// and displayed row.
        /// </summary>
        public BasketAcceptItemData BasketAcceptItemDataUpdate(BasketOrderParams alert, object lMsg, OrderInfo orderInfo)
        {

            BasketAcceptItemData basketLineOrder = null;
            ScripData scripData = null;
            ShowAssignOption = false;
            MapKeyGen(orderInfo, alert);
            
            if (AccRejBluBooksMgmt.TryGetValue(sMapKey, out basketLineOrder))
            {
                if (basketLineOrder == null)
                    return basketLineOrder;

                // Scrip data is looked up again only when the row lacks it; when the lookup fails,
                // the quantity and price conversions below run with a null scripData.
                if (basketLineOrder.ScripInfo == null)
                {
                    basketLineOrder.ScripInfo = GetMarketWatchItem(basketLineOrder.Exchange, basketLineOrder.TrdSym);
                }
                if (basketLineOrder.ScripInfo != null)
                {
                    scripData = basketLineOrder.ScripInfo.ScripInfo;
                }

                basketLineOrder.BasketOwnerId = alert.BasketOwnerUserId;
                basketLineOrder.QtyToFill = GetDisplayQty(alert.QtyToFill, scripData).ToString();

                // Limit prices go through bluStore.GetBluPriceAmount; any other price type goes
                // through PriceConvertor.ConvertPaisaToRupees with the scrip's data.
                if (alert.PriceType == MilaBex.NorenConstants.LimitPrice)
                {
                    basketLineOrder.PriceToFill = NorenStores.bluStore.GetBluPriceAmount(alert.PriceToFill, scripData).ToString();
                }
                else
                {
                    basketLineOrder.PriceToFill = PriceConvertor.ConvertPaisaToRupees(alert.PriceToFill, scripData).ToString();
                }
                // The ShouldSerialize checks gate optional fields, so the soft reason and soft
                // price change only when the alert reports them.
                if (alert.ShouldSerializeSoftRejReason())
                {
                    basketLineOrder.SoftRejectionReason = alert.SoftRejReason;
                }
                basketLineOrder.oMode = orderInfo;
                basketLineOrder.lMsg = (List<Msg>)lMsg;
                if (alert.ShouldSerializeSoftPrice())
                {
                    basketLineOrder.SoftLimitPrice = NorenStores.bluStore.GetBluPriceValue(alert.SoftPrice, scripData);
                }

                basketLineOrder.sMode = MilaBex.NorenConstants.GetDescription(orderInfo);

                // Returns null for an update even though the existing row was changed in place.
                return null;
               
            }
           
            basketLineOrder = new BasketAcceptItemData();
            basketLineOrder.BasketOrdId = alert.BasketOrderId.ToString();
            basketLineOrder.BasketInitiatorId = alert.BasketInitiatorUserId;
            basketLineOrder.BasketOwnerId = alert.BasketOwnerUserId;
            basketLineOrder.TrdSym = alert.TradingSymbol;
            basketLineOrder.UserId = alert.UserId;
            if (alert.ShouldSerializeSoftPrice())
            {
                basketLineOrder.SoftLimitPrice = NorenStores.bluStore.GetBluPriceValue(alert.SoftPrice, scripData);
            }

            basketLineOrder.TransType = GetUITransType(alert.TransType,alert.ExchSeg);
            basketLineOrder.Exchange = alert.ExchSeg;
            basketLineOrder.CustFirm = alert.CustFirm;
            basketLineOrder.GrabInd = alert.GrabInd;

            if (basketLineOrder.ScripInfo == null)
            {
                // BCD symbols are looked up by symbol alone with an empty exchange; other
                // exchanges use the exchange and symbol pair.
                if (basketLineOrder.Exchange == "BCD")
                {
                    basketLineOrder.ScripInfo = ScripsStore.GetScripBySymbol(basketLineOrder.TrdSym, string.Empty);
                }
                else
                {
                    basketLineOrder.ScripInfo = GetMarketWatchItem(basketLineOrder.Exchange, basketLineOrder.TrdSym);
                }
            }
            if (basketLineOrder.ScripInfo != null)
            {
                scripData = basketLineOrder.ScripInfo.ScripInfo;
            }
            basketLineOrder.QtyToFill = GetDisplayQty(alert.QtyToFill, scripData).ToString();
            if (alert.ShouldSerializeSoftRejReason())
            {
                basketLineOrder.SoftRejectionReason = alert.SoftRejReason;
            }
            if (alert.PriceType == MilaBex.NorenConstants.LimitPrice)
            {
                basketLineOrder.PriceToFill = NorenStores.bluStore.GetBluPriceAmount(alert.PriceToFill, scripData).ToString();
            }
            else
            {
                basketLineOrder.PriceToFill = PriceConvertor.ConvertPaisaToRupees(alert.PriceToFill, scripData).ToString();
            }
            basketLineOrder.AccountId = alert.AcctId;
            basketLineOrder.AcctName = NorenStores.entityStore.GetClientName(basketLineOrder.AccountId);
            basketLineOrder.PriceType = alert.PriceType;
            basketLineOrder.LineOrdId = alert.LineOrderId.ToString();
            basketLineOrder.SubLineOrdId = alert.SubLineOrderId.ToString();
            basketLineOrder.lineOwnerUser = alert.LineOwnerUserId;
            basketLineOrder.SubLineOwner = alert.SubLineOwnerUserId;
            basketLineOrder.ExecMode = alert.ExecutionMode;

            // The alert's Unix time is converted from UTC to UFT_Convertor.INDIAN_ZONE and stored
            // as text; NorenNsecs is kept separately as a string.
            basketLineOrder.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(FromUnixTime(alert.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
            basketLineOrder.NorenNSec = alert.NorenNsecs.ToString();

            basketLineOrder.OrdSrc = alert.OrdSrc;
            basketLineOrder.ExecMode = alert.ExecutionMode;
            basketLineOrder.Remarks = alert.OrdRemarks;
            
            basketLineOrder.BasketLogic = alert.BasketLogic;

            if (alert.ShouldSerializeLineStatus())
            {
                basketLineOrder.LineStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)alert.LineStatus);
            }

            if (alert.ShouldSerializeSubLineStatus())
            {
                basketLineOrder.SubLineStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)alert.SubLineStatus);
            }

            basketLineOrder.BasketStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)alert.BasketStatus);
            basketLineOrder.lMsg = (List<Msg>)lMsg;
            // Drops the first 8 characters of the id text, e.g. 123456789012 gives "9012"; an id
            // shorter than 8 digits throws ArgumentOutOfRangeException.
            basketLineOrder.UIBasketOrdId = alert.BasketOrderId.ToString().Remove(0, 8);

            FillAlgoDetails(basketLineOrder, alert, scripData);

            AcceptRejectBluParams = basketLineOrder;
            // oMode and sMode must be set before SelectedItem, because its setter runs
            // ProcessSeletedBookRecord, which reads the row's oMode for the title and its sMode
            // for VisBluAlertfor1T.
            basketLineOrder.oMode = orderInfo;
            basketLineOrder.sMode = MilaBex.NorenConstants.GetDescription(orderInfo);
            SelectedItem = basketLineOrder;
            
            // IsStockBasketOrder reads sMode, so this has to follow the sMode assignment above.
            basketLineOrder.IsOnlyBasketOrder = IsStockBasketOrder(basketLineOrder.BasketLogic, basketLineOrder);

            AcceptRejectBack = AcceptRejectBluParams.TransType == MilaBex.NorenConstants.BuyText ? WinBuyBack : WinSellBack;

            // TryAdd leaves an existing entry in place; known keys already returned through the
            // update branch above.
            AccRejBluBooksMgmt.TryAdd(sMapKey, basketLineOrder);

            return basketLineOrder;
        }

        /// <summary>
        /// Adds rows to BasketsList in one batch while the grid's data updates are suspended;
        /// EndDataUpdate sits in finally so the grid resumes even if adding throws. An empty list
        /// does nothing. With StartTimerAndOpenWindow set, filters are cleared, the title follows
        /// the last row's mode, and assignment is offered when the list holds exactly one row; this
        /// method itself starts no timer and opens no window.
        /// </summary>
        public void AcceptRejectBasketOrder(List<BasketAcceptItemData> basketOrd, bool StartTimerAndOpenWindow)
        {
            if (basketOrd.Count > 0)
            {
                AcceptRejectWndView.gridControl.BeginDataUpdate();

                try
                {
                    BasketsList.BeginUpdate();

                    BasketsList.AddItems(basketOrd);

                    BasketsList.EndUpdate();
                }
                finally
                {
                    AcceptRejectWndView.gridControl.EndDataUpdate();

                    if (StartTimerAndOpenWindow)
                    {
                        RemoveBasketSearchFilters();

                        BasketAcceptItemData bookItem = BasketsList.LastOrDefault();

                        UButtonEnabled(bookItem.oMode);

                        if (BasketsList.Count == 1)
                        {
                            ShowAssignOption = IsAssignEnabled(BasketsList[0], BasketsList[0].oMode);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Guard for OpenAcceptRejectionWindow, set true by OpenWindow after a launch.
        /// </summary>
        public bool _windowRequested
        {
            get => _windowRequestedFlag; set
            {
                if (_windowRequestedFlag == value)
                    return;

                SetProperty(ref _windowRequestedFlag, value);
            }
        }


        /// <summary>
        /// Returns at once while _windowRequested is true; otherwise OpenWindow runs later on the
        /// UI thread and decides there whether to launch. Several calls made before OpenWindow runs
        /// can each post a request, since the flag is set only inside OpenWindow.
        /// </summary>
        public void OpenAcceptRejectionWindow()
        {
            if (_windowRequested)
                return;

            // Invoke the OpenWindow method on the UI thread
            Application.Current.Dispatcher.BeginInvoke(new Action(OpenWindow));
        }

        /// <summary>
        /// Empties the grid list only; AccRejBluBooksMgmt keeps its entries, so a later alert with
        /// a known key is treated as an update and BasketAcceptItemDataUpdate returns null for it.
        /// </summary>
        public void ClearBaskets()
        {
            if (BasketsList.Count > 0)
            {
                BasketsList.Clear();
            }
        }

        /// <summary>
        /// True only when the given BasketLogic is BasketLogic1, the row's OrdSrc is OrderSource2
        /// and the row's sMode is the Blu description, so a cancel request for the same basket is
        /// never basket-only.
        /// </summary>
        public bool IsStockBasketOrder(string OrderSource,BasketAcceptItemData BluBook)
        {
            bool IsStockBasketOrder = false;

            if (OrderSource == MilaBex.NorenConstants.BasketLogic1 && BluBook.OrdSrc == MilaBex.NorenConstants.OrderSource2 && BluBook.sMode == MilaBex.NorenConstants.GetDescription(OrderInfo.Blu) )
            {
                IsStockBasketOrder = true;
            }
            else
            {
                IsStockBasketOrder = false;
            }

            return IsStockBasketOrder;
        }

        /// <summary>
        /// Drops the row for the broadcast's basket id from the grid list whatever orderInfo says,
        /// and leaves the map entry. The timer stops when the list is empty, but the window is not
        /// closed here.
        /// </summary>
        public void RemoveBroadcastBasket(BluBroadcastParams broadcast, OrderInfo orderInfo)
        {
            BasketAcceptItemData record = null;

            sRemoveKey = broadcast.BasketOrderId.ToString();

            // Both conditions are checked, so a key whose row already left the list is ignored.
            if (AccRejBluBooksMgmt.TryGetValue(sRemoveKey, out record) && BasketsList.Contains(record))
            {
                BasketsList.Remove(record);
            }

            if (BasketsList.Count == 0 && NorenStores.bluStore.notificationtimer.IsEnabled)
            {
                NorenStores.bluStore.notificationtimer.Stop();
            }
        }

        /// <summary>
        /// Removes the row for an alert from both the list and the map using MapKeyRem's key. When
        /// the list is empty the timer stops and, if the NorenWindows accept-reject window is
        /// visible, AcceptRejectWndView is closed.
        /// </summary>
        public void RemoveBasketOrder(BasketOrderParams alert, OrderInfo orderInfo)
        {
            BasketAcceptItemData record = null;

            MapKeyRem(orderInfo, alert);

            if (AccRejBluBooksMgmt.TryGetValue(sRemoveKey, out record))
            {
                if (BasketsList.Contains(record))
                {
                    BasketsList.Remove(record);
                }

                AccRejBluBooksMgmt.Remove(sRemoveKey);
            }

            if (BasketsList.Count == 0)
            {
                if (NorenStores.bluStore.notificationtimer.IsEnabled)
                {
                    NorenStores.bluStore.notificationtimer.Stop();
                }

                if (NorenStores.NorenWindows.acceptRejectWindow != null && NorenStores.NorenWindows.acceptRejectWindow.IsVisible)
                {
                    AcceptRejectWndView.Close();
                }
            }
        }

        /// <summary>
        /// Thin wrapper over ScripsStore.GetByTradingSymbol, which BasketAcceptItemDataUpdate uses
        /// for non-BCD lookups.
        /// </summary>
        private MarketWatchItem GetMarketWatchItem(string exchange, string tradingSymbol)
        {
            return ScripsStore.GetByTradingSymbol(exchange, tradingSymbol);
        }

        /// <summary>
        /// Launches the window in the current oMode only when rows exist, then clears grid filters
        /// so every row shows.
        /// </summary>
        public void ShowAcceptRejectWindow()
        {
            if (BasketsList.Count > 0)
            {
                UFT_Invoker.LaunchAcceptRejectWindow(oMode, null);

                RemoveBasketSearchFilters();
            }
        }

        /// <summary>
        /// Narrows the grid to rows whose BasketLogic equals BasketLogic1 and, for Blu or
        /// CancelBlu, whose sMode equals that mode's description; other modes leave the sMode
        /// filter unchanged. RemoveBasketSearchFilters clears these values.
        /// </summary>
        public void OrderTypeBlu(OrderInfo Mode)
        {
            AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.BasketLogic)].AutoFilterCriteria = ClauseType.Equals;
            AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.BasketLogic)].AutoFilterValue = MilaBex.NorenConstants.BasketLogic1;

            switch (Mode)
            {
                case OrderInfo.Blu:
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterCriteria = ClauseType.Equals;
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterValue = MilaBex.NorenConstants.GetDescription(OrderInfo.Blu);
                    break;
                case OrderInfo.CancelBlu:
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterCriteria = ClauseType.Equals;
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterValue = MilaBex.NorenConstants.GetDescription(OrderInfo.CancelBlu);
                    break;
            }
        }

        /// <summary>
        /// Sets the BasketLogic column to the IsNullOrEmpty criterion and a grid FilterString made
        /// by joining OrderSource5 and OrderSource7 with an OrdSrc inequality fragment, then
        /// applies the same sMode filter as OrderTypeBlu.
        /// </summary>
        public void OrderTypeCancelBlu(OrderInfo Mode)
        {
            List<string> order = new List<string>();

            order.Add(MilaBex.NorenConstants.OrderSource5);
            order.Add(MilaBex.NorenConstants.OrderSource7);

            AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.BasketLogic)].AutoFilterCriteria = ClauseType.IsNullOrEmpty;
            AcceptRejectWndView.gridControl.FilterString = string.Join(@"' &&  [" + nameof(BasketAcceptItemData.OrdSrc) + "] != '",order);

            switch (Mode)
            {
                case OrderInfo.Blu:
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterCriteria = ClauseType.Equals;
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterValue = MilaBex.NorenConstants.GetDescription(OrderInfo.Blu);
                    break;
                case OrderInfo.CancelBlu:
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterCriteria = ClauseType.Equals;
                    AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterValue = MilaBex.NorenConstants.GetDescription(OrderInfo.CancelBlu);
                    break;
            }
        }

        /// <summary>
        /// Equality auto-filter on the OrdSrc column with the given text.
        /// </summary>
        public void OrderTypeLine(string strCriteria)
        {
            AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.OrdSrc)].AutoFilterCriteria = ClauseType.Equals;
            AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.OrdSrc)].AutoFilterValue = strCriteria;
        }

        /// <summary>
        /// Clears the three column filter values and the FilterString; the criteria set earlier
        /// stay on the columns. Does nothing before SetWindow.
        /// </summary>
        public void RemoveBasketSearchFilters()
        {
            if (AcceptRejectWndView != null)
            {
                AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.BasketLogic)].AutoFilterValue = string.Empty;
                AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.sMode)].AutoFilterValue = string.Empty;
                AcceptRejectWndView.gridControl.Columns[nameof(BasketAcceptItemData.OrdSrc)].AutoFilterValue = string.Empty;

                AcceptRejectWndView.gridControl.FilterString = string.Empty;
            }
        }

        /// <summary>
        /// Opens the window for one book record looked up by its basket id. Returns false when the
        /// id is not mapped, is mapped to null, or BasketsList is empty. Otherwise it shows that
        /// row, launches the window, either filters with the row's UIBasketOrdId or clears filters,
        /// and offers assignment only if exactly one row is then visible and passes
        /// IsAssignEnabled.
        /// </summary>
        public bool AcceptRejectBook(OrderInfo Mode, BluBookItem recToManage, bool FilterSelectedBook)
        {
            BasketAcceptItemData record = null;

            RemoveBasketSearchFilters();

            IsBluBookInvoke = true;
            ShowAssignOption = false;

            if (AccRejBluBooksMgmt.TryGetValue(recToManage.BasketOrdId, out record))
            {
                if (record == null)
                {
                    return false;
                }
                else
                {
                    AcceptRejectBluParams = record;
                    AcceptRejectBack = AcceptRejectBluParams.TransType == MilaBex.NorenConstants.BuyText ? WinBuyBack : WinSellBack;

                    if (BasketsList.Count > 0)
                    {
                        UFT_Invoker.LaunchAcceptRejectWindow(Mode, null);

                        if (FilterSelectedBook)
                        {
                            OrderTypeLine(record.UIBasketOrdId);
                        }
                        else
                        {
                            RemoveBasketSearchFilters();
                        }

                        ShowAssignOption = AcceptRejectWndView.gridControl.VisibleItems.Count == 1 &&
                            IsAssignEnabled((BasketAcceptItemData)AcceptRejectWndView.gridControl.VisibleItems[0], OrderInfo.Blu);

                        return true;
                    }
                    else if (BasketsList.Count == 0)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows basket requests through the OrderTypeBlu filter. If the filter leaves no rows,
        /// filters are cleared and an information box shows instead of the window, yet the result
        /// is still true; false comes only from an empty BasketsList. ShowAssignOption is then
        /// computed against whatever the grid shows.
        /// </summary>
        public bool AcceptRejectBookBlu(OrderInfo Mode)
        {
            IsBluBookInvoke = true;
            ShowAssignOption = false;
            RemoveBasketSearchFilters();

            if (BasketsList.Count > 0)
            {
                OrderTypeBlu(Mode);

                if (AcceptRejectWndView.gridControl.VisibleItems.Count > 0)
                {
                    UFT_Invoker.LaunchAcceptRejectWindow(Mode, null);
                }
                else
                {
                    RemoveBasketSearchFilters();

                    ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders In Last 3 Mins Not Found.", IconType.INFORMATION);
                }

                ShowAssignOption = AcceptRejectWndView.gridControl.VisibleItems.Count == 1 &&
                    IsAssignEnabled((BasketAcceptItemData)AcceptRejectWndView.gridControl.VisibleItems[0], OrderInfo.Blu);
                       
                return true;
            }
            else if (BasketsList.Count == 0)
            {
                ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders Not Found.", IconType.INFORMATION);
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same flow as AcceptRejectBookBlu but with the OrderTypeCancelBlu filter, and
        /// ShowAssignOption is not touched.
        /// </summary>
        public bool AcceptRejectBookCancelBlu(OrderInfo Mode)
        {
            IsBluBookInvoke = true;
            RemoveBasketSearchFilters();

            if (BasketsList.Count > 0)
            {
                OrderTypeCancelBlu(Mode);

                if (AcceptRejectWndView.gridControl.VisibleItems.Count > 0)
                {
                    UFT_Invoker.LaunchAcceptRejectWindow(Mode, null);
                }
                else
                {
                    RemoveBasketSearchFilters();

                    ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders In Last 3 Mins Not Found.", IconType.INFORMATION);
                }

                return true;
            }
            else if (BasketsList.Count == 0)
            {
                ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders Not Found.", IconType.INFORMATION);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the window for a line or sub-line from a line book; any Mode other than Line is
        /// treated as sub-line. The logged-in user must own the line or sub-line, otherwise a
        /// warning shows and nothing opens. A matching row becomes the displayed one; the window
        /// launches whenever rows exist, even if the key was not found, and filters are then
        /// cleared.
        /// </summary>
        public void AcceptRejectLine(OrderInfo Mode,LineBookItem masterLine)
        {
            BasketAcceptItemData record = null;

            IsBluBookInvoke = true;

            string map_key = string.Empty;

            if (Mode == OrderInfo.Line)
            { 
                map_key = masterLine.BasketOrdId + "_" + masterLine.LineOrdId;

                if (masterLine.LineOwnUserId != NorenStores.userData.LoggedInUser)
                {
                    ShowMessageBox(this.AcceptRejectWndView, "UFT TRADER", "Logged in User Can't Process Selected Order.. Masked..!", IconType.WARNING);
                    return;
                }
            }
            else
            {
                map_key = masterLine.BasketOrdId + "_" + masterLine.LineOrdId + "_" + masterLine.SubLineOrdId;

                if (masterLine.SubLineOwnUserId != NorenStores.userData.LoggedInUser)
                {
                    ShowMessageBox(this.AcceptRejectWndView, "UFT TRADER", "Logged in User Can't Process Selected Order.. Masked...!", IconType.WARNING);
                    return;
                }
            }

            if (AccRejBluBooksMgmt.TryGetValue(map_key, out record))
            {
                if (record == null)
                {
                    return;
                }
                else
                {
                    AcceptRejectBluParams = record;
                    AcceptRejectBack = AcceptRejectBluParams.TransType == MilaBex.NorenConstants.BuyText ? WinBuyBack : WinSellBack;
                }
            }

            if (BasketsList.Count > 0)
            {

                UFT_Invoker.LaunchAcceptRejectWindow(Mode, null);

                RemoveBasketSearchFilters();
            }

            return;
        }

        /// <summary>
        /// Void variant of AcceptRejectBookBlu with the same filter and messages and no change to
        /// ShowAssignOption; after a launch it returns straight away, so the filters stay applied.
        /// </summary>
        public void AcceptRejectBookDel(OrderInfo Mode)
        {
            IsBluBookInvoke = true;
            RemoveBasketSearchFilters();

            if (BasketsList.Count > 0)
            {
                OrderTypeBlu(Mode);

                if (AcceptRejectWndView.gridControl.VisibleItems.Count > 0)
                {
                    UFT_Invoker.LaunchAcceptRejectWindow(Mode, null);
                    return;
                }

                RemoveBasketSearchFilters();

                ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders In Last 3 Mins Not Found.", IconType.INFORMATION);

                return;
            }

            ShowMessageBox(null, "NO ORDERS FOUND.", "Basket (or) Allocation Buildler Orders Not Found.", IconType.INFORMATION);
        }

        /// <summary>
        /// Returns the row stored under the key, or null when the key is absent or mapped to null;
        /// a null key throws ArgumentNullException from the dictionary.
        /// </summary>
        public BasketAcceptItemData GetInfo(string idMapKey) 
        {

            if (AccRejBluBooksMgmt.ContainsKey(idMapKey))
            {
                return AccRejBluBooksMgmt[idMapKey];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removes a row only while it is still in BasketsList, then drops the map entry keyed by
        /// its BasketOrdId; a row already gone from the list keeps its map entry.
        /// </summary>
        public void RemoveItems(BasketAcceptItemData alert)
        {
            if (BasketsList.Contains(alert))
            {
                BasketsList.Remove(alert);

                AccRejBluBooksMgmt.Remove(alert.BasketOrdId);
            }
        }

        /// <summary>
        /// Decides whether a basket alert needs manual handling: true keeps it, false means it was
        /// answered here or grabbing is refused. A non-grab alert whose initiator is also its owner
        /// and whose OrdSrc is OrderSource1 is accepted at once through SendAlertResponse; while
        /// connected, UFT_Helper.acmb is also queued on the UI thread for it. Grab alerts return
        /// IsGrabAllowed in both connection states.
        /// </summary>
        public bool IsUserOwner(BasketOrderParams alert, object lMsg)
        {
            if (NorenStores.AppStatus == AppStatus.ApplicationConnected)
            {
                if (alert.GrabInd)
                {
                    return IsGrabAllowed(alert);
                }

                if (!alert.GrabInd && alert.BasketInitiatorUserId == alert.BasketOwnerUserId &&
                    alert.OrdSrc == MilaBex.NorenConstants.OrderSource1)
                {
                    NorenStores.acceptRejectViewModel.SendAlertResponse(alert, lMsg);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => UFT_Helper.acmb(alert)));
                    return false;
                }

                return true;
            }

            if (!alert.GrabInd)
            {
                if (alert.BasketInitiatorUserId == alert.BasketOwnerUserId &&
                    alert.OrdSrc == MilaBex.NorenConstants.OrderSource1)
                {
                    NorenStores.acceptRejectViewModel.SendAlertResponse(alert, lMsg);
                    return false;
                }
            }
            else
            {
                return IsGrabAllowed(alert);
            }

            return true;

            // Dealers and managers may grab only orders on accounts they hold. Grabbing is open to
            // everyone unless "Grab" is in RestrictedItems, and then only the initiator may grab.
            bool IsGrabAllowed(BasketOrderParams grabAlert)
            {
                if (NorenStores.userData.UserPrivilege == UserPrev.Dealer || NorenStores.userData.UserPrivilege == UserPrev.Manager)
                {
                    if (NorenStores.entityStore.GetClientInfo(grabAlert.AcctId) == null)
                    {
                        return false;
                    }
                }

                if (!NorenStores.userData.RestrictedItems.Contains("Grab"))
                {
                    return true;
                }

                if (grabAlert.BasketInitiatorUserId == NorenStores.userData.LoggedInUser)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Cancel version: the auto-approve test compares the initiator with the alert's UserId
        /// rather than the owner. Auto-approved alerts return false in either connection state, and
        /// grab alerts always return true.
        /// </summary>
        public bool IsUserOwnerCancel(BasketOrderParams alert, object lMsg)
        {
            if (NorenStores.AppStatus == AppStatus.ApplicationConnected)
            {
                if (!alert.GrabInd)
                {
                    if (alert.BasketInitiatorUserId == alert.UserId && alert.OrdSrc == MilaBex.NorenConstants.OrderSource1)
                    {
                        NorenStores.acceptRejectViewModel.SendCancelApproveResponse(alert, lMsg);
                        return false;
                    }

                    return true;
                }
            }
            else if (!alert.GrabInd && alert.BasketInitiatorUserId == alert.UserId && alert.OrdSrc == MilaBex.NorenConstants.OrderSource1)
            {
                NorenStores.acceptRejectViewModel.SendCancelApproveResponse(alert, lMsg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Line version: while connected, an alert whose basket owner is also the line owner is
        /// accepted at once with acmb queued, returning false. When disconnected, or for a null
        /// alert, the result is always true.
        /// </summary>
        public bool IsUserOwnerLine(BasketOrderParams alert, object lMsg)
        {
            if (NorenStores.AppStatus == AppStatus.ApplicationConnected && alert != null)
            {
                if (alert.BasketOwnerUserId == alert.LineOwnerUserId)
                {
                    NorenStores.acceptRejectViewModel.SendAlertResponseForLineOrder(alert, lMsg);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => UFT_Helper.acmb(alert)));
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Appends one label and value pair to order.AlgoData unless the text is null, empty or
        /// exactly "0"; text such as "0.00" still gets a row. The direction flags are stored only
        /// when IsISIcon is true.
        /// </summary>
        public void AddAlgoDetail(BasketAcceptItemData order, ALgoDetails BluParam, string fieldName, string Display, 
            bool IsISIcon, bool ISFlipper, bool OldState)
        {
            if (String.IsNullOrEmpty(Display) || Display == "0")
            {
                return;
            }
            BluParam.FieldName = fieldName;
            BluParam.OldValue = Display;
            BluParam.IsISIconVisible = IsISIcon;
            if (BluParam.IsISIconVisible)
            {
                BluParam.PriceModUpDown = ISFlipper;
                BluParam.PriceModUpDownOld = OldState;
            }
            order.AlgoData.Add(BluParam);
        }

        /// <summary>
        /// Builds the algo detail list from the alert. When Algoexecfixraw is present it adds rows
        /// field by field, with prices run through PriceConvertor and percentages rounded, then
        /// returns; only when it is absent is the external algo name used. Optional fields are
        /// added only when their ShouldSerialize check passes, and values that read "0" are dropped
        /// by AddAlgoDetail.
        /// </summary>
        public void FillAlgoDetails(BasketAcceptItemData order, BasketOrderParams alert, ScripData scripData)
        {
            var algo = alert.Algoexecfixraw;

            if (algo != null)
            {
                (string, string) algoTokens = DataValidator.GetTokenizedString(algo.AlgoName);
                order.algoexec = alert.Algoexec;

                AddAlgoDetail(order, new ALgoDetails(), "Algo Name", algoTokens.Item1, false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Algo Type", algoTokens.Item2, false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Max Order Qty", algo.MaxOrdQty.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Block Order Qty", algo.BlockOrdQty.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Algo Qty", algo.QtyToFill.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Max Block Order Qty", algo.MaxBlockOrdQty.ToString(), false, false, false);

                // With a price spread the base is shown converted as "Base Price"; without one it
                // is shown raw as "Base Value".
                if (algo.ShouldSerializePriceSpread())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Base Price", PriceConvertor.ConvertPaisaToRupees(algo.BasePrice, scripData).ToString(), false, false, false);
                }
                else
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Base Value", algo.BasePrice.ToString(), false, false, false);
                }

                AddAlgoDetail(order, new ALgoDetails(), "Get It Done Price", PriceConvertor.ConvertPaisaToRupees(algo.GetItDonePrice, scripData).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Get It Done Price 2", PriceConvertor.ConvertPaisaToRupees(algo.GetItDonePrice2, scripData).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Price Spread", PriceConvertor.ConvertPaisaToRupees((long)algo.PriceSpread, scripData).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Trigger Price", PriceConvertor.ConvertPaisaToRupees(algo.TriggerPrice, scripData).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Pause Qty", algo.PauseQty.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Threshold %", PriceConvertor.DecimalRoundOff(algo.ThresholdPerc).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Disc Qty %", PriceConvertor.DecimalRoundOff(algo.DiscQtyPerc).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Qty To Fill", alert.QtyToFill.ToString(), false, false, false);

                if (alert.PriceType == MilaBex.NorenConstants.LimitPrice)
                {
                    if (alert.PriceToFill == long.MinValue || alert.PriceToFill == long.MaxValue || alert.PriceToFill == 0)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Price", "0", false, false, false);
                    }
                }
                else
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Price", PriceConvertor.ConvertPaisaToRupees(alert.PriceToFill, scripData).ToString(), false, false, false);
                }

                // The label depends on whether a price change direction was sent; the value is
                // PovPerc either way.
                if (algo.ShouldSerializePriceChangeDir())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Price Change POV %", PriceConvertor.DecimalRoundOff(algo.PovPerc).ToString(), false, false, false);
                }
                else
                {
                    AddAlgoDetail(order, new ALgoDetails(), "POV %", PriceConvertor.DecimalRoundOff(algo.PovPerc).ToString(), false, false, false);
                }

                AddAlgoDetail(order, new ALgoDetails(), "Max POV", PriceConvertor.DecimalRoundOff(algo.MaxPov).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Min POV", PriceConvertor.DecimalRoundOff(algo.MinPov).ToString(), false, false, false);
                // These four rows and Index Price show the direction icon, with the matching
                // direction flag as its state.
                AddAlgoDetail(order, new ALgoDetails(), "Price Change %", PriceConvertor.DecimalRoundOff(algo.PriceChangePerc).ToString(), true, algo.PriceChangeDir, false);
                AddAlgoDetail(order, new ALgoDetails(), "Modify Participation %", PriceConvertor.DecimalRoundOff(algo.ModifyPartcPerc).ToString(), true, algo.ModifyDir, false);
                AddAlgoDetail(order, new ALgoDetails(), "Price Change % 2", PriceConvertor.DecimalRoundOff(algo.PriceChangePerc2).ToString(), true, algo.PriceChangeDir2, false);
                AddAlgoDetail(order, new ALgoDetails(), "Modify Participation % 2", PriceConvertor.DecimalRoundOff(algo.ModifyPartcPerc2).ToString(), true, algo.ModifyDir2, false);
                AddAlgoDetail(order, new ALgoDetails(), "Get It Done Participation %", PriceConvertor.DecimalRoundOff(algo.GetItDonePricePartcPerc).ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Start Time", NorenStores.bluStore.FormatTime(algo.StartTime), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "End Time", NorenStores.bluStore.FormatTime(algo.EndTime), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Liquidity Qty", algo.LiquidityQty.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Offset Qty", algo.OffsetQty.ToString(), false, false, false);
                AddAlgoDetail(order, new ALgoDetails(), "Fixed Price", PriceConvertor.ConvertPaisaToRupees(algo.FixedPrice, scripData).ToString(), false, false, false);

                if (algo.ShouldSerializeMktType())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Market Type", NorenStores.bluStore.GetMarketTypeName(algo.MktType), false, false, false);
                }

                // At most three bands and three speeds are shown; extra entries are ignored and a
                // shorter list yields fewer rows.
                if (algo.PriceBands != null)
                {
                    if (algo.PriceBands.Count >= 1)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Band 1 Low", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[0].Low, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 1 High", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[0].High, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 1 %", PriceConvertor.DecimalRoundOff(algo.PriceBands[0].Perc).ToString(), false, false, false);
                    }
                    if (algo.PriceBands.Count >= 2)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Band 2 Low", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[1].Low, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 2 High", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[1].High, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 2 %", PriceConvertor.DecimalRoundOff(algo.PriceBands[1].Perc).ToString(), false, false, false);
                    }
                    if (algo.PriceBands.Count >= 3)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Band 3 Low", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[2].Low, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 3 High", PriceConvertor.ConvertPaisaToRupees(algo.PriceBands[2].High, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 3 %", PriceConvertor.DecimalRoundOff(algo.PriceBands[2].Perc).ToString(), false, false, false);
                    }
                }

                if (algo.PriceBandSpeeds != null)
                {
                    if (algo.PriceBandSpeeds.Count >= 1)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Speed 1 Value", PriceConvertor.ConvertPaisaToRupees(algo.PriceBandSpeeds[0].Value, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 1 %", PriceConvertor.DecimalRoundOff(algo.PriceBandSpeeds[0].Perc).ToString(), false, false, false);
                    }
                    if (algo.PriceBandSpeeds.Count >= 2)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Speed 2 Value", PriceConvertor.ConvertPaisaToRupees(algo.PriceBandSpeeds[1].Value, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 2 %", PriceConvertor.DecimalRoundOff(algo.PriceBandSpeeds[1].Perc).ToString(), false, false, false);
                    }
                    if (algo.PriceBandSpeeds.Count >= 3)
                    {
                        AddAlgoDetail(order, new ALgoDetails(), "Speed 3 Value", PriceConvertor.ConvertPaisaToRupees(algo.PriceBandSpeeds[2].Value, scripData).ToString(), false, false, false);
                        AddAlgoDetail(order, new ALgoDetails(), "Band 3 %", PriceConvertor.DecimalRoundOff(algo.PriceBandSpeeds[2].Perc).ToString(), false, false, false);
                    }
                }

                if (algo.ShouldSerializeIndexToken())
                {
                    // The Index row shows the SymbolName of the scrip found by the index exchange
                    // segment and token.
                    MarketWatchItem indexScrip = ScripsStore.GetByToken(algo.IndexExchSeg, algo.IndexToken);
                    AddAlgoDetail(order, new ALgoDetails(), "Index", indexScrip.SymbolName, false, false, false);
                }
                if (algo.ShouldSerializeIndexPrice())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Index Price", PriceConvertor.ConvertPaisaToRupees(algo.IndexPrice, scripData).ToString(), true, algo.PriceChangeDir, false);
                }
                if (algo.ShouldSerializePausePrice())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Pause Price", PriceConvertor.ConvertPaisaToRupees(algo.PausePrice, scripData).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeMaxPovPrice())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Max POV Price", PriceConvertor.ConvertPaisaToRupees(algo.MaxPovPrice, scripData).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeMaxPovPerc2())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Max POV % 2", PriceConvertor.DecimalRoundOff(algo.MaxPovPerc2).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeMaxPovPerc())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Max POV %", PriceConvertor.DecimalRoundOff(algo.MaxPovPerc).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeArrivalPricePerc())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Arrival Price %", PriceConvertor.DecimalRoundOff(algo.ArrivalPricePerc).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeDistribution())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Distribution", algo.Distribution.ToString(), false, false, false);
                }
                if (algo.ShouldSerializeMaxOrdValue())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "Max Order Value", PriceConvertor.ConvertPaisaToRupees(algo.MaxOrdValue, scripData).ToString(), false, false, false);
                }
                if (algo.ShouldSerializeEndtimeSec())
                {
                    AddAlgoDetail(order, new ALgoDetails(), "End Time Sec", algo.EndtimeSec.ToString(), false, false, false);
                }

                // Passthrough is read only when set and containing an underscore; it is split on
                // '|', the first two segments are scanned for known keys, and the "key=" text is
                // removed for display. Example: "stopdir=x_y|slicetype2=z" gives Stop Direction
                // "x_y" and Stop Slice Type 2 "z".
                if (algo.ShouldSerializePassthrough() && algo.Passthrough.Contains("_"))
                {
                    List<string> orderLines = algo.Passthrough.Split('|').ToList();
                    if (orderLines.Count > 0)
                    {
                        if (orderLines[0].Contains("maxpovqtyperc"))
                        {
                            AddAlgoDetail(order, new ALgoDetails(), "Max POV Qty % On Stop", orderLines[0].Replace("maxpovqtyperc=", string.Empty), false, false, false);
                        }
                        if (orderLines[0] != null && orderLines[0].Contains("stopdir"))
                        {
                            AddAlgoDetail(order, new ALgoDetails(), "Stop Direction", orderLines[0].Replace("stopdir=", string.Empty), false, false, false);
                        }
                        if (orderLines[0] != null && orderLines[0].Contains("slicetype2"))
                        {
                            AddAlgoDetail(order, new ALgoDetails(), "Stop Slice Type 2", orderLines[0].Replace("slicetype2=", string.Empty), false, false, false);
                        }
                        if (orderLines.Count > 1 && orderLines[1].Contains("stopdir"))
                        {
                            AddAlgoDetail(order, new ALgoDetails(), "Stop Direction", orderLines[1].Replace("stopdir=", string.Empty), false, false, false);
                        }
                        if (orderLines.Count > 1 && orderLines[1].Contains("slicetype2"))
                        {
                            AddAlgoDetail(order, new ALgoDetails(), "Stop Slice Type 2", orderLines[1].Replace("slicetype2=", string.Empty), false, false, false);
                        }
                    }
                }

                AddAlgoDetail(order, new ALgoDetails(), "Offset %", PriceConvertor.DecimalRoundOff(algo.OffsetPerc).ToString(), false, false, false);
                return;
            }

            // Reached only without Algoexecfixraw; the external algo's name and source are joined
            // with an underscore into AlgoName and shown as its own row.
            if (alert.Extalgoexec != null)
            {
                order.AlgoName = alert.Extalgoexec.AlgoName + "_" + alert.Extalgoexec.AlgoSource;
                AddAlgoDetail(order, new ALgoDetails(), "Algo Name", order.AlgoName, false, false, false);
            }
        }

        /// <summary>
        /// Command handlers: each forwards to the matching public method with no extra logic.
        /// </summary>
        private void OnAcceptBasket()
        {
            AcceptBasket();
        }

        private void OnAssignBasket()
        {
            SendAssignBookResponse();
        }

        private void OnRejectBasket()
        {
            RejectBook();
        }

        private void OnSelectAll()
        {
            CheckAll(true);
        }

        private void OnUnSelectAll()
        {
            CheckAll(false);
        }

        private void OnSelectOrderToggle()
        {
            SelectOrderToggle();
        }

        /// <summary>
        /// Runs on the UI thread; launches in Blu mode only when the window is hidden and the main
        /// window has loaded, and only then sets _windowRequested, so otherwise the flag stays
        /// false and a later call can try again.
        /// </summary>
        private void OpenWindow()
        {
            if (!AcceptRejectWndView.IsVisible && NorenStores.NorenWindows.mainWindow?.IsLoaded == true)
            {
                UFT_Invoker.LaunchAcceptRejectWindow(OrderInfo.Blu, null);
                _windowRequested = true;
            }
        }
    }
}
