using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MutualFundPlugin
{
    /// <summary>
    /// Class which holds implementation and control logic for Mutual Fund Book
    /// and corresponding SIP Book
    /// </summary>
    public class ViewMFOrderBookMain : BaseViewModel
    {
        private SyreVex.RelayCommand _cmdModifyOrder;
        private SyreVex.RelayCommand _cmdCancelOrder;
        /// <summary>
        /// refers to window object of Order Book
        /// </summary>
        private MFOrderBook targetWin;
        public bool _isvisibleprev = true;
        /// <summary>
        /// Document associated with Normal Order Book
        /// </summary>
        public MFOrderNormalBook docNormalBook;
        /// <summary>
        /// Document associated with SIP Order Book
        /// </summary>
        public MFOrderSipBook docSipBook;
        private SyreVex.RelayCommand _cmdRefreshMFOrders;
        private string _accountId;
        private string _prevseectedaccount;
        private RelayCommand _cmdSipOrder;
        private SyreVex.RelayCommand _cmdClearFilters;
        /// <summary>
        /// Constructor function for ViewMFOrderBookMain
        /// </summary>
        public ViewMFOrderBookMain()
        {
            cmdModifyOrder = new SyreVex.RelayCommand(() => ModifyOrder());
            cmdCancelOrder = new SyreVex.RelayCommand(() => CancelOrder());
            cmdRefreshOrder = new SyreVex.RelayCommand(() => RefreshMFOrders());
            cmdSipOrder = new RelayCommand(() => InvokeSipWin());
            cmdClearFilters = new SyreVex.RelayCommand(() => ClearFilters());
        }

        /// <summary>
        /// common  event to modify MF / XSIP orders
        /// </summary>
        public RelayCommand cmdModifyOrder
        {
            get => this._cmdModifyOrder;

            set
            {
                if (object.Equals(this._cmdModifyOrder, value))
                    return;
                this._cmdModifyOrder = value;
                this.OnPropertyChanged(nameof(cmdModifyOrder));
            }
        }
        /// <summary>
        /// common event to cancel MF / XSIP orders
        /// </summary>
        public RelayCommand cmdCancelOrder
        {
            get => this._cmdCancelOrder;

            set
            {
                if (object.Equals(this._cmdCancelOrder, value))
                    return;
                this._cmdCancelOrder = value;
                this.OnPropertyChanged(nameof(cmdCancelOrder));
            }
        }

        /// <summary>
        /// event invoked by clicking refresh button
        /// </summary>
        public RelayCommand cmdRefreshOrder
        {
            get => this._cmdRefreshMFOrders;

            set
            {
                if (object.Equals(this._cmdRefreshMFOrders, value))
                    return;
                this._cmdRefreshMFOrders = value;
                this.OnPropertyChanged(nameof(cmdRefreshOrder));
            }
        }
        /// <summary>
        /// event to invoke window sip order placing
        /// </summary>
        public RelayCommand cmdSipOrder
        {
            get => this._cmdSipOrder;

            set
            {
                if (object.Equals(this._cmdSipOrder, value))
                    return;
                this._cmdSipOrder = value;
                this.OnPropertyChanged(nameof(cmdSipOrder));
            }
        }

        /// <summary>
        /// event invoked by clicking clear filter button
        /// </summary>
        public RelayCommand cmdClearFilters 
        {
            get => this._cmdClearFilters;
            set
            {
                if (object.Equals(this._cmdClearFilters, value))
                    return;
                this._cmdClearFilters = value;
                this.OnPropertyChanged(nameof(cmdClearFilters));
            }
        }


        /// <summary>
        /// Makes the orderbook panel visible 
        /// </summary>
        public bool IsVisiblePrev
        {
            get => this._isvisibleprev;

            set
            {
                if (this._isvisibleprev == value)
                    return;
                this._isvisibleprev = value;
                this.OnPropertyChanged(nameof(IsVisiblePrev));
            }
        }
        /// <summary>
        /// Account id of selected client id from AUL / ClientSearchBox
        /// </summary>
        public string AccountId
        {
            get => this._accountId;

            set
            {
                if (string.Equals(this._accountId, value, StringComparison.Ordinal))
                    return;
                this._accountId = value;
                this.OnPropertyChanged(nameof(AccountId));
            }
        }
        /// <summary>
        /// refers to the account id which was previously selected
        /// in case of change in accountid , order store map will be cleared
        /// </summary>
        public string PrevSeectedAccount
        {
            get => this._prevseectedaccount;

            set
            {
                if (string.Equals(this._prevseectedaccount, value, StringComparison.Ordinal))
                    return;
                this._prevseectedaccount = value;
                this.OnPropertyChanged(nameof(PrevSeectedAccount));
            }
        }
        /// <summary>
        /// Function to initialize docs for Mutual Fund and Xsip order books
        /// instantiates and initializes docs for both normal & Sip
        /// UI will be docked and loaded against corresponding baseitem of parent layout component
        /// sets flag in store to identify that docs are initialized 
        /// for Plugin session
        /// </summary>
        public void InitializeOrdBookPanels()
        {
            docNormalBook = new MFOrderNormalBook();
            // targetWin must already be set through SetTargetWin; this line dereferences it
            // without a null check, unlike the Sip dock below.
            targetWin.MFBookLayoutManager.DockController.Dock(docNormalBook, targetWin?.MFBookDocGrp, DockType.Left);


            docSipBook = new MFOrderSipBook();
            targetWin?.MFBookLayoutManager.DockController.Dock(docSipBook, targetWin?.MFBookDocGrp, DockType.Top);

            // Set only after both documents are docked, so the flag never marks a half-built
            // layout as ready.
            MutualFundStores.bOrderBookInitialized = true;
        }
        /// <summary>
        /// sets target window to redefine associated window and layoutmanager items
        /// @targetwin refers to base window which invokes document
        /// set targetwin variable
        /// </summary>
        /// <param name="win">window object</param>
        public void SetTargetWin(MFOrderBook win)
        {
            this.targetWin = win;
        }
        /// <summary>
        /// callback on account selection, reads selected clientId from ClientSearchBox
        /// </summary>
        internal void AccountSelectionCallBack()
        {
            this.targetWin.ClientSearchBox.GetSelectedClientId();
        }
        /// <summary>
        /// Fetch Selected clientId from ClientSearchBox and query on current orders
        /// is sent to exchange server
        /// </summary>
        public void GetAllMFOrders()
        {
            // IsVisiblePrev decides the account source: when the panel is visible the account
            // comes from the search box, otherwise from the first account the host reports.
            if (Convert.ToBoolean(IsVisiblePrev))
            {
                AccountId = this.targetWin.ClientSearchBox.GetSelectedClientId();
                if (string.IsNullOrEmpty(AccountId))
                    return;
                // The store is cleared only when the account differs from the last one, so
                // reopening the window for the same account keeps the loaded orders instead of
                // reloading from empty.
                if (!(PrevSeectedAccount == AccountId)) // purpose of prevselected account is to avoid reload of ordrbook for each selection of window.
                    OrderStore.ClearMap();              //when account id changes, clearmap will clear entire dictionary of orders fetched
                PrevSeectedAccount = AccountId;
            }
            else
            {
                // If the host reports no accounts, AccountId keeps its previous value and the
                // requests below go out for that account.
                if (MutualFundStores.uftactions.GetAccountIds().Count > 0)
                    AccountId = MutualFundStores.uftactions.GetAccountIds()[0];
            }
            // Both responses re-enable this button at end of response, so it comes back on at
            // whichever of the two finishes first.
            this.targetWin.RefreshButton.IsEnabled = false; // refresh button is disbaled when request is sent and until response is received
            // The MF and XSIP requests go out independently and their responses can arrive in any
            // order.
            ReqHandler.SendGetAllMFOrders(new OnResponse(this.OnGetAllMfOrdersResponse), AccountId);//request sent to fetch all MF orders response will be handled in OnGetAllMfOrdersResponse
            ReqHandler.SendGetAllMFXSipOrders(new OnResponse(this.OnGetAllMfXSipOrdersResponse), AccountId);//request sent to fetch all XSIP orders response will be handled in this function
        }
        /// <summary>
        /// Wrapper function to add callback to handle Order and XSIP Order updates !!
        /// </summary>
        public void AddMFOrderSubscription()
        {
            OrderHandler.AddOrderSubscription(new OnElseMessage(this.OnMFOrderUpdate));
        }
        /// <summary>
        /// Called when Modify Button / Context Menu is Invoked on windows Order Book
        /// check for MF order -  call MutualFundUtils.IsModifyOrderAllowed to validate
        /// loads focused order in order entry window invokes order entry window
        /// </summary>
        public void ModifyOrder()
        {
            // Both documents are null until InitializeOrdBookPanels runs, so modify does nothing
            // before the panels exist.
            if (this.docNormalBook == null && this.docSipBook == null)
                return;
            bool IssipOrder;
            // IssipOrder is true whenever the normal book is not the active document, even if no
            // Sip row is selected.
            MFOrderBookItem focusedselecteditem = this.GetFocusedSelectedItem(out IssipOrder);
            // The XSIP check runs before the null check, so with the Sip book active and nothing
            // selected the user sees the XSIP error, not the "select an order" prompt.
            if (IssipOrder)
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Cannot Modify XSIP Order", ApiConstants.IconType.Error);
                return;
            }
            if (focusedselecteditem == null)
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Please select a order to Modify", ApiConstants.IconType.Error);
                return;
            }
            if (!MutualFundUtils.IsModifyOrderAllowed(focusedselecteditem, true))
                return;
            // Any transaction type other than "PURCHASE" is treated as a redemption.
            if (focusedselecteditem.TransactionType == "PURCHASE")
            {
                // The order-entry window is created once and reused; ResetUi clears the previous
                // contents before the order is loaded.
                if (MutualFundStores.MforderEntrywin == null)
                    MutualFundStores.MforderEntrywin = new MFPurchaseOE();
                MutualFundStores._viewMForderentry.ResetUi();
                MutualFundStores._viewMForderentry.LoadModifyOrder(focusedselecteditem);
                MutualFundStores.uftactions.InvokeWindow(MutualFundStores.MforderEntrywin, false);
            }
            else
            {
                if (MutualFundStores._winRedeemOE == null)
                    MutualFundStores._winRedeemOE = new MFRedeemOEWin();
                MutualFundStores._viewMFRedeementry.ResetUi();
                MutualFundStores._viewMFRedeementry.LoadModifyOrder(focusedselecteditem);
                MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winRedeemOE, false);
            }
        }
        /// <summary>
        /// Called when Cancel Order Button / Context menu Selected
        /// uses SelectedRow list from Order book view to cancel multiple selected rows
        /// MutualFundUtils.IsCancelOrderAllowed to validate the same and then request for cancellation is sent to server
        /// </summary>
        public void CancelOrder()
        {
            bool IssipOrder;
            // Only the active view matters here; the returned item is ignored because cancellation
            // works on every selected row, not just the focused one.
            GetFocusedSelectedItem(out IssipOrder);
            if(IssipOrder)
            {
                if (this.docSipBook == null)
                    return;
                string plMessage1 = string.Empty;
                string message = string.Empty;
                List<string> stringList = new List<string>();

                IList<GridRowInfo> selectedRows = this.docSipBook.SipBookView.GetSelectedRows();
                if (selectedRows == null || selectedRows.Count == 0)
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Please select a order to cancel", ApiConstants.IconType.Error);
                    return;
                }
                foreach (var Gridrow in selectedRows)
                {
                    MFOrderBookItem MFitem = Gridrow.Row as MFOrderBookItem;
                    // plMessage1 is overwritten by each rejected row, so it holds the reason for
                    // the last rejection only.
                    if (MFitem != null && MutualFundUtils.IsCancelOrderAllowed(MFitem, ref plMessage1, false, true))
                        stringList.Add(MFitem.OrderNum);
                }
                if (stringList.Count == 0)
                {
                    // The specific reason is shown only for a single selected row; with several
                    // rows the reasons go to the logs.
                    if (selectedRows.Count == 1)
                    {
                        MutualFundStores.uftactions.ShowMessageBox(null, "Error", plMessage1, ApiConstants.IconType.Error);
                        return;
                    }
                    MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Selected Orders can not be cancelled.\n(Please Check logs for Reasons.)", ApiConstants.IconType.Error);
                    return;
                }
                if (stringList.Count == 1)
                {
                    message = "Do you want to cancel Order : " + stringList[0] + " ?";
                }
                else
                {
                    message = "Do you want to cancel Selected Orders?";
                }
                // Cancellation proceeds only when the dialog returns 1; any other result,
                // including closing it, aborts all cancels.
                if (MutualFundStores.uftactions.ShowMessageBoxDailog(null, "Confirmation", message, ApiConstants.MsgBoxButtons.YesNo) != (int)ApiConstants.DialogResult.Yes)
                    return;
                // One cancel request is sent per order with no batching; each acknowledgement is
                // handled separately in OnCancelOrderMFResponse.
                foreach (string s in stringList)
                {
                    CancelOrderParams cancelOrderParams = new CancelOrderParams();
                    // OrderNum is a string in the book item but goes to the server as an unsigned
                    // long order number.
                    cancelOrderParams.NorenOrdNum = GeneralConvertor.GetULongValue(s);
                    cancelOrderParams.OrdSrc = "TT";
                    cancelOrderParams.SrcUserId = MutualFundStores.uftactions.GetLoggedInUser();
                    OrderHandler.CancelMFOrder(new OnResponse(this.OnCancelOrderMFResponse), cancelOrderParams);
                }
            }
            else
            {
                if (this.docNormalBook == null)
                    return;
                string plMessage1 = string.Empty;
                string message = string.Empty;
                List<string> stringList = new List<string>();
                IList<GridRowInfo> selectedRows = this.docNormalBook.NormalBookView.GetSelectedRows();
                if (selectedRows == null || selectedRows.Count == 0)
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Please select a order to cancel", ApiConstants.IconType.Error);
                    return;
                }
                foreach (var Gridrow in selectedRows)
                {
                    MFOrderBookItem MFitem = Gridrow.Row as MFOrderBookItem;
                    if (MFitem != null && MutualFundUtils.IsCancelOrderAllowed(MFitem, ref plMessage1, false, true))
                        stringList.Add(MFitem.OrderNum);
                }
                if (stringList.Count == 0)
                {
                    if (selectedRows.Count == 1)
                    {
                        MutualFundStores.uftactions.ShowMessageBox(null, "Error", plMessage1, ApiConstants.IconType.Error);
                        return;
                    }
                    MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Selected Orders can not be cancelled.\n(Please Check logs for Reasons.)", ApiConstants.IconType.Error);
                    return;
                }
                if (stringList.Count == 1)
                {
                    message = "Do you want to cancel Order : " + stringList[0] + " ?";
                }
                else
                {
                    message = "Do you want to cancel Selected Orders?";
                }
                if (MutualFundStores.uftactions.ShowMessageBoxDailog(null, "Confirmation", message, ApiConstants.MsgBoxButtons.YesNo) != (int)ApiConstants.DialogResult.Yes)
                    return;
                foreach (string s in stringList)
                {
                    CancelOrderParams cancelOrderParams = new CancelOrderParams();
                    cancelOrderParams.NorenOrdNum = GeneralConvertor.GetULongValue(s);
                    cancelOrderParams.OrdSrc = "TT";
                    cancelOrderParams.SrcUserId = MutualFundStores.uftactions.GetLoggedInUser();
                    OrderHandler.CancelMFOrder(new OnResponse(this.OnCancelOrderMFResponse), cancelOrderParams);
                }
            }
        }
        /// <summary>
        /// called when Refresh button is clicked
        /// selected account id is fetched from ClientSearchBox
        /// order store map will be cleared if there is change in account id between new selection 
        /// and previous selection
        /// request will be sent to get all MF and sip orders of given account id
        /// response handling will be done in OnGetAllMfOrdersResponse
        /// </summary>
        public void RefreshMFOrders()
        {
            // This matches GetAllMFOrders, except that a missing account here shows a message to
            // the user instead of returning silently.
            if (Convert.ToBoolean(IsVisiblePrev))
            {
                AccountId = this.targetWin.ClientSearchBox.GetSelectedClientId();
                if (string.IsNullOrEmpty(AccountId))
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select AccountId", ApiConstants.IconType.Error);
                    return;
                }
                if (!(PrevSeectedAccount == AccountId))
                    OrderStore.ClearMap();
                PrevSeectedAccount = AccountId;
            }
            else
            {
                // With no host accounts, the request is sent with the last AccountId, which may be
                // null.
                if (MutualFundStores.uftactions.GetAccountIds().Count > 0)
                {
                    AccountId = MutualFundStores.uftactions.GetAccountIds()[0];
                    if (string.IsNullOrEmpty(AccountId))
                    {
                        MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select AccountId", ApiConstants.IconType.Error);
                        return;
                    }
                }
            }
            this.targetWin.RefreshButton.IsEnabled = false;
            ReqHandler.SendGetAllMFOrders(new OnResponse(this.OnGetAllMfOrdersResponse), AccountId);
            ReqHandler.SendGetAllMFXSipOrders(new OnResponse(this.OnGetAllMfXSipOrdersResponse), AccountId);
        }
        /// <summary>
        /// invokes window to redirect to SipOrder Entry window
        /// </summary>
        public void InvokeSipWin()
        {
            if (MutualFundStores._winSipOE == null)
                MutualFundStores._winSipOE = new MFSipOrderEntryWin();
            MutualFundStores._viewSiporderentry.ResetUi();
            MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winSipOE, false);
        }
        /// <summary>
        /// called upon clicking clear filter button
        /// clear all filters of both normal/sip order views(only wherever they're not null)
        /// </summary>
        public void ClearFilters()
        {
            // The null arguments are passed as sender and event args; the handler is reused as a
            // plain method.
            docNormalBook?.NormalBookView.ClearFiltersBtnClick(null, null);
            docSipBook?.SipBookView.ClearFiltersBtnClick(null, null);
        }

        /// <summary>
        /// function to get MFOrderBookItem focused and  selected in either of the two views
        /// </summary>
        /// <param name="IssipOrder">to identify to which view focused && selecteditem belongs to</param>
        /// <returns>Returns MFOrderBookItem</returns>
        public MFOrderBookItem GetFocusedSelectedItem(out bool IssipOrder)
        {
            // Precedence: the normal book wins only while it is the active document; in every
            // other case the Sip book is used.
            if (docNormalBook != null)
            {
                if (docNormalBook.IsActive)
                {
                    IssipOrder = false;
                    return docNormalBook.viewob.SelectedItem;
                }

            }

            IssipOrder = true;
            // This dereferences docSipBook without a check, so callers must make sure the panels
            // have been initialized.
            return docSipBook.Viewsipob.SelectedItem;
            
        }


        /// <summary>
        /// response callback function for all MF Order request
        /// @Response holds Broadcast type MF order type or null based on @IsEndofResp
        /// </summary>
        public void OnGetAllMfOrdersResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            SafBroadcastParams orderparams = Response as OmsProtos.SafBroadcastParams;
            // Responses arrive off the UI thread; the store backs bound observable collections, so
            // it is updated through the dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke((() =>
            {

                // The end-of-response call carries no order; the count logged is the whole store,
                // which may include rows from live updates.
                if (IsEndofResp)
                {
                    this.targetWin.RefreshButton.IsEnabled = true;
                    MutualFundStores.uftactions.AddLog("Number of response received for Get ALL MF orders: " + OrderStore.OpenOrders.Count.ToString(), "REQUEST");
                }
                else
                {
                    if (orderparams != null)
                        MutualFundStores.orderstore.AddUpdateOrderStore(orderparams, logNoOrderMsg: false);
                }
            }));
        }
        /// <summary>
        /// response callback function for all MF Sip Order request
        /// @Response holds Broadcast type MF Sip order type or null based on @IsEndofResp
        /// </summary>
        public void OnGetAllMfXSipOrdersResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            SafBroadcastParams orderparams = Response as OmsProtos.SafBroadcastParams;
            System.Windows.Application.Current.Dispatcher.Invoke((() =>
            {

                if (IsEndofResp)
                {
                    this.targetWin.RefreshButton.IsEnabled = true;
                    MutualFundStores.uftactions.AddLog("Number of response received for Get ALL MF XSIP orders: " + OrderStore.SipOrders.Count.ToString(), "REQUEST");
                }
                else
                {
                    if (orderparams != null)
                        MutualFundStores.orderstore.AddUpdateXsipOrderStore(orderparams, logNoOrderMsg: false);
                }
            }));
        }
        /// <summary>
        /// response callback function for cancel order request
        /// logs message if cancellation request is accepted
        /// </summary>
        public void OnCancelOrderMFResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            OrderAck orderparams = Response as OmsProtos.OrderAck;
            System.Windows.Application.Current.Dispatcher.Invoke((() =>
            {

                // End-of-response carries no acknowledgement, so there is nothing to log.
                if (IsEndofResp)
                {
                    return;
                }
                else
                {
                    // Only acknowledgements with "OK" are logged; rejected cancels leave no log
                    // entry here.
                    if (orderparams != null && orderparams.ReqStatus == "OK")
                        MutualFundStores.uftactions.AddLog(orderparams.NorenOrdNum.ToString() + " Cancelled Successfully", "ORDER");
                }
            }));
        }
        /// <summary>
        /// callback function to get OnOrderBroadcast updates
        /// invokes common function to update in mf order book and xsip order book
        /// </summary>
        /// <param name="Response">SafBroadcastParams object , response</param>
        /// <param name="subkey">array of 5 strings</param>
        public void OnMFOrderUpdate(IExtensible Response, string[] subkey)
        {
            // Live updates are routed only to AddUpdateOrderStore; the store is expected to
            // separate XSIP records itself.
            System.Windows.Application.Current.Dispatcher.Invoke((() =>
            {
                SafBroadcastParams orderparams = Response as OmsProtos.SafBroadcastParams;

                if (orderparams != null)
                    MutualFundStores.orderstore.AddUpdateOrderStore(orderparams, logNoOrderMsg: false);

            }));
        }
    }
}
