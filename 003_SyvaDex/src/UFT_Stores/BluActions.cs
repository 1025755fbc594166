/*
 * Turns selections in the basket and line order grids into order-management requests and window
 * actions. Most actions first filter the selected rows through DataValidator checks, warn in a
 * message box when nothing usable is left, and ask for confirmation where needed. They then build
 * one OmsProtos.BasketOrderParams per item and hand it to BluOrdBroker or BluReqBroker, usually
 * with a reply handler from NorenStores.NorenBlu_Handler. Other actions only open windows or view
 * models held on NorenStores, creating them on first use. The aggregated-fill check works through
 * three members: CheckAggregatedFills sends one request per basket, and BluHandleAggrFillCheck
 * counts the replies on blu_order_dict and two counters, then runs AnalyseNonAggregatedOrders once
 * replies match requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using OmsProtos;
using ProtoBuf;
using ProtoBuf.Meta;
using SyvaDex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluActions
    {
        /// <summary>
        /// Groups order book items by BasketOrdId for the aggregated-fill check.
        /// CheckAggregatedFills fills it, and BluHandleAggrFillCheck reads it when a reply arrives.
        /// SetBluOrderDict swaps the whole instance, so both sides use whichever dictionary is
        /// current at that moment.
        /// </summary>
        private Dictionary<string, ObservableCollection<OrderBookItem>> blu_order_dict = new System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<OrderBookItem>>();
        /// <summary>
        /// Number of aggregated-fill requests sent by CheckAggregatedFills, one per distinct basket
        /// id. Completion is detected by comparing it with blu_order_tracker, so it must rise
        /// exactly once per request sent.
        /// </summary>
        public int blu_order_count = 0;
        /// <summary>
        /// Number of aggregated-fill replies handled in BluHandleAggrFillCheck. For example, when
        /// three baskets were requested, the third reply makes both counters 3 and triggers the
        /// analysis.
        /// </summary>
        public int blu_order_tracker = 0;

        /// <summary>
        /// Sends one line-by-line cancel per line, built from the line's basket id, line id,
        /// account, user and line owner. Text ids become ulong through UFT_Convertor.GetULongValue.
        /// A null list returns at once and an empty list sends nothing. Unlike the sub-line
        /// variant, no reply handler is passed.
        /// </summary>
        internal void CancelLinesLineByLine(List<LineBookItem> accept_cancel_orders)
        {

            if (accept_cancel_orders == null)
            {
                return;
            }

            OmsProtos.BasketOrderParams cancel_line;
            foreach (var item in accept_cancel_orders)
            {
                cancel_line = new OmsProtos.BasketOrderParams()
                {
                    OrdSrc = UFTConstants.NOREN_MOBILE,
                    BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(item.BasketOrdId),
                    ExecutionMode = UFTConstants.LINE_BY_LINE,
                    AcctId = item.AccId,
                    UserId = item.UserId,
                    LineOrderId = MilaBex.UFT_Convertor.GetULongValue(item.LineOrdId),
                    LineOwnerUserId = item.LineOwnUserId
                };

                // Stamps the request after all its fields are set and right before it goes to the
                // broker. The other request builders in this class keep the same order.
                DataValidator.SetTimeStamp(cancel_line);
                BluOrdBroker.BluCancelLine(cancel_line);
            }
        }

        /// <summary>
        /// Cancels partially filled sub-lines one by one in line-by-line mode. Unlike
        /// CancelLinesLineByLine, it also returns early on an empty list. The store prepares the
        /// whole batch before any request is sent.
        /// </summary>
        internal void CancelSubLinesLineByLine(List<LineBookItem> accept_partialfill_orders)
        {

            if (accept_partialfill_orders == null || accept_partialfill_orders.Count == 0)
            {
                return;
            }

            // Called once with the full list before the loop, so the store has seen every sub-line
            // of the batch before the first cancel goes out.
            NorenStores.bluStore.PrepareSubLineCancel(accept_partialfill_orders);


            OmsProtos.BasketOrderParams cancel_subline;
            for (int i = 0; i < accept_partialfill_orders.Count; i++)
            {
                var item = accept_partialfill_orders[i];
                cancel_subline = new OmsProtos.BasketOrderParams()
                {
                    OrdSrc = UFTConstants.NOREN_MOBILE,
                    BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(item.BasketOrdId),
                    ExecutionMode = UFTConstants.LINE_BY_LINE,
                    AcctId = item.AccId,
                    UserId = item.UserId,
                    LineOrderId = MilaBex.UFT_Convertor.GetULongValue(item.LineOrdId),
                    SubLineOwnerUserId = item.SubLineOwnUserId,
                    SubLineOrderId = MilaBex.UFT_Convertor.GetULongValue(item.SubLineOrdId)
                };
                DataValidator.SetTimeStamp(cancel_subline);

                // Flags the final request of the batch. With three items only index 2 passes true,
                // and a one-item list passes true on its only call. The sub-line id and sub-line
                // owner are what set these requests apart from a plain line cancel.
                var islastitem = (i == accept_partialfill_orders.Count - 1);
                BluOrdBroker.BluCancelSubLine(cancel_subline, new OnResponse(NorenStores.NorenBlu_Handler.OnSubLineActionReply), islastitem);
            }

        }


        /// <summary>
        /// Marks selected baskets done for the day. With isExecAsOrderId the rows are lines, and
        /// each is resolved to its parent basket through the store; otherwise each row is itself a
        /// basket. Rows of the other type are skipped. The valid baskets are confirmed once, then
        /// each gets a request with DfdInd set.
        /// </summary>
        internal void MarkDoneForDay(IList<GridRowInfo>? selectedRowHandles, bool isExecAsOrderId)
        {


            OmsProtos.BasketOrderParams cancel_forday;
            string message = string.Empty;
            string successInfo = string.Empty;
            List<BluBookItem> validOrders = new List<BluBookItem>();

            if (selectedRowHandles == null || selectedRowHandles.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected to cancel (DFD)", NorenConstants.IconType.Warning);

                return;
            }

            foreach (var rowHandle in selectedRowHandles)
            {
 
                BluBookItem order;
                LineBookItem lineitem = null;
                if (isExecAsOrderId)
                {
                    lineitem = rowHandle.Row as LineBookItem;
                    if (lineitem == null)
                    {
                        continue;
                    }

                    // Lines are mapped to baskets without removing duplicates. Two selected lines
                    // of one basket add that basket twice, and two requests are sent for it.
                    order = NorenStores.bluStore.GetBluBkLines(lineitem.BasketOrdId);
                }
                else
                {
                    order = rowHandle.Row as BluBookItem;
                }


                // A null here means either a line whose basket is not in the store or a basket row
                // that did not cast. The log text names the line's basket id, which is null in the
                // second case.
                if (order == null)
                {
                    successInfo = "Unable to find basketorderId: Exec as line? " + lineitem?.BasketOrdId;
                    UFT_Helper.ShowLogMessage("Unable to find basketorderId: Exec as line? " + lineitem?.BasketOrdId, string.Empty, NorenConstants.LogMsgType.Alert);
                    continue;
                }

                // successInfo is passed by ref and shared across the loop. After the loop it holds
                // whatever was written last, either by this validator or by the not-found branch
                // above.
                if (DataValidator.IsDayEndValid(order, ref successInfo, true))
                {
                    validOrders.Add(order);
                }

            }

            // When nothing is valid, a single selection shows that last reason, while a multi-row
            // selection shows a fixed rule text instead.
            if (validOrders.Count == 0)
            {
                if (selectedRowHandles.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", successInfo, NorenConstants.IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Individual limit basket orders can be marked as day at the day end", NorenConstants.IconType.Warning);
                }

                return;
            }


            if (validOrders.Count == 1)
            {
                message = $"Mark for the day basket order - {validOrders[0].BasketOrdId}?";
            }
            else
            {
                message = $"Mark selected basket orders for the day?";
            }


            // The dialog result must be exactly 1 to continue. Any other value abandons the whole
            // batch, and nothing is sent.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), message, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty) != 1)
                return;

            foreach (var order in validOrders)
            {
                cancel_forday = new OmsProtos.BasketOrderParams();
                cancel_forday.TradingSymbol = order.TradSym;
                cancel_forday.AcctId = order.AccId;
                // ulong.Parse throws on an empty or non-numeric id. The loop then stops part way,
                // and baskets earlier in the list have already been sent.
                cancel_forday.BasketOrderId = ulong.Parse(order.BasketOrdId);
                cancel_forday.DfdInd = true;


                // The logged-in user is the requester. CancelledBy is filled only when that user
                // is not the basket owner, so for owners it stays unset.
                cancel_forday.UserId = NorenStores.userData.LoggedInUser;

                if (order.BktOwnUserId != NorenStores.userData.LoggedInUser)
                    cancel_forday.CancelledBy = NorenStores.userData.LoggedInUser;

                DataValidator.SetTimeStamp(cancel_forday);
                cancel_forday.OrdSrc = UFTConstants.NOREN_MOBILE;
                BluOrdBroker.BluDoneFortheday(cancel_forday);
            }
        }



        /// <summary>
        /// Loads the given lines into the scrip alert view under the supplied title. With
        /// optionUnderlineOnly, each line must pass CanUnderline on the shared underline view
        /// model, which is created when first needed; otherwise every non-null line is taken. Other
        /// open windows are closed and the alert view is cleared, then the valid lines are pushed
        /// in one at a time.
        /// </summary>
        public void OpenLineUnderline(ObservableCollection<LineBookItem> lineobjects, string Title, bool optionUnderlineOnly)
        {
            List<LineBookItem> validOrders = new System.Collections.Generic.List<LineBookItem>();

            if (lineobjects == null || lineobjects.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected for Underline", NorenConstants.IconType.Warning);
                return;
            }


            foreach (var order in lineobjects)
            {
                if (order != null)
                {
                    if (optionUnderlineOnly)
                    {
                        if (NorenStores.bluLineUnderlineViewModel == null)
                        {
                            NorenStores.bluLineUnderlineViewModel = new BluLineUnderlineViewModel();
                        }

                        if (!NorenStores.bluLineUnderlineViewModel.CanUnderline(order))
                        {
                            continue;
                        }
                    }

                    validOrders.Add(order);

                }

            }

            if (validOrders.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Individual limit orders can be marked for Underline", NorenConstants.IconType.Warning);
                return;
            }


            if (NorenStores.bluScripAlertVM == null)
            {
                NorenStores.bluScripAlertVM = new BluScripAlertVM();
            }

            // Closing the other windows and clearing the alert view come before any item is added,
            // so the screen shows only this selection.
            NorenStores.uft_GCommands.OpenWindow("CloseAllWindows", null);

            NorenStores.bluScripAlertVM.ClearAllValuesOnBluScreen();
            NorenStores.bluScripAlertVM.WinTitle = Title;

            foreach (LineBookItem item in validOrders)
            {
                if (item != null)
                {
                    NorenStores.bluScripAlertVM.ReceiveSelectedItems(null, item);
                }
            }
        }


        /// <summary>
        /// Lets the user pick a text file and applies each non-empty line to the basket or line
        /// book through ProcessUploadLine. A line that throws is logged and skipped so the
        /// remaining lines still run. A failure while opening or reading the file shows one warning
        /// instead.
        /// </summary>
        public void UploadMcxOrders()
        {
            Microsoft.Win32.OpenFileDialog obj_openfilediag = new Microsoft.Win32.OpenFileDialog();
            obj_openfilediag.DefaultExt = UFTConstants.MCXupload;
            obj_openfilediag.Title = "MCX order upload";
            obj_openfilediag.Filter = "Text (.txt)|*.txt";

            if (obj_openfilediag.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    // FileShare.ReadWrite lets the file be opened even while another process has
                    // it open for writing.
                    FileStream fs = new FileStream(obj_openfilediag.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    string content = (new StreamReader(fs)).ReadToEnd();
                    if (string.IsNullOrEmpty(content))
                        return;

                    // Splitting only on '\n' leaves the '\r' of Windows line ends in place;
                    // ProcessUploadLine strips it. RemoveEmptyEntries drops nothing between two
                    // adjacent '\n' characters, but a line holding only '\r' still reaches
                    // ProcessUploadLine.
                    string[] strlines = content.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strlines.Length == 0)
                        return;

                    foreach (string line in strlines)
                    {
                        if (string.IsNullOrEmpty(line))
                            continue;
                        try
                        {
                            this.ProcessUploadLine(line);
                        }
                        catch (Exception)
                        {
                            UFT_Helper.ShowLogMessage("MCX order upload error", "Some lines may not have been processed in upload", NorenConstants.LogMsgType.Alert);
                            continue;
                        }
                    }
                }
                catch (Exception)
                {
                    UFT_Helper.ShowMessageBox((Window)null, "Invalid Selection!", "Error while processing order file", NorenConstants.IconType.Warning);
                }
            }
        }


        public void ProcessUploadLine(string line)
        {
            string basketordId = String.Empty;
            string lineordid = String.Empty;
            LineBookItem lineBookItem = null;
            BluBookItem basketBookItem = null;

            // Removes carriage returns so the last field of a CRLF file does not end in one.
            line = line.Replace("\r", "");
            List<string> arrvalues = line.Split(',').ToList();

            if (arrvalues[0].Contains("-"))
            {
                // Only the first two parts are used, so in 'A-B-C' the line id is 'B' and 'C' is
                // ignored. A field like 'A-' gives an empty line id and is then handled as a
                // basket upload.
                var arrididvalues = arrvalues[0].Split('-');
                basketordId = arrididvalues[0];
                lineordid = arrididvalues[1];
            }
            else
            {
                basketordId = arrvalues[0];
            }

            if (string.IsNullOrEmpty(lineordid))
            {
                // Basket order upload
                basketBookItem = NorenStores.bluStore.GetBluBkLines(basketordId);
                if (basketBookItem == null)
                {
                    // An unknown basket id is only logged. UploadMcxOrders then moves on to the
                    // next line.
                    UFT_Helper.ShowLogMessage("Invalid basket order id :" + basketordId, String.Empty, NorenConstants.LogMsgType.Alert);
                    return;
                }
                NorenStores.bluStore.UpdateBluBookItemUploadFields(basketBookItem, arrvalues);
                return;
            }

            // Search for the line order id first
            lineBookItem = NorenStores.bluStore.GetBluBkLine(basketordId, lineordid);
            if (lineBookItem == null) // add if line not available
            {
                // The retry uses the three-argument lookup with an empty sub-line id.
                // HoldUnholdLines uses the same form to fetch a parent line.
                lineBookItem = NorenStores.bluStore.GetBluBkLine(basketordId, lineordid, String.Empty);
            }
            NorenStores.bluStore.UpdateLineBookItemUploadFields(lineBookItem, arrvalues);
        }


        /// <summary>
        /// Collects lines for a bulk accept or partial fill and opens the multi-accept window with
        /// them. The first selected row sets the reference instrument: its option UniqueKey for
        /// option segments, its trading symbol otherwise. Every passing line must match that
        /// reference, and a single mismatch cancels the whole action.
        /// </summary>
        public void AcceptLines(ObservableCollection<LineBookItem> selectedRowHandleslp, bool accept)
        {


            List<LineBookItem> validOrders = new System.Collections.Generic.List<LineBookItem>();
            string message = string.Empty;
            bool hasNonValidItems = false;
            string tradingsymbol = string.Empty;
            if (selectedRowHandleslp == null || selectedRowHandleslp.Count == 0)
            {
                if (accept)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected for accept", NorenConstants.IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected for partial fill", NorenConstants.IconType.Warning);
                }

                return;
            }


            // An option row whose scrip info is missing gives a null reference key. That key then
            // matches only other rows whose key is also null.
            if (selectedRowHandleslp[0].Segment == UFTConstants.AbbrOption_GetDescription)
            { tradingsymbol = selectedRowHandleslp[0]?.ScripInfo?.ScripInfo?.UniqueKey; }
            else { tradingsymbol = selectedRowHandleslp[0].TradSym; }


            foreach (var lineitem in selectedRowHandleslp)
            {
                string matchingSymbol = string.Empty;
                if (lineitem != null)
                {


                    // Plain lines go through the full accept check, while lines with a sub-line id
                    // go only through the access check. In both cases message is overwritten by
                    // ref, so it keeps the last reason given.
                    if (string.IsNullOrEmpty(lineitem.SubLineOrdId))
                    {
                        if (!DataValidator.IsLineAcceptValid(lineitem, ref message, false, true))
                            continue;
                    }
                    else
                    {
                        if (!DataValidator.CheckLineAccess(lineitem, ref message, false))
                            continue;
                    }


                    // Lines still in Request_Received status are left out silently. They count
                    // neither as valid nor as mismatched.
                    if (lineitem.Status != NorenConstants.GetDescription(NorenConstants.OrderStatus.Request_Received))
                    {

                        if (lineitem.Segment == UFTConstants.AbbrOption_GetDescription)
                        { matchingSymbol = lineitem?.ScripInfo?.ScripInfo?.UniqueKey; }
                        else { matchingSymbol = lineitem.TradSym; }

                        if (matchingSymbol == tradingsymbol)
                        {
                            validOrders.Add(lineitem);
                        }
                        else
                        {
                            hasNonValidItems = true;
                        }
                    }
                }
            }
            // A mismatch aborts the action even when other rows were valid. Two rows on one symbol
            // plus one row on another shows the mixup warning and opens nothing.
            if (hasNonValidItems)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Different exchange & symbols mixup not allowed for accept - " + tradingsymbol, NorenConstants.IconType.Warning);
                return;
            }

            // When no rows are valid, a single selection shows the validator's reason if one was
            // given. The accept flag only chooses the fallback wording.
            if (validOrders.Count == 0)
            {
                if (selectedRowHandleslp.Count == 1)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", message, NorenConstants.IconType.Warning);
                        return;
                    }
                    if (accept)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid orders selected for Accept", NorenConstants.IconType.Warning);
                        return;
                    }
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid orders selected for Partial fill", NorenConstants.IconType.Warning);
                    return;
                }
                if (accept)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Multiple orders selected none valid for Accept, Orders should be uniquekey", NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Multiple orders selected none valid for Accept, Orders should be uniquekey", NorenConstants.IconType.Warning);
                return;
            }

            // The same window event serves both accept and partial fill. The accept flag only
            // changes the warning texts above.
            NorenStores.uft_GCommands.OpenWindow("LineEvent_ApplyMultiAccept", validOrders);
        }


        /// <summary>
        /// Basket counterpart of AcceptLines. The first basket sets the reference instrument, and
        /// each basket must pass CheckBasketAccess. Baskets with logic ACCEPT_NOT_ALLOWED are
        /// logged and dropped. Any symbol mismatch among the rest aborts the action before the
        /// multi-accept window opens.
        /// </summary>
        public void AcceptBaskets(ObservableCollection<BluBookItem> selectedBaskets, bool accept)
        {
            List<BluBookItem> validOrders = new System.Collections.Generic.List<BluBookItem>();
            string message = string.Empty;
            string tradingsymbol = string.Empty;
            string matchingSymbol;
            bool hasNonValidItems = false;

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                if (accept)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No basket orders selected for accept", NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No basket orders selected for partial fill", NorenConstants.IconType.Warning);
                return;
            }

            if (selectedBaskets[0].Segment == UFTConstants.AbbrOption_GetDescription)
            { tradingsymbol = selectedBaskets[0].ScripInfo.ScripInfo.UniqueKey; }
            else { tradingsymbol = selectedBaskets[0].TradSym; }

            foreach (var basketitem in selectedBaskets)
            {
                matchingSymbol = string.Empty;
                // Access is checked first, so an ACCEPT_NOT_ALLOWED basket the user cannot access
                // is not logged. A basket that fails access counts neither as valid nor as a
                // mismatch.
                if (basketitem != null && DataValidator.CheckBasketAccess(basketitem, ref message, false))
                {
                    if (basketitem.BasketLogic == "ACCEPT_NOT_ALLOWED")
                    {
                        // The not-allowed text also becomes the warning shown when this was the
                        // only selected basket.
                        message = "Accept not allowed for basket order - " + basketitem.BasketOrdId;
                        UFT_Helper.ShowLogMessage(message, String.Empty, NorenConstants.LogMsgType.Alert);
                    }
                    else
                    {
                        if (basketitem.Segment == UFTConstants.AbbrOption_GetDescription)
                        { matchingSymbol = basketitem.ScripInfo.ScripInfo.UniqueKey; }
                        else { matchingSymbol = basketitem.TradSym; }

                        if (matchingSymbol == tradingsymbol)
                        {
                            validOrders.Add(basketitem);
                        }
                        else
                        {
                            hasNonValidItems = true;
                        }
                    }
                }
            }

            if (hasNonValidItems)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Different exchange & symbols mixup not allowed for accept", NorenConstants.IconType.Warning);
                return;
            }

            if (validOrders.Count == 0)
            {
                if (selectedBaskets.Count == 1)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", message, NorenConstants.IconType.Warning);
                        return;
                    }
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid basket order selected for accept", NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid basket orders selected for accept", NorenConstants.IconType.Warning);
                return;
            }

            NorenStores.uft_GCommands.OpenWindow("LineEvent_ApplyMultiAccept", validOrders);
        }


        /// <summary>
        /// Tries to accept or reject a basket directly through the shared accept/reject view model.
        /// When AcceptRejectBook returns false, the modify view opens for the basket instead. All
        /// three logic branches follow this same path, so BasketLogic does not change the outcome.
        /// A null basket does nothing.
        /// </summary>
        public void ShowAcceptReject(OrderInfo source, BluBookItem basketItem, bool isAccept)
        {
            if (basketItem == null)
            {
                return;
            }

            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }

            if (basketItem.BasketLogic == "ACCEPT_ALL")
            {
                if (!NorenStores.acceptRejectViewModel.AcceptRejectBook(source, basketItem, isAccept))
                {
                    if (NorenStores.modifyAcceptRejectViewModel == null)
                    {
                        NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
                    }
                    NorenStores.modifyAcceptRejectViewModel?.Show(basketItem, isAccept);
                    return;
                }
            }
            else if (basketItem.BasketLogic == UFTConstants.ACCEPT_PARTIAL_FILL || basketItem.BasketLogic == UFTConstants.MCX_PARTIAL_FILL)
            {
                if (!NorenStores.acceptRejectViewModel.AcceptRejectBook(source, basketItem, isAccept))
                {
                    if (NorenStores.modifyAcceptRejectViewModel == null)
                    {
                        NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
                    }
                    NorenStores.modifyAcceptRejectViewModel?.Show(basketItem, isAccept);
                    return;
                }
            }
            else if (!NorenStores.acceptRejectViewModel.AcceptRejectBook(source, basketItem, isAccept))
            {
                if (NorenStores.modifyAcceptRejectViewModel == null)
                {
                    NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
                }
                NorenStores.modifyAcceptRejectViewModel?.Show(basketItem, isAccept);
            }
        }


        /// <summary>
        /// Cancels whole baskets picked in the basket grid. Each row must be a basket passing
        /// CheckBasketAccessForCancel. The user confirms once, then one cancel per basket is sent
        /// with OnCancelBasketReply as the reply handler.
        /// </summary>
        public void CancelBaskets(IList<GridRowInfo> selectedRowHandles)
        {
            OmsProtos.BasketOrderParams cancel_basket;
            List<BluBookItem> validOrders = new List<BluBookItem>();
            string message = string.Empty;
            string invalidInfo = string.Empty;
            BluBookItem order;

            if (selectedRowHandles == null || selectedRowHandles.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No basket orders selected for cancel", NorenConstants.IconType.Warning);
                return;
            }

            // The create-basket window is created on first use, before any checks run; this method
            // does not use it any further.
            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (var rowHandle in selectedRowHandles)
            {
                order = rowHandle.Row as BluBookItem;
                // invalidInfo keeps the last reason written by the validator. It is what a
                // single-row selection shows when that row fails.
                if (order != null && DataValidator.CheckBasketAccessForCancel(order, ref invalidInfo, true))
                {
                    validOrders.Add(order);
                }
            }

            if (validOrders.Count == 0)
            {
                if (selectedRowHandles.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", invalidInfo, NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid basket orders selected for cancel", NorenConstants.IconType.Warning);
                return;
            }

            if (validOrders.Count == 1)
            {
                message = $"Cancel basket order - {validOrders[0].BasketOrdId}?";
            }
            else
            {
                message = "Cancel selected basket orders?";
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), message, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty) != 1)
                return;

            foreach (var basket in validOrders)
            {
                cancel_basket = new OmsProtos.BasketOrderParams();
                cancel_basket.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(basket.BasketOrdId);
                cancel_basket.AcctId = basket.AccId;
                cancel_basket.TradingSymbol = basket.TradSym;
                cancel_basket.OrdSrc = UFTConstants.NOREN_MOBILE;
                cancel_basket.UserId = NorenStores.userData.LoggedInUser;

                // Same owner rule as in MarkDoneForDay: CancelledBy stays unset when the logged-in
                // user owns the basket.
                if (basket.BktOwnUserId != NorenStores.userData.LoggedInUser)
                    cancel_basket.CancelledBy = NorenStores.userData.LoggedInUser;

                DataValidator.SetTimeStamp(cancel_basket);
                BluOrdBroker.BluCancelBasket(new OnResponse(NorenStores.NorenBlu_Handler.OnCancelBasketReply), cancel_basket);
            }
        }


        /// <summary>
        /// Switches selected baskets between DAY and GTC duration. Rows already on the target
        /// duration are skipped before the access check, and the rest need CheckBasketAccess. After
        /// one confirmation, each basket is sent as a modify request. The request carries the
        /// basket's current price type, quantity and price, the new duration and a notification
        /// key.
        /// </summary>
        public void ModifyBasketDuration(IList<GridRowInfo> selectedRowHandles, bool markAsDay)
        {
            OmsProtos.BasketOrderParams modify_basket;
            List<BluBookItem> validOrders = new List<BluBookItem>();
            string message = string.Empty;
            string invalidInfo = string.Empty;
            string NotificationKey = string.Empty;
            BluBookItem order;
            long NorenTimeStamp = 0;
            long NorenNsecs = 0;

            if (selectedRowHandles == null || selectedRowHandles.Count == 0)
            {
                if (markAsDay)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No basket orders selected to mark as day", NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No basket orders selected to mark as good till cancel", NorenConstants.IconType.Warning);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (var rowHandle in selectedRowHandles)
            {
                order = rowHandle.Row as BluBookItem;
                if (order == null)
                    continue;

                // With markAsDay, a DAY basket is skipped; otherwise a GTC basket is skipped.
                // Skipped rows write nothing into invalidInfo.
                if (markAsDay)
                {
                    if (order.OrderDur == "DAY")
                        continue;
                }
                else if (order.OrderDur == "GTC")
                {
                    continue;
                }

                if (DataValidator.CheckBasketAccess(order, ref invalidInfo, false))
                {
                    validOrders.Add(order);
                }
            }

            if (validOrders.Count == 0)
            {
                if (selectedRowHandles.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", invalidInfo, NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No valid basket orders selected to change duration", NorenConstants.IconType.Warning);
                return;
            }

            if (markAsDay)
            {
                if (validOrders.Count == 1)
                    message = $"Change basket order - {validOrders[0].BasketOrdId} to day order?";
                else
                    message = $"Change basket order - {validOrders.Count} selected orders to day orders?";
            }
            else if (validOrders.Count == 1)
            {
                message = $"Change basket order - {validOrders[0].BasketOrdId} to good till cancel order?";
            }
            else
            {
                message = $"Change basket order - {validOrders.Count} selected orders to good till cancel orders?";
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), message, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty) != 1)
                return;

            foreach (var basket in validOrders)
            {
                // The timestamp is computed inline instead of through DataValidator.SetTimeStamp.
                // NorenNsecs starts as epoch milliseconds. Dropping as many leading digits as the
                // seconds value has leaves only the millisecond part, which is then scaled to
                // nanoseconds. For seconds 1234567890 and milliseconds 1234567890045, the tail
                // '045' parses as 45 and is stored as 45000000.
                NorenTimeStamp = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
                NorenNsecs = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
                NorenNsecs = (long.Parse(NorenNsecs.ToString().Substring((NorenTimeStamp.ToString()).Length))) * 1000000;

                modify_basket = new OmsProtos.BasketOrderParams();
                modify_basket.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(basket.BasketOrdId);
                modify_basket.AcctId = basket.AccId;
                modify_basket.TradingSymbol = basket.TradSym;
                modify_basket.OrdSrc = UFTConstants.NOREN_MOBILE;
                // The basket's own user id is sent here, not the logged-in user as in the cancel
                // paths.
                modify_basket.UserId = basket.UserId;
                modify_basket.PriceType = basket.PriceType.ToString();
                // Both conversions read basket.ScripInfo.ScripInfo, so it must be present for
                // every basket in the list.
                modify_basket.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(basket.Qtytofill, basket.ScripInfo.ScripInfo);
                modify_basket.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(basket.PriceTofill, basket.ScripInfo.ScripInfo);
                modify_basket.NorenTimeStamp = (ulong)NorenTimeStamp;
                modify_basket.NorenNsecs = (ulong)NorenNsecs;

                // The notification key joins the new duration with the numeric basket id, for
                // example 'Day_basket:1001' or 'Gtc_basket:1001'.
                if (markAsDay)
                {
                    modify_basket.OrdDuration = "DAY";
                    NotificationKey = "Day_basket:" + modify_basket.BasketOrderId;
                }
                else
                {
                    modify_basket.OrdDuration = "GTC";
                    NotificationKey = "Gtc_basket:" + modify_basket.BasketOrderId;
                }

                BluOrdBroker.BluModifyBasket(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_ModifyBasket_Action_Accepted), modify_basket, NotificationKey);
            }
        }


        /// <summary>
        /// Cancels the baskets that own the selected lines. Each line row is resolved to its parent
        /// basket in the store, and unknown baskets are logged with their id. Baskets passing
        /// CheckBasketAccessForCancel are confirmed once and cancelled with OnCancelBasketReply. As
        /// in MarkDoneForDay, lines of one basket are not merged, so that basket can be sent more
        /// than once.
        /// </summary>
        public void CancelBasketsFromLines(IList<GridRowInfo> selectedRowHandles, bool isExecAsOrderId)
        {
            OmsProtos.BasketOrderParams cancel_basket;
            List<BluBookItem> validOrders = new List<BluBookItem>();
            string invalidInfo = string.Empty;
            string message = string.Empty;

            if (selectedRowHandles == null || selectedRowHandles.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected for basket cancel", NorenConstants.IconType.Warning);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (var rowHandle in selectedRowHandles)
            {
                LineBookItem lineitem = rowHandle.Row as LineBookItem;
                if (lineitem != null)
                {
                    BluBookItem order = NorenStores.bluStore.GetBluBkLines(lineitem.BasketOrdId);
                    if (order == null)
                    {
                        // The not-found text is stored in invalidInfo, so a single failing line
                        // shows it in the warning below.
                        invalidInfo = "Unable to find basket order id: " + lineitem.BasketOrdId;
                        UFT_Helper.ShowLogMessage(invalidInfo, string.Empty, NorenConstants.LogMsgType.Alert);
                    }
                    else if (DataValidator.CheckBasketAccessForCancel(order, ref invalidInfo, true))
                    {
                        validOrders.Add(order);
                    }
                }
            }

            if (validOrders.Count == 0)
            {
                if (selectedRowHandles.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", invalidInfo, NorenConstants.IconType.Warning);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Individual limit basket orders can be marked as day at the day end", NorenConstants.IconType.Warning);
                return;
            }

            if (validOrders.Count == 1)
            {
                message = $"Mark for the day basket order - {validOrders[0].BasketOrdId}?";
            }
            else
            {
                message = $"Mark selected basket orders for the day?";
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), message, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty) != 1)
                return;

            foreach (var basket in validOrders)
            {
                cancel_basket = new OmsProtos.BasketOrderParams();
                cancel_basket.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(basket.BasketOrdId);
                cancel_basket.AcctId = basket.AccId;
                cancel_basket.TradingSymbol = basket.TradSym;
                cancel_basket.OrdSrc = UFTConstants.NOREN_MOBILE;
                cancel_basket.UserId = NorenStores.userData.LoggedInUser;

                if (basket.BktOwnUserId != NorenStores.userData.LoggedInUser)
                    cancel_basket.CancelledBy = NorenStores.userData.LoggedInUser;

                DataValidator.SetTimeStamp(cancel_basket);
                BluOrdBroker.BluCancelBasket(new OnResponse(NorenStores.NorenBlu_Handler.OnCancelBasketReply), cancel_basket);
            }
        }


        /// <summary>
        /// Picks lines from the grid and hands them to ReassignLines, which sends each line with
        /// the logged-in user as its new owner. With validateReassignAlgo, only reassignable lines
        /// that pass CheckLineAccess are taken. Without it, lines of partial-fill, line-by-line and
        /// MCX partial-fill baskets are left out, and the rest must pass IsLineCancelValid and have
        /// no sub-line id. In both modes, a line the user already owns without algo permission is
        /// refused with a log entry and an error box.
        /// </summary>
        public void CancelLines(IList<GridRowInfo> selectedRowHandles, bool validateReassignAlgo)
        {
            List<LineBookItem> accept_cancel_orders = new System.Collections.Generic.List<LineBookItem>();
            string InvalidMessage = string.Empty;

            if (selectedRowHandles == null || selectedRowHandles.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No orders selected for cancel", NorenConstants.IconType.Warning);
                return;
            }

            foreach (var rowHandle in selectedRowHandles)
            {
                LineBookItem lineitem = rowHandle.Row as LineBookItem;
                if (lineitem != null)
                {
                    if (validateReassignAlgo)
                    {
                        if (lineitem.bAllowReassignLine && DataValidator.CheckLineAccess(lineitem, ref InvalidMessage, true))
                        {
                            if (lineitem.LineOwnUserId == NorenStores.userData.LoggedInUser && !lineitem.bAllowAlgoOperation)
                            {
                                UFT_Helper.ShowLogMessage($"Order - {lineitem.BasketOrdId}-{lineitem.LineOrdId}, algo operation not allowed for user - {lineitem.LineOwnUserId}", string.Empty, NorenConstants.LogMsgType.Alert);
                                UFT_Helper.ShowMessageBox((Window)null, "Not allowed!", $"Order - {lineitem.BasketOrdId}-{lineitem.LineOrdId}, algo operation not allowed for user - {lineitem.LineOwnUserId}", NorenConstants.IconType.Error);
                            }
                            else
                            {
                                accept_cancel_orders.Add(lineitem);
                            }
                        }

                        // The reassign mode never falls through to the cancel checks below.
                        continue;
                    }


                    if (!(lineitem.BasketLogic == UFTConstants.ACCEPT_PARTIAL_FILL
                        || lineitem.BasketLogic == UFTConstants.EXECUTE_LINE_BY_LINE
                        || lineitem.BasketLogic == UFTConstants.MCX_PARTIAL_FILL
                        ))
                    {
                        if (lineitem.LineOwnUserId == NorenStores.userData.LoggedInUser && !lineitem.bAllowAlgoOperation)
                        {
                            UFT_Helper.ShowLogMessage($"Order - {lineitem.BasketOrdId}-{lineitem.LineOrdId}, algo operation not allowed for user - {lineitem.LineOwnUserId}", string.Empty, NorenConstants.LogMsgType.Alert);
                            UFT_Helper.ShowMessageBox((Window)null, "Not allowed!", $"Order - {lineitem.BasketOrdId}-{lineitem.LineOrdId}, algo operation not allowed for user - {lineitem.LineOwnUserId}", NorenConstants.IconType.Error);
                        }
                        else if (DataValidator.IsLineCancelValid(lineitem, true, ref InvalidMessage, true))
                        {
                            // Sub-line rows can pass validation but are never added. A selection
                            // of only sub-lines therefore ends in the invalid-selection warning.
                            if (string.IsNullOrEmpty(lineitem.SubLineOrdId))
                            {
                                accept_cancel_orders.Add(lineitem);
                            }
                        }
                    }
                }
            }

            // Refused algo rows are also absent here. With one selected row, the box shows
            // whatever InvalidMessage the validator left.
            if (accept_cancel_orders.Count == 0)
            {
                if (selectedRowHandles.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", InvalidMessage, NorenConstants.IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No Valid orders selected for cancel", NorenConstants.IconType.Warning);
                }

                return;
            }

            if (accept_cancel_orders.Count > 0)
            {
                this.ReassignLines(accept_cancel_orders);
            }

        }


        /// <summary>
        /// Sends one line reassignment per line. It sets LineOwnerUserId to the logged-in user,
        /// keeps quantity, price, price type and ids from the line, and uses OnReassignReply as the
        /// reply handler. Lines without scrip info are logged and skipped, and the last such text
        /// is shown once after the loop. Lines whose inner ScripInfo is null are skipped quietly. A
        /// log note is written for each request sent.
        /// </summary>
        public void ReassignLines(List<LineBookItem> accept_cancel_orders)
        {

            string InvalidMessage = string.Empty;
            ScripData scripData;
            long NorenTimeStamp;
            long NorenNsecs;
            foreach (var im in accept_cancel_orders)
            {
                if (im != null)
                {
                    scripData = null;
                    NorenTimeStamp = 0;
                    NorenNsecs = 0;

                    if (im.ScripInfo == null)
                    {
                        InvalidMessage = string.Format($"Valid scrip not available for exchange: {im.ExchSeg} and symbol: {im.TradSym}");
                        UFT_Helper.ShowLogMessage(InvalidMessage, String.Empty, NorenConstants.LogMsgType.Alert);
                        continue;
                    }

                    scripData = im.ScripInfo.ScripInfo;
                    if (scripData == null)
                        continue;

                    OmsProtos.BasketOrderParams cancel_line = new OmsProtos.BasketOrderParams();
                    // Same millisecond-tail scheme as ModifyBasketDuration, computed here from
                    // UTC. With seconds 1234567890 and milliseconds 1234567890500, the tail '500'
                    // becomes 500000000 nanoseconds.
                    NorenTimeStamp = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    NorenNsecs = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    NorenNsecs = (long.Parse(NorenNsecs.ToString().Substring((NorenTimeStamp.ToString()).Length))) * 1000000;


                    cancel_line.OrdSrc = UFTConstants.NOREN_MOBILE;

                    cancel_line.QtyToFill = im.Qtytofill;
                    // The price is converted with the scrip's data, while QtyToFill is copied
                    // unchanged; ModifyBasketDuration converts the quantity as well.
                    cancel_line.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(im.PriceTofill, scripData);
                    cancel_line.AcctId = im.AccId;
                    cancel_line.UserId = im.UserId;
                    // UInt64.Parse throws on a non-numeric basket or line id. The loop then stops,
                    // and earlier lines have already been sent.
                    cancel_line.BasketOrderId = UInt64.Parse(im.BasketOrdId);
                    cancel_line.LineOwnerUserId = NorenStores.userData.LoggedInUser;
                    cancel_line.LineOrderId = UInt64.Parse(im.LineOrdId);
                    cancel_line.ExecutionMode = UFTConstants.LINE_BY_LINE;
                    cancel_line.PriceType = im.PriceType;

                    cancel_line.NorenTimeStamp = (ulong)NorenTimeStamp;
                    cancel_line.NorenNsecs = (ulong)NorenNsecs;

                    BluOrdBroker.BluModifyBasketLineAssignedUser(new OnResponse(NorenStores.NorenBlu_Handler.OnReassignReply), cancel_line);

                    NotifyManager.NotifyLog($"Accepted the allocation for order {im.BasketOrdId}-{im.LineOrdId}" , false);
                }
            }
            // Only the last missing-scrip message survives the loop. Requests for the other lines
            // were sent regardless.
            if (!string.IsNullOrEmpty(InvalidMessage))
            {
                UFT_Helper.ShowMessageBox((Window)null, "Invalid Selection!", InvalidMessage, NorenConstants.IconType.Warning);
                return;
            }
        }


        /// <summary>
        /// Opens the aggregated-fills analysis for one basket and requests that basket's aggregated
        /// fills. It runs only for users whose EnabledSegSet contains 'ANLFLL'; other users get no
        /// message at all.
        /// </summary>
        public void AnalyseAggregatedFills(BluBookItem selected_order)
        {
            if (!NorenStores.userData.EnabledSegSet.Contains("ANLFLL"))
            {
                return;
            }

            if (selected_order == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "Nothing is selected", NorenConstants.IconType.Warning);
                return;
            }

            if(NorenStores.bluAggrFillsViewModel == null)
            {
                NorenStores.bluAggrFillsViewModel = new BluAggrFillsViewModel();
            }            

            // Fills held from an earlier analysis are cleared before the view model command runs
            // and before the new request goes out.
            NorenStores.bluStore.ClearAggrFills();

            NorenStores.bluAggrFillsViewModel.cmdAggrMod_ExcuteCommand(selected_order);

            BluReqBroker.BluCheckAggregatedFills(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_AggregatedFills_Action_Accepted), MilaBex.UFT_Convertor.GetULongValue(selected_order.BasketOrdId));
        }


        /// <summary>
        /// Toggles hold on each selected basket. A basket on hold gets HoldOcInd false with a
        /// 'Resume_basket:' key; any other basket gets HoldOcInd true with a 'Hold_basket:' key. No
        /// validation or confirmation is done, and non-basket rows are skipped.
        /// </summary>
        public void HoldUnholdBaskets(IList<GridRowInfo> selectedRowHandles)
        {
            OmsProtos.BasketOrderParams request;
            string NotificationKey;
            // ToList takes a snapshot, so the loop is unaffected if the grid's selection list
            // changes while requests are being sent.
            foreach (var rowHandle in selectedRowHandles.ToList())
            {
                BluBookItem item = rowHandle.Row as BluBookItem;
                if (item != null)
                {
                    request = new OmsProtos.BasketOrderParams();
                    request.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(item.BasketOrdId);
                    request.UserId = NorenStores.userData.LoggedInUser;
                    if (item.HoldOnCall)
                    {
                        request.HoldOcInd = false;
                        NotificationKey = "Resume_basket:" + request.BasketOrderId;
                    }

                    else
                    {
                        request.HoldOcInd = true;
                        NotificationKey = "Hold_basket:" + request.BasketOrderId;
                    }

                    DataValidator.SetTimeStamp(request);
                    BluReqBroker.SendHoldUnholdReq(request, NotificationKey);
                }
            }
        }


        /// <summary>
        /// Toggles hold on selected lines or sub-lines as for baskets, but refuses to release an
        /// item whose parent is itself on hold. A refusal stops the whole loop, so later rows are
        /// not sent. When a held line's basket is missing from the store, a basket refresh is
        /// requested and the loop also stops.
        /// </summary>
        public void HoldUnholdLines(IList<GridRowInfo> selectedRowHandles)
        {
            LineBookItem lineitem;
            OmsProtos.BasketOrderParams request;
            string NotificationKey;
            // Reset for every row and cleared only for sub-lines. It chooses which notification
            // key family is used below.
            Boolean bBasketReq = true;
            LineBookItem line_book_item = null;
            BluBookItem basket_book_item = null;
            String blumessage = String.Empty;

            foreach (var rowHandle in selectedRowHandles.ToList())
            {
                lineitem = rowHandle.Row as LineBookItem;
                if (lineitem != null)
                {
                    bBasketReq = true;
                    request = new OmsProtos.BasketOrderParams();
                    request.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(lineitem.BasketOrdId);
                    // A non-empty SubLineOrdId marks a sub-line row, whose parent is the line. For
                    // any other row the parent is the basket.
                    if (!string.IsNullOrEmpty(lineitem.SubLineOrdId))
                    {

                        // check the parent
                        line_book_item = NorenStores.bluStore.GetBluBkLine(lineitem.BasketOrdId, lineitem.LineOrdId, String.Empty);
                        // Only a release is blocked: both the item and its parent line must be on
                        // hold. Putting a sub-line on hold under a held line is still allowed.
                        if (line_book_item != null && line_book_item.HoldOnCall == true && lineitem.HoldOnCall == true)
                        {
                            blumessage = $"Hold basket order - {lineitem.BasketOrdId} - {lineitem.LineOrdId} -{lineitem.SubLineOrdId} cannot be released first as holding entity is on hold. Please releasing the holding entity and try again!";
                            UFT_Helper.ShowLogMessage(blumessage, "Some lines may not have been processed in upload", NorenConstants.LogMsgType.Alert);
                            UFT_Helper.ShowMessageBox((Window)null, "Invalid req", blumessage, NorenConstants.IconType.Error);
                            return;
                        }

                        request.LineOrderId = MilaBex.UFT_Convertor.GetULongValue(lineitem.LineOrdId);
                        request.SubLineOrderId = MilaBex.UFT_Convertor.GetULongValue(lineitem.SubLineOrdId);
                        bBasketReq = false;
                    }
                    else
                    {

                        basket_book_item = NorenStores.bluStore.GetBluBkLines(lineitem.BasketOrdId);
                        if (basket_book_item != null)
                        {
                            // Same release rule one level up: a held line cannot be released while
                            // its basket is also held.
                            if (basket_book_item.HoldOnCall == true && lineitem.HoldOnCall == true)
                            {
                                blumessage = $"Hold basket order - {lineitem.BasketOrdId} - {lineitem.LineOrdId} cannot be released as the holding entity is on hold. Please releasing the holding entity and try again!";
                                UFT_Helper.ShowLogMessage(blumessage, "Some lines may not have been processed in upload", NorenConstants.LogMsgType.Alert);
                                UFT_Helper.ShowMessageBox((Window)null, "Invalid req", blumessage, NorenConstants.IconType.Error);
                                return;
                            }
                        }
                        else
                        {

                            // Fetch basket order update
                            if (lineitem.HoldOnCall == true)
                            {
                                // Nothing is sent for this line. The method returns after asking
                                // for the basket update, with the context bytes passed along for
                                // FHandle_Blu_TriggerScroller_Broadcast.
                                BluReqBroker.BluGetBasketOrderUpdate(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerScroller_Broadcast), UInt64.Parse(lineitem.BasketOrdId), UTF8Encoding.ASCII.GetBytes(" , refresh basket order to process release  , line hold request "));
                                return;
                            }
                        }

                        request.LineOrderId = MilaBex.UFT_Convertor.GetULongValue(lineitem.LineOrdId);
                    }

                    #region HOL&UNHOL_LINE_ALLOCATION
                    // Keys for a line are 'Res_Order:' or 'Hold_Order:' with basket-line, for
                    // example 'Hold_Order:1001-3'. A sub-line uses 'Resume_allocation:' or
                    // 'Hold_allocation:' with basket-line-subline, for example
                    // 'Hold_allocation:1001-3-2'.
                    request.UserId = NorenStores.userData.LoggedInUser;
                    if (lineitem.HoldOnCall)
                    {
                        request.HoldOcInd = false;

                        if (bBasketReq)
                            NotificationKey = "Res_Order:" + request.BasketOrderId + "-" + request.LineOrderId;
                        else
                            NotificationKey = "Resume_allocation:" + request.BasketOrderId + "-" + request.LineOrderId + "-" + request.SubLineOrderId;
                    }

                    else
                    {
                        request.HoldOcInd = true;

                        if (bBasketReq)
                            NotificationKey = "Hold_Order:" + request.BasketOrderId + "-" + request.LineOrderId;
                        else
                            NotificationKey = "Hold_allocation:" + request.BasketOrderId + "-" + request.LineOrderId + "-" + request.SubLineOrderId;
                    }
                    #endregion

                    DataValidator.SetTimeStamp(request);
                    BluReqBroker.SendHoldUnholdReq(request, NotificationKey);
                }
            }
        }

        /// <summary>
        /// Sends a single line-by-line cancel, after confirmation, for a line owned by the
        /// logged-in user. The cancel goes through the shared NorenStores.bluActions instance, not
        /// this one. Lines of other owners are only logged.
        /// </summary>
        public void ExecuteLineByLine(LineBookItem itemToExecuteLine)
        {
            if (itemToExecuteLine == null)
            {
                return;
            }

            if (NorenStores.NorenWindows.bluCreateLine == null)
            {
                NorenStores.NorenWindows.bluCreateLine = new SyvaDex.BluCreateLine();
            }

            if (itemToExecuteLine.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                UFT_Helper.ShowLogMessage($"Order - {itemToExecuteLine.BasketOrdId}-{itemToExecuteLine.LineOrdId}, does not belong to user - {itemToExecuteLine.LineOwnUserId}", String.Empty, NorenConstants.LogMsgType.Alert);
                return;
            }

            var result = UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), $"Execute line by line for line - {itemToExecuteLine.LineOrdId}?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty);
            if (result != 1)
                return;

            List<LineBookItem> lineBookItems = new System.Collections.Generic.List<LineBookItem>();
            lineBookItems.Add(itemToExecuteLine);
            NorenStores.bluActions.CancelLinesLineByLine(lineBookItems);
            // This box appears right after sending and before any reply arrives. It only reports
            // that the request went out.
            UFT_Helper.ShowMessageBox(App.MainWindow, "Execute line by line order sent for processing", $"Line order - {itemToExecuteLine.LineOrdId}", NorenConstants.IconType.Error);

        }



        /// <summary>
        /// Opens the summary window for the selected baskets and passes the same collection to the
        /// summary view model, creating the model on first use. A null or empty selection does
        /// nothing.
        /// </summary>
        public void ShowSummary(ObservableCollection<BluBookItem> blubookitems)
        {
            if (blubookitems == null || blubookitems.Count <= 0)
                return;

            if (NorenStores.bluSummaryViewModel == null)
            {
                NorenStores.bluSummaryViewModel = new BluSummaryViewModel();
            }

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.LineGridEvent_Summary, blubookitems);
            NorenStores.bluSummaryViewModel.HandleLineOrderItemSelection(blubookitems);
        }

        /// <summary>
        /// Line overload of the same flow. Both overloads hand their items to
        /// HandleLineOrderItemSelection after opening the window.
        /// </summary>
        public void ShowSummary(ObservableCollection<LineBookItem> lineBookItems)
        {
            if (lineBookItems == null || lineBookItems.Count <= 0)
                return;

            if (NorenStores.bluSummaryViewModel == null)
            {
                NorenStores.bluSummaryViewModel = new BluSummaryViewModel();
            }

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.LineGridEvent_Summary, lineBookItems);
            NorenStores.bluSummaryViewModel.HandleLineOrderItemSelection(lineBookItems);
        }




        /// <summary>
        /// Opens the basket behind a selected line in the direct-view window. It first checks that
        /// the logged-in user owns the basket and has access to it. Call options open the call
        /// view, and every other case opens the put view. With isViewBasketCall, the basket book
        /// also focuses the basket.
        /// </summary>
        public void ViewBasket(LineBookItem selected_line, bool isViewBasketCall)
        {
            if (selected_line == null)
                return;

            // view basket from line pane
            string retMsg = String.Empty;

            if (selected_line.BktOwnUserId != NorenStores.userData.LoggedInUser)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid!", $"Basket does not belong to user - {selected_line.BktOwnUserId}", NorenConstants.IconType.Warning);
                UFT_Helper.ShowLogMessage($"Basket does not belong to user - {selected_line.BktOwnUserId}", String.Empty, NorenConstants.LogMsgType.Alert);
                return;
            }

            BluBookItem selected_basket = NorenStores.bluStore.GetBluBkLines(selected_line.BasketOrdId);
            if (selected_basket == null)
            {
                return;
            }

            // isBuy tells the window the basket's side, found by comparing TransType with the buy
            // description.
            bool isBuy = selected_basket.TransType == UFTConstants.BUYOrderType_GetDescription ? true : false;

            if (!DataValidator.CheckBasketAccess(selected_basket, ref retMsg, true))
                return;


            // Any value other than CE, including a missing scrip, goes to the put event.
            if (selected_basket?.ScripInfo?.ScripInfo?.OptionType == UFTConstants.CE)
            {
                NorenStores.uft_GCommands.OpenWindow(UFTConstants.BluViewDirectEvent, selected_basket, isBuy, true, false);
            }

            else
            {
                NorenStores.uft_GCommands.OpenWindow(UFTConstants.BluViewDirectEvent_Put, selected_basket, isBuy, true, false);

            }

            if (isViewBasketCall)
            {
                NorenStores.openBluBookViewModel?.FocusBasket(selected_basket.BasketOrdId);
            }

        }

        /// <summary>
        /// Requests line details for an accept, carrying the basket-line id and an ',Accept_line'
        /// tag as context for FHandle_Blu_BookAction_Accepted. It does nothing for a null line, for
        /// basket or BLU states other than ACTIVE, for accept-partial-fill baskets, and for normal
        /// orders with NOREN_MOBILE logic. isDoubleClick is not used.
        /// </summary>
        public void RequestLineAccept(LineBookItem selected_line, bool isDoubleClick)
        {

            if (selected_line == null
                || selected_line.BasketState != "ACTIVE"
                || selected_line.BLUState != "ACTIVE"
                || selected_line.BasketLogic == UFTConstants.ACCEPT_PARTIAL_FILL
                || (selected_line.BasketLogic == UFTConstants.NOREN_MOBILE && selected_line.NOE == UFTConstants.NORMAL_ORDER))
                return;

            byte[] context;

            context = UTF8Encoding.ASCII.GetBytes(selected_line.BasketOrdId + "-" + selected_line.LineOrdId + ",Accept_line");
            BluReqBroker.BluGetLineDetails(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_BookAction_Accepted), UInt64.Parse(selected_line.BasketOrdId), context);
        }


        /// <summary>
        /// Routes a line to accept or partial fill. A sub-line goes to PartialFillLine. A line
        /// without a sub-line goes to AcceptLine on a single click, and on a double click only when
        /// its basket logic is not a partial-fill kind. A double-clicked partial-fill line without
        /// a sub-line does nothing here.
        /// </summary>
        public void AcceptOrPartialFill(LineBookItem selected_line, bool isDoubleClick)
        {
            if (selected_line == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(selected_line.SubLineOrdId))
            {
                if (!isDoubleClick)
                {
                    this.AcceptLine(selected_line);
                    return;
                }

                if (selected_line.BasketLogic != UFTConstants.ACCEPT_PARTIAL_FILL && selected_line.BasketLogic != UFTConstants.MCX_PARTIAL_FILL)
                {
                    this.AcceptLine(selected_line);
                    return;
                }
            }
            else
            {
                this.PartialFillLine(selected_line);
            }

        }

        /// <summary>
        /// Opens the accept window only when IsLineAcceptValid passes. This method does not show
        /// the validator's message.
        /// </summary>
        public void AcceptLine(LineBookItem selected_line)
        {
            if (selected_line == null)
                return;

            String retmessage = String.Empty;

            if (DataValidator.IsLineAcceptValid(selected_line, ref retmessage, true, true))
            {
                NorenStores.uft_GCommands.OpenWindow(UFTConstants.LineEvent_ApplyAccept, selected_line, true, false);
            }


        }

        /// <summary>
        /// A manual-fill line without a sub-line goes to AcceptManualFill, which checks only line
        /// ownership. Every other line needs CheckLineAccess before the partial-fill window opens.
        /// </summary>
        public void PartialFillLine(LineBookItem selected_line)
        {
            if (selected_line == null)
                return;

            String retmessage = String.Empty;

            if (selected_line.IsManualFill && string.IsNullOrEmpty(selected_line.SubLineOrdId))
            {
                this.AcceptManualFill(selected_line);
                return;
            }

            if (!DataValidator.CheckLineAccess(selected_line, ref retmessage, true))
                return;

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.LineEvent_ApplyPartialFill, selected_line, true, false);
        }

        /// <summary>
        /// Opens the same accept window as AcceptLine but checks only that the logged-in user owns
        /// the line. A line owned by someone else is only logged.
        /// </summary>
        public void AcceptManualFill(LineBookItem selected_line)
        {
            if (selected_line == null)
                return;

            if (selected_line.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                UFT_Helper.ShowLogMessage($"Order - {selected_line.BasketOrdId}-{selected_line.LineOrdId}, does not belong to user - {selected_line.LineOwnUserId}", String.Empty, NorenConstants.LogMsgType.Alert);
                return;
            }

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.LineEvent_ApplyAccept, selected_line, true, false);
        }



        /// <summary>
        /// Restores the last chosen expiry from settings. It looks up the peer of the selected
        /// scrip on the exchange with that expiry and, when one is found, writes the expiry into
        /// the combo box. The Nillable value means no expiry and is looked up with an empty string.
        /// It returns null when there is no scrip, no cached value or no peer.
        /// </summary>
        public MarketWatchItem? GetCachedExpiryScrip(ComboBox cmbExpiry, MarketWatchItem selectedScrip)
        {
            MarketWatchItem matchItem = null;
            if (selectedScrip == null)
            {
                return null;
            }

            var cachedvalue = NorenStores.settingsStore.GetValue(UFTConstants.LastSelectedOption_ImmExpiryName, String.Empty);
            if (!string.IsNullOrEmpty(cachedvalue))
            {
                if (cachedvalue == UFTConstants.Nillable)
                {
                    matchItem = ScripsStore.GetPeerOnExch(selectedScrip?.ScripInfo?.UniqueKey, String.Empty);
                }
                else
                {
                    matchItem = ScripsStore.GetPeerOnExch(selectedScrip?.ScripInfo.UniqueKey, cachedvalue);
                }

            }

            if (matchItem != null)
            {
                // The raw cached value is written, so in the Nillable case the combo shows that
                // marker text.
                cmbExpiry.Text = cachedvalue;
            }

            return matchItem;
        }


        /// <summary>
        /// Picks one contract for an exchange segment and symbol. With an expiry, it takes the
        /// first item whose InstrumentName equals it, optionally only among items with a non-blank
        /// UniqueKey. Without an expiry, it prefers the first OPTIDX item, compared
        /// case-insensitively, and otherwise takes the list's first item. A null list gives null.
        /// </summary>
        public MarketWatchItem? BluOptionLookUp(string exchseg, string symbolname, string expiry, bool findinstrumentexpected)
        {
            List<MarketWatchItem> lstItems;
            MarketWatchItem firstContract = null;

            lstItems = ScripsStore.GetBySymbol(exchseg, symbolname);
            if (lstItems != null)
            {
                if (!string.IsNullOrEmpty(expiry))
                {
                    if (findinstrumentexpected)
                    {
                        firstContract = lstItems.FirstOrDefault(x => x.InstrumentName == expiry && !string.IsNullOrWhiteSpace(x.ScripInfo?.UniqueKey));
                    }
                    else
                    {
                        firstContract = lstItems.FirstOrDefault(x => x.InstrumentName == expiry);
                    }

                }
                else
                {
                    firstContract = lstItems.FirstOrDefault(x => string.Equals(x.InstrumentName, UFTConstants.OPTIDX, System.StringComparison.OrdinalIgnoreCase)) ?? lstItems[0];
                }

            }

            return firstContract;
        }



        /// <summary>
        /// Converts a Unix time to the Indian zone and returns only the second whitespace-separated
        /// token of its default text. With a culture that prints the date before the time, that
        /// token is the time. A value of zero gives null.
        /// </summary>
        public string ToIndianTime(ulong unixTime)
        {
            if (unixTime != 0)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(unixTime), UFT_Convertor.INDIAN_ZONE).ToString().Split()[1];
            }
            return null;
        }


        /// <summary>
        /// Accessors the aggregated-fill methods below use instead of the field.
        /// </summary>
        public Dictionary<string, ObservableCollection<OrderBookItem>> GetBluOrderDict()
        {
            return blu_order_dict;
        }

        public void SetBluOrderDict(Dictionary<string, ObservableCollection<OrderBookItem>> value)
        {
            blu_order_dict = value;
        }

        /// <summary>
        /// Groups the given order book items by basket id and sends one aggregated-fill check per
        /// new basket id, with BluHandleAggrFillCheck as the reply handler. The dictionary is
        /// emptied first, so only this call's baskets are looked up. Items without a basket id are
        /// ignored, and the same item is not added twice.
        /// </summary>
        public void CheckAggregatedFills(ObservableCollection<OrderBookItem> orderBookItems)
        {
            GetBluOrderDict().Clear();
            ObservableCollection<OrderBookItem> _OrderInfos = null;
            foreach (var item in orderBookItems)
            {
                if (!string.IsNullOrEmpty(item.BasketOrdId))
                {
                    if (GetBluOrderDict().TryGetValue(item.BasketOrdId, out _OrderInfos))
                    {
                        if (!_OrderInfos.Contains(item))
                        {
                            _OrderInfos.Add(item);
                        }
                    }
                    else
                    {
                        _OrderInfos = new ObservableCollection<OrderBookItem>();
                        _OrderInfos.Add(item);
                        // blu_order_count rises with each request so the reply handler can tell
                        // when all have answered. Items of baskets 1001, 1001 and 1002 send two
                        // requests and raise the count by two.
                        BluReqBroker.BluCheckAggregatedFills(new OnResponse(BluHandleAggrFillCheck), MilaBex.UFT_Convertor.GetULongValue(item.BasketOrdId));
                        blu_order_count++;
                        GetBluOrderDict().Add(item.BasketOrdId, _OrderInfos);
                    }
                }
            }
        }


        /// <summary>
        /// Runs once all aggregated-fill replies are in. Items flagged IsAggrBlu are logged and
        /// skipped, and the rest are collected. If none remain, a warning is shown; otherwise the
        /// user confirms and each remaining item goes to the store's BluCheckIfaggridPossible.
        /// </summary>
        public void AnalyseNonAggregatedOrders()
        {
            ObservableCollection<OrderBookItem> NotPresentInBLU = new System.Collections.ObjectModel.ObservableCollection<OrderBookItem>();
            string msg = $"All orders are in BLU format";
            string msg2;
            foreach (ObservableCollection<OrderBookItem> orderInfos in GetBluOrderDict().Values)
            {
                foreach (OrderBookItem item in orderInfos)
                {
                    if (item.IsAggrBlu)
                    {
                        // msg is overwritten for each flagged item, so with a single basket the
                        // warning names that basket.
                        msg = $"Basket order - {item.BasketOrdId} is not an aggregated fill basket";
                        UFT_Helper.ShowLogMessage($"Dont need ot analyse - order num - {item.OrderNum}, BasketOrderNumber - {item.BasketOrdId}, , since it is BLU", String.Empty, NorenConstants.LogMsgType.Alert);
                        continue;
                    }
                    NotPresentInBLU.Add(item);
                }
            }
            if (NotPresentInBLU.Count == 0)
            {
                if (GetBluOrderDict().Keys?.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", msg, NorenConstants.IconType.Warning);
                    return;
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", $"None of the basket orders selected are in aggregated fills format", NorenConstants.IconType.Warning);
                }
                return;
            }
            else
            {
                msg2 = string.Format($"{NotPresentInBLU.Count} orders selected are non aggregated fill basket orders. Refresh order book and would you like to proceed with analysis?");
                if (UFT_Helper.ShowMessageBox(App.MainWindow, NorenConstants.GetDescription(NorenConstants.LogMsgType.SalesMan), msg2, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, String.Empty) != 1)
                    return;

                // ToList copies the collection first, so the loop runs over the copy.
                foreach (OrderBookItem orderBookItem in NotPresentInBLU.ToList())
                {
                    NorenStores.bluStore.BluCheckIfaggridPossible(orderBookItem);
                }
            }
        }


        /// <summary>
        /// Reply handler for CheckAggregatedFills, run on the UI thread through Dispatcher.Invoke.
        /// Each aggregated reply raises blu_order_tracker. The ASCII-decoded organisation bytes are
        /// the key into blu_order_dict. When actions carry the AGGR_NOT_POS error code, every item
        /// under that key gets IsAggrBlu set. When replies equal requests,
        /// AnalyseNonAggregatedOrders runs.
        /// </summary>
        public void BluHandleAggrFillCheck(IExtensible serializer, bool IsAggrResponse, byte[] organisation, byte[] actions)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string context = String.Empty;

                // Replies with IsAggrResponse false are ignored and do not advance the tracker, so
                // the analysis waits for enough aggregated replies.
                if (IsAggrResponse)
                {
                    blu_order_tracker++;
                    if (organisation != null)
                    {
                        context = UTF8Encoding.ASCII.GetString(organisation);
                    }
                    ObservableCollection<OrderBookItem> _OrderInfos = new System.Collections.ObjectModel.ObservableCollection<OrderBookItem>();
                    if (NorenUtils.CheckForErrCode(actions, UFTConstants.AGGR_NOT_POS))
                    {
                        // A context that matches no key flags nothing but still counts toward
                        // completion.
                        if (GetBluOrderDict().TryGetValue(context, out _OrderInfos))
                        {
                            foreach (var _OrderInfo in _OrderInfos)
                            {
                                _OrderInfo.IsAggrBlu = true;
                            }
                        }
                    }
                    if (blu_order_count == blu_order_tracker)
                    {
                        AnalyseNonAggregatedOrders();

                    }
                }
            });
        }
    }
}
