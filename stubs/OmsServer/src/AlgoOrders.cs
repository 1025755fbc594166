// Stand-in for the trading servers (stubs/OmsServer): the algo orders of the terminal's algo entries
// (averaging, scalping, POV ...: an AlgoQuicks carrying the order's PlaceOrderParams). A placed order is
// checked as an order is (user, account, exchange, product, scrip, side, lots) and against its own window and
// price bands, then kept for this run under a new id; a modify replaces the kept order of that id when the
// same user sent it; the algo order list gives the kept orders changed since the time asked. Request names as
// MilaBex's ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyAlgoPlace = "aqPlcOrd";
        public const string KeyAlgoModify = "aqMdfyOrd";
        public const string KeyAlgoOrders = "aqGtOrds";
        public const string KeyAlgoOrdersUser = "aqGtOrdsUsr";

        /// <summary>OPEN of the terminal's algo order status (MilaBex NorenConstants.AQUOrderStatus).</summary>
        public const int AlgoStatusOpen = 7;

        readonly Dictionary<ulong, AlgoQuicks> _algoOrders = new Dictionary<ulong, AlgoQuicks>();
        ulong _lastAlgoId;

        void AddAlgoOrderHandlers()
        {
            _handlers[KeyAlgoPlace] = req => WithUser(req, user => PlaceAlgoOrder(req, user));
            _handlers[KeyAlgoModify] = req => WithUser(req, user => ModifyAlgoOrder(req, user));
            _handlers[KeyAlgoOrders] = req => WithUser(req, user => AlgoOrders(req, user, null));
            _handlers[KeyAlgoOrdersUser] = req => WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                AlgoOrders(req, user, keys.Count > 1 ? keys[1] : null);
            });
        }

        void PlaceAlgoOrder(CozyServerRequest req, UserEntry user)
        {
            var algo = Read<AlgoQuicks>(req);
            string error = CheckAlgoOrder(user, algo);
            if (error != null)
            {
                AlgoAck(req, 0, error);
                return;
            }
            lock (_algoOrders)
            {
                algo.AqId = ++_lastAlgoId;
                KeepAlgoOrder(algo);
            }
            Write("algo order " + algo.AqId + " " + algo.AlgoName + " " + algo._PlaceOrder.TransType + " " + algo._PlaceOrder.QtyToFill + " " + algo._PlaceOrder.TradingSymbol + " for " + algo._PlaceOrder.AcctId);
            AlgoAck(req, algo.AqId, null);
        }

        void ModifyAlgoOrder(CozyServerRequest req, UserEntry user)
        {
            var algo = Read<AlgoQuicks>(req);
            AlgoQuicks kept;
            lock (_algoOrders)
                _algoOrders.TryGetValue(algo.AqId, out kept);
            string error = kept == null ? "algo order " + algo.AqId + " not found"
                : kept._PlaceOrder.UserId != user.UserId ? "algo order " + algo.AqId + " is not of " + user.UserId
                : CheckAlgoOrder(user, algo);
            if (error != null)
            {
                AlgoAck(req, algo.AqId, error);
                return;
            }
            lock (_algoOrders)
                KeepAlgoOrder(algo);
            Write("algo order " + algo.AqId + " modified: " + algo._PlaceOrder.QtyToFill + " " + algo._PlaceOrder.TradingSymbol);
            AlgoAck(req, algo.AqId, null);
        }

        /// <summary>
        /// The order part as an order is checked; the window must not end before it starts nor be
        /// over already; each price band needs a price in ticks of the scrip and a share above 0
        /// and at most 100 percent.
        /// </summary>
        string CheckAlgoOrder(UserEntry user, AlgoQuicks algo)
        {
            var p = algo._PlaceOrder;
            if (p == null)
                return "no order in the algo order";
            if (p.UserId != user.UserId)
                return "order of " + p.UserId + " sent by " + user.UserId;
            string error = CheckOrder(user, p, out ScripEntry scrip);
            if (error != null)
                return error;
            if (algo.EndTime < algo.StartTime)
                return "end time " + algo.EndTime + " is before the start time " + algo.StartTime;
            if ((ulong)Math.Max(algo.EndTime, 0) <= OrderStore.Now())
                return "end time " + algo.EndTime + " is over";
            foreach (var band in algo.PriceBandSpeeds)
            {
                if (band.Value <= 0 || band.Value % scrip.TickSize != 0)
                    return "band price " + band.Value + " is not a multiple of the tick size " + scrip.TickSize;
                if (band.Perc <= 0 || band.Perc > 100)
                    return "band share " + band.Perc + " is not above 0 and at most 100";
            }
            return null;
        }

        /// <summary>
        /// Kept as sent, open, with its whole quantity pending, stamped with the time of the change;
        /// without an algo name the order's source names it (the POV entry's "POV").
        /// </summary>
        void KeepAlgoOrder(AlgoQuicks algo)
        {
            if (string.IsNullOrEmpty(algo.AlgoName))
                algo.AlgoName = algo._PlaceOrder.OrdSrc ?? string.Empty;
            algo.OrdStatus = AlgoStatusOpen;
            algo.PendingQty = algo._PlaceOrder.QtyToFill;
            algo.NorenTimeStamp = OrderStore.Now();
            _algoOrders[algo.AqId] = algo;
        }

        /// <summary>
        /// The user's algo orders (an account's only, when one is named) changed at or after the
        /// time of the first key (Unix seconds; 0 or none: all).
        /// </summary>
        void AlgoOrders(CozyServerRequest req, UserEntry user, string account)
        {
            var keys = Read<KeyFields>(req).Keys;
            ulong since = keys.Count > 0 && ulong.TryParse(keys[0], out ulong t) ? t : 0;
            List<AlgoQuicks> orders;
            lock (_algoOrders)
                orders = _algoOrders.Values
                    .Where(a => a._PlaceOrder.UserId == user.UserId && (account == null || a._PlaceOrder.AcctId == account) && a.NorenTimeStamp >= since)
                    .OrderBy(a => a.AqId).ToList();
            Answer(req, orders);
        }

        /// <summary>The AlgoQuicksAck, then the trailer: 0 "Ok", or 1 with the reason the algo order was refused.</summary>
        void AlgoAck(CozyServerRequest req, ulong aqId, string error)
        {
            if (error != null)
                Write("algo order refused: " + error);
            var ack = new AlgoQuicksAck { AqId = aqId, ReqStatus = error == null };
            if (error != null)
                ack.RejReason = error;
            req.Respond(Bytes(ack));
            req.End(error == null ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, error));
        }
    }
}
