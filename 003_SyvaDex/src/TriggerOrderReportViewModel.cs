/*
 * Backs a GTT trigger-order report window that shows open (pending) orders in TriggerOrderList and
 * closed orders in CloseTriggerOrderList, with every row also indexed by its OiId in
 * TriggerOrderReportMap. init must hand over the window before createLayout or
 * ShowHideTriggerOrReport can dock the two grid panels; until then the null-conditional calls dock
 * nothing. refreshAll empties both grids and sends pending and closed requests through ReqBroker.
 * Each OiCreation reply is moved onto the UI thread and either builds a new ScripAlItems row or
 * refills the row already held in the map. Margin checks and deletions also go out through
 * ReqBroker, and their replies update MarginStatus or remove rows by OiId.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using Orientation = System.Windows.Controls.Orientation;
using System.Windows.Media;
using Cursors = System.Windows.Input.Cursors;
using System.Windows.Input;
using Color = System.Windows.Media.Color;

namespace SyvaDex
{
    /// <summary>
    /// Every property setter below returns early when the new value equals the current one, so a
    /// change notification is raised only for a real change.
    /// </summary>
    public sealed class TriggerOrderReportViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by init. While it is null, the docking calls in createLayout and
        /// ShowHideTriggerOrReport do nothing because of their null-conditional access.
        /// </summary>
        public TriggerOrdReportWin _triggerOrdReportWin;

        private bool enableRefreshButton = true;
        /// <summary>
        /// refreshAll sets this to false, and rcvdAlertFrmStore and rcvdClosedAlertFrmStore set it
        /// back to true. rcvOrderStatus reads it so that a delete reply does not start a second
        /// refresh while one is still loading.
        /// </summary>
        public bool EnableRefreshButton
        {
            get { return enableRefreshButton; }
            set
            {
                if (enableRefreshButton == value)
                    return;
                enableRefreshButton = value;
                RaisePropertyChanged("EnableRefreshButton");
            }
        }

        private RelayCommand _cmdRefreshAllAlert;

        /// <summary>
        /// Each command is assigned once in the constructor and bound to refreshAll, deleteOI or
        /// checkMarginForAll.
        /// </summary>
        public RelayCommand cmdRefreshAllAlert
        {
            get { return _cmdRefreshAllAlert; }
            set
            {
                if (Equals(_cmdRefreshAllAlert, value)) return;
                _cmdRefreshAllAlert = value;
                RaisePropertyChanged("cmdRefreshAllAlert");
            }
        }

        private RelayCommand _cmdDeleteOI;

        public RelayCommand cmdDeleteOI
        {
            get { return _cmdDeleteOI; }
            set
            {
                if (Equals(_cmdDeleteOI, value)) return;
                _cmdDeleteOI = value;
                RaisePropertyChanged("cmdDeleteOI");
            }
        }

        private RelayCommand _cmdCheckMargin;

        public RelayCommand cmdCheckMargin
        {
            get { return _cmdCheckMargin; }
            set
            {
                if (Equals(_cmdCheckMargin, value)) return;
                _cmdCheckMargin = value;
                RaisePropertyChanged("cmdCheckMargin");
            }
        }

        /// <summary>
        /// The collections and the map are created here, before any reply can arrive. The fill
        /// methods, deleteOI and rcvOrderStatus all use them without a null check.
        /// </summary>
        public TriggerOrderReportViewModel()
        {
            this.TriggerOrderList = new ObservableCollectionCore<ScripAlItems>();
            this.CloseTriggerOrderList = new ObservableCollectionCore<ScripAlItems>();
            this.cmdRefreshAllAlert = new RelayCommand(() => this.refreshAll());
            this.cmdDeleteOI = new RelayCommand(() => this.deleteOI());
            this.cmdCheckMargin = new RelayCommand(() => this.checkMarginForAll());
            // The map outlives refreshAll and ClearCMD, so a row keeps its ScripAlItems instance,
            // including CheckState and MarginStatus, across reloads.
            TriggerOrderReportMap = new Dictionary<string, ScripAlItems>();
        }

        private ObservableCollectionCore<ScripAlItems> _triggerOrderList;

        public ObservableCollectionCore<ScripAlItems> TriggerOrderList
        {
            get { return _triggerOrderList; }
            set
            {
                if (Equals(_triggerOrderList, value)) return;
                _triggerOrderList = value;
                RaisePropertyChanged("TriggerOrderList");
            }
        }

        private ObservableCollectionCore<ScripAlItems> _closedTriggerOrderList;

        public ObservableCollectionCore<ScripAlItems> CloseTriggerOrderList
        {
            get { return _closedTriggerOrderList; }
            set
            {
                if (Equals(_closedTriggerOrderList, value)) return;
                _closedTriggerOrderList = value;
                RaisePropertyChanged("CloseTriggerOrderList");
            }
        }

        private Dictionary<string, ScripAlItems> _triggerOrderReportMap;

        /// <summary>
        /// Holds one entry per OiId for both open and closed rows. The fill methods check
        /// ContainsKey before Dictionary.Add, which would throw on a duplicate key.
        /// </summary>
        public Dictionary<string, ScripAlItems> TriggerOrderReportMap
        {
            get { return _triggerOrderReportMap; }
            set
            {
                if (Equals(_triggerOrderReportMap, value)) return;
                _triggerOrderReportMap = value;
                RaisePropertyChanged("TriggerOrderReportMap");
            }
        }

        private ScripAlItems _selectedItem;

        public ScripAlItems SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Created by createLayout and null until then, which is why ShowHideTriggerOrReport checks
        /// each panel before touching it.
        /// </summary>
        public OpenTriggerReport _openTriggerReport;
        public CloseTriggerReport _closeTriggerReport;

        public void init(TriggerOrdReportWin win)
        {
            this._triggerOrdReportWin = win;
        }

        /// <summary>
        /// Builds new panel instances on every call and overwrites the two fields. The open grid
        /// fills the document group and the closed grid docks to its right. Each grid's Symbol
        /// auto-filter value is set before the panel is docked.
        /// </summary>
        public void createLayout()
        {
            _openTriggerReport = new OpenTriggerReport();
            _openTriggerReport.RecGrid.Columns["Symbol"].AutoFilterValue = string.Empty;
            this._triggerOrdReportWin?.dockLayoutManager.DockController.Dock(_openTriggerReport, this._triggerOrdReportWin?.documentGroup, DevExpress.Xpf.Layout.Core.DockType.Fill);
            _closeTriggerReport = new CloseTriggerReport();
            _closeTriggerReport.grid.Columns["Symbol"].AutoFilterValue = string.Empty;
            this._triggerOrdReportWin?.dockLayoutManager.DockController.Dock(_closeTriggerReport, this._triggerOrdReportWin?.documentGroup, DevExpress.Xpf.Layout.Core.DockType.Right);
        }

        /// <summary>
        /// Makes both panels visible again. A panel is re-docked into its usual place (Fill for
        /// open, Right for closed) only when it is Closed, Docked or Floating; in any other
        /// DockItemState only its Visibility is set.
        /// </summary>
        public void ShowHideTriggerOrReport()
        {
            if (_openTriggerReport != null)
            {
                _openTriggerReport.Visibility = System.Windows.Visibility.Visible;
                if (_openTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Closed
                    || _openTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Docked
                    || _openTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Floating)
                {
                    this._triggerOrdReportWin?.dockLayoutManager.DockController.Dock(_openTriggerReport, this._triggerOrdReportWin?.documentGroup, DevExpress.Xpf.Layout.Core.DockType.Fill);
                }
            }
            if (_closeTriggerReport != null)
            {
                _closeTriggerReport.Visibility = System.Windows.Visibility.Visible;
                if (_closeTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Closed
                    || _closeTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Docked
                    || _closeTriggerReport.DockItemState == DevExpress.Xpf.Docking.DockItemState.Floating)
                {
                    this._triggerOrdReportWin?.dockLayoutManager.DockController.Dock(_closeTriggerReport, this._triggerOrdReportWin?.documentGroup, DevExpress.Xpf.Layout.Core.DockType.Right);
                }
            }
        }

        /// <summary>
        /// Sends one margin request per non-null open row. Closed rows are not checked. Replies
        /// arrive later through rcvdMarginForAlert, matched by OiId.
        /// </summary>
        public void checkMarginForAll()
        {
            foreach (ScripAlItems selItem in TriggerOrderList)
            {
                if (selItem != null)
                    checkMargin(selItem);
            }
        }

        /// <summary>
        /// Finds the row by the OiId captured when the request was sent. An id no longer in the
        /// map, or a null entry, leaves everything unchanged.
        /// </summary>
        public void rcvdMarginForAlert(OmsProtos.OrderMarginAck marginAck, string oiId)
        {
            ScripAlItems item = null;
            if (TriggerOrderReportMap.ContainsKey(oiId))
            {
                item = TriggerOrderReportMap[oiId];
                if (item != null)
                {
                    // Margin counts as sufficient when the remarks contain MARGIN_REMARK_OK or
                    // equal MARGIN_REMARK_OK_ALT exactly. Any other remark marks the row as
                    // insufficient.
                    if (marginAck.Remarks.Contains(UFTConstants.MARGIN_REMARK_OK) || marginAck.Remarks == UFTConstants.MARGIN_REMARK_OK_ALT)
                    {
                        item.MarginStatus = "Sufficient Margin";
                    }
                    else
                    {
                        item.MarginStatus = "Insufficient Margin";
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds an order request from a display row. The row holds display values (rupee
        /// prices, BUY/SELL, RMS-form product), so each one is converted back: product into the GTT
        /// form, and prices from rupees to paisa using the scrip's info.
        /// </summary>
        public void checkMargin(ScripAlItems item)
        {
            OrderMargin om = new OrderMargin();
            om.QtyToFill = item.Qty;
            om.AcctId = item.AccId;
            om.ExchSeg = item.Exchange;
            // On the commodity exchange the side goes through GetLibTransType. Elsewhere "BUY"
            // becomes "B" and any other text becomes "S"; for example, "SELL" gives "S".
            if (item.Exchange == ExchangeCodes.EXCH_CD_COM)
                om.TransType = UFT_Convertor.GetLibTransType(item.TransType);
            else
                om.TransType = (item.TransType == "BUY" ? "B" : "S");
            om.PriceType = item.PriceType;
            om.Product = ExchProd_Data.ConvertProduct(item.Product, NorenConstants.UFTDataForm.GTT);
            om.Token = item.Token;
            om.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.Price, item.mwitem1.ScripInfo);

            // SL-LMT sends both the limit price and the trigger price. SL-MKT sends a zero price
            // with the trigger price. For every other price type TriggerPrice is not set.
            if (item.PriceType == "SL-LMT")
            {
                om.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(item.TriggerPrice, item.mwitem1.ScripInfo);
            }
            else if (item.PriceType == "SL-MKT")
            {
                om.PriceToFill = 0;
                om.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(item.TriggerPrice, item.mwitem1.ScripInfo);
            }

            // The interop key is copied only when it is non-blank, and the interop segment only
            // when a key was copied and the segment itself is non-blank.
            if (item.mwitem1.ScripInfo != null
                && !string.IsNullOrEmpty(item.mwitem1.ScripInfo.InteropKey)
                && !string.IsNullOrWhiteSpace(item.mwitem1.ScripInfo.InteropKey))
            {
                om.InteropKey = item.mwitem1.ScripInfo.InteropKey;

                if (!string.IsNullOrEmpty(item.mwitem1.ScripInfo.InteropExchSeg) && !string.IsNullOrWhiteSpace(item.mwitem1.ScripInfo.InteropExchSeg))
                {
                    om.InteropExchSeg = item.mwitem1.ScripInfo.InteropExchSeg;
                }
            }

            // Market protection is applied only to stop-loss price types, and only when the
            // scrip's MktProtPerc is above zero. ApplyMarketProtection takes the request by ref
            // and may change it.
            double execRange = item.mwitem1.MktProtPerc;
            if (execRange > 0)
            {
                if (item.PriceType == "SL-LMT" || item.PriceType == "SL-MKT")
                {
                    string toastMsg = DataValidator.ApplyMarketProtection(ref om, item.mwitem1, execRange).ToString();
                }
            }

            // The OiId is captured so the asynchronous reply is routed to the right row, and it is
            // also passed as the request's last argument. Replies that are not OrderMarginAck are
            // ignored.
            string key1 = item.OiId;
            ReqBroker.SendGetOrderMargin((reply, isEnd, echo, payload) => { if (reply is OmsProtos.OrderMarginAck ack) rcvdMarginForAlert(ack, key1); }, om, key1);
        }

        /// <summary>
        /// Empties both grids before the window asks for the orders again (the map is kept, as in
        /// refreshAll).
        /// </summary>
        public void ClearCMD()
        {
            TriggerOrderList.Clear();
            CloseTriggerOrderList.Clear();
        }

        /// <summary>
        /// Empties both grids and disables refresh until the store callbacks re-enable it.
        /// OWN-privilege users request dealer lists by trader id, and all other users request
        /// broker lists by user. Because the map is not cleared, replies for known OiIds reuse the
        /// existing rows through the three-argument fill overload.
        /// </summary>
        public void refreshAll()
        {
            if (TriggerOrderList.Count > 0)
            {
                TriggerOrderList.Clear();
            }
            if (CloseTriggerOrderList.Count > 0)
            {
                CloseTriggerOrderList.Clear();
            }
            this.EnableRefreshButton = false;

            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OWN)
            {
                ReqBroker.GetAllGTTClosedOrderForDealer($"Trader ID {NorenStores.userData.LoggedInUser}", OnGttClosedOrders, "OK");
                ReqBroker.GetAllGTTPendingOrderForDealer($"Trader ID {NorenStores.userData.LoggedInUser}", OnGttPendingOrders, "OK");
            }
            else
            {
                ReqBroker.GetAllGTTOrderForBroker($"user {NorenStores.userData.LoggedInUser}", OnGttPendingOrders, "OK");
                ReqBroker.GetAllGTTClosedOrderForBroker($"user {NorenStores.userData.LoggedInUser}", OnGttClosedOrders, "OK");
            }
        }

        public void deleteOI()
        {
            string msg = string.Empty;
            // The checked rows are copied first so the prompt can name a single order or speak of
            // several. The copy also fixes which OiIds are sent before any reply starts removing
            // rows.
            List<ScripAlItems> delList = new List<ScripAlItems>();
            foreach (ScripAlItems item in TriggerOrderList)
            {
                if (item.CheckState)
                {
                    delList.Add(item);
                }
            }
            // With nothing checked, only an information box appears and no request is sent.
            if (delList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFTConstants.MsgBoxTitleInformation, UFTConstants.NO_ALERT_SELECTED_TO_DELETE, NorenConstants.IconType.Information);
                return;
            }
            else if (delList.Count == 1)
                msg = $"Do you want to delete Alert {delList[0].OiId} ?";
            else
                msg = $"Do you want to delete all selected Alerts ?";
            // The helper's return value is cast to MessageBoxResult, and the deletes go out only
            // when that value is OK.
            MessageBoxResult result = (MessageBoxResult)UFT_Helper.ShowMessageBox(App.MainWindow, UFTConstants.MsgBoxTitleConfirmation, msg, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty);
            if (result != MessageBoxResult.OK)
                return;
            // Each selected order gets its own delete request. Rows are removed later, in
            // rcvOrderStatus, once the status reply for that OiId arrives.
            foreach (ScripAlItems item in delList)
            {
                if (item != null)
                    ReqBroker.SendDeleteOIReq(this.rcvOrderStatus, item.OiId);
            }
        }

        /// <summary>
        /// Refills a row already in the map, in place, from a new reply, then puts it back into the
        /// open or closed grid if that grid no longer holds it (for example, after refreshAll
        /// cleared it). Unlike the new-row builders, it always sets both Status and ValidityTime
        /// but leaves OrdSrc and UserId untouched. If the row has no scrip info, nothing is updated
        /// and the row is not re-added.
        /// </summary>
        public void fillAlertInAddToTriggerList(OmsProtos.OiCreation oiCreation, ScripAlItems scripItem, bool IsForClosedAlert)
        {
            ScripData sd = null;
            sd = scripItem.mwitem1?.ScripInfo;
            if (sd != null)
            {
                scripItem.OiId = oiCreation.OiId;
                scripItem.AlertName = oiCreation.AlName;
                scripItem.Exchange = oiCreation.Exchange;
                scripItem.TradSym = oiCreation.TradingSymbol;
                scripItem.Token = oiCreation.Token;
                scripItem.Status = oiCreation.Status;
                scripItem.Validity = oiCreation.Validity;
                scripItem.Remarks = oiCreation.RemarksText;
                scripItem.PlaceSymbol = oiCreation.PlaceOrderParams.TradingSymbol;
                scripItem.PlaceExchange = oiCreation.PlaceOrderParams.ExchSeg;
                scripItem.PriceType = oiCreation.PlaceOrderParams.PriceType;
                scripItem.OrdDuration = oiCreation.PlaceOrderParams.OrdDuration;
                scripItem.Product = ExchProd_Data.ConvertProduct(oiCreation.PlaceOrderParams.Product, NorenConstants.UFTDataForm.RMS);
                // Quantities and prices arrive in exchange units and paisa, and are converted for
                // display using the row's scrip data.
                scripItem.Qty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.QtyToFill, sd);
                scripItem.TriggerPrice = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.TriggerPrice, sd);
                scripItem.DiscQty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.DiscQty, sd);
                scripItem.Price = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.PriceToFill, sd);
                scripItem.EvleriaTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.EvleriaTimeStamp, string.Empty);
                scripItem.EvleriaUpdateTime = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.UpdateTime, string.Empty);
                scripItem.AccId = oiCreation.PlaceOrderParams.AcctId;
                scripItem.CustFirm = oiCreation.PlaceOrderParams.CustFirm;
                scripItem.TransType = (oiCreation.PlaceOrderParams.TransType == "B") ? "BUY" : "SELL";
                scripItem.IsOCOOrder = false;
                scripItem.ValidityTime = UFT_Convertor.GetDateDateTime(oiCreation.ValidityTime);
                // A second placement leg marks an OCO order. Leg 1's trigger is taken only from a
                // first variable named "var3", and leg 2's only from a second variable named
                // "Var108". Both are converted from paisa to rupees and labelled through the
                // three-argument ConvertAlertToString.
                if (oiCreation.PlaceOrderParamsLeg2 != null)
                {
                    scripItem.IsOCOOrder = true;
                    if (oiCreation.Oivariables[0].VariableName == "var3")
                    {
                        scripItem.TriggerValue = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[0].VariableValue, sd).ToString();
                        scripItem.Condition1 = ConvertAlertToString(oiCreation.AlName, scripItem.TriggerValue, false);
                    }
                    if (oiCreation.Oivariables.Count > 1 && oiCreation.Oivariables[1].VariableName == "Var108")
                    {
                        scripItem.TriggerValueLeg2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[1].VariableValue, sd).ToString();
                        scripItem.Condition2 = ConvertAlertToString(oiCreation.AlName, scripItem.TriggerValueLeg2, true);
                    }
                    scripItem.PriceType2 = oiCreation.PlaceOrderParamsLeg2.PriceType;
                    scripItem.Qty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.QtyToFill, sd);
                    scripItem.TriggerPrice2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.TriggerPrice, sd);
                    scripItem.DiscQty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.DiscQty, sd);
                    scripItem.Price2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.PriceToFill, sd);
                    scripItem.TransType2 = (oiCreation.PlaceOrderParamsLeg2.TransType == "B") ? "BUY" : "SELL";
                }
                else
                {
                    // Every variable overwrites TriggerValue, so the last one wins. For the listed
                    // alert types the raw number is shown; for all others it is converted from
                    // paisa to rupees. With no variables, TriggerValue keeps its previous value.
                    foreach (OiVariable variable in oiCreation.Oivariables)
                    {
                        if (oiCreation.AlName == AlertType.QTY_CHG || oiCreation.AlName == AlertType.PNL_EXIT ||
                            oiCreation.AlName == AlertType.PROF_TRALS || oiCreation.AlName == AlertType.LOSS_TRAIL ||
                            oiCreation.AlName == AlertType.LIMT_PRX_TRALS || oiCreation.AlName == AlertType.LIMT_PRX_CHG ||
                            oiCreation.AlName == AlertType.MKT_PROT_PERC_CHG)
                            scripItem.TriggerValue = variable.VariableValue.ToString();
                        else
                            scripItem.TriggerValue = PriceConvertor.ConvertPaisaToRupees(variable.VariableValue, sd).ToString();
                    }
                    scripItem.Condition1 = ConvertAlertToString(oiCreation.AlName, scripItem.TriggerValue);
                }
                // The Contains check stops the same row from being added twice to the grid it is
                // refilled into.
                if (IsForClosedAlert)
                {
                    if (!this.CloseTriggerOrderList.Contains(scripItem))
                        this.CloseTriggerOrderList.Add(scripItem);
                }
                else
                {
                    if (!this.TriggerOrderList.Contains(scripItem))
                        this.TriggerOrderList.Add(scripItem);
                }
            }
        }

        /// <summary>
        /// Labels one OCO leg, and only for RPF alerts: leg 2 gets the stop-loss label and leg 1
        /// the profit label, each followed by the trigger value. For example, leg 2 with "105.5"
        /// gives ALERT_TYPE_STOP_LOSS + "105.5". Every other alert type gives an empty string.
        /// </summary>
        public string ConvertAlertToString(string typeOfAlert, string triggerValue, bool isSecondLeg)
        {
            string translatedAlert = string.Empty;
            if (typeOfAlert == AlertType.RPF)
            {
                if (isSecondLeg)
                    return UFTConstants.ALERT_TYPE_STOP_LOSS + triggerValue;
                else
                    return UFTConstants.ALERT_TYPE_PROFIT + triggerValue;
            }
            return translatedAlert;
        }

        /// <summary>
        /// Reply of the pending GTT order requests of the report window: each order is added to
        /// the trigger list on the UI thread.
        /// </summary>
        public void OnGttPendingOrders(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            if (response is OmsProtos.OiCreation oi)
            {
                // Replies other than OiCreation, including any end-of-response marker, are
                // ignored. Invoke blocks the calling thread until the row is built. If
                // Application.Current is null, the reply is dropped.
                Application.Current?.Dispatcher.Invoke(() => fillAlertInAddToTriggerList(oi));
            }
        }

        /// <summary>
        /// Reply of the closed GTT order requests of the report window.
        /// </summary>
        public void OnGttClosedOrders(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            if (response is OmsProtos.OiCreation oi)
            {
                // Same hand-off as the pending reply, but the row goes to the closed grid.
                Application.Current?.Dispatcher.Invoke(() => fillClosedAlertInAddToTriggerList(oi));
            }
        }

        /// <summary>
        /// Builds an open-grid row from a pending reply. A known OiId is refilled through the
        /// overload instead, so no second map entry is created. A scrip that ScripsStore cannot
        /// resolve by exchange and token drops the reply without adding a map entry, so a later
        /// reply for that order tries again.
        /// </summary>
        public void fillAlertInAddToTriggerList(OmsProtos.OiCreation oiCreation)
        {
            ScripData sd = null;
            string oiId = oiCreation.OiId;
            ScripAlItems item = null;
            if (TriggerOrderReportMap.ContainsKey(oiId))
            {
                item = TriggerOrderReportMap[oiId];
                this.fillAlertInAddToTriggerList(oiCreation, item, false);
                return;
            }
            item = new ScripAlItems();
            item.mwitem1 = ScripsStore.GetByToken(oiCreation.Exchange, oiCreation.Token);
            sd = item.mwitem1?.ScripInfo;
            if (sd != null)
            {
                item.OiId = oiCreation.OiId;
                item.AlertName = oiCreation.AlName;
                item.Exchange = oiCreation.Exchange;
                item.TradSym = oiCreation.TradingSymbol;
                item.Token = oiCreation.Token;
                // Unlike the closed-order builder, this one does not set Status but does set
                // ValidityTime.
                item.Validity = oiCreation.Validity;
                item.Remarks = oiCreation.RemarksText;
                item.PlaceSymbol = oiCreation.PlaceOrderParams.TradingSymbol;
                item.PlaceExchange = oiCreation.PlaceOrderParams.ExchSeg;
                item.PriceType = oiCreation.PlaceOrderParams.PriceType;
                item.OrdDuration = oiCreation.PlaceOrderParams.OrdDuration;
                item.Product = ExchProd_Data.ConvertProduct(oiCreation.PlaceOrderParams.Product, NorenConstants.UFTDataForm.RMS);
                item.Qty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.QtyToFill, sd);
                item.TriggerPrice = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.TriggerPrice, sd);
                item.DiscQty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.DiscQty, sd);
                item.Price = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.PriceToFill, sd);
                item.EvleriaTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.EvleriaTimeStamp, string.Empty);
                item.EvleriaUpdateTime = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.UpdateTime, string.Empty);
                item.AccId = oiCreation.PlaceOrderParams.AcctId;
                item.CustFirm = oiCreation.PlaceOrderParams.CustFirm;
                item.TransType = (oiCreation.PlaceOrderParams.TransType == "B") ? "BUY" : "SELL";
                item.IsOCOOrder = false;
                // OrdSrc and UserId are set only when a row is first built; the refill overload
                // never updates them.
                item.OrdSrc = oiCreation.PlaceOrderParams.OrdSrc;
                item.UserId = oiCreation.PlaceOrderParams.UserId;
                item.ValidityTime = UFT_Convertor.GetDateDateTime(oiCreation.ValidityTime);
                if (oiCreation.PlaceOrderParamsLeg2 != null)
                {
                    item.IsOCOOrder = true;
                    if (oiCreation.Oivariables[0].VariableName == "var3")
                    {
                        item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[0].VariableValue, sd).ToString();
                        item.Condition1 = ConvertAlertToString(oiCreation.AlName, item.TriggerValue, false);
                    }
                    if (oiCreation.Oivariables.Count > 1 && oiCreation.Oivariables[1].VariableName == "Var108")
                    {
                        item.TriggerValueLeg2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[1].VariableValue, sd).ToString();
                        item.Condition2 = ConvertAlertToString(oiCreation.AlName, item.TriggerValueLeg2, true);
                    }
                    item.PriceType2 = oiCreation.PlaceOrderParamsLeg2.PriceType;
                    item.Qty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.QtyToFill, sd);
                    item.TriggerPrice2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.TriggerPrice, sd);
                    item.DiscQty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.DiscQty, sd);
                    item.Price2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.PriceToFill, sd);
                    item.TransType2 = (oiCreation.PlaceOrderParamsLeg2.TransType == "B") ? "BUY" : "SELL";
                }
                else
                {
                    foreach (OiVariable variable in oiCreation.Oivariables)
                    {
                        if (oiCreation.AlName == AlertType.QTY_CHG || oiCreation.AlName == AlertType.PNL_EXIT ||
                            oiCreation.AlName == AlertType.PROF_TRALS || oiCreation.AlName == AlertType.LOSS_TRAIL ||
                            oiCreation.AlName == AlertType.LIMT_PRX_TRALS || oiCreation.AlName == AlertType.LIMT_PRX_CHG ||
                            oiCreation.AlName == AlertType.MKT_PROT_PERC_CHG)
                            item.TriggerValue = variable.VariableValue.ToString();
                        else
                            item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(variable.VariableValue, sd).ToString();
                    }
                    item.Condition1 = ConvertAlertToString(oiCreation.AlName, item.TriggerValue);
                }
                // The list and the map are updated together. All fills run on the dispatcher, so
                // the ContainsKey check above keeps Add from meeting a duplicate key.
                this.TriggerOrderList.Add(item);
                this.TriggerOrderReportMap.Add(oiId, item);
            }
        }

        /// <summary>
        /// Closed-grid counterpart of the pending builder. It sets Status but not ValidityTime. A
        /// known OiId is refilled with the closed flag, which puts the existing row into the closed
        /// grid if that grid does not already hold it.
        /// </summary>
        public void fillClosedAlertInAddToTriggerList(OmsProtos.OiCreation oiCreation)
        {
            ScripData sd = null;
            string oiId = oiCreation.OiId;
            ScripAlItems item = null;
            if (TriggerOrderReportMap.ContainsKey(oiId))
            {
                item = TriggerOrderReportMap[oiId];
                this.fillAlertInAddToTriggerList(oiCreation, item, true);
                return;
            }
            item = new ScripAlItems();
            item.mwitem1 = ScripsStore.GetByToken(oiCreation.Exchange, oiCreation.Token);
            sd = item.mwitem1?.ScripInfo;
            if (sd != null)
            {
                item.OiId = oiCreation.OiId;
                item.AlertName = oiCreation.AlName;
                item.Exchange = oiCreation.Exchange;
                item.TradSym = oiCreation.TradingSymbol;
                item.Token = oiCreation.Token;
                item.Status = oiCreation.Status;
                item.Validity = oiCreation.Validity;
                item.Remarks = oiCreation.RemarksText;
                item.PlaceSymbol = oiCreation.PlaceOrderParams.TradingSymbol;
                item.PlaceExchange = oiCreation.PlaceOrderParams.ExchSeg;
                item.PriceType = oiCreation.PlaceOrderParams.PriceType;
                item.OrdDuration = oiCreation.PlaceOrderParams.OrdDuration;
                item.Product = ExchProd_Data.ConvertProduct(oiCreation.PlaceOrderParams.Product, NorenConstants.UFTDataForm.RMS);
                item.Qty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.QtyToFill, sd);
                item.TriggerPrice = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.TriggerPrice, sd);
                item.DiscQty = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParams.DiscQty, sd);
                item.Price = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParams.PriceToFill, sd);
                item.EvleriaTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.EvleriaTimeStamp, string.Empty);
                item.EvleriaUpdateTime = UFT_Convertor.GetDateAndTimeFromLongV(oiCreation.UpdateTime, string.Empty);
                item.AccId = oiCreation.PlaceOrderParams.AcctId;
                item.CustFirm = oiCreation.PlaceOrderParams.CustFirm;
                item.TransType = (oiCreation.PlaceOrderParams.TransType == "B") ? "BUY" : "SELL";
                item.IsOCOOrder = false;
                item.OrdSrc = oiCreation.PlaceOrderParams.OrdSrc;
                item.UserId = oiCreation.PlaceOrderParams.UserId;
                if (oiCreation.PlaceOrderParamsLeg2 != null)
                {
                    item.IsOCOOrder = true;
                    if (oiCreation.Oivariables[0].VariableName == "var3")
                    {
                        item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[0].VariableValue, sd).ToString();
                        item.Condition1 = ConvertAlertToString(oiCreation.AlName, item.TriggerValue, false);
                    }
                    if (oiCreation.Oivariables.Count > 1 && oiCreation.Oivariables[1].VariableName == "Var108")
                    {
                        item.TriggerValueLeg2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.Oivariables[1].VariableValue, sd).ToString();
                        item.Condition2 = ConvertAlertToString(oiCreation.AlName, item.TriggerValueLeg2, true);
                    }
                    item.PriceType2 = oiCreation.PlaceOrderParamsLeg2.PriceType;
                    item.Qty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.QtyToFill, sd);
                    item.TriggerPrice2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.TriggerPrice, sd);
                    item.DiscQty2 = UFT_Convertor.GetDisplayQty(oiCreation.PlaceOrderParamsLeg2.DiscQty, sd);
                    item.Price2 = PriceConvertor.ConvertPaisaToRupees(oiCreation.PlaceOrderParamsLeg2.PriceToFill, sd);
                    item.TransType2 = (oiCreation.PlaceOrderParamsLeg2.TransType == "B") ? "BUY" : "SELL";
                }
                else
                {
                    foreach (OiVariable variable in oiCreation.Oivariables)
                    {
                        if (oiCreation.AlName == AlertType.QTY_CHG || oiCreation.AlName == AlertType.PNL_EXIT ||
                            oiCreation.AlName == AlertType.PROF_TRALS || oiCreation.AlName == AlertType.LOSS_TRAIL ||
                            oiCreation.AlName == AlertType.LIMT_PRX_TRALS || oiCreation.AlName == AlertType.LIMT_PRX_CHG ||
                            oiCreation.AlName == AlertType.MKT_PROT_PERC_CHG)
                            item.TriggerValue = variable.VariableValue.ToString();
                        else
                            item.TriggerValue = PriceConvertor.ConvertPaisaToRupees(variable.VariableValue, sd).ToString();
                    }
                    item.Condition1 = ConvertAlertToString(oiCreation.AlName, item.TriggerValue);
                }
                // Closed rows share the same map as open rows, so a closed OiId is found there by
                // the margin and status handlers too.
                this.CloseTriggerOrderList.Add(item);
                this.TriggerOrderReportMap.Add(oiId, item);
            }
        }


        /// <summary>
        /// Turns a single-leg alert type into its display label followed by the trigger value. For
        /// example, PRC_ABOV with "250.75" gives ALERT_TYPE_PRICE_ABOVE + "250.75". The two
        /// market-protection above/below types return their label without the value, and any
        /// unlisted type returns an empty string.
        /// </summary>
        public string ConvertAlertToString(string typeOfAlert, string triggerValue)
        {
            switch (typeOfAlert)
            {
                case AlertType.PRC_ABOV:
                    return UFTConstants.ALERT_TYPE_PRICE_ABOVE + triggerValue;
                case AlertType.PRC_BELOW:
                    return UFTConstants.ALERT_TYPE_PRICE_BELOW + triggerValue;
                case AlertType.PRC_PER_ABOV:
                    return UFTConstants.ALERT_TYPE_PRICE_PERC_ABOVE + triggerValue;
                case AlertType.PRC_PER_BELOW:
                    return UFTConstants.ALERT_TYPE_PRICE_PERC_BELOW + triggerValue;
                case AlertType.MKT_PROT_PER_ABOV:
                    return UFTConstants.ALERT_TYPE_MKT_PROT_PERC_ABOV;
                case AlertType.MKT_PROT_PER_BELOW:
                    return UFTConstants.ALERT_TYPE_MKT_PROT_PERC_BLW;
                case AlertType.QTY_CHG:
                    return UFTConstants.ALERT_TYPE_QTY_CHNG + triggerValue;
                case AlertType.PNL_EXIT:
                    return UFTConstants.ALERT_TYPE_PNL_EXIT + triggerValue;
                case AlertType.PROF_TRALS:
                    return UFTConstants.ALERT_TYPE_PROFIT_TRAIL + triggerValue;
                case AlertType.LOSS_TRAIL:
                    return UFTConstants.ALERT_TYPE_LOSS_TRAIL + triggerValue;
                case AlertType.LIMT_PRX_TRALS:
                    return UFTConstants.ALERT_TYPE_LIM_PRIC_TRAIL + triggerValue;
                case AlertType.LIMT_PRX_CHG:
                    return UFTConstants.ALERT_TYPE_LIM_PRIC_ABS_CHNG + triggerValue;
                case AlertType.MKT_PROT_PERC_CHG:
                    return UFTConstants.ALERT_TYPE_MKT_PROT_PERC_ABT_CHNG + triggerValue;

            }
            return string.Empty;
        }

        /// <summary>
        /// Logs how many open rows are loaded, labelled with the trader or user depending on
        /// privilege, and re-enables the refresh button.
        /// </summary>
        public void rcvdAlertFrmStore()
        {
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OWN)
                UFT_Helper.ShowLogMessage($"{UFTConstants.LOGGED_IN_TRADER} {NorenStores.userData.LoggedInUser}\n\nTotal alerts {TriggerOrderList.Count}", UFTConstants.TRIGGER_ORDERS, NorenConstants.LogMsgType.INFO);
            else
                UFT_Helper.ShowLogMessage($"{UFTConstants.LOGGED_IN_USER} {NorenStores.userData.LoggedInUser}\n\nTotal alerts {TriggerOrderList.Count}", UFTConstants.TRIGGER_ORDERS, NorenConstants.LogMsgType.INFO);
            this.EnableRefreshButton = true;
        }

        /// <summary>
        /// Closed-grid counterpart. For non-OWN users the message puts the trader label, the user
        /// name, a colon and the closed-row count on a single line.
        /// </summary>
        public void rcvdClosedAlertFrmStore()
        {
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OWN)
                UFT_Helper.ShowLogMessage($"{UFTConstants.LOGGED_IN_TRADER} {NorenStores.userData.LoggedInUser}\n\nTotal alerts {CloseTriggerOrderList.Count}", UFTConstants.TRIGGER_ORDERS, NorenConstants.LogMsgType.INFO);
            else
                UFT_Helper.ShowLogMessage($"{UFTConstants.LOGGED_IN_TRADER} {NorenStores.userData.LoggedInUser}{MilaBex.NorenConstants.COLON}{CloseTriggerOrderList.Count}", UFTConstants.TRIGGER_ORDERS, NorenConstants.LogMsgType.INFO);
            this.EnableRefreshButton = true;
        }

        /// <summary>
        /// Callback for delete requests. All handling is run synchronously on the UI thread.
        /// </summary>
        public void rcvOrderStatus(IExtensible resp, bool isOrderStatusResp, byte[] headers, byte[] payload)
        {
            Action action = () =>
            {
                var oiStatus = resp as OmsProtos.OiStatus;
                // When the status flag is set, the whole report is reloaded, but only if no
                // refresh is already running.
                if (isOrderStatusResp)
                {
                    if (this.EnableRefreshButton)
                        refreshAll();
                }
                else if (oiStatus != null)
                {
                    // The logged text is the status message, followed by a colon and the OiId when
                    // one is present.
                    string msg = oiStatus.OI_STATUS;
                    if (!string.IsNullOrEmpty(oiStatus.OiId))
                    {
                        msg = msg + MilaBex.NorenConstants.COLON + oiStatus.OiId;
                    }
                    UFT_Helper.ShowLogMessage(msg, UFTConstants.TRIGGER_ORDERS, NorenConstants.LogMsgType.INFO);
                    // Only the open grid and the map lose the row. The closed grid is not touched
                    // here.
                    if (TriggerOrderReportMap.ContainsKey(oiStatus.OiId))
                    {
                        ScripAlItems item = TriggerOrderReportMap[oiStatus.OiId];
                        this.TriggerOrderList.Remove(item);
                        TriggerOrderReportMap.Remove(oiStatus.OiId);
                    }
                }
            };
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
