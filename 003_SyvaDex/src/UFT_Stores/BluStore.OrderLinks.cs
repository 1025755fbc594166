/*
 * Links or unlinks algo execution for selected line book rows, reads algo form field lists, opens
 * the algo order popup, and sends a basket-order request for a single order-book order.
 * UnLinkOrder and LinkLine work the same way: they expand merged parent rows into their child
 * nodes, keep only rows in the required AlgoExeState, drop duplicates by a composite id key, and
 * then call SetLineOrderLink with 0 or 1. LinkLineOrder fills BasketOrderParams from an
 * OrderBookItem and passes it to BluReqBroker with HandleGenericResponse as the callback.
 * HandleGenericResponse runs on the UI dispatcher and writes the returned ack to the log.
 */
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.PropertyGrid;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using LogMsgType = MilaBex.NorenConstants.LogMsgType;
using ReqStatusCode = MilaBex.NorenConstants.ReqStatusCode;


namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore

    {
        #region Order Actions
        /// <summary>
        /// Collects the ALGO_LINKED rows from the selection, including the linked child nodes of
        /// merged parents, and calls SetLineOrderLink(item, 0) once for each distinct row.
        /// </summary>
        public void UnLinkOrder(ObservableCollection<LineBookItem> lineItems)
        {
            string UniqueLineOrderKey;
            List<LineBookItem> lstSelItems = new List<LineBookItem>();
            // The keys are "Basket|Line" or "Basket|Line|SubLine". The dictionary stops a row from
            // being queued twice when the user selects it directly and it is also pulled in
            // through its parent.
            Dictionary<string, LineBookItem> dctSelLineOrd = new Dictionary<string, LineBookItem>();
            UniqueLineOrderKey = string.Empty;

            // A null or empty selection shows a warning and returns before any work is done.
            if (lineItems == null || lineItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Unlink Line", "No line items to process", NorenConstants.IconType.Warning);
                return;
            }

            foreach (LineBookItem lineItem in lineItems)
            {
                if (lineItem == null)
                    continue;

                // Example: BasketOrdId "10" and LineOrdId "2" give "10|2", and adding SubLineOrdId
                // "1" gives "10|2|1".
                if (!string.IsNullOrEmpty(lineItem.SubLineOrdId))
                    UniqueLineOrderKey = lineItem.BasketOrdId + "|" + lineItem.LineOrdId + "|" + lineItem.SubLineOrdId;
                else
                    UniqueLineOrderKey = lineItem.BasketOrdId + "|" + lineItem.LineOrdId;

                // A parent row that does not allow algo operations is handled through its merged
                // child nodes, and each of those can be queued on its own.
                if (!lineItem.bAllowAlgoOperation && string.IsNullOrEmpty(lineItem.SubLineOrdId))
                {
                    ObservableCollection<LineBookItem> lineSubOrders = NorenStores.bluStore.GetParticularMergedPortFolioChildNodes(lineItem.BasketOrdId, lineItem.LineOrdId);
                    if (lineSubOrders != null)
                    {
                        foreach (LineBookItem subOrder in lineSubOrders)
                        {
                            if (subOrder == null)
                                continue;

                            // Child keys always have three parts. A child with an empty sub-line
                            // id gives "10|2|", which does not collide with the parent key "10|2".
                            UniqueLineOrderKey = subOrder.BasketOrdId + "|" + subOrder.LineOrdId + "|" + subOrder.SubLineOrdId;

                            // Only children that are currently linked are unlinked. Children in
                            // any other state are skipped.
                            if (subOrder.AlgoExeState != AlgoExeStatus.ALGO_LINKED)
                                continue;
                            if (dctSelLineOrd.ContainsKey(UniqueLineOrderKey))
                                continue;

                            lstSelItems.Add(subOrder);
                            dctSelLineOrd.Add(UniqueLineOrderKey, subOrder);
                        }
                    }
                    // The key is reset to the parent's two-part key, because the child loop
                    // overwrote it and the parent itself is checked next.
                    UniqueLineOrderKey = lineItem.BasketOrdId + "|" + lineItem.LineOrdId;
                }

                if (!string.IsNullOrEmpty(lineItem.SubLineOrdId) && lineItem.AlgoExeState != AlgoExeStatus.ALGO_LINKED)
                {
                    continue;
                }
                // Any row, parent or child, is queued only if it is itself ALGO_LINKED. A parent
                // in another state still passes on its linked children through the block above.
                if (lineItem.AlgoExeState != AlgoExeStatus.ALGO_LINKED)
                {
                    continue;
                }
                if (dctSelLineOrd.ContainsKey(UniqueLineOrderKey))
                {
                    continue;
                }
                lstSelItems.Add(lineItem);
                dctSelLineOrd.Add(UniqueLineOrderKey, lineItem);
            }

            // The warning is shown when nothing qualified, for example when every selected row is
            // already unlinked.
            if (lstSelItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Unlink Line", "No line items to process", NorenConstants.IconType.Warning);
                return;
            }

            foreach (LineBookItem item in lstSelItems)
            {
                // The value 0 asks SetLineOrderLink to unlink. LinkLine passes 1 for the opposite
                // action.
                SetLineOrderLink(item, 0);
            }
        }

        /// <summary>
        /// Mirrors UnLinkOrder but keeps ALGO_UNLINKED rows and passes 1 to SetLineOrderLink. It
        /// calls through NorenStores.bluStore rather than this instance.
        /// </summary>
        public void LinkLine(ObservableCollection<LineBookItem> lineItems)
        {


            string UniqueLineOrderKey;
            List<LineBookItem> lstSelItems = new List<LineBookItem>();
            Dictionary<string, LineBookItem> dctSelLineOrds = new Dictionary<string, LineBookItem>();
            UniqueLineOrderKey = string.Empty;

            if (lineItems == null || lineItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Link", "No line items to process", NorenConstants.IconType.Warning);
                return;
            }

            foreach (LineBookItem lineitem in lineItems)
            {
                if (lineitem == null)
                    continue;

                if (!string.IsNullOrEmpty(lineitem.SubLineOrdId))
                    UniqueLineOrderKey = lineitem.BasketOrdId + "|" + lineitem.LineOrdId + "|" + lineitem.SubLineOrdId;
                else
                    UniqueLineOrderKey = lineitem.BasketOrdId + "|" + lineitem.LineOrdId;

                // Non-operable parent rows are expanded into their merged child nodes, as in
                // UnLinkOrder.
                if (!lineitem.bAllowAlgoOperation && string.IsNullOrEmpty(lineitem.SubLineOrdId))
                {
                    ObservableCollection<LineBookItem> lineSubOrders = NorenStores.bluStore.GetParticularMergedPortFolioChildNodes(lineitem.BasketOrdId, lineitem.LineOrdId);
                    if (lineSubOrders != null)
                    {
                        foreach (LineBookItem subOrder in lineSubOrders)
                        {
                            if (subOrder == null)
                                continue;

                            UniqueLineOrderKey = subOrder.BasketOrdId + "|" + subOrder.LineOrdId + "|" + subOrder.SubLineOrdId;

                            // Only unlinked children are queued for linking.
                            if (subOrder.AlgoExeState != AlgoExeStatus.ALGO_UNLINKED)
                                continue;
                            if (dctSelLineOrds.ContainsKey(UniqueLineOrderKey))
                                continue;

                            lstSelItems.Add(subOrder);
                            dctSelLineOrds.Add(UniqueLineOrderKey, subOrder);
                        }
                    }
                    // The parent's two-part key is restored so that the parent's own state check
                    // and duplicate check use it.
                    UniqueLineOrderKey = lineitem.BasketOrdId + "|" + lineitem.LineOrdId;
                }

                if (!string.IsNullOrEmpty(lineitem.SubLineOrdId) && lineitem.AlgoExeState != AlgoExeStatus.ALGO_UNLINKED)
                    continue;
                if (lineitem.AlgoExeState != AlgoExeStatus.ALGO_UNLINKED)
                {
                    continue;
                }
                if (dctSelLineOrds.ContainsKey(UniqueLineOrderKey))
                    continue;

                lstSelItems.Add(lineitem);
                dctSelLineOrds.Add(UniqueLineOrderKey, lineitem);
            }

            // The warning is shown when no row in the selection is currently unlinked.
            if (lstSelItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Link line", "No line items to process", NorenConstants.IconType.Warning);
                return;
            }
            foreach (LineBookItem item in lstSelItems)
            {
                NorenStores.bluStore.SetLineOrderLink(item, 1);
            }
        }

        /// <summary>
        /// Returns the '|'-separated field list for the first matching algoPluginControl key, or
        /// null if there is none. For example, a stored value "A|B" gives ["A","B"].
        /// </summary>
        public string[] GetAlgoFormFields(string line, string SubLine)
        {

            // The keys are tried in a fixed order and the first hit wins. The bare NC_FORMCONTROLS
            // key applies regardless of the line and SubLine arguments.
            if (algoPluginControl.ContainsKey(NorenConstants.NC_FORMCONTROLS))
                return algoPluginControl[NorenConstants.NC_FORMCONTROLS].Split('|');

            if (algoPluginControl.ContainsKey(NorenConstants.NC_FORMCONTROLS + SubLine))
                return algoPluginControl[NorenConstants.NC_FORMCONTROLS + SubLine].Split('|');

            // The next keys tried are the line alone plus NC_SIMPLESEP, then the same key with
            // SubLine appended.
            if (algoPluginControl.ContainsKey(line + NorenConstants.NC_SIMPLESEP))
                return algoPluginControl[line + NorenConstants.NC_SIMPLESEP].Split('|');

            if (algoPluginControl.ContainsKey(line + NorenConstants.NC_SIMPLESEP + SubLine))
                return algoPluginControl[line + NorenConstants.NC_SIMPLESEP + SubLine].Split('|');

            return null;
        }


        /// <summary>
        /// A null item returns silently. An item flagged bIsUnderTea gets a warning, and any other
        /// item opens the popup.
        /// </summary>
        public void ManageAlgoOrder(LineBookItem linebookItem)
        {
            if (linebookItem == null)
                return;

            if (linebookItem.bIsUnderTea)
            {
                UFT_Helper.ShowMessageBox(null, "Manage", "This Order is under TEA", NorenConstants.IconType.Warning);
                return;
            }
            // The popup receives the item and the flag true as its two arguments.
            NorenStores.uft_GCommands.OpenWindow(NC.C_SEND_ALGORDER_POPUP, new object[] { linebookItem, true });
        }

        /// <summary>
        /// Orders that already carry an AlgoName are rejected with an error log and no request is
        /// sent.
        /// </summary>
        public void LinkLineOrder(OrderBookItem objLineBookItem)
        {
            if (!string.IsNullOrEmpty(objLineBookItem.AlgoName))
            {
                UFT_Helper.ShowLogMessage("Unsupported Order |" + objLineBookItem.OrderNum + "", string.Empty, LogMsgType.ERROR);
                return;
            }

            string overrideMsgToUI = string.Empty;
            long TransactionCode = 0;
            long timestamp = 0;
            BasketOrderParams reqParams = new BasketOrderParams();

            reqParams.TradingSymbol = objLineBookItem.TradingSymbol;
            reqParams.Token = objLineBookItem.Token;
            reqParams.ExchSeg = objLineBookItem.Exchange;
            // Only the exact string "BUY" maps to the buy code. Every other value, including null,
            // is sent as the sell code.
            reqParams.TransType = (objLineBookItem.TransactionType == "BUY") ? NorenConstants.ReqParm_TransType_B : NorenConstants.ReqParm_TransType_S;
            timestamp = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            TransactionCode = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            // The leading digits that match the length of the seconds value are cut off, leaving
            // the millisecond part, which is then scaled to nanoseconds. Example: milliseconds
            // ending in "…123" give "123", and 123 × 1000000 = 123000000. A fraction "005" gives
            // 5000000.
            TransactionCode = Convert.ToInt64(TransactionCode.ToString().Substring(timestamp.ToString().Length)) * 1000000;
            reqParams.QtyToFill = objLineBookItem.Quantity;
            reqParams.NorenTimeStamp = (ulong)timestamp;
            reqParams.NorenNsecs = (ulong)TransactionCode;
            reqParams.BasketOrderId = UFT_Convertor.GetULongValue(objLineBookItem.BasketOrdId);
            reqParams.AcctId = objLineBookItem.Account;
            reqParams.UserId = objLineBookItem.User;
            reqParams.LineOrderId = UFT_Convertor.GetULongValue(objLineBookItem.LineOrdId);

            // The tag "UnlinkLine|OrderNum|Basket|Line" goes with the request and gets "|SubLine"
            // appended when a sub-line id is present.
            overrideMsgToUI = "UnlinkLine|" + objLineBookItem.OrderNum + "|" + objLineBookItem.BasketOrdId + "|" + objLineBookItem.LineOrdId;
            if (!string.IsNullOrEmpty(objLineBookItem.SubLineOrdId))
            {
                reqParams.SubLineOrderId = UFT_Convertor.GetULongValue(objLineBookItem.SubLineOrdId);
                overrideMsgToUI = "UnlinkLine|" + objLineBookItem.OrderNum + "|" + objLineBookItem.BasketOrdId + "|" + objLineBookItem.LineOrdId + "|" + objLineBookItem.SubLineOrdId;
            }
            reqParams.NorenOrdNum = UFT_Convertor.GetULongValue(objLineBookItem.OrderNum);
            // The request is sent through UnLinkOrderToBlu, and the reply is delivered to
            // HandleGenericResponse.
            BluReqBroker.UnLinkOrderToBlu(reqParams, new OnResponse(this.HandleGenericResponse), overrideMsgToUI);


        }

        /// <summary>
        /// Logs the basket-order ack at ERROR level, naming the most specific non-zero id:
        /// sub-line, then line, then basket alone.
        /// </summary>
        public void HandleGenericResponse(ProtoBuf.IExtensible protoResp, bool bIsError, byte[] data, byte[] topic)
        {
            // The ack is null when the response is some other message type. In that case nothing
            // is logged.
            var ack = protoResp as BasketOrderAck;
            // Invoke blocks the calling thread until the UI thread has run the logging.
            Application.Current.Dispatcher.Invoke(() =>
            {
                string payLoad;
                if (data != null)
                {
                    // The raw bytes are read as ASCII and shown as the "Message:" text. A null
                    // data array gives an empty message.
                    payLoad = System.Text.Encoding.ASCII.GetString(data);
                }
                else
                {
                    payLoad = string.Empty;
                }
                // Error responses return here without logging anything.
                if (bIsError)
                    return;
                if (ack != null)
                {
                    // When ReqStatus equals the value from n.cor, the log line also carries
                    // RejReason as "Remarks".
                    if (ack.ReqStatus == n.cor(-184317295))
                    {
                        // A zero SubLineOrderId or LineOrderId is treated as absent and is left
                        // out of the log text.
                        if (ack.SubLineOrderId != 0)
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString() + "|" + ack.LineOrderId.ToString() + "|" + ack.SubLineOrderId.ToString() + "|" + "Remarks:" + ack.RejReason, string.Empty, LogMsgType.ERROR);
                        }
                        else if (ack.LineOrderId != 0)
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString() + "|" + ack.LineOrderId.ToString() + "|" + "Remarks:" + ack.RejReason, string.Empty, LogMsgType.ERROR);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString() + "|" + "Remarks:" + ack.RejReason, string.Empty, LogMsgType.ERROR);
                        }
                    }
                    else
                    {
                        // For any other status the same id levels are logged without the remarks
                        // part.
                        if (ack.SubLineOrderId != 0)
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString() + "|" + ack.LineOrderId.ToString() + "|" + ack.SubLineOrderId.ToString(), string.Empty, LogMsgType.ERROR);
                        }
                        else if (ack.LineOrderId != 0)
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString() + "|" + ack.LineOrderId.ToString(), string.Empty, LogMsgType.ERROR);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage("Message:" + payLoad + "|" + "Basket Ord Num:" + ack.BasketOrderId.ToString(), string.Empty, LogMsgType.ERROR);
                        }
                    }
                }
            });


        }
        #endregion
    }
}
