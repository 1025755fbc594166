// Stand-in for the trading servers (stubs/OmsServer): the orders that work a basket's line (BLU).
// An order placed (swPlcOrd) with the BasketOrderId and LineOrderId (and SubLineOrderId) of a line,
// or linked to it afterwards (bluOrdLnkNrn, the order link window), counts towards that line, its
// sub-line and its basket: its quantity as placed (of a cancelled or rejected one only what was
// filled) and its fills as filled. Every change of such an order pushes the line, sub-line and basket
// to the Blu subscribers with PlacedQty, UnplacedQty and the fill totals, which every later push and
// query carries too; a line's pushes and queries carry what of it is allocated and unallocated.
// bluOrdUnLnkNrn takes the order off its line again. Link and unlink answer a BasketOrderAck
// (SUCCESS, or Rejected as the order link window reads it) and push the BluLinkOrdnum to the
// Blu_Linking / Blu_UnLinking subscribers. Request names as NorenBluApi.NorenBluConstants names
// them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluLinkOrder = "bluOrdLnkNrn";
        public const string KeyBluUnlinkOrder = "bluOrdUnLnkNrn";
        /// <summary>[topic, "user"]: the order links and unlinks (BluOrdBroker.AddBluLinkingSub / AddBluUnLinkingSub).</summary>
        public const string TopicBluLinking = "Blu_Linking";
        public const string TopicBluUnlinking = "Blu_UnLinking";
        /// <summary>ReqStatus of a refused link or unlink, as the order link window and the unlink reply compare it.</summary>
        public const string StatusBluLinkRejected = "Rejected";

        void AddBluOrderHandlers()
        {
            _handlers[KeyBluLinkOrder] = req => LinkBluOrder(req, true);
            _handlers[KeyBluUnlinkOrder] = req => LinkBluOrder(req, false);
        }

        /// <summary>
        /// BasketOrderParams naming the line (or sub-line) and the asker's order (NorenOrdNum): the
        /// order is put on that line (link) or taken off it (unlink). Rejected when the order is not
        /// found among the asker's, the line is not found, the order already works a line (link) or
        /// does not work that one (unlink).
        /// </summary>
        void LinkBluOrder(CozyServerRequest req, bool link)
        {
            WithUser(req, user =>
            {
                var p = Read<BasketOrderParams>(req);
                int level = p.SubLineOrderId != 0 ? 2 : 1;
                var order = Orders.Find(p.NorenOrdNum);
                string error = null;
                ulong orgSubLineOrderId = 0;
                BluBasket basket;
                lock (_baskets)
                {
                    _baskets.TryGetValue(p.BasketOrderId, out basket);
                    if (order == null || !Orders.Orders(user).Contains(order))
                        error = "order " + p.NorenOrdNum + " not found";
                    else if (basket == null || BluTarget(basket, p, level) == null)
                        error = BluIds(p, level) + " not found";
                    else
                        lock (order)
                        {
                            if (link && order.BasketOrderId != 0)
                                error = "order " + p.NorenOrdNum + " already works basket " + order.BasketOrderId;
                            else if (!link && (order.BasketOrderId != p.BasketOrderId || order.LineOrderId != p.LineOrderId
                                || (p.SubLineOrderId != 0 && order.SubLineOrderId != p.SubLineOrderId)))
                                error = "order " + p.NorenOrdNum + " does not work " + BluIds(p, level);
                            else
                            {
                                orgSubLineOrderId = order.SubLineOrderId;
                                order.BasketOrderId = link ? p.BasketOrderId : 0;
                                order.LineOrderId = link ? p.LineOrderId : 0;
                                order.SubLineOrderId = link ? p.SubLineOrderId : 0;
                            }
                        }
                }
                if (error != null)
                {
                    BluAck(req, p, StatusBluLinkRejected, error);
                    return;
                }
                Write("order " + p.NorenOrdNum + (link ? " linked to " : " unlinked from ") + BluIds(p, level));
                BluAck(req, p, StatusBluOk, null);
                var linked = new BluLinkOrdnum { BasketOrderId = p.BasketOrderId, LineOrderId = p.LineOrderId, NorenOrdNum = p.NorenOrdNum };
                if (link && p.SubLineOrderId != 0)
                    linked.SubLineOrderId = p.SubLineOrderId;
                if (!link && orgSubLineOrderId != 0)
                    linked.OrgSubLineOrderId = orgSubLineOrderId;
                _server?.Publish(new[] { link ? TopicBluLinking : TopicBluUnlinking, "user" }, Bytes(linked));
                PushBluLines(basket, p.LineOrderId, link ? p.SubLineOrderId : orgSubLineOrderId);
            });
        }

        /// <summary>An order that works a line: its line, sub-line and basket pushed as they now stand.</summary>
        void PushBluOrder(OrderEntry order)
        {
            ulong basketOrderId, lineOrderId, subLineOrderId;
            lock (order)
                (basketOrderId, lineOrderId, subLineOrderId) = (order.BasketOrderId, order.LineOrderId, order.SubLineOrderId);
            BluBasket basket;
            lock (_baskets)
                _baskets.TryGetValue(basketOrderId, out basket);
            if (basket != null)
                PushBluLines(basket, lineOrderId, subLineOrderId);
        }

        /// <summary>The basket's line of that id (and its sub-line of that id, when one is named), then the basket, pushed.</summary>
        void PushBluLines(BluBasket basket, ulong lineOrderId, ulong subLineOrderId)
        {
            List<BasketOrderParams> lines;
            lock (_baskets)
                lines = basket.Lines.Where(l => l.LineOrderId == lineOrderId && l.LineOrderId != 0
                    && (l.SubLineOrderId == 0 || l.SubLineOrderId == subLineOrderId)).ToList();
            foreach (var line in lines)
                PushBlu(basket, line);
            PushBlu(basket, null);
        }

        /// <summary>
        /// The orders that work the basket (line null), line or sub-line: the quantity they place (of a
        /// cancelled or rejected one what was filled), what they filled and its amount in paise.
        /// </summary>
        (int Count, long Placed, long Filled, long Amount) BluOrderTotals(BluBasket basket, BasketOrderParams line)
        {
            var orders = Orders.OrdersOfBasket(basket.Params.BasketOrderId, line?.LineOrderId ?? 0, line?.SubLineOrderId ?? 0);
            long placed = 0, filled = 0, amount = 0;
            foreach (var order in orders)
                lock (order)
                {
                    placed += order.State == OrdState.CANCELED || order.State == OrdState.REJECTED ? order.FilledQty : order.Quantity;
                    filled += order.FilledQty;
                    amount += order.FilledQty * order.FillAvgPrice;
                }
            return (orders.Count, placed, filled, amount);
        }

        /// <summary>What is filled of the basket (target its params) or of its line or sub-line: manually and by its orders.</summary>
        long BluFilledQty(BluBasket basket, BasketOrderParams target)
        {
            lock (_baskets)
                return (_bluFills.TryGetValue(target, out var f) ? f.Qty : 0) + BluOrderTotals(basket, target == basket.Params ? null : target).Filled;
        }

        /// <summary>The placed quantity and the fills of the orders that work the basket, line or sub-line, into its broadcast.</summary>
        void AddBluOrders(BluBroadcastParams bcast, BluBasket basket, BasketOrderParams line)
        {
            var totals = BluOrderTotals(basket, line);
            if (totals.Count == 0)
                return;
            bcast.PlacedQty = totals.Placed;
            bcast.UnplacedQty = Math.Max(0, (line ?? basket.Params).QtyToFill - totals.Placed);
            if (totals.Filled == 0)
                return;
            bcast.TotalFillQty += totals.Filled;
            bcast.TotalFillAmt += totals.Amount;
            bcast.FillAvgPrice = bcast.TotalFillAmt / bcast.TotalFillQty;
            bcast.TotalUnfillQty -= totals.Filled;
        }

        /// <summary>
        /// What of the line or sub-line is allocated, to the orders that work it and (a line's) to its
        /// sub-lines, and the unallocated rest, which an order can still be linked to or placed for.
        /// </summary>
        void AddBluAllocation(BluBroadcastParams bcast, BluBasket basket, BasketOrderParams line)
        {
            long allocated = BluOrderTotals(basket, line).Placed;
            if (line.SubLineOrderId == 0)
                foreach (var subLine in basket.Lines.Where(l => l.LineOrderId == line.LineOrderId && l.SubLineOrderId != 0))
                    allocated += Math.Max(0, subLine.QtyToFill - BluOrderTotals(basket, subLine).Placed);
            bcast.AllocatedQty = allocated;
            bcast.UnallocatedQty = Math.Max(0, line.QtyToFill - allocated);
        }

        /// <summary>The basket line an order works, into its order update.</summary>
        static void AddBluIds(SafBroadcastParams update, OrderEntry o)
        {
            if (o.BasketOrderId == 0)
                return;
            update.BasketOrderId = o.BasketOrderId;
            update.LineOrderId = o.LineOrderId;
            if (o.SubLineOrderId != 0)
                update.SubLineOrderId = o.SubLineOrderId;
        }
    }
}
