/*
 * Groups line-book lines into one combined order and drives its placement. The constructor sorts
 * the lines and splits them into buy and sell lists. SetupRowData then either places a tagged
 * sub-line order for each line or, for a basket, registers the item to wait for a modify
 * broadcast. Two 500 ms dispatcher timers then poll the shared line book map: one links each
 * placed sub-line back to its line by tag and quantity, the other checks each basket sub-line's
 * fill quantity. Both timers share the nBasketOpps attempt counter and the nLineProcessed progress
 * counter, and static collections keep waiting items reachable from broadcast handlers.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static SyreVex.GeneralConvertor;
using OmsProtos;
using static SyvaDex.UFTConstants;
using NCONST = MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class CSBCreateItem : ObservableObject
    {
        #region ********** Variables **********
        
        #region CSbCreateItem
        public bool isBasket;
        public long totFillQty;
        public string basketOrdId;
        public string strCsbRemarks;
        public string strCsbMode = Symbol._ARROW;

        /// <summary>
        /// Non-basket items are added here by SetupRowData and removed when their polling timer
        /// finishes, times out or finds no lines.
        /// </summary>
        private static List<CSBCreateItem> waitingProcessCSBs = new List<CSBCreateItem>();

        /// <summary>
        /// Basket items waiting for a modify broadcast, keyed by basket order id; at most one item
        /// per basket, since SetupRowData replaces any earlier entry.
        /// </summary>
        private static Dictionary<string, CSBCreateItem> waitingCSBBasketMap = new Dictionary<string, CSBCreateItem>();
        #endregion

        #region Event Listeners
        /// <summary>
        /// Broadcast and listener argument saved by HandleBasketModifyRequest so the basket timer
        /// can send the approve or reject response later.
        /// </summary>
        private BluBroadcastInfo blu_brdinfo = null;
        private object listener_arg = null;
        /// <summary>
        /// Counts lines matched so far; each timer finishes once this equals the number of lines in
        /// srcCsbList.
        /// </summary>
        int nLineProcessed = 0;
        #endregion

        public List<CSBLineItem> BuyLinesList = null;
        public List<CSBLineItem> SellLinesList = null;

        private DispatcherTimer blumos_DT = null;
        private DispatcherTimer slle_DT = null;

        string g_srTag = string.Empty;

        /// <summary>
        /// Polling attempts left: with the 500 ms interval, 14 ticks give roughly seven seconds
        /// before a timeout.
        /// </summary>
        int nBasketOpps = 14;

        #endregion

        #region ********** Properties **********
        public MarketWatchItem trgetWatchItem { get; set; }
        public string strCSB_Id { get; set; }
        public string BasketLogic { get; set; }
        public string strCombTrdSymbol { get; set; }
        public bool bIsSpread { get; set; } = true;
        public string csbTransType { get; set; }
        public string csbAccId { get; set; }
        public string CsbQty { get; set; }
        public long CsbMaxQty { get; set; }
        public long CsbMinQty { get; set; }
        public string CsbPrice { get; set; } = NCONST.NEW_REQ_MKT_PRICE;
        public string CsbPriceType { get; set; } = NCONST.PriceType.MKT.ToString();
        public string csbLineOwnId { get; set; }
        public string ActBps { get; set; } = string.Empty;
        public string strCreateMode { get; set; } = NCONST.NEW_REQ_CSB_TRANSMODE;
        public ObservableCollection<CSBLineItem> srcCsbList { get; set; }

        private void OnCsbPriceChanged()
        {
            // A price change invalidates any previously computed ActBps value.
            ActBps = string.Empty;
        }
        #endregion

        public CSBCreateItem(MarketWatchItem wi, long Qty, bool spsrd, string trnstype, bool bloadbystore, List<CSBLineItem> cbllist, int icsb_inx)
        {
            blumos_DT = new DispatcherTimer();
            blumos_DT.Interval = TimeSpan.FromMilliseconds(500);
            blumos_DT.Tick += Event_TickBBMBL;

            slle_DT = new DispatcherTimer();
            slle_DT.Interval = TimeSpan.FromMilliseconds(500);
            slle_DT.Tick += LLEevent_TickSLLE;
            
            strCSB_Id = "CSB" + icsb_inx;

            // Basket logic and account are copied from the first line, so the list passed in must
            // hold at least one line.
            BasketLogic = cbllist[0].lineItem.BasketLogic;

            trgetWatchItem = wi;
            strCombTrdSymbol = wi.Trading_Symbol;
            CsbQty = Qty.ToString();
            CsbMaxQty = Qty;
            // The minimum quantity comes from the scrip's lot size, while the maximum starts at
            // the requested quantity.
            CsbMinQty = GetDisplayQty(wi.ScripInfo.LotSize, wi.ScripInfo);

            bIsSpread = spsrd;
            csbTransType = trnstype;
            srcCsbList = new ObservableCollection<CSBLineItem>(cbllist);
            strCreateMode = bIsSpread ? NCONST.NEW_REQ_CSB_SPREAD : NCONST.NEW_REQ_CSB_TRANSMODE;

            csbAccId = cbllist[0].lineItem.AccId;

            BuyLinesList = new List<CSBLineItem>();
            SellLinesList = new List<CSBLineItem>();

            // For a new (not store-loaded) item the owner is the logged-in user, unless the saved
            // SSR user setting names a user who is in the user list.
            if (!bloadbystore)
            {
                csbLineOwnId = NorenStores.userData.LoggedInUser;
                string strssr = NorenStores.settingsStore.GetValue(UFTConstants.SSR_USER, NorenStores.userData.LoggedInUser);
                if (NorenStores.userData.get_UserList() != null && NorenStores.userData.get_UserList().Contains(strssr))
                {
                    csbLineOwnId = strssr;
                }
            }

            // isBasket is still false here, so construction sorts the lines by unallocated
            // quantity.
            Event_BlumosTick();
        }

        public void Event_BlumosTick()
        {
            BuyLinesList.Clear();
            SellLinesList.Clear();
            if (srcCsbList == null || srcCsbList.Count == 0)
                return;

            List<CSBLineItem> sortedList = null;
            if (isBasket)
            {
                // Lines are ordered by ascending quantity: total quantity for baskets, unallocated
                // quantity otherwise.
                sortedList = srcCsbList.OrderBy(x => x.lTotalQty).ToList();
            }
            else
            {
                sortedList = srcCsbList.OrderBy(x => x.lUnAlocQty).ToList();
            }
            if (sortedList == null)
                return;
            // srcCsbList is refilled in sorted order so the grid shows the same order as the buy
            // and sell lists.
            srcCsbList.Clear();
            foreach (var item in sortedList)
            {
                // Any transaction type other than buy is treated as a sell line.
                if(item.lineItem.TransType == NCONST.It._B)
                {
                    BuyLinesList.Add(item);
                }
                else
                {
                    SellLinesList.Add(item);
                }
                srcCsbList.Add(item);
            }
        }

        public void SetupRowData(int icstab_index)
        {
            if (srcCsbList == null || srcCsbList.Count == 0)
                return;

            if (!isBasket)
            {
                var linesToRemove = new List<CSBLineItem>();

                waitingProcessCSBs.Add(this);

                // The tag joins the tab index with a freshly generated id and is sent as each
                // sub-line's remark, so the timer can recognise its own sub-lines in the line
                // book.
                g_srTag = "CS_"+icstab_index + SyreVex.ApiUtils.GenerateNewLID_ULONG();

                foreach (var item in srcCsbList)
                {
                    // Lines with nothing to place are not ordered and are dropped after the loop,
                    // because a collection cannot be changed while it is being enumerated.
                    if (item.lQtyToPlace <= 0)
                    {
                        linesToRemove.Add(item);
                        continue;
                    }
                    NorenStores.orderStore.PlaceSubLineOrder(item.lQtyToPlace, item.lineItem, g_srTag);
                }

                foreach(var item in linesToRemove)
                {
                    srcCsbList.Remove(item);
                }
                // Placement results arrive asynchronously, so the timer polls the line book until
                // every remaining line is linked.
                blumos_DT.Start();
                return;
            }

            // Any earlier entry for this basket is removed before adding, so Add never throws on a
            // duplicate key.
            if (waitingCSBBasketMap.ContainsKey(basketOrdId))
            {
                waitingCSBBasketMap.Remove(basketOrdId);
            }
            waitingCSBBasketMap.Add(basketOrdId, this);
            FixConvertCSBModification();
        }

        internal void SetFromBluBook(BluBookItem bluBookItem, long qtyToFill, long orgqty)
        {
            if (bluBookItem == null) return;
            isBasket = true;
            basketOrdId = bluBookItem.BasketOrdId;
            CsbPriceType = bluBookItem.PriceType;
            CsbPrice = bluBookItem.PriceTofill.ToString();
            // The maximum is the smaller of the two quantities; for example qtyToFill 500 and
            // orgqty 300 give 300.
            CsbMaxQty = qtyToFill > orgqty ? orgqty : qtyToFill;
            totFillQty = bluBookItem.TotFillQty;
        }

        void Event_TickBBMBL(object sender, EventArgs e)
        {
            // With no lines left there is nothing to wait for, so polling ends and the item leaves
            // the waiting list.
            if (srcCsbList == null || srcCsbList.Count == 0)
            {
                blumos_DT.Stop();
                waitingProcessCSBs.Remove(this);
                return;
            }

            if(nBasketOpps <= 0)
            {
                string msg = "Placing basket order for symbol: " + strCombTrdSymbol + " - Timout and Exited";
                UFT_Helper.UpdateStatus(null, string.Empty, msg, IconType.Error);
                UFT_Helper.ShowLogMessage(msg, string.Empty, LogMsgType.Info);
                blumos_DT.Stop();
                // On timeout, any sub-lines already placed under this tag are cancelled before the
                // item is dropped.
                Event_IOErrorFailedExecuteOrders();
                waitingProcessCSBs.Remove(this);
                return;
            }
            nBasketOpps--;
            foreach ( var item in srcCsbList)
            {
                // Lines that already have a sub-line id have been linked on an earlier tick.
                if (GetLongValue(item.lineItem.SubLineOrdId) > 0)
                    continue;
                
                if (item.lQtyToPlace <= 0)
                    continue;

                // Sub-line keys extend "basket_line_", so "B1_2_1" matches the prefix "B1_2_". The
                // line's own key is skipped by the Equals check.
                var fixOrdId = item.lineItem.BasketOrdId + "_" + item.lineItem.LineOrdId;
                foreach (var opRef in NorenStores.bluStore.LineBookMapByUnderscore)
                {
                    if (opRef.Key.Equals(fixOrdId))
                        continue;

                    if (!opRef.Key.StartsWith(fixOrdId + "_"))
                        continue;

                    LineBookItem obj = opRef.Value;

                    // A candidate sub-line must have no status yet or one of the RE, TR or AB
                    // statuses, must not be an algo order, and must carry exactly this line's
                    // quantity and this item's tag.
                    if (!string.IsNullOrWhiteSpace(obj.SubLineStatus) &&
                        obj.SubLineStatus != NorenConstants.GetDescription(OrderStatus.RE) &&
                        obj.SubLineStatus != NorenConstants.GetDescription(OrderStatus.TR) &&
                        obj.SubLineStatus != NorenConstants.GetDescription(OrderStatus.AB) )
                        continue;

                    if (obj.IsAlgo)
                        continue;

                    if (!string.IsNullOrWhiteSpace(obj.AlgoName))
                        continue;

                    if (obj.UnAllocatedQty != item.lQtyToPlace)
                        continue;

                    if (obj.OrdRemarks != g_srTag)
                        continue;

                    // After the first match in this scan the line already holds a sub-line id, so
                    // any further match replaces it only if its sub-line id is higher.
                    if (GetLongValue(item.lineItem.SubLineOrdId) > 0)
                    {
                        //Incase of having revisions or sub-line incre
                        if (GetLongValue(item.lineItem.SubLineOrdId) < GetLongValue(obj.SubLineOrdId))
                            item.lineItem = obj;
                    }
                    else
                    {
                        // The counter rises only once per line, on its first match.
                        nLineProcessed++;
                        item.lineItem = obj;
                    }
                    
                }
            }
            // The CSB step runs only after every line has been linked to its sub-line.
            if( nLineProcessed == srcCsbList.Count )
            {
                blumos_DT.Stop();
                FixConvertCSBModification();
                return;
            }
        }

        void Event_IOErrorFailedExecuteOrders()
        {
            foreach (var item in srcCsbList)
            {
                // Only lines that were linked to a sub-line and had quantity to place can have
                // produced orders that need cleaning up.
                if ((GetLongValue(item.lineItem.SubLineOrdId) != 0) && (item.lQtyToPlace > 0))
                {
                    var duplicateLines = new List<LineBookItem>();

                    var fixOrdId = item.lineItem.BasketOrdId + "_" + item.lineItem.LineOrdId;

                    foreach (var opRef in NorenStores.bluStore.LineBookMapByUnderscore)
                    {
                        if (opRef.Key.Equals(fixOrdId))
                            continue;

                        if (!opRef.Key.StartsWith(fixOrdId + "_"))
                            continue;

                        var obj = opRef.Value;

                        // Every sub-line under this line carrying this item's tag is collected,
                        // whatever its status, so all of them are cancelled together.
                        if (obj.OrdRemarks != g_srTag)
                            continue;
                        
                        duplicateLines.Add(obj);
                    }

                    if (duplicateLines.Count > 0)
                    {
                        UFT_Helper.ShowLogMessage("ReqMap update event timed out. deleting duplicate orders", string.Empty, LogMsgType.Info);
                        NorenStores.bluActions.CancelSubLinesLineByLine(duplicateLines);
                    }
                }
            }
        }
        
        private void LLEevent_TickSLLE(object sender, EventArgs e)
        {
            if (srcCsbList == null || srcCsbList.Count == 0)
            {
                slle_DT.Stop();
                // The item is keyed by basket order id, so it is removed under that key.
                waitingCSBBasketMap.Remove(basketOrdId);
                return;
            }

            if (nBasketOpps <= 0)
            {
                string msg = "Placing CSB order for basket Id: " + basketOrdId + " - Timout and Exited";
                UFT_Helper.UpdateStatus(null, string.Empty, msg, IconType.Error);
                UFT_Helper.ShowLogMessage(msg, string.Empty, LogMsgType.Info);
                slle_DT.Stop();
                waitingCSBBasketMap.Remove(basketOrdId);
                // A timeout sends a rejected approve response using the broadcast saved by
                // HandleBasketModifyRequest.
                Event_ConvertCSBToBasketFailed(blu_brdinfo, listener_arg, false);
                return;
            }

            nBasketOpps--;
            foreach (var item in srcCsbList)
            {
                // Lines already confirmed on an earlier tick are skipped, so each adds to the
                // counter only once.
                if (item.bConvertable) continue;
                
                // The lookup key is basket, line and sub-line ids joined by underscores, the same
                // key form that LineBookMapByUnderscore uses.
                string sLID = item.lineItem.BasketOrdId + "_" + item.lineItem.LineOrdId + "_" + item.lineItem.SubLineOrdId;
                // A line counts as confirmed once its sub-line exists and its quantity to fill
                // equals the quantity this line placed.
                if (NorenStores.bluStore.LineBookMapByUnderscore.ContainsKey(sLID) && NorenStores.bluStore.LineBookMapByUnderscore[sLID].Qtytofill == item.lQtyToPlace)
                {
                    nLineProcessed++;
                    item.bConvertable = true;
                }
            }
            if (nLineProcessed == srcCsbList.Count)
            {
                slle_DT.Stop();
                waitingCSBBasketMap.Remove(basketOrdId);
                // Once every line is confirmed, an approved response is sent.
                Event_ConvertCSBToBasketFailed(blu_brdinfo, listener_arg, true);
            }
        }

        internal bool SetCsbQty(string srsvd)
        {
            // The text is stored even when it is out of range; the return value only reports
            // validity. For example, with min 25 and max 100, "150" is stored and false is
            // returned.
            CsbQty = srsvd;
            long lval = GetLongValue(srsvd);
            if (lval > CsbMaxQty || lval < CsbMinQty)
                return false;
            return true;
        }
        
        public static bool HandleBasketModifyRequest(BluBroadcastInfo h, object l)
        {
            if (h == null) return false;

            try
            {
                string basketKey = h.BasketOrderId.ToString();
                if (!waitingCSBBasketMap.ContainsKey(basketKey))
                    return false;
                
                // When the quantity to fill is unchanged from the original, the waiting entry is
                // dropped and the request is not handled here.
                if (h.QtyToFill == h.OrgQtyToFill)
                {
                    waitingCSBBasketMap.Remove(basketKey);
                    return false;
                }
                CSBCreateItem d = waitingCSBBasketMap[basketKey];
                // The broadcast and listener argument are kept for the response that the basket
                // timer sends later.
                d.listener_arg = l;
                d.blu_brdinfo = h;
                foreach (var item in d.srcCsbList)
                {
                    NorenStores.orderStore.PlaceSubLineOrder(item.lQtyToPlace, item.lineItem, false, false);
                }
                // The attempt counter is reset so the basket timer gets its full set of ticks.
                d.nBasketOpps = 14;
                d.slle_DT.Start();
                return true;
            }
            catch(Exception ex)
            {
                // Any exception is logged and the request is reported as not handled.
                UFT_Helper.LogException(ex);
            }
            return false;
        }

        public static void RemoveWaitingBasket(BluBroadcastInfo h)
        {
            if (h == null)
                return ;

            string basketKey = h.BasketOrderId.ToString();
            if (!waitingCSBBasketMap.ContainsKey(basketKey))
                return;

            waitingCSBBasketMap.Remove(basketKey);
        }

        /// <summary>
        /// Despite the name, this sends both outcomes: bflag false sends a REJECTED response with a
        /// timeout reason, and true sends the approved one.
        /// </summary>
        private static void Event_ConvertCSBToBasketFailed(BluBroadcastInfo csbBlubook, object csllist, bool bflag)
        {
            if (csbBlubook == null)
                return ;
            if (bflag == false)
            {
                csbBlubook.ReqStatus = "REJECTED";
                csbBlubook.RejReason = "Timeout! Failed to link line orders for CSB order";

                string sb2 = string.Format("bluBookModReq_exec_failed_" + csbBlubook.BasketOrderId);
                // The listener argument saved earlier is cast back to a message list for the
                // response.
                BluOrdBroker.SendModifyBasketApproveResponse(sb2, csbBlubook, (List<CozyMQSpace.Core.Utils.Msg>)csllist,NorenStores.bluApiMain.sBasketModifyAssignReg);
                return;
            }

            string sb = string.Format("bluBookModReq_exec_ok_" + csbBlubook.BasketOrderId);
            BluOrdBroker.SendModifyBasketApproveResponse(sb, csbBlubook, (List<CozyMQSpace.Core.Utils.Msg>)csllist, NorenStores.bluApiMain.sBasketModifyAssignReg);
        }
    }
    public sealed class CSBLineItem : ObservableObject
    {
        #region ********** Variables **********
        public LineBookItem lineItem { get; set; }
        public string bluId { get; set; }
        public long lQtyToPlace { get; set; }
        public long lTotalQty { get; set; }
        public long lUnAlocQty { get; set; }

        public bool bConvertable = false;
        #endregion

        #region ********** Constructor **********
        public CSBLineItem(LineBookItem lineobj, long Qty)
        {
            lineItem = lineobj;
            lQtyToPlace = Qty;

            string bluid = lineobj.BasketOrdId; 
            // Basket ids longer than eight characters lose their first eight for display; for
            // example "123456789012" becomes "9012", and line "3" with sub-line "2" gives "9012 _3
            // _2".
            if (lineobj.BasketOrdId.Length > 8) bluid = lineobj.BasketOrdId.Remove(0, 8);
            if (GetLongValue(lineobj.SubLineOrdId) > 0)
            {
                bluid = bluid + " _" + lineobj.LineOrdId + " _" + lineobj.SubLineOrdId;
            }
            else if (GetLongValue(lineobj.LineOrdId) > 0) 
            {
                bluid = bluid + " _" + lineobj.LineOrdId;
            }
            bluId = bluid;
            // Both quantities are taken once at construction and are not refreshed from the line
            // book afterwards.
            lTotalQty = lineItem.Qtytofill;
            lUnAlocQty = lineItem.UnAllocatedQty;
        }
        #endregion

        #region ********** Methods **********

        public long GetPlaceQty(bool bplaceondebit)
        {
            // When placing on debit, the line's total quantity is used instead of the unallocated
            // quantity.
            if (!bplaceondebit)
                return lUnAlocQty;
            return lTotalQty;
        }
        #endregion
    }
}
