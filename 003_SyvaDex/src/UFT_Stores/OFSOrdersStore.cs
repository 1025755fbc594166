using System;
using System.Collections.Generic;
using System.Linq;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The OFS (offer for sale) orders of the session: the orders of the OFS order recovery and
    /// of later OFS order updates, one row per order number, updated in place.
    /// </summary>
    public sealed class OFSOrdersStore
    {
        private static readonly Dictionary<ulong, OrderBookItem> ordersByNum = new Dictionary<ulong, OrderBookItem>();

        /// <summary>
        /// The open OFS orders, in order of arrival (the OFS open order book).
        /// </summary>
        public static NorenCollection<OrderBookItem> OrdersList { get; } = new NorenCollection<OrderBookItem>();

        /// <summary>
        /// The OFS orders no longer open (the OFS completed order book).
        /// </summary>
        public static NorenCollection<OrderBookItem> CompOrdersList { get; } = new NorenCollection<OrderBookItem>();

        /// <summary>
        /// Selection keepers of the open and completed books: called with true before the lists
        /// are refreshed (the book notes its selection) and with false after (it puts it back).
        /// </summary>
        public static Func<bool, bool> getGridRowHandle;
        public static Func<bool, bool> GetVisibleRow_Func;

        /// <summary>
        /// Adds an OFS order from an order update, or updates the row of the same order number.
        /// </summary>
        public void UpdateBracketGridSrc(SafBroadcastParams order, bool isUpdate)
        {
            if (order == null)
                return;
            if (ordersByNum.TryGetValue(order.NorenOrdNum, out OrderBookItem row))
            {
                // A true result means the order left the open state: it moves to the completed book.
                if (UFTClassParser.Convert(ref row, order))
                {
                    OrdersList.RemoveSafely(row);
                    CompOrdersList.AddNext(row);
                }
                return;
            }
            row = UFTClassParser.Convert(order);
            if (row == null)
                return;
            ordersByNum.Add(order.NorenOrdNum, row);
            if (row.OrderState == UFTConstants.UFT_ORDERSTATUSTYPE_OPEN)
                OrdersList.Add(row);
            else
                CompOrdersList.Add(row);
        }

        /// <summary>
        /// End of the OFS order recovery: the list shows the rows gathered.
        /// </summary>
        public static void RefreshOfsOrders()
        {
            getGridRowHandle?.Invoke(true);
            GetVisibleRow_Func?.Invoke(true);
            OrdersList.Update(true);
            CompOrdersList.Update(true);
            getGridRowHandle?.Invoke(false);
            GetVisibleRow_Func?.Invoke(false);
        }

        /// <summary>
        /// The OFS orders still open.
        /// </summary>
        public static List<OrderBookItem> GetOpenOrders()
        {
            return OrdersList.Where(o => o.OrderState == UFTConstants.UFT_ORDERSTATUSTYPE_OPEN).ToList();
        }
    }
}
