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
        /// All OFS orders, in order of arrival.
        /// </summary>
        public static NorenCollection<OrderBookItem> OrdersList { get; } = new NorenCollection<OrderBookItem>();

        /// <summary>
        /// Adds an OFS order from an order update, or updates the row of the same order number.
        /// </summary>
        public void UpdateBracketGridSrc(SafBroadcastParams order, bool isUpdate)
        {
            if (order == null)
                return;
            if (ordersByNum.TryGetValue(order.NorenOrdNum, out OrderBookItem row))
            {
                UFTClassParser.Convert(ref row, order);
                return;
            }
            row = UFTClassParser.Convert(order);
            if (row == null)
                return;
            ordersByNum.Add(order.NorenOrdNum, row);
            OrdersList.Add(row);
        }

        /// <summary>
        /// End of the OFS order recovery: the list shows the rows gathered.
        /// </summary>
        public static void RefreshOfsOrders()
        {
            OrdersList.Update(true);
        }

        /// <summary>
        /// The OFS orders still open.
        /// </summary>
        public static List<OrderBookItem> afjh()
        {
            return OrdersList.Where(o => o.OrderState == UFTConstants.UFT_ORDERSTATUSTYPE_OPEN).ToList();
        }
    }
}
