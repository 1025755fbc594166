/*
 * Keeps two in-memory order books built from SafBroadcastParams messages, plus the client id whose
 * orders are shown. The ViewOrder overload with a wait flag keys orders by numeric order number in
 * dictOrders and splits them between OpenOrderList and OtherOrderList. It locks their updates with
 * BeginUpdate, and the one-second timer releases them, so bound views refresh in bursts. The
 * overload without the flag keys by the order number's string form in dictOrdersSaf and appends
 * each order plus its leg rows to grdOrders. All state is static, so constructing an instance
 * replaces every book.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using static MilaBex.NorenConstants;
using OmsProtos;

namespace SyvaDex
{
    internal sealed class CNTOrdersStore
    {
        private DispatcherTimer dtTime;
        /// <summary>
        /// Numeric order number to the row held in OpenOrderList or OtherOrderList, so later
        /// broadcasts for the same order update that object in place.
        /// </summary>
        public static Dictionary<UInt64, UFT_Stores.OrderBookItem> dictOrders;
        /// <summary>
        /// String order number to the row held in grdOrders; tracked apart from dictOrders, so the
        /// two ViewOrder overloads never share an entry.
        /// </summary>
        private static Dictionary<string, UFT_Stores.OrderBookItem> dictOrdersSaf;

        private static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem> sOpenOrderList;
        private static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem> sOtherOrderList;

        private static System.Collections.ObjectModel.ObservableCollection<UFT_Stores.OrderBookItem> _grdOrders;



        /// <summary>
        /// Although this is an instance constructor, it resets the static dictionaries and
        /// collections, so rows gathered earlier are no longer reachable through the static
        /// properties. The timer runs on the creating thread's dispatcher.
        /// </summary>
        public CNTOrdersStore()
        {
            dictOrders = new Dictionary<UInt64, UFT_Stores.OrderBookItem>();
            dictOrdersSaf = new Dictionary<string, UFT_Stores.OrderBookItem>();

            OpenOrderList = new DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem>();
            OtherOrderList = new DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem>();

            grdOrders = new System.Collections.ObjectModel.ObservableCollection<UFT_Stores.OrderBookItem>();

            dtTime = new DispatcherTimer();
            dtTime.Interval = TimeSpan.FromMilliseconds(1000);
            dtTime.Tick += dtToucline_Tick;

            dtTime.Start();
        }
        public static int lTotalOrders = 0;
        public static bool bViewMyorders = true;

        public static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem> OpenOrderList
        {
            get { return sOpenOrderList; }
            set { sOpenOrderList = value; }
        }


        public static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.OrderBookItem> OtherOrderList
        {
            get { return sOtherOrderList; }
            set { sOtherOrderList = value; }
        }

        public static System.Collections.ObjectModel.ObservableCollection<UFT_Stores.OrderBookItem> grdOrders
        {
            get { return _grdOrders; }
            set { _grdOrders = value; }
        }

        private static string sClientID = string.Empty;
        public static string ClientID
        {
            get { return sClientID; }
            set { sClientID = value; }
        }

        /// <summary>
        /// Fires once a second and releases any update lock taken by ViewOrder, so the grids
        /// receive the changes gathered since the last tick.
        /// </summary>
        private void dtToucline_Tick(object sender, EventArgs e)
        {
            if (OpenOrderList.IsLockUpdate)
            {
                OpenOrderList.EndUpdate();
            }
            if (OtherOrderList.IsLockUpdate)
            {
                OtherOrderList.EndUpdate();
            }

        }

        public static void SetClientId(string v)
        {
            ClientID = v;
        }

        public static string GetClientId()
        {
            return ClientID;
        }

        /// <summary>
        /// Messages for disabled exchange segments are dropped before any lock is taken. A known
        /// order is updated in place. An unknown order is converted, placed in the open list when
        /// its state is OPEN and in the other list otherwise, and then registered in dictOrders.
        /// </summary>
        public static void ViewOrder(SafBroadcastParams item, bool wait)
        {
            UFT_Stores.OrderBookItem oPreviousOrder = null;

            if (!NorenStores.userData.IsExchSegEnabled(item.ExchSeg))
            {
                return;
            }

            UFT_Stores.OrderBookItem curOrder = null;
            if (!OpenOrderList.IsLockUpdate)
            {
                OpenOrderList.BeginUpdate();
            }
            if (!OtherOrderList.IsLockUpdate)
            {
                OtherOrderList.BeginUpdate();
            }
            if (dictOrders.ContainsKey(item.NorenOrdNum))
            {
                oPreviousOrder = dictOrders[item.NorenOrdNum];
                curOrder = oPreviousOrder;
                if (curOrder == null) { return; }

                // Convert updates curOrder in place. On true, the row is removed from
                // OpenOrderList and added to OtherOrderList. On false, it stays in its current
                // list with the new field values.
                if (UFTClassParser.Convert(ref curOrder, item))
                {
                    OpenOrderList.Remove(curOrder);

                    OtherOrderList.Add(curOrder);
                    return;
                }

            }
            else
            {
                oPreviousOrder = null;
                curOrder = UFTClassParser.Convert(item);
                {
                    if (curOrder.OrderState == UFTConstants.UFT_ORDERSTATUSTYPE_OPEN)
                    {
                        OpenOrderList.Add(curOrder);
                    }
                    else
                    {
                        OtherOrderList.Add(curOrder);
                    }
                }
                dictOrders.Add(item.NorenOrdNum, curOrder);
            }
        }

        /// <summary>
        /// Cancels every open order that DataValidator.CanCancelOrder accepts. Order numbers are
        /// collected first, then one cancel per order is sent with source NorenTrader under the
        /// logged-in user. The reply-wait flag is true only for more than one cancel: three
        /// eligible orders send three cancels with true, while a single order sends one with false.
        /// When none qualify, nothing is sent and no sound plays.
        /// </summary>
        internal void CancelAllOrders()
        {
            string sMsg = string.Empty;
            List<string> curList = new List<string>();
            foreach (UFT_Stores.OrderBookItem item in OpenOrderList)
            {
                if (DataValidator.CanCancelOrder(item, ref sMsg, false, true))
                {
                    curList.Add(item.OrderNum);
                }
            }

            if (curList.Count == 0) { return; }
            bool WaitForReply = false;
            if (curList.Count > 1)
            {
                WaitForReply = true;
            }
            foreach (string orderNumber in curList)
            {
                OmsProtos.CancelOrderParams item = new CancelOrderParams();
                item.NorenOrdNum = GeneralConvertor.GetULongValue(orderNumber);
                item.OrdSrc = MilaBex.NorenConstants.OrderSources.Enum.NorenTrader;
                item.SrcUserId = NorenStores.userData.LoggedInUser;

                NorenStores.norenBroker.CancelOrder(item, WaitForReply, string.Empty);
            }
            UFT_Helper.PlaySound();
        }

        /// <summary>
        /// A known order is updated in place through Convert1 without touching grdOrders. A new
        /// order gets index equal to the grid count before insertion, then is appended, followed by
        /// each non-null leg from 1 to 4. With 5 rows present and Leg1Info and Leg2Info set, the
        /// order gets index 5 and the legs land at positions 6 and 7. Any exception is only logged
        /// to file, and steps done before it are kept.
        /// </summary>
        internal static void ViewOrder(SafBroadcastParams item)
        {
            var currentNorenOrderId = item.NorenOrdNum.ToString();
            UFT_Stores.OrderBookItem curOrder = null;

            if (!NorenStores.userData.IsExchSegEnabled(item.ExchSeg))
            {
                return;
            }

            if (String.IsNullOrEmpty(currentNorenOrderId)) { return; }

            var pxType = item.PriceType;

            try
            {
                if (dictOrdersSaf.ContainsKey(currentNorenOrderId))
                {
                    curOrder = dictOrdersSaf[currentNorenOrderId];
                    UFTClassParser.Convert1(ref curOrder, item);
                }
                else
                {
                    curOrder = UFTClassParser.Convert(item, ref lTotalOrders);
                    dictOrdersSaf.Add(item.NorenOrdNum.ToString(), curOrder);
                    curOrder.index = grdOrders.Count;

                    grdOrders.Add(curOrder);
                    if (curOrder.Leg1Info != null)
                    {
                        grdOrders.Add(curOrder.Leg1Info);
                    }

                    if (curOrder.Leg2Info != null)
                    {
                        grdOrders.Add(curOrder.Leg2Info);
                    }
                    if (curOrder.Leg3Info != null)
                    {
                        grdOrders.Add(curOrder.Leg3Info);
                    }
                    if (curOrder.Leg4Info != null)
                    {
                        grdOrders.Add(curOrder.Leg4Info);
                    }
                }
            }
            catch
            {
                UFT_Helper.ShowLogMessage("OrderStoreExceptin", string.Empty, LogMsgType.OnlyFile);
            }
        }
    }
}
