/*
 * Backs a window that shows one account's GTT trigger orders in two grids, a pending book and a
 * closed book, and lets the user reload, cancel or re-place them. Loads go through ReqBroker with
 * OnGttPendingOrders and OnGttClosedOrders as reply handlers; each reply is marshalled to the UI
 * thread, turned into a ScripAlItems row by AddOiCreation or AddClosedOiCreation, and appended to
 * ScripAlertList or CloseScripAlertList. Pending rows are registered with the market watch store
 * under this instance's hash code, and their copied market fields are refreshed by
 * UpdateAlertBookMarketData on each timer tick. EnableRefreshButton is cleared when a load starts
 * and set again by the completion handlers, and ui_callback reads it to decide whether to reload.
 * SetWindow supplies the window whose search box GetGTTOrders reads and whose dock manager the
 * panel methods use.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Net.NetworkInformation;
using System;
using System.Text.Json;
using DevExpress.Xpf.Grid;
using MilaBex;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using SyreVex;
using OmsProtos;
using DevExpress.Xpf.Layout.Core;
using ProtoBuf;
using System.Windows.Threading;
using System.Linq.Expressions;
namespace SyvaDex
{
    public sealed partial class TriggerOrderBookViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Window given by SetWindow; GetGTTOrders reads its client search box, and the docking
        /// methods use its dock layout manager and document group.
        /// </summary>
        public TriggerOrdBookWin? win;
        /// <summary>
        /// Each tick copies market data onto the pending rows; the interval is one second, so rows
        /// can lag their market watch item by up to that.
        /// </summary>
        public DispatcherTimer timer;
        /// <summary>
        /// Panels created by ToggleOrdBookView; CancelOiOrders reads the pending grid's selection
        /// and MakeOiRequest its selected item.
        /// </summary>
        public OpenTriggerOrdBook? OpenOrdBook;
        public CloseTriggerOrderBook? CloseOrdBook;

        /// <summary>
        /// Wires the four commands, creates empty row lists and picks defaults: the first exchange
        /// code as Exch_Pcode and, when accounts exist, the selected client as AccountId.
        /// </summary>
        public TriggerOrderBookViewModel()
        {
            this.OrderBookPanels = new ObservableCollection<UFT_DocumentPanel>();
            this.ScripAlertList = new ObservableCollectionCore<ScripAlItems>();
           
            // Each command calls one method with no argument: replace re-places the selected
            // order, refresh reloads pending orders, get reloads both books for the chosen
            // account, delete cancels the selection.
            this.cmdReplaceOI = new RelayCommand(() => MakeOiRequest());
            this.cmdRefreshAllAlert = new RelayCommand(() => RequestAllAlertBook());
            this.cmdGetGttOrders = new RelayCommand(() => GetGTTOrders());
            this.cmdDeleteOI = new RelayCommand(() => CancelOiOrders());

            this.CloseScripAlertList = new ObservableCollectionCore<ScripAlItems>();

            this.ExchPcodeList = NorenStores.entityStore.cd_exch_unique_pcode();
            // With no exchange codes Exch_Pcode stays the empty string it was initialised to.
            if (this.ExchPcodeList.Count > 0)
            {
                this.Exch_Pcode = this.ExchPcodeList[0];
            }

            if ((NorenStores.entityStore != null) && (NorenStores.entityStore.GetAccounts().Count > 0))
            {
                this.AccountId = NorenStores.entityStore.GetSelectedClientId();
            }

            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromMilliseconds(1000);
            this.timer.Tick += Timer_Tick;

            this.IsCli = true;
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {
            UpdateAlertBookMarketData();
        }

        /// <summary>
        /// Builds a fresh pair of panels on each call, replacing any earlier ones held in
        /// OpenOrdBook and CloseOrdBook, clears the auto filter on column 2 of each grid, then
        /// docks the pending book to fill the document group and the closed book at its top.
        /// </summary>
        public void ToggleOrdBookView()
        {
            this.OpenOrdBook = new OpenTriggerOrdBook();
            this.OpenOrdBook.OrdGrid.Columns[2].AutoFilterValue = string.Empty;
            this.win?.dockLayoutManager.DockController.Dock(this.OpenOrdBook, this.win?.documentGroup, DockType.Fill);
            this.CloseOrdBook = new CloseTriggerOrderBook();
            this.CloseOrdBook.grid.Columns[2].AutoFilterValue = string.Empty;
            this.win?.dockLayoutManager.DockController.Dock(this.CloseOrdBook, this.win?.documentGroup, DockType.Top);
        }

        /// <summary>
        /// Shows both panels again; a panel is re-docked into the document group only while it is
        /// Docked, Floating or AutoHidden, and in any other state just its Visibility changes.
        /// Panels not yet created are skipped.
        /// </summary>
        public void ShowOrdBookView()
        {
            if (this.OpenOrdBook != null)
            {
                this.OpenOrdBook.Visibility = Visibility.Visible;
                if ((this.OpenOrdBook.DockItemState == DockItemState.Docked) || (this.OpenOrdBook.DockItemState == DockItemState.Floating) || (this.OpenOrdBook.DockItemState == DockItemState.AutoHidden))
                {
                    this.win?.dockLayoutManager.DockController.Dock(this.OpenOrdBook, this.win?.documentGroup, DockType.Fill);
                }
            }
            if (this.CloseOrdBook != null)
            {
                this.CloseOrdBook.Visibility = Visibility.Visible;
                if ((this.CloseOrdBook.DockItemState == DockItemState.Docked) || (this.CloseOrdBook.DockItemState == DockItemState.Floating) || (this.CloseOrdBook.DockItemState == DockItemState.AutoHidden))
                {
                    this.win?.dockLayoutManager.DockController.Dock(this.CloseOrdBook, this.win?.documentGroup, DockType.Top);
                }
            }
        }

        public void CancelOiOrders()
        {
            // Selection comes from the pending grid, so only pending orders can be cancelled here.
            var gridRows = this.OpenOrdBook.OrdView.GetSelectedRows();
            string message = string.Empty;

            if (gridRows is null || gridRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, Properties.Resources.msg_caption_delete, Properties.Resources.msg_no_selection, NorenConstants.IconType.Information);
                return;
            }

            // With one row the confirmation text is built as the first resource, then the row's
            // OiId, then the second resource; with several rows a single generic text is shown.
            if (gridRows.Count == 1)
            {
                var scrip = (gridRows[0].Row as ScripAlItems);
                message = Properties.Resources.msg_delete_confirm_1 + scrip.OiId + Properties.Resources.msg_delete_confirm_2;
            }
            else
            {
                message = Properties.Resources.msg_delete_confirm_all;
            }

            // Any answer other than Yes_Ok stops the whole batch before any request is sent.
            int result = UFT_Helper.ShowMessageBox(App.MainWindow, Properties.Resources.msg_caption_Cancel_All, message, NorenConstants.MsgBoxButtons.Yes_No, NorenConstants.IconType.Question);
            if (result != (int)NorenConstants.MsgboxResult.Yes_Ok)
            {
                return;
            }

            // One delete request per selected row, each answered separately through ui_callback;
            // rows that are not ScripAlItems are skipped.
            foreach (var gridrow in gridRows)
            {
                var item = gridrow.Row as ScripAlItems;
                if (item != null)
                { 
                    ReqBroker.SendDeleteOIReq(this.ui_callback, item.OiId);
                }
            }
        }

        /// <summary>
        /// Reloads only the pending book for the current AccountId, without rereading the account
        /// selector as GetGTTOrders does; closed rows are cleared but not requested again.
        /// </summary>
        public void RequestAllAlertBook()
        {
            // Stays false until a completion handler sets it back; ui_callback also reads it so an
            // error reply does not start a second load.
            this.EnableRefreshButton = false;
            // Subscriptions keyed by this instance's hash code are updated before the rows are
            // cleared, because each mwitem1 is reachable only through its row.
            foreach (var item in this.ScripAlertList)
            {
                UFT_Stores.MarketWatchStore.UpdateSubscription(item.mwitem1, this.GetHashCode(), true, false);
            }
            if (this.ScripAlertList.Count > 0)
            {
                this.ScripAlertList.Clear();
            }
            if (this.CloseScripAlertList.Count > 0)
            {
                this.CloseScripAlertList.Clear();
            }
            ReqBroker.GetAllGTTOrderForClient("Account request: " + this.AccountId, this.OnGttPendingOrders, this.AccountId);
        }

        /// <summary>
        /// Picks the account, clears both books, then requests pending and closed orders; returns
        /// false, with no request sent, when the chosen account is null or empty.
        /// </summary>
        public bool GetGTTOrders()
        {
            // With the selector visible, the Pro choice takes Exch_Pcode as the account, while the
            // client choice and any other choice read the selected id from the search box. With it
            // hidden, the first account of the entity store is used, and AccountId is left
            // unchanged when there are none.
            if (this.IsVisiblePrev == true)
            {
                if (this.IsCli == true)
                {
                    this.AccountId = this.win.clientSearchBox.__getSelectedViewId() ;
                }
                else if (this.IsPro == true)
                {
                    this.AccountId = this.Exch_Pcode;
                }
                else
                {
                    this.AccountId = this.win.clientSearchBox.__getSelectedViewId();
                }
            }
            else
            {
                if (NorenStores.entityStore.GetAccounts().Count > 0)
                {
                    this.AccountId = NorenStores.entityStore.GetAccounts()[0];
                }
            }

            // Books are emptied before the account check, so an empty account leaves both grids
            // empty behind the error box.
            foreach (var item in this.ScripAlertList)
            {
                UFT_Stores.MarketWatchStore.UpdateSubscription(item.mwitem1, this.GetHashCode(), true, false);
            }
            if (this.ScripAlertList.Count > 0)
            {
                this.ScripAlertList.Clear();
            }
            if (this.CloseScripAlertList.Count > 0)
            {
                this.CloseScripAlertList.Clear();
            }
            if (string.IsNullOrEmpty(this.AccountId))
            {
                UFT_Helper.ShowMessageBox(null, Properties.Resources.msg_caption_error, Properties.Resources.invalid_client_msg, NorenConstants.IconType.Information);
                return false;
            }

            this.EnableRefreshButton = false;
            // Both requests carry the same echo text and account; their replies arrive through
            // OnGttPendingOrders and OnGttClosedOrders.
            ReqBroker.GetAllGTTOrderForClient("Account request: " + this.AccountId, this.OnGttPendingOrders, this.AccountId);
            ReqBroker.GetAllGTTClosedOrderForClient("Account request: " + this.AccountId, this.OnGttClosedOrders, this.AccountId);
            return true;
        }

        /// <summary>
        /// Resets the book to an empty client view with refresh enabled. Market watch subscriptions
        /// of the open rows are released first.
        /// </summary>
        public void ClearAlertBookList()
        {
            foreach (var item in this.ScripAlertList)
            {
                UFT_Stores.MarketWatchStore.UpdateSubscription(item.mwitem1, this.GetHashCode(), true, false);
            }
            if (this.ScripAlertList.Count > 0)
            {
                this.ScripAlertList.Clear();
            }
            if (this.CloseScripAlertList.Count > 0)
            {
                this.CloseScripAlertList.Clear();
            }
            // Resets the choice to client, so a later GetGTTOrders with the selector visible reads
            // the search box.
            this.IsCli = true;
            this.EnableRefreshButton = true;
        }

        /// <summary>
        /// Opens the order entry page for the pending grid's selected row; a buy row passes true as
        /// the second argument and any other side false. Does nothing when the panels have not been
        /// created.
        /// </summary>
        public void MakeOiRequest()
        {
            if (this.OpenOrdBook == null)
            {
                return;
            }
            var selectedRow = this.OpenOrdBook.vm.SelectedItem;
            if (selectedRow == null)
            {
                UFT_Helper.ShowMessageBox(null, Properties.Resources.msg_caption_error, Properties.Resources.msg_replace_selection, NorenConstants.IconType.Information);
                return;
            }
            bool ret = selectedRow.TransType == FormObjects.buy ? true : false;
            UFT_Invoker.InvokeAmoOrderPage(selectedRow, ret, false, 0);
        }

        public void SetWindow(TriggerOrdBookWin window)
        {
            this.win = window;
        }

        /// <summary>
        /// Reply of the pending GTT order requests (ReqBroker.GetAllGTTOrderForClient ...): each
        /// order goes to the open list on the UI thread.
        /// </summary>
        public void OnGttPendingOrders(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            // Replies of other types are ignored. Invoke runs synchronously on the UI thread
            // because the bound collection must be changed there; when Application.Current is null
            // the reply is dropped.
            if (response is OiCreation oi)
            {
                Application.Current?.Dispatcher.Invoke(() => AddOiCreation(oi));
            }
        }

        /// <summary>
        /// Reply of the closed GTT order requests: each order goes to the closed list.
        /// </summary>
        public void OnGttClosedOrders(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            // Same marshalling as OnGttPendingOrders, but the row goes to CloseScripAlertList.
            if (response is OiCreation oi)
            {
                Application.Current?.Dispatcher.Invoke(() => AddClosedOiCreation(oi));
            }
        }

        /// <summary>
        /// Turns one pending order into a row. The scrip is looked up by exchange and token, and
        /// when the lookup or its ScripInfo is missing the order is dropped without a row. Because
        /// of this check every added row has a non-null mwitem1, which UpdateAlertBookMarketData
        /// and RegisterOiAlert rely on.
        /// </summary>
        public void AddOiCreation(OiCreation oi)
        {
            ScripAlItems item = new ScripAlItems();
            ScripData? sd = null;
            item.mwitem1 = ScripsStore.GetByToken(oi.Exchange, oi.Token);
            sd = item.mwitem1?.ScripInfo;
            if (sd != null)
            {
                item.OiId = oi.OiId;
                item.AlertName = oi.AlName;
                item.Exchange = oi.Exchange;
                item.TradSym = oi.TradingSymbol;
                item.Token = oi.Token;
                item.Validity = oi.Validity;
                item.Remarks = oi.RemarksText;

                item.PlaceSymbol = oi.PlaceOrderParams.TradingSymbol;
                item.PlaceExchange = oi.PlaceOrderParams.ExchSeg;
                item.PriceType = oi.PlaceOrderParams.PriceType;
                item.OrdDuration = oi.PlaceOrderParams.OrdDuration;
                // The product code is converted for the entry form; quantities go through
                // GetDisplayQty and prices through ConvertPaisaToRupees, both using the scrip's
                // data sd.
                item.Product = ExchProd_Data.ConvertProduct(oi.PlaceOrderParams.Product, NorenConstants.UFTDataForm.form_entry);
                item.Qty = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParams.QtyToFill, sd);
                item.TriggerPrice = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParams.TriggerPrice, sd);
                item.DiscQty = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParams.DiscQty, sd);
                item.Price = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParams.PriceToFill, sd);

                // Both times are built from long values with an empty second argument, while
                // ValidityTime uses a separate date conversion.
                item.NorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(oi.NorenTimeStamp, string.Empty);
                item.NorenUpdateTime = UFT_Convertor.GetDateAndTimeFromLongV(oi.UpdateTime, string.Empty);
                item.AccId = oi.PlaceOrderParams.AcctId;
                item.CustFirm = oi.PlaceOrderParams.CustFirm;
                // Side code "1" maps to buy; any other code, including an empty one, maps to sell.
                item.TransType = oi.PlaceOrderParams.TransType == "1" ? FormObjects.buy : FormObjects.sell;
                item.IsOCOOrder = false;

                item.PatricId = oi.PlaceOrderParams.ParticId;
                item.OrdSrc = oi.PlaceOrderParams.OrdSrc;
                item.UserId = oi.PlaceOrderParams.UserId;
                item.ValidityTime = UFT_Convertor.GetDateDateTime(oi.ValidityTime);
                // A second leg marks an OCO order. The first two variables are indexed directly,
                // so such a reply needs at least two; the first counts only if named si and the
                // second only if named LTP. Each is price-converted and described by the
                // three-argument GetCondition, leg 1 with trg2 false and leg 2 with true.
                if (oi.PlaceOrderParamsLeg2 is not null)
                {
                    item.IsOCOOrder = true;
                    if (oi.Oivariables[0].VariableName == "si")
                    {
                        item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(oi.Oivariables[0].VariableValue, sd).ToString();
                        item.Condition1 = GetCondition(oi.AlName, item.TriggerValue, false);
                    }
                    if (oi.Oivariables[1].VariableName == "LTP")
                    {
                        item.TriggerValueLeg2 = PriceConvertor.ConvertPaisaToRupees(oi.Oivariables[1].VariableValue, sd).ToString();
                        item.Condition2 = GetCondition(oi.AlName, item.TriggerValueLeg2, true);
                    }
                    item.PriceType2 = oi.PlaceOrderParamsLeg2.PriceType;
                    item.Qty2 = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParamsLeg2.QtyToFill, sd);

                    item.TriggerPrice2 = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParamsLeg2.TriggerPrice, sd);
                    item.DiscQty2 = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParamsLeg2.DiscQty, sd);
                    item.Price2 = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParamsLeg2.PriceToFill, sd);
                    item.TransType2 = oi.PlaceOrderParamsLeg2.TransType == "1" ? FormObjects.buy : FormObjects.sell;
                }
                else
                {
                    // Without a second leg every variable is visited and the last one decides
                    // TriggerValue; for example, variables a then b leave only b's value. For the
                    // listed alert names the raw value is shown unconverted, for all others it is
                    // price-converted. With no variables TriggerValue keeps its default.
                    foreach (var variable in oi.Oivariables)
                    {
                        if (oi.AlName == FormObjects.VWAP_TRGS || oi.AlName == FormObjects.UPARROW || oi.AlName == FormObjects.BIHHAN_BELL || oi.AlName == FormObjects.targetPrice || oi.AlName == FormObjects.targeT || oi.AlName == FormObjects.coCoNut_mkt || oi.AlName == FormObjects.coCoNuTPrice)
                        {
                            item.TriggerValue = variable.VariableValue.ToString();
                        }
                        else
                        {
                            item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(variable.VariableValue, sd).ToString();
                        }
                    }
                    // Two arguments select the overload that switches on the name's length, since
                    // C# prefers the candidate that needs no default for an optional parameter.
                    item.Condition1 = GetCondition(oi.AlName, item.TriggerValue);
                }

                // Registration uses this instance's hash code as its key, the same key the
                // clearing methods pass; RegisterOiAlert then seeds the market fields so the row
                // shows data before the first timer tick.
                UFT_Stores.MarketWatchStore.UpdateSubscription(item.mwitem1, this.GetHashCode(), true, false, false);
                RegisterOiAlert(item);
                // Contains relies on the row type's equality, so whether a repeated reply is
                // rejected depends on how ScripAlItems compares.
                if (!this.ScripAlertList.Contains(item))
                {
                    ScripAlertList.Add(item);
                }
            }
        }

        /// <summary>
        /// Copies the same eight market fields as RegisterOiAlert onto every pending row; rows in
        /// CloseScripAlertList are not touched.
        /// </summary>
        private void UpdateAlertBookMarketData()
        {
            foreach (var item in this.ScripAlertList)
            {
                item.LTP = item.mwitem1.LTP;
                item.ATP = item.mwitem1.ATP;
                item.PercChange = item.mwitem1.PercChange;
                item.Volume = item.mwitem1.Volume;
                item.OI = item.mwitem1.OI;
                item.TotalOI = item.mwitem1.TotalOI;
                item.WkHigh52 = item.mwitem1.WkHigh52;
                item.WkLow52 = item.mwitem1.WkLow52;
            }
        }

        /// <summary>
        /// Snapshot of the market watch item's current values for one row; needs a non-null
        /// mwitem1.
        /// </summary>
        public void RegisterOiAlert(ScripAlItems item)
        {
            item.LTP = item.mwitem1.LTP;
            item.ATP = item.mwitem1.ATP;
            item.PercChange = item.mwitem1.PercChange;
            item.Volume = item.mwitem1.Volume;
            item.OI = item.mwitem1.OI;
            item.TotalOI = item.mwitem1.TotalOI;
            item.WkHigh52 = item.mwitem1.WkHigh52;
            item.WkLow52 = item.mwitem1.WkLow52;
        }

        /// <summary>
        /// Mirrors AddOiCreation for closed orders and also copies Status. It neither registers
        /// with the market watch store nor copies market fields, so closed rows keep their defaults
        /// for LTP, volume and the rest.
        /// </summary>
        public void AddClosedOiCreation(OiCreation? oi)
        {
            ScripAlItems item = new ScripAlItems();
            ScripData? sd = null;
            item.mwitem1 = ScripsStore.GetByToken(oi.Exchange, oi.Token);
            sd = item.mwitem1?.ScripInfo;
            if (sd != null)
            {
                item.OiId = oi.OiId;
                item.AlertName = oi.AlName;
                item.Exchange = oi.Exchange;
                item.TradSym = oi.TradingSymbol;
                item.Token = oi.Token;
                item.Status = oi.Status;
                item.Validity = oi.Validity;
                item.Remarks = oi.RemarksText;

                item.PlaceSymbol = oi.PlaceOrderParams.TradingSymbol;
                item.PlaceExchange = oi.PlaceOrderParams.ExchSeg;
                item.PriceType = oi.PlaceOrderParams.PriceType;
                item.OrdDuration = oi.PlaceOrderParams.OrdDuration;
                item.Product = ExchProd_Data.ConvertProduct(oi.PlaceOrderParams.Product, NorenConstants.UFTDataForm.form_entry);
                item.Qty = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParams.QtyToFill, sd);
                item.TriggerPrice = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParams.TriggerPrice, sd);
                item.DiscQty = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParams.DiscQty, sd);
                item.Price = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParams.PriceToFill, sd);

                item.NorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(oi.NorenTimeStamp, string.Empty);
                item.NorenUpdateTime = UFT_Convertor.GetDateAndTimeFromLongV(oi.UpdateTime, string.Empty);
                item.ValidityTime = UFT_Convertor.GetDateDateTime(oi.ValidityTime);
                item.AccId = oi.PlaceOrderParams.AcctId;
                item.CustFirm = oi.PlaceOrderParams.CustFirm;
                item.TransType = oi.PlaceOrderParams.TransType == "1" ? FormObjects.buy : FormObjects.sell;
                item.IsOCOOrder = false;
                item.PatricId = oi.PlaceOrderParams.ParticId;
                item.OrdSrc = oi.PlaceOrderParams.OrdSrc;
                item.UserId = oi.PlaceOrderParams.UserId;
                if (oi.PlaceOrderParamsLeg2 is not null)
                {
                    item.IsOCOOrder = true;
                    if (oi.Oivariables[0].VariableName == "si")
                    {
                        item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(oi.Oivariables[0].VariableValue, sd).ToString();
                        item.Condition1 = GetCondition(oi.AlName, item.TriggerValue, false);
                    }
                    if (oi.Oivariables[1].VariableName == "LTP")
                    {
                        item.TriggerValueLeg2 = PriceConvertor.ConvertPaisaToRupees(oi.Oivariables[1].VariableValue, sd).ToString();
                        item.Condition2 = GetCondition(oi.AlName, item.TriggerValueLeg2, true);
                    }
                    item.PriceType2 = oi.PlaceOrderParamsLeg2.PriceType;
                    item.Qty2 = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParamsLeg2.QtyToFill, sd);

                    item.TriggerPrice2 = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParamsLeg2.TriggerPrice, sd);
                    item.DiscQty2 = UFT_Convertor.GetDisplayQty(oi.PlaceOrderParamsLeg2.DiscQty, sd);
                    item.Price2 = PriceConvertor.ConvertPaisaToRupees(oi.PlaceOrderParamsLeg2.PriceToFill, sd);
                    item.TransType2 = oi.PlaceOrderParamsLeg2.TransType == "1" ? FormObjects.buy : FormObjects.sell;
                }
                else
                {
                    foreach (var variable in oi.Oivariables)
                    {
                        if (oi.AlName == FormObjects.VWAP_TRGS || oi.AlName == FormObjects.UPARROW || oi.AlName == FormObjects.BIHHAN_BELL || oi.AlName == FormObjects.targetPrice || oi.AlName == FormObjects.targeT || oi.AlName == FormObjects.coCoNut_mkt || oi.AlName == FormObjects.coCoNuTPrice)
                        {
                            item.TriggerValue = variable.VariableValue.ToString();
                        }
                        else
                        {
                            item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(variable.VariableValue, sd).ToString();
                        }
                    }
                    item.Condition1 = GetCondition(oi.AlName, item.TriggerValue);
                }
                if (!CloseScripAlertList.Contains(item))
                {
                    CloseScripAlertList.Add(item);
                }
            }
        }

        /// <summary>
        /// Condition text for OCO legs: only an alert name equal to FormObjects.ltp yields text,
        /// leg 2 using the in-price resource and leg 1 the of-market resource, each followed by the
        /// trigger value; any other name returns empty.
        /// </summary>
        public string GetCondition(string altype, string trgval, bool trg2 = false)
        {
            switch (altype)
            {
                case FormObjects.ltp:
                    if (trg2)
                    {
                        return Properties.Resources.Level_trg_in_price + trgval;
                    }
                    else
                    {
                        return Properties.Resources.Level_trg_of_mkt + trgval;
                    }
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps an alert name to a resource text followed by the trigger value. The name's length
        /// picks a group and one character narrows it before the full compare; for example, a
        /// 7-character name starting with 'L' is compared only with FormObjects.level and
        /// FormObjects.level_price. A null or unmatched name returns empty.
        /// </summary>
        public string GetCondition(string alName, string executionPrice)
        {
            if (alName != null)
            {
                switch (alName.Length)
                {
                    case 7:
                        switch (alName[0])
                        {
                            case 'A' when alName == FormObjects.alert:
                                return Properties.Resources.alert + executionPrice;
                            case 'A' when alName == FormObjects.ltpPercentChng:
                                return Properties.Resources.alert_ltpPercentChng + executionPrice;
                            case 'L' when alName == FormObjects.level:
                                return Properties.Resources.Level_trg_of_mkt + executionPrice;
                            case 'L' when alName == FormObjects.level_price:
                                return Properties.Resources.Level_trg_in_price + executionPrice;
                            case 'T' when alName == FormObjects.targeT:
                                return Properties.Resources.targeT_mkt + executionPrice;
                            case 'T' when alName == FormObjects.targetPrice:
                                return Properties.Resources.targeT_in_price + executionPrice;
                        }
                        break;
                    case 10:
                        switch (alName[0])
                        {
                            case 'C' when alName == FormObjects.coCoNut_mkt:
                                return Properties.Resources.coCoNut_mkt + executionPrice;
                            case 'C' when alName == FormObjects.coCoNuTPrice:
                                return Properties.Resources.coCoNut_price + executionPrice;
                            case 'V' when alName == FormObjects.VWAP_TRGS:
                                return Properties.Resources.alert_ATP + executionPrice;
                        }
                        break;
                    case 6:
                        // Names of length 6 are told apart by their fourth character, at index 3,
                        // not by their first.
                        switch (alName[3])
                        {
                            case 'A' when alName == FormObjects.UPARROW:
                                return Properties.Resources.alert_52_week_low + executionPrice;
                            case 'B' when alName == FormObjects.BIHHAN_BELL:
                                return Properties.Resources.alert_52_week_high + executionPrice;
                        }
                        break;
                    // The two MTM names return their resource text without the trigger value
                    // appended.
                    case 14 when alName == FormObjects.Gtt_Market_Target_Mtm:
                        return Properties.Resources.target_MTM_Trigger;
                    case 13 when alName == FormObjects.Gtt_Market_StopLoss_Mtm:
                        return Properties.Resources.StopLoss_MTM_Trigger;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Backing field for cmdReplaceOI, set to MakeOiRequest in the constructor; like the other
        /// command properties, the setter raises a change only for a different instance.
        /// </summary>
        private RelayCommand cmdrefresh;
        public RelayCommand cmdReplaceOI
        {
            get
            {
                return this.cmdrefresh;
            }
            set
            {
                if (object.Equals(this.cmdrefresh, value))
                {
                    return;
                }
                this.cmdrefresh = value;
                OnPropertyChanged(nameof(this.cmdReplaceOI));
            }
        }

        private RelayCommand cmDeleteOi;
        public RelayCommand cmdDeleteOI
        {
            get
            {
                return this.cmDeleteOi;
            }
            set
            {
                if (object.Equals(this.cmDeleteOi, value))
                {
                    return;
                }
                this.cmDeleteOi = value;
                OnPropertyChanged(nameof(this.cmdDeleteOI));
            }
        }

        private RelayCommand cmdrefreshallalert;
        public RelayCommand cmdRefreshAllAlert
        {
            get
            {
                return this.cmdrefreshallalert;
            }
            set
            {
                if (object.Equals(this.cmdrefreshallalert, value))
                {
                    return;
                }
                this.cmdrefreshallalert = value;
                OnPropertyChanged(nameof(this.cmdRefreshAllAlert));
            }
        }

        private RelayCommand cmdgetgttorders;
        public RelayCommand cmdGetGttOrders
        {
            get
            {
                return this.cmdgetgttorders;
            }
            set
            {
                if (object.Equals(this.cmdgetgttorders, value))
                {
                    return;
                }
                this.cmdgetgttorders = value;
                OnPropertyChanged(nameof(this.cmdGetGttOrders));
            }
        }

        /// <summary>
        /// Pending rows filled by AddOiCreation and emptied by RequestAllAlertBook, GetGTTOrders
        /// and ClearAlertBookList; each row has a market watch registration that is updated before
        /// clearing.
        /// </summary>
        private ObservableCollectionCore<ScripAlItems> _scripalertlist;
        public ObservableCollectionCore<ScripAlItems> ScripAlertList
        {
            get
            {
                return _scripalertlist;
            }
            set
            {
                if (object.Equals(this._scripalertlist, value))
                {
                    return;
                }
                this._scripalertlist = value;
                OnPropertyChanged(nameof(this.ScripAlertList));
            }
        }

        /// <summary>
        /// Closed rows from AddClosedOiCreation; they carry no market registration, so clearing
        /// them needs no subscription step.
        /// </summary>
        private ObservableCollectionCore<ScripAlItems> _closedscripalertlist;
        public ObservableCollectionCore<ScripAlItems> CloseScripAlertList
        {
            get
            {
                return _closedscripalertlist;
            }
            set
            {
                if (object.Equals(this._closedscripalertlist, value))
                {
                    return;
                }
                this._closedscripalertlist = value;
                OnPropertyChanged(nameof(this.CloseScripAlertList));
            }
        }

        /// <summary>
        /// True when no load is pending; starts true so the first load can run.
        /// </summary>
        private bool _enabelrefreshbuttom = true;
        public bool EnableRefreshButton
        {
            get
            {
                return _enabelrefreshbuttom;
            }
            set
            {
                if (this._enabelrefreshbuttom == value)
                {
                    return;
                }
                this._enabelrefreshbuttom = value;
                OnPropertyChanged(nameof(this.EnableRefreshButton));
            }
        }

        /// <summary>
        /// Account whose orders are requested; the ordinal compare treats ids differing only in
        /// case as different and raises a change for them.
        /// </summary>
        private string _accountid;
        public string AccountId
        {
            get
            {
                return this._accountid;
            }
            set
            {
                if (string.Equals(this._accountid, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._accountid = value;
                OnPropertyChanged(nameof(this.AccountId));
            }
        }

        /// <summary>
        /// Client choice, on by default and restored by ClearAlertBookList; with it GetGTTOrders
        /// reads the search box.
        /// </summary>
        private bool _isCli = true;
        public bool IsCli
        {
            get
            {
                return _isCli;
            }
            set
            {
                if (_isCli == value)
                {
                    return;
                }
                _isCli = value;
                OnPropertyChanged(nameof(this.IsCli));
            }
        }

        /// <summary>
        /// Pro choice; GetGTTOrders then uses Exch_Pcode as the account.
        /// </summary>
        private bool _isPri;
        public bool IsPro
        {
            get
            {
                return _isPri;
            }
            set
            {
                if (_isPri == value)
                {
                    return;
                }
                _isPri = value;
                OnPropertyChanged(nameof(this.IsPro));
            }
        }

        /// <summary>
        /// No branch in GetGTTOrders tests IsInst; when it is the choice, the search box is read,
        /// as for the client choice.
        /// </summary>
        private bool _isInst;
        public bool IsInst
        {
            get
            {
                return _isInst;
            }
            set
            {
                if (_isInst == value)
                {
                    return;
                }
                _isInst = value;
                OnPropertyChanged(nameof(this.IsInst));
            }
        }

        /// <summary>
        /// Exchange codes from the entity store; the constructor takes the first one as Exch_Pcode.
        /// </summary>
        private ObservableCollection<string>? _pcodeList;
        public ObservableCollection<string> ExchPcodeList
        {
            get
            {
                return _pcodeList;
            }
            set
            {
                if (object.Equals(_pcodeList, value))
                {
                    return;
                }
                this._pcodeList = value;
                OnPropertyChanged(nameof(this.ExchPcodeList));
            }
        }

        private string _exchPcode = string.Empty;
        public string Exch_Pcode
        {
            get
            {
                return this._exchPcode;
            }
            set
            {
                if (string.Equals(this._exchPcode, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._exchPcode = value;
                OnPropertyChanged(nameof(this.Exch_Pcode));
            }
        }

        /// <summary>
        /// Whether the account selector is shown; when false, GetGTTOrders ignores the choices and
        /// takes the first account.
        /// </summary>
        private bool _isVisiblePrev = true;
        public bool IsVisiblePrev
        {
            get
            {
                return _isVisiblePrev;
            }
            set
            {
                if (_isVisiblePrev == value)
                {
                    return;
                }
                _isVisiblePrev = value;
                OnPropertyChanged(nameof(this.IsVisiblePrev));
            }
        }

        private ObservableCollection<UFT_DocumentPanel> _panels;
        public ObservableCollection<UFT_DocumentPanel> OrderBookPanels
        {
            get
            {
                return this._panels;
            }
            set
            {
                if (object.Equals(this._panels, value))
                {
                    return;
                }
                this._panels = value;
                OnPropertyChanged(nameof(this.OrderBookPanels));
            }
        }

        /// <summary>
        /// Completion of the pending load: logs the echo message with the pending row count and
        /// re-enables refresh.
        /// </summary>
        public void OnAllAlBookRefreshComplete(string msg)
        {
            UFT_Helper.ShowLogMessage("OnAllAlBookRefreshComplete: " + msg + ": " + this.ScripAlertList.Count.ToString(), "TriggerOrderBookViewModel");
            this.EnableRefreshButton = true;
        }
        /// <summary>
        /// Completion of the closed load: logs the closed row count and re-enables refresh, so
        /// whichever of the two completes first enables the button.
        /// </summary>
        public void OnAllAlBookClosedRefreshComplete(string msg)
        {
            UFT_Helper.ShowLogMessage("OnAllAlBookClosedRefreshComplete: " + msg + ": " + this.CloseScripAlertList.Count.ToString(), "TriggerOrderBookViewModel");
            this.EnableRefreshButton = true;
        }

        /// <summary>
        /// Reply to each delete request from CancelOiOrders, handled synchronously on the UI
        /// thread. An error reloads both books through GetGTTOrders only while EnableRefreshButton
        /// is true, so no second load starts during a running one. A success carrying an OiStatus
        /// logs its status, adding ": " and the id when one is present.
        /// </summary>
        public void ui_callback(IExtensible? data, bool is_error, byte[]? request, byte[]? response)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                var message = data as OiStatus;
                if (is_error == true)
                {
                    if (this.EnableRefreshButton == true)
                    {
                        this.GetGTTOrders();
                    }
                }
                else
                {
                    if (message is not null)
                    {
                        string msg = message.OI_STATUS;
                        if (!string.IsNullOrEmpty(message.OiId))
                        {
                            msg += ": " + message.OiId;
                        }
                        UFT_Helper.ShowLogMessage(msg, "TriggerOrderBookViewModel");
                    }
                }
            });
        }
    }
}
