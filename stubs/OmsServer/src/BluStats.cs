// Stand-in for the trading servers (stubs/OmsServer): the BLU books' statistics. The VWAP summary of a
// basket or line answers, per asked time window, the volume and volume-weighted price of the fills of this
// run on each instrument (and over all of them when several are asked); the history of a basket, line or
// sub-line answers every state of it that was pushed; a sub-line modify sets its quantity and price. Request names as NorenBluApi names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluVwapSummary = "bGtVwapSmry";
        public const string KeyBluHistory = "whiGtBluHsty";
        public const string KeyBluSubLineHistory = "whiGtSubLineBluHsty";
        public const string KeyBluModifySubLine = "swMdfySubLine";

        void AddBluStatsHandlers()
        {
            _handlers[KeyBluVwapSummary] = VwapSummary;
            _handlers[KeyBluHistory] = req => BluHistory(req, false);
            _handlers[KeyBluSubLineHistory] = req => BluHistory(req, true);
            _handlers[KeyBluModifySubLine] = ModifySubLine;
        }

        /// <summary>
        /// One VWAPMultiSummaryList: for each request (its RequestId kept) a summary per instrument of
        /// the fills between StartTime and EndTime (no end: up to now) whose price lies within
        /// MinPrice..MaxPrice where given; Combined sums the instruments when more than one is asked.
        /// </summary>
        void VwapSummary(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var asked = Read<VWAPMultiRequestList>(req);
                var reply = new VWAPMultiSummaryList();
                foreach (var r in asked.Requests)
                {
                    var list = new VWAPSummaryList { RequestId = r.RequestId };
                    var all = new List<FillEntry>();
                    foreach (var inst in r.Instruments)
                    {
                        var fills = Orders.FillsOf(inst.ExchSeg, inst.Token)
                            .Where(f => f.Time >= r.StartTime && (!r.ShouldSerializeEndTime() || f.Time <= r.EndTime)
                                && (!r.ShouldSerializeMinPrice() || f.Price >= r.MinPrice)
                                && (!r.ShouldSerializeMaxPrice() || f.Price <= r.MaxPrice))
                            .ToList();
                        all.AddRange(fills);
                        var (volume, vwap) = Vwap(fills);
                        list.Summaries.Add(new VWAPSummary { ExchSeg = inst.ExchSeg, Token = inst.Token, TotalVolume = volume, Vwap = vwap });
                    }
                    if (r.Instruments.Count > 1)
                    {
                        var (volume, vwap) = Vwap(all);
                        list.Combined = new VWAPSummaryCombined { TotalVolume = volume, Vwap = vwap };
                    }
                    reply.Summaries.Add(list);
                }
                Answer(req, new[] { reply });
            });
        }

        /// <summary>Traded quantity and its volume-weighted price in paise (0 and 0 without fills).</summary>
        static (long Volume, double Vwap) Vwap(List<FillEntry> fills)
        {
            long volume = fills.Sum(f => f.Quantity);
            return (volume, volume == 0 ? 0 : (double)fills.Sum(f => f.Quantity * f.Price) / volume);
        }

        /// <summary>
        /// A sub-line modify (the delegate-to-algo dialog's quantity reduction): the sub-line of the
        /// basket's line takes the quantity (and price, price type) sent and is told to the Blu
        /// subscribers; a sub-line the basket does not have is rejected.
        /// </summary>
        void ModifySubLine(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "modified", basket =>
            {
                BasketOrderParams sub;
                lock (_baskets)
                {
                    sub = basket.Lines.FirstOrDefault(l => l.LineOrderId == p.LineOrderId && l.SubLineOrderId == p.SubLineOrderId && p.SubLineOrderId != 0);
                    if (sub != null)
                    {
                        if (p.QtyToFill > 0)
                            sub.QtyToFill = p.QtyToFill;
                        if (p.ShouldSerializePriceToFill())
                            sub.PriceToFill = p.PriceToFill;
                        if (!string.IsNullOrEmpty(p.PriceType))
                            sub.PriceType = p.PriceType;
                        sub.NorenTimeStamp = OrderStore.Now();
                    }
                }
                if (sub == null)
                {
                    BluAck(req, p, StatusBluRejected, "sub-line " + p.BasketOrderId + "_" + p.LineOrderId + "_" + p.SubLineOrderId + " not found");
                    return;
                }
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, sub);
            });
        }

        /// <summary>
        /// The states pushed of the basket BasketOrderId names, oldest first: of one line when
        /// LineOrderId is given, of one sub-line for the sub-line query.
        /// </summary>
        void BluHistory(CozyServerRequest req, bool subLine)
        {
            WithUser(req, user =>
            {
                var p = Read<BasketOrderParams>(req);
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.TryGetValue(p.BasketOrderId, out var basket)
                        ? basket.History.Where(h => (p.LineOrderId == 0 || h.LineOrderId == p.LineOrderId)
                            && (!subLine || h.SubLineOrderId == p.SubLineOrderId)).ToList()
                        : new List<BluBroadcastParams>();
                Answer(req, found);
            });
        }
    }
}
