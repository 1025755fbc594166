// Stand-in for the trading servers (stubs/OmsServer): what the BLU book and line book menus and the
// create-line and multi-modify windows do to a line, sub-line or basket once it is there: line
// modify, line and sub-line cancel, done for the day (the basket's remainder cancelled for the
// day) and hold/unhold of a basket, line or sub-line. Each is acked SUCCESS (REJECTED with the
// reason when its target is not found or is cancelled) and the new state pushed to the Blu
// subscribers. Also the line book's load (the lines of an owner) and the desk's BLU book load
// (the baskets of a broker or region). Request names as NorenBluApi.NorenBluConstants names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluModifyLine = "swMdfyLine";
        public const string KeyBluCancelLine = "swCnclLine";
        public const string KeyBluCancelSubLine = "swCnclSubLine";
        public const string KeyBluDoneForTheDay = "swDfdBskt";
        public const string KeyBluHoldUnhold = "bHldUnhld";
        public const string KeyBluLinesOfOwner = "bGtLineUsr";
        public const string KeyBluLinesOfOwnerTimer = "bGtLineUsrTmr";
        public const string KeyBluBasketsOfDesk = "bGtBsktBklr";

        void AddBluLineHandlers()
        {
            _handlers[KeyBluModifyLine] = ModifyLine;
            _handlers[KeyBluCancelLine] = req => CancelBlu(req, 1);
            _handlers[KeyBluCancelSubLine] = req => CancelBlu(req, 2);
            _handlers[KeyBluDoneForTheDay] = req => CancelBlu(req, 0);
            _handlers[KeyBluHoldUnhold] = HoldUnholdBlu;
            _handlers[KeyBluLinesOfOwner] = LinesOfOwner;
            _handlers[KeyBluLinesOfOwnerTimer] = LinesOfOwner;
            _handlers[KeyBluBasketsOfDesk] = BasketsOfDesk;
        }

        /// <summary>A line, or sub-line, cancelled (its kept status CANCELED).</summary>
        static bool BluLineCancelled(BasketOrderParams o)
        {
            return o.LineStatus == (int)OrdState.CANCELED || o.SubLineStatus == (int)OrdState.CANCELED;
        }

        /// <summary>
        /// The line of the basket that p names takes the quantity, price, price type and duration
        /// sent; REJECTED when the line is not found, is cancelled, or the quantity is below what
        /// was filled of it.
        /// </summary>
        void ModifyLine(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "modified", basket =>
            {
                string error = null;
                BasketOrderParams line;
                lock (_baskets)
                {
                    line = BluTarget(basket, p, 1);
                    long filled = line != null ? BluFilledQty(basket, line) : 0;
                    if (line == null || BluLineCancelled(line))
                        error = BluIds(p, 1) + (line == null ? " not found" : " is cancelled and cannot be modified");
                    else if (p.QtyToFill > 0 && p.QtyToFill < filled)
                        error = "quantity " + p.QtyToFill + " of " + BluIds(p, 1) + " is below its filled " + filled;
                    else
                    {
                        if (p.QtyToFill > 0)
                            line.QtyToFill = p.QtyToFill;
                        if (p.ShouldSerializePriceToFill())
                            line.PriceToFill = p.PriceToFill;
                        if (!string.IsNullOrEmpty(p.PriceType))
                            line.PriceType = p.PriceType;
                        if (!string.IsNullOrEmpty(p.OrdDuration))
                            line.OrdDuration = p.OrdDuration;
                        line.NorenTimeStamp = OrderStore.Now();
                    }
                }
                if (error != null)
                {
                    BluAck(req, p, StatusBluRejected, error);
                    return;
                }
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, line, true);
            });
        }

        /// <summary>
        /// Cancels what is unfilled of the basket (done for the day, level 0), line or sub-line
        /// that p names: status CANCELED, CancelledQty the unfilled quantity, CancelledBy as sent.
        /// </summary>
        void CancelBlu(CozyServerRequest req, int level)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "cancelled", basket =>
            {
                string error = null;
                BasketOrderParams target;
                lock (_baskets)
                {
                    target = BluTarget(basket, p, level);
                    if (target == null || BluLineCancelled(target))
                        error = BluIds(p, level) + (target == null ? " not found" : " is already cancelled");
                    else
                    {
                        long filled = BluFilledQty(basket, target);
                        target.CancelledQty = Math.Max(0, target.QtyToFill - filled);
                        if (!string.IsNullOrEmpty(p.CancelledBy))
                            target.CancelledBy = p.CancelledBy;
                        if (level == 0)
                            basket.Status = (int)OrdState.CANCELED;
                        else if (level == 1)
                            target.LineStatus = (int)OrdState.CANCELED;
                        else
                            target.SubLineStatus = (int)OrdState.CANCELED;
                        target.NorenTimeStamp = OrderStore.Now();
                    }
                }
                if (error != null)
                {
                    BluAck(req, p, StatusBluRejected, error);
                    return;
                }
                Write(BluIds(p, level) + " cancelled" + (p.DfdInd ? " for the day" : ""));
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, level == 0 ? null : target, true);
            });
        }

        /// <summary>
        /// HoldOcInd as sent on the sub-line (SubLineOrderId given), line (LineOrderId given) or
        /// basket that p names; REJECTED when it is not found.
        /// </summary>
        void HoldUnholdBlu(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            int level = p.SubLineOrderId != 0 ? 2 : p.LineOrderId != 0 ? 1 : 0;
            WithBasket(req, p, "held", basket =>
            {
                BasketOrderParams target;
                lock (_baskets)
                {
                    target = BluTarget(basket, p, level);
                    if (target != null)
                    {
                        target.HoldOcInd = p.HoldOcInd;
                        target.NorenTimeStamp = OrderStore.Now();
                    }
                }
                if (target == null)
                {
                    BluAck(req, p, StatusBluRejected, BluIds(p, level) + " not found");
                    return;
                }
                Write(BluIds(p, level) + (p.HoldOcInd ? " held" : " released"));
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, level == 0 ? null : target);
            });
        }

        /// <summary>
        /// The lines and sub-lines owned by LineOwnerUserId (else the asker), of every basket, as
        /// they stand; one BluBroadcastParams each.
        /// </summary>
        void LinesOfOwner(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<BasketOrderParams>(req);
                string owner = string.IsNullOrEmpty(p.LineOwnerUserId) ? user.UserId : p.LineOwnerUserId;
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.Values.SelectMany(b => b.Lines.Where(l => l.SubLineOrderId == 0 ? l.LineOwnerUserId == owner : l.SubLineOwnerUserId == owner)
                        .Select(l => BluBroadcast(b, l))).ToList();
                Answer(req, found);
            });
        }

        /// <summary>The baskets created by users of BrokerId (and of Region, when given); one BluBroadcastParams each.</summary>
        void BasketsOfDesk(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<BasketOrderParams>(req);
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.Values.Where(b => b.User.BrokerId == p.BrokerId && (string.IsNullOrEmpty(p.Region) || b.User.Region == p.Region))
                        .Select(b => BluBroadcast(b, null)).ToList();
                Answer(req, found);
            });
        }

        /// <summary>The kept state of o beyond its quantities (hold, cancel, line and sub-line status) into its broadcast.</summary>
        static void AddBluState(BluBroadcastParams bcast, BasketOrderParams o, bool line)
        {
            if (o.ShouldSerializeHoldOcInd())
                bcast.HoldOcInd = o.HoldOcInd;
            if (o.CancelledQty > 0)
            {
                bcast.CancelledQty = o.CancelledQty;
                bcast.TotalUnfillQty -= o.CancelledQty;
            }
            if (!string.IsNullOrEmpty(o.CancelledBy))
                bcast.CancelledBy = o.CancelledBy;
            if (line && o.ShouldSerializeLineStatus())
                bcast.LineStatus = o.LineStatus;
            if (line && o.SubLineOrderId != 0)
                bcast.SubLineStatus = o.ShouldSerializeSubLineStatus() ? o.SubLineStatus : (int)OrdState.OPEN;
        }
    }
}
