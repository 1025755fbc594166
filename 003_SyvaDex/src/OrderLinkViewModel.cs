/*
 * Links order-book orders that have no basket yet to an open basket line ("Blu") and sends the
 * link requests to the broker. LinkOrder picks the orders to link and finds their
 * symbol/account/side key. It then fills OrderItemsList and OrderItemsListTemp, builds the list of
 * eligible basket lines, opens OrderLinkWindow and selects the first line. When the link command
 * fires, link_ord checks quantity and price for each order, sends one request per accepted order
 * through BluReqBroker.LinkOrderToBlu, and closes the window. link_ord_response logs each
 * acknowledgement on the dispatcher thread.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Media;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class OrderLinkViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Used as the owner of confirmation dialogs and closed at the end of link_ord, so
        /// SetOrderWin must be called before the link command runs.
        /// </summary>
        private OrderLinkWindow _ordWin;

        /// <summary>
        /// Background used for ablu lines; _SellBack is used for every other TransType (see
        /// addLinkedBasket).
        /// </summary>
        public Brush _BuyBack = (Brush)new BrushConverter().ConvertFrom("#FF006770");
        public Brush _SellBack = (Brush)new BrushConverter().ConvertFrom("#FFC3781E");

        /// <summary>
        /// Creates all four collections up front, so ClearOrderBook, addOrder and FillEnabledBlu
        /// can use them without null checks.
        /// </summary>
        public OrderLinkViewModel()
        {
            cmdLinkOrder = new RelayCommand(execute_link_ord);
            OrderItemsList = new ObservableCollection<UFT_Stores.OrderBookItem>();
            LineItemMap = new Dictionary<string, UFT_Stores.LineBookItem>();
            EnabledBluList = new ObservableCollection<string>();
            OrderItemsListTemp = new ObservableCollection<UFT_Stores.OrderBookItem>();
        }

        public void SetOrderWin(OrderLinkWindow ordWin)
        {
            this._ordWin = ordWin;
        }

        /// <summary>
        /// Orders shown for linking. This is the working copy: addLinkedBasket refills it and
        /// show_error_ordersonly removes entries from it.
        /// </summary>
        private ObservableCollection<UFT_Stores.OrderBookItem> _OrderItemsList;
        public ObservableCollection<UFT_Stores.OrderBookItem> OrderItemsList
        {
            get { return _OrderItemsList; }
            set
            {
                if (Equals(_OrderItemsList, value)) return;
                _OrderItemsList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Master copy of the orders queued by addOrder. addLinkedBasket restores OrderItemsList
        /// from it, so orders filtered out for one basket line reappear when another line is
        /// chosen.
        /// </summary>
        private ObservableCollection<UFT_Stores.OrderBookItem> _OrderItemsListTemp;
        public ObservableCollection<UFT_Stores.OrderBookItem> OrderItemsListTemp
        {
            get { return _OrderItemsListTemp; }
            set
            {
                if (Equals(_OrderItemsListTemp, value)) return;
                _OrderItemsListTemp = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Maps a "basket|line" or "basket|line|subline" key to its line; the keys match the
        /// strings in EnabledBluList.
        /// </summary>
        private Dictionary<string, UFT_Stores.LineBookItem> _LineItemMap;
        public Dictionary<string, UFT_Stores.LineBookItem> LineItemMap
        {
            get { return _LineItemMap; }
            set
            {
                if (Equals(_LineItemMap, value)) return;
                _LineItemMap = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Line the orders are linked to. link_ord reloads it from bluStore so that UnAllocatedQty
        /// and prices are current.
        /// </summary>
        private UFT_Stores.LineBookItem _LineInfo;
        public UFT_Stores.LineBookItem LineInfo
        {
            get { return _LineInfo; }
            set
            {
                if (value == this._LineInfo) return;
                this._LineInfo = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Keys of eligible basket lines, newest first, because FillEnabledBlu inserts each key at
        /// index 0.
        /// </summary>
        private ObservableCollection<string> _EnabledBluList;
        public ObservableCollection<string> EnabledBluList
        {
            get { return _EnabledBluList; }
            set
            {
                if (Equals(_EnabledBluList, value)) return;
                _EnabledBluList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// No basket line chosen (the window starts so each time it is shown).
        /// </summary>
        public void ResetSelectedEntity()
        {
            SelectedBlu = null;
        }

        private string _SelectedBlu;
        public string SelectedBlu
        {
            get { return _SelectedBlu; }
            set
            {
                // Ordinal comparison means assigning the same key again raises no change
                // notification.
                if (string.Equals(_SelectedBlu, value, StringComparison.Ordinal)) return;
                _SelectedBlu = value;
                RaisePropertyChanged();
            }
        }

        private UFT_Stores.OrderBookItem _SelectedItem;
        public UFT_Stores.OrderBookItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (Equals(_SelectedItem, value)) return;
                _SelectedItem = value;
                RaisePropertyChanged();
            }
        }


        private RelayCommand _cmdLinkOrder;
        public RelayCommand cmdLinkOrder
        {
            get { return _cmdLinkOrder; }
            set
            {
                if (Equals(_cmdLinkOrder, value)) return;
                _cmdLinkOrder = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Background of the order grid, set from the selected line's side in addLinkedBasket.
        /// </summary>
        private Brush _OrdHisBack;
        public Brush OrdHisBack
        {
            get { return _OrdHisBack; }
            set
            {
                if (Equals(_OrdHisBack, value)) return;
                _OrdHisBack = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Links each order in OrderItemsList to LineInfo and always returns true. Orders too large
        /// for the remaining unallocated quantity are skipped with a warning. Orders whose price is
        /// on the wrong side of the basket price are skipped unless the user confirms. Requests are
        /// sent without waiting for replies.
        /// </summary>
        public bool link_ord()
        {
            String sBasketOrdNo;
            BasketOrderParams bop;
            bool bLinkOrd = true;
            long date = 0;
            long nsecs = 0;
            long unAlloc;
            String strArr;
            nsecs = 0;

            // Reads the latest state of the selected line before any checks, so quantities reflect
            // fills since the window opened.
            LineInfo = NorenStores.bluStore.GetBluBkLine(LineInfo.BasketOrdId, LineInfo.LineOrdId, LineInfo?.SubLineOrdId);
            // Running balance that is reduced after each request. For example, with 100
            // unallocated and orders of 60 then 50, the first links and leaves 40, and the second
            // (50 > 40) is skipped.
            unAlloc = LineInfo?.UnAllocatedQty ?? 0;
            

            foreach (var item in OrderItemsList)
            { 
                bLinkOrd = true;
                if (LineInfo != null)
                {
                    // The check is against the local running balance, not a fresh store read, so
                    // orders sent earlier in this loop count against it.
                    if (unAlloc < item.Quantity)
                    {
                        if(string.IsNullOrEmpty(LineInfo.SubLineOrdId))
                            UFT_Helper.ShowLogMessage("Order - " + item.OrderNum + ", Quantity - " + item.Quantity.ToString() + " has been satifisfied by Basket Ord No - " + LineInfo.BasketOrdId + "|" + LineInfo.LineOrdId + ", Unalloc qty - " + unAlloc.ToString(), "Order Link", LogMsgType.Warning);
                        else
                            UFT_Helper.ShowLogMessage("Order - " + item.OrderNum + ", Quantity - " + item.Quantity.ToString() + " has been satifisfied by Basket Ord No - "
                                + LineInfo.BasketOrdId + "|" + LineInfo.LineOrdId + "|" + LineInfo.SubLineOrdId + " Unalloc qty - " + LineInfo.UnAllocatedQty.ToString(), "Order Link", LogMsgType.Warning);
                        bLinkOrd = false;
                    }
                    if (bLinkOrd)
                    {
                        // For non-market lines, the order price is compared with PriceTofill. For
                        // ablu lines a higher price needs confirmation; for ably lines a lower
                        // price does. A reply of 1 from the dialog means the user chose to
                        // continue.
                        if (LineInfo.PriceType != UFTConstants.OrderType.MKT)
                        {
                            if (LineInfo.TransType == UFTConstants.ablu && item.Price > LineInfo.PriceTofill)
                            {
                                strArr = "New order price is greater than Basket order price '" + LineInfo.PriceTofill.ToString();
                                if (UFT_Helper.ShowMessageBox(_ordWin, "Order Link Confirmation", ", " + strArr + "'\nDo you want to continue?", MsgBoxButtons.YesNo, IconType.Warning) == 1)
                                {
                                    bLinkOrd = true;
                                }
                                else bLinkOrd = false;
                            }
                            else if (LineInfo.TransType == UFTConstants.ably && item.Price < LineInfo.PriceTofill)
                            {
                                strArr = "New order price is less than Basket order price '" + LineInfo.PriceTofill.ToString();
                                if (UFT_Helper.ShowMessageBox(_ordWin, "Order Link Confirmation", ", " + strArr + "'\nDo you want to continue?", MsgBoxButtons.YesNo, IconType.Warning) == 1)
                                {
                                    bLinkOrd = true;
                                }
                                else bLinkOrd = false;
                            }
                        }
                        else if (LineInfo.PriceType == UFTConstants.OrderType.MKT && !string.IsNullOrEmpty(LineInfo.SoftLimitPrice) && LineInfo.SoftLimitPrice != "0.00")
                        {
                            if (LineInfo.TransType == UFTConstants.ablu && item.Price > MilaBex.UFT_Convertor.GetDoubleValue(LineInfo.SoftLimitPrice))
                            {
                                strArr = "New order price is greater than Basket order Limit price '" + LineInfo.SoftLimitPrice;
                                if (UFT_Helper.ShowMessageBox(_ordWin, "Order Link Confirmation", ", " + strArr + "'\nDo you want to continue?",
                                            MsgBoxButtons.YesNo, IconType.Warning) == 1)
                                {
                                    bLinkOrd = true;
                                }
                                else bLinkOrd = false;
                            }
                            else if (LineInfo.TransType == UFTConstants.ably && item.Price < MilaBex.UFT_Convertor.GetDoubleValue(LineInfo.SoftLimitPrice))
                            {
                                strArr = "New order price is less than Basket order Limit price '" + LineInfo.SoftLimitPrice;
                                if (UFT_Helper.ShowMessageBox(_ordWin, "Order Link Confirmation", ", " + strArr + "'\nDo you want to continue?",
                                            MsgBoxButtons.YesNo, IconType.Warning) == 1)
                                {
                                    bLinkOrd = true;
                                }
                                else bLinkOrd = false;
                            }
                        }
                    }
                    if (bLinkOrd)
                    {
                        bop = new BasketOrderParams();
                        bop.TradingSymbol = item.TradingSymbol;
                        bop.Token = item.Token;
                        bop.ExchSeg = item.Exchange;
                        // Maps the order-book buy constant to the buy order action; any other
                        // value becomes sell.
                        bop.TransType = item.TransactionType == NorenConstants.TransactionTypeBuy ? NorenConstants.OrderActionTypeBuy : NorenConstants.OrderActionTypeSell;
                        date = DateTimeOffset.Now.ToUnixTimeSeconds();
                        nsecs = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                        // Drops the seconds digits from the millisecond timestamp and keeps the
                        // millisecond remainder, then scales it to nanoseconds. For example, if
                        // the milliseconds end in 123 after the 10 seconds digits, the result is
                        // 123 × 1,000,000 = 123,000,000.
                        nsecs = long.Parse(nsecs.ToString().Substring(date.ToString().Length)) * 1000000;
                        bop.QtyToFill = item.Quantity;
                        bop.NorenTimeStamp = (ulong)date;
                        bop.NorenNsecs = (ulong)nsecs;
                        bop.BasketOrderId = UFT_Convertor.GetULongValue(LineInfo.BasketOrdId); ;
                        bop.AcctId = item.Account;
                        bop.UserId = item.User;
                        bop.LineOrderId = UFT_Convertor.GetULongValue(LineInfo.LineOrdId);
                        // The sub-line id is set only when the line has one; otherwise the request
                        // carries just the basket and line ids.
                        if (!string.IsNullOrEmpty(LineInfo.SubLineOrdId))
                            bop.SubLineOrderId = UFT_Convertor.GetULongValue(LineInfo.SubLineOrdId);
                        bop.NorenOrdNum = UFT_Convertor.GetULongValue(item.OrderNum);
                        // Readable tag sent with the request, naming the order and the selected
                        // basket key.
                        sBasketOrdNo = "Ordno - " + item.OrderNum + ", Blu - " + SelectedBlu;
                        BluReqBroker.LinkOrderToBlu(bop, link_ord_response, sBasketOrdNo);
                        // Runs only after a request is sent, so skipped orders do not reduce the
                        // balance.
                        unAlloc = unAlloc - item.Quantity;
                    }
                }
            }
            // The window closes after the loop whatever the outcome, before any broker reply
            // arrives.
            _ordWin.Close();
            return true;
        }

        /// <summary>
        /// Keeps only orders whose "symbol|account|side" key matches the line's
        /// TradSym|AccId|TransType. Lines on the "NSE" segment skip this filter and keep every
        /// order. The loop reads OrderItemsListTemp while removing from OrderItemsList, so the
        /// enumerated collection is never changed.
        /// </summary>
        public void show_error_ordersonly()
        {
            String strSymbol = LineInfo.TradSym + "|" + LineInfo.AccId + "|" + LineInfo.TransType;
            if (LineInfo.ExchSeg != "NSE")
            {
                foreach (var item in OrderItemsListTemp)
                {
                    if (item.TradingSymbol + "|" + item.Account + "|" + item.TransactionType != strSymbol)
                        OrderItemsList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Makes sSelected the active line and rebuilds OrderItemsList from the master copy. If the
        /// key is not in LineItemMap, LineInfo and OrdHisBack keep their previous values, but the
        /// order list is still refilled.
        /// </summary>
        public void addLinkedBasket(String sSelected)
        {
            UFT_Stores.LineBookItem lineItem = null;
            OrderItemsList.Clear();

            if (LineItemMap.ContainsKey(sSelected))
            {
                lineItem = LineItemMap[sSelected];
            }

            if (lineItem != null)
            {
                LineInfo = lineItem;
                OrdHisBack = LineInfo.TransType == UFTConstants.ablu ? this._BuyBack : this._SellBack;
            }

            foreach (var item in OrderItemsListTemp)
            {
                OrderItemsList.Add(item);
            }
        }

        /// <summary>
        /// Does nothing when no line qualified. Otherwise it selects EnabledBluList[0], which is
        /// the last line FillEnabledBlu inserted, then loads and filters the orders for it.
        /// </summary>
        public void FillBasketCombo()
        {
            if (EnabledBluList.Count > 0)
            {
                SelectedBlu = EnabledBluList[0];
                addLinkedBasket(SelectedBlu);
                show_error_ordersonly();
            }
        }

        /// <summary>
        /// Empties the collections in place rather than replacing them, so bound views keep the
        /// same instances. This must run before FillEnabledBlu, because Dictionary.Add throws on a
        /// key already present.
        /// </summary>
        public void ClearOrderBook()
        {
            if (OrderItemsList.Count > 0)
                OrderItemsList.Clear();
            if (EnabledBluList.Count > 0)
                EnabledBluList.Clear();
            if (LineItemMap.Count > 0) LineItemMap.Clear();
            if (OrderItemsListTemp.Count > 0)
                OrderItemsListTemp.Clear();
        }

        /// <summary>
        /// Every order goes into both lists, keeping the master copy in step with the displayed
        /// one.
        /// </summary>
        public void addOrder(UFT_Stores.OrderBookItem omsOrdItem)
        {
            OrderItemsList.Add(omsOrdItem);
            OrderItemsListTemp.Add(omsOrdItem);
        }

        /// <summary>
        /// Entry point for linking a selection of order-book orders.
        /// </summary>
        public void LinkOrder(ObservableCollection<UFT_Stores.OrderBookItem> parmOrderBookItemCollection)
        {
            String firstScriptInfo, strArr, errMsg;
            List<UFT_Stores.OrderBookItem> l2 = new List<UFT_Stores.OrderBookItem>();
            strArr = string.Empty;
            errMsg = "There is no Basket Order to link this order";
            firstScriptInfo = string.Empty;

            // Finds the linking key: the first order with no basket id whose "symbol|account|side"
            // key has a basket line. strArr stays empty if none matches.
            foreach (var item in parmOrderBookItemCollection)
            {
                if (string.IsNullOrEmpty(item.BasketOrdId))
                {
                    firstScriptInfo = item.TradingSymbol + "|" + item.Account + "|" + item.TransactionType;

                    if (NorenStores.bluStore.HasBasketLine(firstScriptInfo))
                    {
                        strArr = firstScriptInfo;
                        break;
                    }
                }
            }

            // Selects the orders to link. Orders whose source starts with the basket or MCF
            // product type are logged and skipped. The rest must match strArr and have no basket
            // id.
            foreach (var item in parmOrderBookItemCollection)
            {
                if (item != null)
                {
                    if (item.OrdSrc.StartsWith(NorenConstants.PRODTYPE_BASK) || item.OrdSrc.StartsWith(NorenConstants.PRODTYPE_MCF))
                    {
                        errMsg = "Basket Order cannot be copied";
                        UFT_Helper.ShowLogMessage(errMsg, string.Empty, LogMsgType.CopiedToClip);
                        continue;
                    }

                    firstScriptInfo = item.TradingSymbol + "|" + item.Account + "|" + item.TransactionType;
                    // For the "NEG" segment, if basket line info exists for both the symbol key
                    // and the UniqueKey-based key, the order is treated as matching the chosen
                    // key.
                    if (item.mwItem.ScripInfo.Segment == "NEG")
                    {
                        String tempttradingsym = item.mwItem.ScripInfo.UniqueKey + "|" + item.Account + "|" + item.TransactionType;
                        if (NorenStores.bluStore.HasBasketLineInfo(firstScriptInfo) &&
                            NorenStores.bluStore.HasBasketLineInfo(tempttradingsym))
                            firstScriptInfo = strArr;
                    }
                    if ((firstScriptInfo == strArr) && string.IsNullOrEmpty(item.BasketOrdId))
                    {
                        l2.Add(item);
                    }
                }
            }

            // Nothing to link. For a single-order selection the last error text is shown; for
            // example, "Basket Order cannot be copied" if that order came from a basket. Otherwise
            // the generic message is shown.
            if (l2.Count == 0)
            {
                if (parmOrderBookItemCollection?.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Info", errMsg, IconType.Info);
                    return;
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Info", "There is no Basket Order to link this order", IconType.Info);
                }
                return;
            }
            
            // Previous contents are cleared before the new orders and basket lines are loaded.
            ClearOrderBook();

            foreach (var item in l2)
            {
                addOrder(item);
            }

            // The window is opened only when the key has a basket. FillBasketCombo runs after the
            // window is invoked, so the first line is selected once it exists.
            if (NorenStores.bluStore.HasBasket(strArr))
            {
                FillEnabledBlu(strArr);
                UFT_Invoker.InvokeWindow(new OrderLinkWindow(), false, null);
                FillBasketCombo();
            }
            else
                UFT_Helper.ShowMessageBox(null, "Info", "There is no Basket Order to link this order", IconType.Info);
        }

        /// <summary>
        /// Collects lines for sSymbol that still have unallocated quantity, are not algo-enabled,
        /// erroneous or on hold, and pass validateVBasket. Sub-lines are checked on SubLineStatus
        /// and plain lines on LineStatus. Each key goes into both LineItemMap and EnabledBluList.
        /// Returns true only if EnabledBluList ends up non-empty.
        /// </summary>
        public bool FillEnabledBlu(String sSymbol)
        {
            string strArr = string.Empty;
            ObservableCollection<UFT_Stores.LineBookItem> l2 = new ObservableCollection<UFT_Stores.LineBookItem>();

            if (NorenStores.bluStore.Basket_Map.ContainsKey(sSymbol))
            {
                l2 = NorenStores.bluStore.Basket_Map[sSymbol];
                RaisePropertyChanged();
            }
            else if (l2.Count > 0)
                l2.Clear();

            if (l2.Count > 0)
            {
                foreach (var item in l2)
                {
                    if (item != null && item.UnAllocatedQty > 0 &&
                        !item.bAllowAlgoOperation && !item.ErrorEntry && !item.HoldOnCall)
                    {
                        // A line without a sub-line id gets a two-part key; a sub-line gets a
                        // three-part key, matching the ids link_ord puts on the request.
                        if (string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            if (DataValidator.validateVBasket(item.LineStatus))
                                strArr = item.BasketOrdId + "|" + item.LineOrdId;
                            else continue;
                        }
                        else
                        {
                            if (DataValidator.validateVBasket(item.SubLineStatus))
                                strArr = item.BasketOrdId + "|" + item.LineOrdId + "|" + item.SubLineOrdId;
                            else continue;
                        }
                        LineItemMap.Add(strArr, item);
                        // Inserting at index 0 reverses store order, so the last qualifying line
                        // becomes the default selection.
                        EnabledBluList.Insert(0, strArr);
                    }
                }

                if (EnabledBluList.Count > 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Broker callback for each link request. The body runs synchronously on the application
        /// dispatcher, so log display happens on the UI thread.
        /// </summary>
        public void link_ord_response(ProtoBuf.IExtensible tResponse, bool nRequestStatus, byte[] arrBrokerData, byte[] arrTag)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                string strArr = string.Empty;
                if (arrBrokerData != null)
                {
                    // arrBrokerData is decoded as ASCII and put at the head of every log line for
                    // this reply.
                    strArr = System.Text.Encoding.ASCII.GetString(arrBrokerData);
                }

                // Only a false request status with a BasketOrderAck response is logged; any other
                // reply is ignored.
                if (!nRequestStatus)
                {
                    BasketOrderAck ackBT = tResponse as BasketOrderAck;
                    if (ackBT != null)
                    {
                        if (ackBT.ReqStatus == "Rejected")
                        {
                            // A non-zero id marks the deepest level present. The sub-line id gives
                            // a three-part reference, the line id a two-part one, and otherwise
                            // only the basket id is shown. Rejections also include RejReason.
                            if (ackBT.SubLineOrderId != 0)
                            {
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Status - 'Rejected', Reason - " + ackBT.BasketOrderId + "|" + ackBT.LineOrderId + "|" + ackBT.SubLineOrderId + ", " + ackBT.RejReason, string.Empty, LogMsgType.CopiedToClip);
                            }
                            else if (ackBT.LineOrderId != 0)
                            {
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Status - 'Rejected', Reason - " + ackBT.BasketOrderId + "|" + ackBT.LineOrderId + ", " + ackBT.RejReason, string.Empty, LogMsgType.CopiedToClip);
                            }
                            else
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Status - 'Rejected', Reason - " + ackBT.BasketOrderId + ", " + ackBT.RejReason, string.Empty, LogMsgType.CopiedToClip);
                        }
                        else
                        {
                            if (ackBT.SubLineOrderId != 0)
                            {
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Basket Order Details - " + ackBT.BasketOrderId + "|" + ackBT.LineOrderId + "|" + ackBT.SubLineOrderId, string.Empty, LogMsgType.CopiedToClip);
                            }
                            else if (ackBT.LineOrderId != 0)
                            {
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Basket Order Details - " + ackBT.BasketOrderId + "|" + ackBT.LineOrderId, string.Empty, LogMsgType.CopiedToClip);
                            }
                            else
                                UFT_Helper.ShowLogMessage("Order Link Request Status = " + strArr + ", Basket Order Details - " + ackBT.BasketOrderId, string.Empty, LogMsgType.CopiedToClip);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Command handler for cmdLinkOrder; the result of link_ord is not used.
        /// </summary>
        private void execute_link_ord()
        {
            link_ord();
        }
    }
}
