// Stand-in for the trading servers (stubs/OmsServer): the requests of the terminal's order report,
// account details list and maker-checker screens, answered from the users and the orders of this
// run. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyOtrReport = "slGtOtrRep";
        public const string KeyAccountDetails = "crGtCliDtls";
        public const string KeyApproveLimits = "slAprvLmts";
        public const string KeyBluCreateSubLine = "swCrtSubLine";
        public const string KeyIoiOrders = "bGtIoiOrds";
        public const string KeyIoiCreate = "swCrtIoiBskt";
        public const string KeyIoiModify = "swMdfyIoiBskt";
        public const string KeyIoiCancel = "swCnclIoiBskt";
        public const string KeyMagDefinitions = "crGtMagDefs";
        public const string KeyMagDefinition = "crGtMagDef";
        public const string KeyMagDefinitionUpdate = "crUpdMagDef";
        public const string KeyMagDefinitionDelete = "crDlMagDef";

        /// <summary>[CNT_ORD, account] / [CNT_TRD, account]: an account's orders and fills as the CNT books show them.</summary>
        public const string TopicCntOrder = "CNT_ORD";
        public const string TopicCntTrade = "CNT_TRD";

        /// <summary>The weighted-basket (MAG) definitions sent this run, by name.</summary>
        readonly System.Collections.Concurrent.ConcurrentDictionary<string, MagDefinition> _magDefinitions =
            new System.Collections.Concurrent.ConcurrentDictionary<string, MagDefinition>(StringComparer.OrdinalIgnoreCase);

        /// <summary>[REQ_LMT, user]: the limit requests a checker is sent (ReqBroker.AddRequestLimitSub).</summary>
        public const string TopicRequestLimit = "REQ_LMT";

        void AddOrderBookHandlers()
        {
            _handlers[KeyOtrReport] = OtrReport;
            _handlers[KeyAccountDetails] = AccountDetails;
            _handlers[KeyApproveLimits] = ApproveLimits;
            _handlers[KeyMagDefinitions] = req => WithUser(req, user => Answer(req, _magDefinitions.Values.OrderBy(d => d.MagName)
                .Select(d => new MagDefinition { MagName = d.MagName, MagDesc = d.MagDesc, MagType = d.MagType, MagUserId = d.MagUserId })));
            _handlers[KeyMagDefinition] = MagDefinitionOf;
            _handlers[KeyBluCreateSubLine] = CreateSubLine;
            // IOI baskets are baskets marked IoiInd: created, modified and cancelled as the others are.
            _handlers[KeyIoiCreate] = CreateBasket;
            _handlers[KeyIoiModify] = ModifyBasket;
            _handlers[KeyIoiCancel] = CancelBasket;
            _handlers[KeyIoiOrders] = IoiOrders;
            _handlers[KeyMagDefinitionUpdate] = UpdateMagDefinition;
            _handlers[KeyMagDefinitionDelete] = DeleteMagDefinition;
        }

        /// <summary>
        /// KeyFields (exchange, symbol, strategy, algo id), over the orders the user sees: with the
        /// exchange alone the symbols ordered on it; with the symbol the users who ordered it; with
        /// a strategy (a user) the order numbers of that user's orders in it (its algo ids); with an
        /// algo id, that one. One OtrParam, then the end marker.
        /// </summary>
        void OtrReport(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string Key(int i) => i < keys.Count ? keys[i] : string.Empty;
                var orders = Orders.Orders(user).Where(o => o.Scrip.Exchange == Key(0)).ToList();
                var reply = new OtrParam();
                if (Key(1).Length == 0)
                    reply.SymbolNames.AddRange(orders.Select(o => o.Scrip.TradingSymbol).Distinct());
                else if (Key(2).Length == 0)
                    reply.UserIds.AddRange(orders.Where(o => o.Scrip.TradingSymbol == Key(1)).Select(o => o.UserId).Distinct());
                else if (Key(3).Length == 0)
                    reply.AlgoIds.AddRange(orders.Where(o => o.Scrip.TradingSymbol == Key(1) && o.UserId == Key(2)).Select(o => o.OrderNumber.ToString()));
                else
                    reply.AlgoIds.AddRange(orders.Where(o => o.Scrip.TradingSymbol == Key(1) && o.UserId == Key(2) && o.OrderNumber.ToString() == Key(3)).Select(o => o.OrderNumber.ToString()));
                Answer(req, new[] { reply });
            });
        }

        /// <summary>KeyFields (account): the details of one of the user's accounts, with its DP account numbers (MutualFunds.cs), bank accounts and fund mandates (MutualFundMandates.cs); any other is refused.</summary>
        void AccountDetails(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string acct = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                if (!user.Accounts.Contains(acct, StringComparer.OrdinalIgnoreCase))
                {
                    Refuse(req, "account " + acct + " is not one of " + user.UserId + "'s");
                    return;
                }
                Catalog.Users.TryGetValue(acct, out var owner);
                var details = new ClientDetails
                {
                    AcctId = acct,
                    AcctName = owner?.UserName ?? acct,
                    BrokerId = user.BrokerId,
                    Region = owner?.Region ?? user.Region,
                    Status = owner == null || owner.Enabled ? "ACTIVE" : "INACTIVE",
                };
                details.DpAcctNums.AddRange(DpAccounts(acct));
                AddBankAccountsAndMandates(details);
                Answer(req, new[] { details });
            });
        }

        /// <summary>
        /// Limits sent for approval (the maker): pushed to the REQ_LMT subscribers of the maker's
        /// broker other than the maker (the checkers), each under its own key; the answer is the
        /// end marker.
        /// </summary>
        void ApproveLimits(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var limits = Read<Limits>(req);
                limits.SrcUserId = user.UserId;
                byte[] payload = Bytes(limits);
                int sent = 0;
                foreach (var client in _server?.Clients ?? Array.Empty<CozyMQFramework.CozyServerClient>())
                {
                    var checker = client.Tag as UserEntry;
                    if (checker == null || checker == user || checker.BrokerId != user.BrokerId)
                        continue;
                    var key = client.SubscriptionKeys.FirstOrDefault(k => k.Length >= 2 && k[0] == TopicRequestLimit);
                    if (key != null && client.Publish(key, payload))
                        sent++;
                }
                Write("limits of " + limits.EntityId + " from " + user.UserId + " sent to " + sent + " checkers");
                req.End(Trailer(CodeOk, StatusOk));
            });
        }
    
        /// <summary>MagDefinition (name): the definition of that name in full; an unknown one is refused.</summary>
        void MagDefinitionOf(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string name = Read<MagDefinition>(req).MagName ?? string.Empty;
                if (!_magDefinitions.TryGetValue(name, out var definition))
                {
                    Refuse(req, "no MAG definition " + name);
                    return;
                }
                Answer(req, new[] { definition });
            });
        }

        /// <summary>A MAG definition to add or replace under its name (kept as sent, with its author); answered with itself.</summary>
        void UpdateMagDefinition(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var definition = Read<MagDefinition>(req);
                if (string.IsNullOrEmpty(definition.MagName))
                {
                    Refuse(req, "a MAG definition needs a name");
                    return;
                }
                definition.MagUserId = user.UserId;
                _magDefinitions[definition.MagName] = definition;
                Answer(req, new[] { definition });
            });
        }

        void DeleteMagDefinition(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string name = Read<MagDefinition>(req).MagName ?? string.Empty;
                if (!_magDefinitions.TryRemove(name, out var definition))
                {
                    Refuse(req, "no MAG definition " + name);
                    return;
                }
                Answer(req, new[] { definition });
            });
        }

        /// <summary>An order's update (or a fill) also goes to the CNT subscribers of its account.</summary>
        void PushCnt(string topic, OrderEntry order, byte[] payload)
        {
            foreach (var client in _server?.Clients ?? Array.Empty<CozyMQFramework.CozyServerClient>())
            {
                var key = new[] { topic, order.AcctId };
                if (client.IsSubscribed(key))
                    client.Publish(key, payload);
            }
        }
    
        /// <summary>
        /// A sub-line under a line of a basket (the custom basket group places them): numbered
        /// after the line's other sub-lines, carrying its line's owner, kept with the basket's lines and told to the Blu
        /// subscribers; a line the basket does not have is rejected.
        /// </summary>
        void CreateSubLine(CozyServerRequest req)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "given a sub-line", basket =>
            {
                lock (_baskets)
                {
                    if (!basket.Lines.Any(l => l.LineOrderId == p.LineOrderId && l.SubLineOrderId == 0))
                    {
                        BluAck(req, p, StatusBluRejected, "basket " + p.BasketOrderId + " has no line " + p.LineOrderId);
                        return;
                    }
                    p.SubLineOrderId = (ulong)basket.Lines.Count(l => l.LineOrderId == p.LineOrderId && l.SubLineOrderId != 0) + 1;
                    if (string.IsNullOrEmpty(p.SubLineOwnerUserId))
                        p.SubLineOwnerUserId = p.UserId;
                    p.LineOwnerUserId = basket.Lines.First(l => l.LineOrderId == p.LineOrderId && l.SubLineOrderId == 0).LineOwnerUserId;
                    p.NorenTimeStamp = OrderStore.Now();
                    basket.Lines.Add(p);
                }
                Write("sub-line " + p.BasketOrderId + "_" + p.LineOrderId + "_" + p.SubLineOrderId + " " + p.QtyToFill);
                BluAck(req, p, StatusBluOk, null);
                PushBlu(basket, p);
            });
        }
    
        /// <summary>The IOI baskets (IoiInd) the user is involved in; an admin (privilege 1) gets all of them.</summary>
        void IoiOrders(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                List<BluBroadcastParams> found;
                lock (_baskets)
                    found = _baskets.Values.Where(b => b.Params.IoiInd && (user.Privilege == 1 || b.Involves(user.UserId)))
                        .Select(b => BluBroadcast(b, null)).ToList();
                Answer(req, found);
            });
        }
    }
}
