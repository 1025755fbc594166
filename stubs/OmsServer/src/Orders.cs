// Stand-in for the trading servers (stubs/OmsServer): order entry. Place, modify and cancel
// answer an OrderAck and push the order update (OSW_UPD) to the order subscribers; a market order
// fills at once at the last price: its update then reports the fill (report type 49, the fill's
// figures: the terminal takes it as the trade), then the fill (OSW_FILL) follows. Order book, trade book and
// positions answer from what was placed in this run. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string StatusOk = "Ok";

        public const string KeyPlaceOrder = "swPlcOrd";
        public const string KeyModifyOrder = "swMdfyOrd";
        public const string KeyCancelOrder = "swCnclOrd";
        public const string KeyOrderRecovery = "crGtAOrds";
        public const string KeyTradeRecovery = "crGtATrds";
        public const string KeyOrderHistory = "whiOrdGtHsty";
        public const string KeyOfsOrderRecovery = "crGtAOrdsOFS";

        public const string TopicOrderUpdate = "OSW_UPD";
        public const string TopicFill = "OSW_FILL";
        /// <summary>The report type of an order update that reports a fill (the terminal's order routing hands it on as a trade).</summary>
        public const int ReportFill = 49;

        void AddOrderHandlers()
        {
            _handlers[KeyPlaceOrder] = PlaceOrder;
            _handlers[KeyModifyOrder] = ModifyOrder;
            _handlers[KeyCancelOrder] = CancelOrder;
            _handlers[KeyOrderRecovery] = OrderRecovery;
            _handlers[KeyTradeRecovery] = TradeRecovery;
            _handlers[KeyOrderHistory] = OrderHistory;
            // No OFS orders are taken here: the answer is the empty list.
            _handlers[KeyOfsOrderRecovery] = req => WithUser(req, user => Answer(req, Array.Empty<SafBroadcastParams>()));
            foreach (string key in new[] { "crGtPos:C", "crGtPos:U", "crGtPosAll", "crGtPosInt:C", "crGtPosInt:U", "crGtPosAllInt" })
                _handlers[key] = Positions;
            _handlers["crGtPosAllInt"] = AllPositions;
        }

        void PlaceOrder(CozyServerRequest req)
        {
            var p = Read<PlaceOrderParams>(req);
            var user = LoggedInUser(p.UserId);
            string error = CheckOrder(user, p, out ScripEntry scrip);
            if (error != null)
            {
                Ack(req, 0, error);
                return;
            }
            var order = AddOrder(user, p, scrip, IsStop(p.PriceType) ? OrdState.TRIGGER_PENDING : OrdState.OPEN);
            Write("order " + order.OrderNumber + " " + p.TransType + " " + p.QtyToFill + " " + scrip.TradingSymbol + " " + p.PriceType + " for " + p.AcctId);
            Ack(req, order.OrderNumber, StatusOk);
            PushOrder(order);
            if (p.PriceType == "MKT")
            {
                var fill = Orders.Fill(order, LastPrice(scrip));
                PushOrder(order, fill);
                PushFill(fill);
            }
        }

        /// <summary>A new order of the user as the order params place it, kept in the order store.</summary>
        OrderEntry AddOrder(UserEntry user, PlaceOrderParams p, ScripEntry scrip, OrdState state)
        {
            return Orders.Add(new OrderEntry
            {
                UserId = user.UserId,
                AcctId = p.AcctId,
                Scrip = scrip,
                TransType = p.TransType,
                PriceType = p.PriceType,
                Product = p.Product,
                Duration = p.OrdDuration,
                Remarks = p.OrdRemarks,
                OrdSrc = p.OrdSrc,
                AlgoName = p.AlgoName,
                BasketOrderId = p.BasketOrderId, LineOrderId = p.LineOrderId, SubLineOrderId = p.SubLineOrderId,
                Quantity = p.QtyToFill,
                Price = p.PriceToFill,
                TriggerPrice = p.TriggerPrice,
                DiscQty = p.DiscQty,
                State = state,
            });
        }

        void ModifyOrder(CozyServerRequest req)
        {
            var p = Read<ModifyOrderParams>(req);
            var user = LoggedInUser(p.SrcUserId);
            var order = Orders.Find(p.NorenOrdNum);
            string error = user == null ? "user " + p.SrcUserId + " is not logged in"
                : order == null || (order.UserId != user.UserId && !user.Accounts.Contains(order.AcctId)) ? "order " + p.NorenOrdNum + " not found"
                : !IsWorking(order) ? "order " + p.NorenOrdNum + " is " + order.State + " and cannot be modified"
                : p.QtyToFill < 0 || (p.QtyToFill > 0 && p.QtyToFill % order.Scrip.LotSize != 0) ? "quantity " + p.QtyToFill + " is not a multiple of the lot size " + order.Scrip.LotSize
                : null;
            if (error != null)
            {
                Ack(req, p.NorenOrdNum, error);
                return;
            }
            lock (order)
            {
                if (p.QtyToFill > 0)
                    order.Quantity = p.QtyToFill;
                if (!string.IsNullOrEmpty(p.PriceType))
                    order.PriceType = p.PriceType;
                if (p.ShouldSerializePriceToFill())
                    order.Price = p.PriceToFill;
                if (p.ShouldSerializeTriggerPrice())
                    order.TriggerPrice = p.TriggerPrice;
                if (p.ShouldSerializeDiscQty())
                    order.DiscQty = p.DiscQty;
                order.Time = OrderStore.Now();
            }
            Ack(req, order.OrderNumber, StatusOk);
            PushOrder(order);
            if (order.PriceType == "MKT")
            {
                var fill = Orders.Fill(order, LastPrice(order.Scrip));
                PushOrder(order, fill);
                PushFill(fill);
            }
        }

        void CancelOrder(CozyServerRequest req)
        {
            var p = Read<CancelOrderParams>(req);
            var user = LoggedInUser(p.SrcUserId);
            var order = Orders.Find(p.NorenOrdNum);
            string error = user == null ? "user " + p.SrcUserId + " is not logged in"
                : order == null || (order.UserId != user.UserId && !user.Accounts.Contains(order.AcctId)) ? "order " + p.NorenOrdNum + " not found"
                : !IsWorking(order) ? "order " + p.NorenOrdNum + " is " + order.State + " and cannot be cancelled"
                : null;
            if (error != null)
            {
                Ack(req, p.NorenOrdNum, error);
                return;
            }
            lock (order)
            {
                order.State = OrdState.CANCELED;
                order.Time = OrderStore.Now();
            }
            Ack(req, order.OrderNumber, StatusOk);
            PushOrder(order);
        }

        /// <summary>Why the order cannot be taken, or null.</summary>
        string CheckOrder(UserEntry user, PlaceOrderParams p, out ScripEntry scrip)
        {
            scrip = null;
            if (user == null)
                return "user " + p.UserId + " is not logged in";
            if (!user.Accounts.Contains(p.AcctId))
                return "account " + p.AcctId + " is not assigned to " + user.UserId;
            if (!user.Exchanges.Contains(p.ExchSeg))
                return "exchange " + p.ExchSeg + " is not enabled for " + user.UserId;
            if (!user.Products.Contains(p.Product))
                return "product " + p.Product + " is not enabled for " + user.UserId;
            scrip = Catalog.FindScrip(p.ExchSeg, p.TradingSymbol);
            if (scrip == null)
                return "scrip " + p.ExchSeg + " " + p.TradingSymbol + " not found";
            if (p.TransType != "B" && p.TransType != "S")
                return "transaction type " + p.TransType + " is neither B nor S";
            if (p.QtyToFill <= 0 || p.QtyToFill % scrip.LotSize != 0)
                return "quantity " + p.QtyToFill + " is not a multiple of the lot size " + scrip.LotSize;
            if (p.PriceType != "MKT" && p.PriceType != "SL-MKT" && (p.PriceToFill <= 0 || p.PriceToFill % scrip.TickSize != 0))
                return "price " + p.PriceToFill + " is not a multiple of the tick size " + scrip.TickSize;
            if (IsStop(p.PriceType) && p.TriggerPrice <= 0)
                return "a stop-loss order needs a trigger price";
            return null;
        }

        static bool IsStop(string priceType)
        {
            return priceType == "SL-LMT" || priceType == "SL-MKT";
        }

        static bool IsWorking(OrderEntry order)
        {
            return order.State == OrdState.OPEN || order.State == OrdState.TRIGGER_PENDING || order.State == OrdState.PENDING;
        }

        /// <summary>The OrderAck, then the trailer: 0 "Ok", or 1 with the reason the order was refused.</summary>
        void Ack(CozyServerRequest req, ulong orderNumber, string status)
        {
            if (status != StatusOk)
                Write("order refused: " + status);
            var ack = new OrderAck { ReqStatus = status };
            if (orderNumber != 0)
                ack.NorenOrdNum = orderNumber;
            req.Respond(Bytes(ack));
            req.End(status == StatusOk ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, status));
        }

        /// <summary>KeyFields (order number after which, 0: all): the user's orders as they stand now.</summary>
        void OrderRecovery(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                ulong.TryParse(Read<KeyFields>(req).Keys.FirstOrDefault(), out ulong after);
                Answer(req, Orders.Orders(user).Where(o => o.OrderNumber > after).Select(OrderUpdate));
            });
        }

        /// <summary>KeyFields (fill id after which, 0: all): the user's fills.</summary>
        void TradeRecovery(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                long.TryParse(Read<KeyFields>(req).Keys.FirstOrDefault(), out long after);
                Answer(req, Orders.Fills(user).Where(f => long.Parse(f.FillId) > after).Select(TradeUpdate));
            });
        }

        /// <summary>KeyFields (order number): every update the order had, oldest first.</summary>
        void OrderHistory(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                ulong.TryParse(Read<KeyFields>(req).Keys.FirstOrDefault(), out ulong number);
                var order = Orders.Find(number);
                if (order == null || !Orders.Orders(user).Contains(order))
                {
                    Refuse(req, "order " + number + " not found");
                    return;
                }
                List<SafBroadcastParams> history;
                lock (order)
                    history = order.History.ToList();
                Answer(req, history);
            });
        }

        /// <summary>
        /// KeyFields (entity, then filters): the positions of the entity (an account of the user,
        /// or the user itself for all its accounts), from the fills; an exchange or product among
        /// the filters narrows them.
        /// </summary>
        void Positions(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                // The first key is an account, the user, or (the user-position requests) an exchange filter.
                string entity = keys.FirstOrDefault();
                string acct = null;
                if (!string.IsNullOrEmpty(entity) && !entity.Equals(user.UserId, StringComparison.OrdinalIgnoreCase))
                {
                    if (user.Accounts.Contains(entity))
                        acct = entity;
                    else if (Catalog.Users.Values.Any(u => u.UserId.Equals(entity, StringComparison.OrdinalIgnoreCase) || u.Accounts.Contains(entity)))
                    {
                        Refuse(req, "account " + entity + " is not assigned to " + user.UserId);
                        return;
                    }
                }
                var filters = keys.Where(k => !string.IsNullOrEmpty(k)).ToList();
                Answer(req, Orders.Positions(user, acct).Where(p =>
                    !filters.Any(f => Catalog.Products.Any(x => x.Product == f)) || filters.Contains(p.Product)).Where(p =>
                    !filters.Any(f => Catalog.Scrips.Any(x => x.Exchange == f)) || filters.Contains(p.ExchSeg)));
            });
        }

        /// <summary>
        /// crGtPosAllInt: a GetAllPositions filter (the position book, the position-limit monitor and the
        /// risk screens send one; it sets EXCH_SEG, PRODUCT, UPDATE_TIME, IS_LTP or NET_QTY) answers the
        /// user's positions in its exchanges (EXCH_SEG and AUX_EXCH_SEGS) and products (PRODUCT and
        /// AUX_PRODUCTS, by code or alias), changed at or after UPDATE_TIME (0: all); a key list (an
        /// entity, as the physical obligation report sends) goes to Positions.
        /// </summary>
        void AllPositions(CozyServerRequest req)
        {
            var asked = Read<GetAllPositions>(req);
            if (!(asked.ShouldSerializeExchSeg() || asked.ShouldSerializeProduct() || asked.ShouldSerializeUpdateTime()
                || asked.ShouldSerializeIsLtp() || asked.ShouldSerializeNetQty()))
            {
                Positions(req);
                return;
            }
            WithUser(req, user =>
            {
                var segs = asked.AuxExchSegs.Append(asked.ExchSeg).Where(x => !string.IsNullOrEmpty(x)).ToList();
                var prods = asked.AuxProducts.Append(asked.Product).Where(x => !string.IsNullOrEmpty(x)).ToList();
                Answer(req, Orders.Positions(user, null).Where(p => p.UpdateTime >= asked.UpdateTime
                    && (segs.Count == 0 || segs.Contains(p.ExchSeg))
                    && (prods.Count == 0 || prods.Contains(p.Product) || Catalog.Products.Any(x => x.Product == p.Product && prods.Contains(x.Alias)))));
            });
        }

        /// <summary>Runs action with the user logged in on the request's connection, or refuses.</summary>
        void WithUser(CozyServerRequest req, Action<UserEntry> action)
        {
            var user = SessionUser(req);
            if (user == null)
            {
                Refuse(req, "not logged in");
                return;
            }
            action(user);
        }

        /// <summary>
        /// Pushes the order's update to each client subscribed to the order updates of its user or
        /// of its account ([OSW_UPD, entity], or [OSW_UPD] for all), once per client, and keeps it
        /// in the order's history. The update that follows a fill reports it (ReportFill, the fill's figures).
        /// </summary>
        void PushOrder(OrderEntry order, FillEntry fill = null)
        {
            var update = fill == null ? OrderUpdate(order) : TradeUpdate(fill);
            if (fill != null)
                update.ReportType = ReportFill;
            lock (order)
                order.History.Add(update);
            Push(TopicOrderUpdate, order, Bytes(update));
            PushCnt(TopicCntOrder, order, Bytes(update));
            PushBluOrder(order);
        }

        void PushFill(FillEntry fill)
        {
            Push(TopicFill, fill.Order, Bytes(Fill(fill)));
            PushCnt(TopicCntTrade, fill.Order, Bytes(Fill(fill)));
            PushRiskSurveillance(fill.Order);
        }

        void Push(string topic, OrderEntry order, byte[] payload)
        {
            var server = _server;
            if (server == null)
                return;
            var keys = new[] { new[] { topic, order.AcctId }, new[] { topic, order.UserId } };
            foreach (var client in server.Clients)
            {
                var key = keys.FirstOrDefault(client.IsSubscribed);
                if (key != null)
                    client.Publish(key, payload);
            }
        }

        SafBroadcastParams OrderUpdate(OrderEntry o)
        {
            lock (o)
            {
                var user = Catalog.Users.TryGetValue(o.UserId, out var u) ? u : null;
                var update = new SafBroadcastParams
                {
                    NorenOrdNum = o.OrderNumber,
                    UserId = o.UserId,
                    SrcUserId = o.UserId,
                    AcctId = o.AcctId,
                    BrokerId = user?.BrokerId ?? string.Empty,
                    Region = user?.Region ?? string.Empty,
                    ExchSeg = o.Scrip.Exchange,
                    Token = o.Scrip.Token,
                    TradingSymbol = o.Scrip.TradingSymbol,
                    Scripupdate = ScripUpdate(o.Scrip),
                    TransType = o.TransType,
                    PriceType = o.PriceType,
                    Product = o.Product,
                    OrdDuration = o.Duration ?? string.Empty,
                    OrdRemarks = o.Remarks ?? string.Empty,
                    OrdSrc = o.OrdSrc ?? string.Empty,
                    QtyToFill = o.Quantity,
                    PriceToFill = o.Price,
                    TriggerPrice = o.TriggerPrice,
                    DiscQty = o.DiscQty,
                    TotalFillQty = o.FilledQty,
                    FillAvgPrice = o.FillAvgPrice,
                    CancelledQty = o.State == OrdState.CANCELED ? o.Quantity - o.FilledQty : 0,
                    OrdStatus = (int)o.State,
                    ReportType = (int)o.State,
                    GuiStatus = (int)o.State,
                    RejReason = o.RejReason ?? string.Empty,
                    NorenTimeStamp = (uint)o.Time,
                    ExchTimeStamp = (uint)o.Time,
                    ExchOrdNum = "X" + o.OrderNumber,
                };
                AddBluIds(update, o);
                return update;
            }
        }

        /// <summary>A fill as the trade book lists it (trade recovery).</summary>
        SafBroadcastParams TradeUpdate(FillEntry f)
        {
            var update = OrderUpdate(f.Order);
            update.FillId = f.FillId;
            update.FillQty = f.Quantity;
            update.FillPrice = f.Price;
            update.FillTime = DateTimeOffset.FromUnixTimeSeconds((long)f.Time).ToString("dd-MM-yyyy HH:mm:ss");
            update.OrdStatus = (int)OrdState.COMPLETE;
            return update;
        }

        FillBroadcastParams Fill(FillEntry f)
        {
            var o = f.Order;
            var user = Catalog.Users.TryGetValue(o.UserId, out var u) ? u : null;
            return new FillBroadcastParams
            {
                NorenOrdNum = o.OrderNumber,
                UserId = o.UserId,
                AcctId = o.AcctId,
                BrokerId = user?.BrokerId ?? string.Empty,
                Region = user?.Region ?? string.Empty,
                ExchSeg = o.Scrip.Exchange,
                Token = o.Scrip.Token,
                Scripupdate = ScripUpdate(o.Scrip),
                TransType = o.TransType,
                PriceType = o.PriceType,
                Product = o.Product,
                OrdSrc = o.OrdSrc ?? string.Empty,
                OrdRemarks = o.Remarks ?? string.Empty,
                FillId = f.FillId,
                FillQty = f.Quantity,
                FillPrice = f.Price,
                FillTime = DateTimeOffset.FromUnixTimeSeconds((long)f.Time).ToString("dd-MM-yyyy HH:mm:ss"),
                ExchOrdNum = "X" + o.OrderNumber,
                OrdStatus = (int)OrdState.COMPLETE,
                NorenTimeStamp = f.Time,
            };
        }
    }
}
