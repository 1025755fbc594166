// Stand-in for the trading servers (stubs/OmsServer): algo (AlgoQuicks) orders as the order entries send them.
// Place, modify, cancel, pause and resume answer an AlgoQuicksAck; the algo order book's polls answer the algo
// orders changed since the time they name. The orders are kept for this run as they were last sent; nothing is
// worked here. Request names as MilaBex's ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyAlgoPlace = "aqPlcOrd";
        public const string KeyAlgoModify = "aqMdfyOrd";
        public const string KeyAlgoCancel = "aqCnclOrd";
        public const string KeyAlgoPause = "aqPsOrd";
        public const string KeyAlgoResume = "aqRsmOrd";
        public const string KeyAlgoOrders = "aqGtOrds";
        public const string KeyAlgoOrdersUser = "aqGtOrdsUsr";

        /// <summary>OrdStatus of a working algo order (NorenConstants.AQUOrderStatus.OPEN).</summary>
        const int AlgoStatusOpen = 7;
        /// <summary>OrdStatus of a cancelled and of a paused algo order (NorenConstants.AQUOrderStatus.CANCELED, Paused).</summary>
        const int AlgoStatusCanceled = 4, AlgoStatusPaused = 6;

        /// <summary>
        /// The time-sliced algos, the TWAP entry's TWAP and TWAPPB modes: their interval in IbLegsTrailingPrice, their
        /// slice quantity in BpPrice. The other entries carry prices there (the strategy's and straddle's stop loss or
        /// trailing price and book profit, the averaging start price).
        /// </summary>
        static readonly string[] SlicedAlgos = { "TWAP", "TWAPPB" };

        readonly Dictionary<ulong, (AlgoQuicks Order, string UserId)> _algoOrders = new Dictionary<ulong, (AlgoQuicks, string)>();
        ulong _nextAlgoId = 1;

        void AddAlgoOrderHandlers()
        {
            _handlers[KeyAlgoPlace] = req => WithUser(req, user => PlaceAlgoOrder(req, user));
            _handlers[KeyAlgoModify] = req => WithUser(req, user => ModifyAlgoOrder(req, user));
            _handlers[KeyAlgoCancel] = req => WithUser(req, user => SetAlgoStatus(req, user, AlgoStatusCanceled, "cancelled"));
            _handlers[KeyAlgoPause] = req => WithUser(req, user => SetAlgoStatus(req, user, AlgoStatusPaused, "paused"));
            _handlers[KeyAlgoResume] = req => WithUser(req, user => SetAlgoStatus(req, user, AlgoStatusOpen, "resumed"));
            // KeyFields (since, Unix seconds): every algo order changed since then; with an account
            // after it, that account's.
            _handlers[KeyAlgoOrders] = req => WithUser(req, user => Answer(req, AlgoOrdersSince(Read<KeyFields>(req), null)));
            _handlers[KeyAlgoOrdersUser] = req => WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req);
                Answer(req, AlgoOrdersSince(keys, keys.Keys.ElementAtOrDefault(1) ?? string.Empty));
            });
        }

        /// <summary>
        /// The order is named by its AlgoName, else by the algo type the request carries (its echo), else by its
        /// order source (the POV entry's "POV"), checked as a plain order of its place parameters (account,
        /// exchange, product, scrip, side, lot size), and a time-sliced one also for its slice quantity and its
        /// times, and kept under a new id.
        /// </summary>
        void PlaceAlgoOrder(CozyServerRequest req, UserEntry user)
        {
            var algo = Read<AlgoQuicks>(req);
            if (string.IsNullOrEmpty(algo.AlgoName))
                algo.AlgoName = req.EchoBack.Length == 0 ? algo._PlaceOrder?.OrdSrc ?? string.Empty : System.Text.Encoding.ASCII.GetString(req.EchoBack);
            string error = CheckAlgoOrder(user, algo);
            if (error != null)
            {
                AlgoAck(req, 0, error);
                return;
            }
            ulong id;
            lock (_algoOrders)
            {
                id = _nextAlgoId++;
                algo.AqId = id;
                algo.OrdStatus = AlgoStatusOpen;
                algo.PendingQty = algo._PlaceOrder.QtyToFill;
                algo.NorenTimeStamp = OrderStore.Now();
                _algoOrders[id] = (algo, user.UserId);
            }
            Write("algo order " + id + " " + algo.AlgoName + " " + algo._PlaceOrder.TransType + " " + algo._PlaceOrder.QtyToFill + " "
                + algo._PlaceOrder.TradingSymbol + " for " + algo._PlaceOrder.AcctId);
            AlgoAck(req, id, null);
        }

        /// <summary>The order of the id sent, of this user, still working, takes what was sent in its place.</summary>
        void ModifyAlgoOrder(CozyServerRequest req, UserEntry user)
        {
            var algo = Read<AlgoQuicks>(req);
            (AlgoQuicks Order, string UserId) kept;
            bool known;
            lock (_algoOrders)
                known = _algoOrders.TryGetValue(algo.AqId, out kept);
            if (known)
                algo.AlgoName = kept.Order.AlgoName;
            string error = !known || (kept.UserId != user.UserId && !user.Accounts.Contains(kept.Order._PlaceOrder.AcctId)) ? "algo order " + algo.AqId + " not found"
                : kept.Order.OrdStatus != AlgoStatusOpen ? "algo order " + algo.AqId + " is no longer working"
                : CheckAlgoOrder(user, algo);
            if (error != null)
            {
                AlgoAck(req, algo.AqId, error);
                return;
            }
            lock (_algoOrders)
            {
                algo.OrdStatus = AlgoStatusOpen;
                algo.PendingQty = algo._PlaceOrder.QtyToFill;
                algo.NorenTimeStamp = OrderStore.Now();
                _algoOrders[algo.AqId] = (algo, kept.UserId);
            }
            Write("algo order " + algo.AqId + " modified: " + algo._PlaceOrder.QtyToFill + " " + algo._PlaceOrder.TradingSymbol);
            AlgoAck(req, algo.AqId, null);
        }

        /// <summary>
        /// Cancel, pause or resume of the order numbered first in the book's KeyFields (number, account, action), else
        /// by the AqId of the AlgoQuicks the iceberg and straddle cancels send, of this user: a pause takes a working
        /// order, a resume a paused one, a cancel either. It takes the status and the time, so the book's next poll
        /// shows it. No child orders are kept here to cancel with it.
        /// </summary>
        void SetAlgoStatus(CozyServerRequest req, UserEntry user, int status, string done)
        {
            if (!ulong.TryParse(Read<KeyFields>(req).Keys.FirstOrDefault(), out ulong id))
                id = Read<AlgoQuicks>(req).AqId;
            string error;
            lock (_algoOrders)
            {
                bool known = _algoOrders.TryGetValue(id, out var kept);
                int was = known ? kept.Order.OrdStatus : 0;
                error = !known || (kept.UserId != user.UserId && !user.Accounts.Contains(kept.Order._PlaceOrder.AcctId)) ? "algo order " + id + " not found"
                    : status == AlgoStatusOpen ? (was == AlgoStatusPaused ? null : "algo order " + id + " is not paused")
                    : was == AlgoStatusOpen || (status == AlgoStatusCanceled && was == AlgoStatusPaused) ? null : "algo order " + id + " is not working";
                if (error == null)
                {
                    kept.Order.OrdStatus = status;
                    kept.Order.NorenTimeStamp = OrderStore.Now();
                }
            }
            if (error == null)
                Write("algo order " + id + " " + done);
            AlgoAck(req, id, error);
        }

        string CheckAlgoOrder(UserEntry user, AlgoQuicks algo)
        {
            var p = algo._PlaceOrder;
            if (p == null)
                return "no order parameters";
            string error = CheckOrder(user, p, out ScripEntry scrip) ?? CheckPriceBands(algo, scrip);
            if (error != null || !SlicedAlgos.Contains(algo.AlgoName))
                return error;
            if (algo.BpPrice <= 0 || algo.BpPrice > p.QtyToFill || algo.BpPrice % scrip.LotSize != 0)
                return "slice quantity " + algo.BpPrice + " is not a multiple of the lot size " + scrip.LotSize + " up to the quantity " + p.QtyToFill;
            if (algo.EndTime < algo.StartTime || algo.EndTime <= (long)OrderStore.Now())
                return "the end time must lie after the start time and in the future";
            return null;
        }

        /// <summary>The price bands of a POV order: each a price in ticks of the scrip and a share above 0 and at most 100 percent.</summary>
        static string CheckPriceBands(AlgoQuicks algo, ScripEntry scrip)
        {
            foreach (var band in algo.PriceBandSpeeds)
            {
                if (band.Value <= 0 || band.Value % scrip.TickSize != 0)
                    return "band price " + band.Value + " is not a multiple of the tick size " + scrip.TickSize;
                if (band.Perc <= 0 || band.Perc > 100)
                    return "band share " + band.Perc + " is not above 0 and at most 100";
            }
            return null;
        }

        IEnumerable<AlgoQuicks> AlgoOrdersSince(KeyFields keys, string account)
        {
            ulong.TryParse(keys.Keys.FirstOrDefault(), out ulong since);
            lock (_algoOrders)
                return _algoOrders.Values.Select(o => o.Order)
                    .Where(o => o.NorenTimeStamp >= since && (account == null || o._PlaceOrder.AcctId == account))
                    .OrderBy(o => o.AqId).ToList();
        }

        /// <summary>The AlgoQuicksAck, then the trailer: 0 "Ok", or 1 with the reason the order was refused.</summary>
        void AlgoAck(CozyServerRequest req, ulong id, string error)
        {
            if (error != null)
                Write("algo order refused: " + error);
            var ack = new AlgoQuicksAck { AqId = id, ReqStatus = error == null };
            if (error != null)
                ack.RejReason = error;
            req.Respond(Bytes(ack));
            req.End(error == null ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, error));
        }
    }
}
