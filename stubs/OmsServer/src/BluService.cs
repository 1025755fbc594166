// Stand-in for the trading servers (stubs/OmsServer): basket orders (BLU). Create, modify and
// cancel of a basket and create of a line answer a BasketOrderAck and push the basket or line
// (BluBroadcastParams) to the subscribers that may see it: baskets on the basket topics, lines on
// the line topics. A basket carries what its lines take of it (AllocatedQty) and the rest
// (UnallocatedQty), and is pushed again after a line of it is created, modified, cancelled or
// filled. The basket and line queries answer
// from what was created in this run, and so do the pending downloads of the start-up (the open
// baskets, lines and sub-lines assigned to a user). A request on a basket that was not created is rejected.
// Request names and topics as NorenBluApi.NorenBluConstants and the brokers name them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluCreateBasket = "swCrtBskt";
        public const string KeyBluModifyBasket = "swMdfyBskt";
        public const string KeyBluCancelBasket = "swCnclBskt";
        public const string KeyBluCreateLine = "swCrtLine";
        public const string KeyBluGetBasket = "bGtBskt";
        public const string KeyBluGetAllBaskets = "bGtAllBskt";
        public const string KeyBluGetLines = "bGtLineDtls";
        public const string KeyBluPendingBaskets = "bGtPndBskt";
        public const string KeyBluPendingLines = "bGtPndLine";
        public const string KeyBluPendingSubLines = "bGtPndSubLine";

        /// <summary>[topic, "user", ...]: by its length the key names every basket, a broker, a broker's region or a user.</summary>
        public const string TopicBlu = "Blu_Notification";
        /// <summary>[topic, "user", user, user, basket id]: one basket.</summary>
        public const string TopicBluGrab = "Blu_Grab_";
        /// <summary>[topic, "line", owner]: the lines and sub-lines of one owner.</summary>
        public const string TopicBluLine = "Blu_Line";
        /// <summary>[topic, "line", "broker", basket id]: the lines of one basket.</summary>
        public const string TopicBluIdLine = "Blu_IdLine";

        /// <summary>ReqStatus of a BasketOrderAck as the terminal's BLU handlers read it.</summary>
        public const string StatusBluOk = "SUCCESS";
        public const string StatusBluRejected = "REJECTED";

        readonly Dictionary<ulong, BluBasket> _baskets = new Dictionary<ulong, BluBasket>();
        ulong _lastBasketId;

        /// <summary>A basket as created (and modified), with its lines.</summary>
        sealed class BluBasket
        {
            public BasketOrderParams Params;
            public UserEntry User;
            public int Status;
            public readonly List<BasketOrderParams> Lines = new List<BasketOrderParams>();
            /// <summary>Every state of the basket and its lines pushed, oldest first (the history queries read it).</summary>
            public readonly List<BluBroadcastParams> History = new List<BluBroadcastParams>();

            public bool Involves(string userId)
            {
                return userId == Params.UserId || userId == Params.BasketOwnerUserId || userId == Params.BasketInitiatorUserId
                    || Lines.Any(l => userId == l.LineOwnerUserId || userId == l.UserId);
            }
        }

        void AddBluHandlers()
        {
            _handlers[KeyBluCreateBasket] = CreateBasket;
            _handlers[KeyBluModifyBasket] = ModifyBasket;
            _handlers[KeyBluCancelBasket] = CancelBasket;
            _handlers[KeyBluCreateLine] = CreateLine;
            _handlers[KeyBluGetBasket] = GetBaskets;
            _handlers[KeyBluGetAllBaskets] = GetBaskets;
            _handlers[KeyBluGetLines] = GetLines;
            _handlers[KeyBluPendingBaskets] = req => Pending(req, b => b.BasketOwnerUserId, false);
            _handlers[KeyBluPendingLines] = req => Pending(req, l => l.LineOwnerUserId, true);
            _handlers[KeyBluPendingSubLines] = req => Pending(req, l => l.SubLineOwnerUserId, true);
            AddBluStatsHandlers();
        }

        void CreateBasket(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            var user = LoggedInUser(p.UserId);
            if (user == null)
            {
                BluAck(req, p, StatusBluRejected, "user " + p.UserId + " is not logged in");
                return;
            }
            if (!string.IsNullOrEmpty(p.AcctId) && !user.Accounts.Contains(p.AcctId))
            {
                BluAck(req, p, StatusBluRejected, "account " + p.AcctId + " is not assigned to " + user.UserId);
                return;
            }
            BluBasket basket;
            lock (_baskets)
            {
                p.BasketOrderId = ++_lastBasketId;
                if (string.IsNullOrEmpty(p.BasketOwnerUserId))
                    p.BasketOwnerUserId = user.UserId;
                if (string.IsNullOrEmpty(p.BasketInitiatorUserId))
                    p.BasketInitiatorUserId = user.UserId;
                p.NorenTimeStamp = OrderStore.Now();
                basket = new BluBasket { Params = p, User = user, Status = (int)OrdState.OPEN };
                _baskets[p.BasketOrderId] = basket;
            }
            Write("basket " + p.BasketOrderId + " " + p.TransType + " " + p.QtyToFill + " " + p.TradingSymbol + " for " + p.BasketOwnerUserId);
            BluAck(req, p, StatusBluOk, null);
            PushBlu(basket, null);
        }

        void ModifyBasket(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "modified", basket =>
            {
                lock (_baskets)
                {
                    var b = basket.Params;
                    if (p.QtyToFill > 0)
                        b.QtyToFill = p.QtyToFill;
                    if (p.ShouldSerializePriceToFill())
                        b.PriceToFill = p.PriceToFill;
                    if (!string.IsNullOrEmpty(p.PriceType))
                        b.PriceType = p.PriceType;
                    if (!string.IsNullOrEmpty(p.OrdDuration))
                        b.OrdDuration = p.OrdDuration;
                    b.NorenTimeStamp = OrderStore.Now();
                }
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, null);
            });
        }

        void CancelBasket(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "cancelled", basket =>
            {
                lock (_baskets)
                    basket.Status = (int)OrdState.CANCELED;
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, null);
            });
        }

        void CreateLine(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "given a line", basket =>
            {
                lock (_baskets)
                {
                    p.LineOrderId = (ulong)basket.Lines.Count + 1;
                    if (string.IsNullOrEmpty(p.LineOwnerUserId))
                        p.LineOwnerUserId = string.IsNullOrEmpty(p.UserId) ? basket.Params.BasketOwnerUserId : p.UserId;
                    p.NorenTimeStamp = OrderStore.Now();
                    basket.Lines.Add(p);
                }
                Write("line " + p.BasketOrderId + "_" + p.LineOrderId + " " + p.QtyToFill + " for " + p.LineOwnerUserId);
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, p, true);
            });
        }

        /// <summary>Runs action with the basket named in p; a basket not created, or one cancelled, is rejected.</summary>
        void WithBasket(CozyServerRequest req, BasketOrderParams p, string what, Action<BluBasket> action)
        {
            BluBasket basket;
            lock (_baskets)
                _baskets.TryGetValue(p.BasketOrderId, out basket);
            string error = basket == null ? "basket " + p.BasketOrderId + " not found"
                : basket.Status == (int)OrdState.CANCELED ? "basket " + p.BasketOrderId + " is cancelled and cannot be " + what
                : null;
            if (error != null)
            {
                BluAck(req, p, StatusBluRejected, error);
                return;
            }
            action(basket);
        }

        /// <summary>The BasketOrderAck (SUCCESS, or REJECTED with the reason), then the trailer: 0 "Ok", or 1 with the reason.</summary>
        static void BluAck(CozyServerRequest req, BasketOrderParams p, string status, string reason)
        {
            var ack = new BasketOrderAck { BasketOrderId = p.BasketOrderId, ReqStatus = status };
            if (p.LineOrderId != 0)
                ack.LineOrderId = p.LineOrderId;
            if (p.SubLineOrderId != 0)
                ack.SubLineOrderId = p.SubLineOrderId;
            if (!string.IsNullOrEmpty(p.BasketOwnerUserId))
                ack.BasketOwnerUserId = p.BasketOwnerUserId;
            if (reason != null)
                ack.RejReason = reason;
            req.Respond(Bytes(ack));
            req.End(reason == null ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, reason));
        }

        /// <summary>
        /// One basket by BasketOrderId, or the baskets UserId takes part in, or (no body) every
        /// basket the logged-in user takes part in; one BluBroadcastParams each.
        /// </summary>
        void GetBaskets(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = req.Payload.Length > 0 ? Read<BasketOrderParams>(req) : new BasketOrderParams();
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.Values
                        .Where(b => p.BasketOrderId != 0 ? b.Params.BasketOrderId == p.BasketOrderId : b.Involves(string.IsNullOrEmpty(p.UserId) ? user.UserId : p.UserId))
                        .Select(b => BluBroadcast(b, null)).ToList();
                Answer(req, found);
            });
        }

        /// <summary>The lines of the basket BasketOrderId names.</summary>
        void GetLines(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<BasketOrderParams>(req);
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.TryGetValue(p.BasketOrderId, out var basket)
                        ? basket.Lines.Select(l => BluBroadcast(basket, l)).ToList()
                        : new List<BluBroadcastParams>();
                Answer(req, found);
            });
        }

        /// <summary>
        /// BasketOrderParams naming an owner (the one ownerOf reads; for baskets a BasketOrderId
        /// names one basket): the open baskets, or with lines their lines, whose owner that is, as
        /// they stand. The order endpoint carries no login: the owner named (else the connection's
        /// user) must be logged in.
        /// </summary>
        void Pending(CozyServerRequest req, Func<BasketOrderParams, string> ownerOf, bool lines)
        {
            var p = Read<BasketOrderParams>(req);
            string owner = ownerOf(p);
            var user = LoggedInUser(owner) ?? SessionUser(req);
            if (user == null)
            {
                Refuse(req, "user " + owner + " is not logged in");
                return;
            }
            if (string.IsNullOrEmpty(owner))
                owner = user.UserId;
            List<BasketOrderParams> found;
            lock (_baskets)
            {
                var open = _baskets.Values.Where(b => b.Status == (int)OrdState.OPEN);
                found = (lines ? open.SelectMany(b => b.Lines.Where(l => !BluLineCancelled(l))) : open.Select(b => b.Params))
                    .Where(o => !lines && p.BasketOrderId != 0 ? o.BasketOrderId == p.BasketOrderId : ownerOf(o) == owner)
                    .Select(o => ProtoBuf.Serializer.DeepClone(o)).ToList();
            }
            Answer(req, found);
        }

        BluBroadcastParams BluBroadcast(BluBasket basket, BasketOrderParams line)
        {
            lock (_baskets)
            {
                var b = basket.Params;
                var o = line ?? b;
                var bcast = new BluBroadcastParams
                {
                    BasketOrderId = b.BasketOrderId,
                    BasketOwnerUserId = b.BasketOwnerUserId,
                    BasketInitiatorUserId = b.BasketInitiatorUserId,
                    BasketQty = b.QtyToFill,
                    BasketPrice = b.PriceToFill,
                    BasketStatus = basket.Status,
                    BasketLogic = b.BasketLogic,
                    UserId = o.UserId,
                    AcctId = o.AcctId,
                    ExchSeg = o.ExchSeg,
                    TradingSymbol = o.TradingSymbol,
                    TransType = o.TransType,
                    PriceType = o.PriceType,
                    QtyToFill = o.QtyToFill,
                    PriceToFill = o.PriceToFill,
                    OrdDuration = o.OrdDuration,
                    OrdRemarks = o.OrdRemarks,
                    OrdSrc = o.OrdSrc,
                    TotalUnfillQty = o.QtyToFill,
                    NorenTimeStamp = o.NorenTimeStamp,
                };
                if (line != null)
                {
                    bcast.LineOrderId = line.LineOrderId;
                    bcast.LineOwnerUserId = line.LineOwnerUserId;
                    bcast.LineStatus = (int)OrdState.OPEN;
                    if (line.SubLineOrderId != 0)
                        bcast.SubLineOrderId = line.SubLineOrderId;
                    if (!string.IsNullOrEmpty(line.SubLineOwnerUserId))
                        bcast.SubLineOwnerUserId = line.SubLineOwnerUserId;
                }
                AddBluFills(bcast, o);
                AddBluOrders(bcast, basket, line);
                if (line != null)
                    AddBluAllocation(bcast, basket, line);
                else
                    AddBasketAllocation(bcast, basket);
                AddBluState(bcast, o, line != null);
                return bcast;
            }
        }

        /// <summary>
        /// What of the basket its lines take (their quantities; of a cancelled line what was filled
        /// of it) and the unallocated rest, which new lines can still take.
        /// </summary>
        static void AddBasketAllocation(BluBroadcastParams bcast, BluBasket basket)
        {
            long allocated = basket.Lines.Where(l => l.SubLineOrderId == 0).Sum(l => l.QtyToFill - l.CancelledQty);
            bcast.AllocatedQty = allocated;
            bcast.UnallocatedQty = Math.Max(0, basket.Params.QtyToFill - allocated);
        }

        /// <summary>
        /// The basket (or its line) to every client, once, under the first of its BLU subscriptions
        /// that may see it; withBasket: a line's change pushes its basket after it.
        /// </summary>
        void PushBlu(BluBasket basket, BasketOrderParams line, bool withBasket = false)
        {
            var server = _server;
            if (server == null)
                return;
            var bcast = BluBroadcast(basket, line);
            lock (_baskets)
                basket.History.Add(bcast);
            byte[] payload = Bytes(bcast);
            var targets = new List<(CozyMQFramework.CozyServerClient Client, string[] Key)>();
            lock (_baskets)
            {
                foreach (var client in server.Clients)
                {
                    var key = client.SubscriptionKeys.FirstOrDefault(k => BluSees(k, basket, line));
                    if (key != null)
                        targets.Add((client, key));
                }
            }
            foreach (var target in targets)
                target.Client.Publish(target.Key, payload);
            if (withBasket && line != null)
                PushBlu(basket, null);
        }

        bool BluSees(string[] key, BluBasket basket, BasketOrderParams line)
        {
            if (key.Length == 0)
                return false;
            switch (key[0])
            {
                case TopicBlu:
                    return line == null && (key.Length <= 2
                        || (key.Length == 3 && key[2] == basket.User.BrokerId)
                        || (key.Length == 4 && key[2] == basket.User.BrokerId && key[3] == basket.User.Region)
                        || (key.Length > 4 && basket.Involves(key[2])));
                case TopicBluGrab:
                    return line == null && key.Length > 4 && key[4] == basket.Params.BasketOrderId.ToString();
                case TopicBluLine:
                    return line != null && (key.Length < 3 || key[2] == line.LineOwnerUserId || key[2] == line.SubLineOwnerUserId);
                case TopicBluIdLine:
                    return line != null && (key.Length < 4 || key[3] == basket.Params.BasketOrderId.ToString());
                default:
                    return false;
            }
        }
    }
}
