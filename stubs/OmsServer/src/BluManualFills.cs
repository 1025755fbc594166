// Stand-in for the trading servers (stubs/OmsServer): the manual fill of a basket, line or
// sub-line (the manual fill windows and the create sub-line window's manual fill). The quantity
// sent fills it at the price sent (else at its own price), up to what is still unfilled; the fill
// is acked SUCCESS and pushed to the Blu subscribers with its fill totals, which every later push
// and query of it carries. Request names as NorenBluApi.NorenBluConstants names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluManualFillBasket = "swMnlFlsBsktOrd";
        public const string KeyBluManualFillLine = "swMnlFlsBsktLine";
        public const string KeyBluManualFillSubLine = "swMnlFlsBsktSubLine";

        /// <summary>The manual fills of a basket, line or sub-line (as kept): total quantity and amount in paise, and the last fill.</summary>
        readonly Dictionary<BasketOrderParams, (long Qty, long Amount, long LastQty, long LastPrice)> _bluFills =
            new Dictionary<BasketOrderParams, (long Qty, long Amount, long LastQty, long LastPrice)>(ReferenceEqualityComparer.Instance);

        void AddBluManualFillHandlers()
        {
            _handlers[KeyBluManualFillBasket] = req => ManualFillBlu(req, 0);
            _handlers[KeyBluManualFillLine] = req => ManualFillBlu(req, 1);
            _handlers[KeyBluManualFillSubLine] = req => ManualFillBlu(req, 2);
        }

        /// <summary>
        /// BasketOrderParams naming the basket, line or sub-line (by level), the quantity filled
        /// (QtyToFill) and its price (PriceToFill); one not found, or a quantity that is not
        /// positive or exceeds the unfilled (and not cancelled) quantity, is rejected.
        /// </summary>
        void ManualFillBlu(CozyServerRequest req, int level)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "filled", basket =>
            {
                string ids = BluIds(p, level);
                string error = null;
                BasketOrderParams target;
                lock (_baskets)
                {
                    target = BluTarget(basket, p, level);
                    var filled = target != null && _bluFills.TryGetValue(target, out var f) ? f : default;
                    if (target == null)
                        error = ids + " not found";
                    else if (p.QtyToFill <= 0 || p.QtyToFill > target.QtyToFill - BluFilledQty(basket, target) - target.CancelledQty)
                        error = "fill of " + p.QtyToFill + " on " + ids + " exceeds its unfilled " + (target.QtyToFill - BluFilledQty(basket, target) - target.CancelledQty);
                    else
                    {
                        long price = p.ShouldSerializePriceToFill() ? p.PriceToFill : target.PriceToFill;
                        _bluFills[target] = (filled.Qty + p.QtyToFill, filled.Amount + p.QtyToFill * price, p.QtyToFill, price);
                        target.NorenTimeStamp = OrderStore.Now();
                    }
                }
                if (error != null)
                {
                    BluAck(req, p, StatusBluRejected, error);
                    return;
                }
                Write("manual fill of " + p.QtyToFill + " on " + ids);
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, level == 0 ? null : target, true);
            });
        }

        /// <summary>The fill totals of o, when it was filled manually, into its broadcast.</summary>
        void AddBluFills(BluBroadcastParams bcast, BasketOrderParams o)
        {
            lock (_baskets)
            {
                if (!_bluFills.TryGetValue(o, out var f))
                    return;
                bcast.MnlflsInd = true;
                bcast.FillQty = f.LastQty;
                bcast.FillPrice = f.LastPrice;
                bcast.TotalFillQty = f.Qty;
                bcast.TotalFillAmt = f.Amount;
                bcast.FillAvgPrice = f.Amount / f.Qty;
                bcast.MnlFillAvgPrice = bcast.FillAvgPrice;
                bcast.TotalUnfillQty = o.QtyToFill - f.Qty;
            }
        }
    }
}
