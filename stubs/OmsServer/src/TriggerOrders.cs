// Stand-in for the trading servers (stubs/OmsServer): scrip alerts and trigger (GTT) orders, an alert
// with the order it places (PlaceOrderParams, a second leg for one-cancels-other). Alerts are kept by
// their id for this run as last sent; place, replace and delete answer an OiStatus; the books list
// the open and the closed (deleted) ones. The alert names and condition variables are the terminal's
// own codes, which the stand-in does not read: an alert stays open until deleted. Also the order
// margin (crGtOrdMgn) the trigger report checks. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyGttOrders = "oiGtGttOrds";
        public const string KeyGttClosedOrders = "oiGtGttClsdOrds";
        public const string KeyPlaceAlert = "oiPlcAlrt";
        public const string KeyReplaceAlert = "oiRplcAlrt";
        public const string KeyDeleteAlert = "oiDlAlrt";
        public const string KeyUserAlerts = "oiGtAlrtUsrs";
        public const string KeyOrderMargin = "crGtOrdMgn";

        /// <summary>The states of an alert (OiCreation.Status, OiStatus.OI_STATUS).</summary>
        public const string AlertOpen = "OPEN";
        public const string AlertCanceled = "CANCELED";
        public const string AlertRejected = "REJECTED";

        /// <summary>The remarks of an order margin answer.</summary>
        public const string MarginSufficient = "Margin sufficient";
        public const string MarginShort = "Insufficient margin";

        readonly Dictionary<string, OiCreation> _alerts = new Dictionary<string, OiCreation>();
        long _nextAlert = 25121300000001;

        void AddTriggerOrderHandlers()
        {
            _handlers[KeyPlaceAlert] = req => WithUser(req, user => PlaceAlert(req, user, Read<OiCreation>(req), false));
            _handlers[KeyReplaceAlert] = req => WithUser(req, user => PlaceAlert(req, user, Read<OiCreation>(req), true));
            _handlers[KeyDeleteAlert] = req => WithUser(req, user => DeleteAlert(req, user, Read<KeyFields>(req).Keys.FirstOrDefault()));
            _handlers[KeyGttOrders] = req => GttBook(req, true);
            _handlers[KeyGttClosedOrders] = req => GttBook(req, false);
            // The user's open alerts, with or without an order (the alert report keeps those without).
            _handlers[KeyUserAlerts] = req => WithUser(req, user => Answer(req, Alerts(a => a.Status == AlertOpen && AlertOf(user, a))));
            _handlers[KeyOrderMargin] = OrderMargin;
        }

        /// <summary>
        /// oiPlcAlrt / oiRplcAlrt (OiCreation): the alert needs a known scrip, a condition value, its
        /// client (if any) among the user's accounts and each order leg valid as a plain order; a new
        /// one gets its id, a replacement (OiId) takes the place of an open alert of the user, keeping
        /// its id and creation time (NorenTimeStamp, EvleriaTimeStamp). OiStatus OPEN and the id; else REJECTED with the reason.
        /// </summary>
        void PlaceAlert(CozyServerRequest req, UserEntry user, OiCreation oi, bool replace)
        {
            OiCreation old = null;
            if (replace)
                lock (_alerts)
                    _alerts.TryGetValue(oi.OiId ?? string.Empty, out old);
            string error = replace && (old == null || !AlertOf(user, old)) ? "alert " + oi.OiId + " not found"
                : replace && old.Status != AlertOpen ? "alert " + oi.OiId + " is " + old.Status
                : Catalog.FindScrip(oi.Exchange, oi.Token) == null ? "scrip " + oi.Exchange + " " + oi.Token + " not found"
                : oi.Oivariables.Count == 0 ? "an alert needs a condition value"
                : !string.IsNullOrEmpty(oi.ClientId) && !user.Accounts.Contains(oi.ClientId) ? "account " + oi.ClientId + " is not assigned to " + user.UserId
                : oi.PlaceOrderParams != null ? CheckOrder(user, oi.PlaceOrderParams, out _) ?? (oi.PlaceOrderParamsLeg2 != null ? CheckOrder(user, oi.PlaceOrderParamsLeg2, out _) : null)
                : null;
            if (error != null)
            {
                req.Respond(Bytes(new OiStatus { OI_STATUS = AlertRejected, OiId = oi.OiId ?? string.Empty }));
                req.End(Trailer(CodeError, error));
                return;
            }
            oi.SrcUserId = old?.SrcUserId ?? user.UserId;
            oi.SrcBrokerId = old?.SrcBrokerId ?? user.BrokerId;
            oi.Status = AlertOpen;
            oi.UpdateTime = OrderStore.Now();
            oi.NorenTimeStamp = old?.NorenTimeStamp ?? oi.UpdateTime;
            oi.EvleriaTimeStamp = oi.NorenTimeStamp;
            lock (_alerts)
            {
                if (!replace)
                    oi.OiId = (_nextAlert++).ToString();
                _alerts[oi.OiId] = oi;
            }
            Write("alert " + oi.OiId + (replace ? " replaced" : " placed") + " on " + oi.Exchange + " " + oi.Token + " by " + user.UserId);
            Answer(req, new[] { new OiStatus { OI_STATUS = AlertOpen, OiId = oi.OiId } });
        }

        /// <summary>oiDlAlrt (KeyFields: the id): an open alert of the user is closed, CANCELED.</summary>
        void DeleteAlert(CozyServerRequest req, UserEntry user, string oiId)
        {
            string error;
            lock (_alerts)
            {
                _alerts.TryGetValue(oiId ?? string.Empty, out OiCreation oi);
                error = oi == null || !AlertOf(user, oi) ? "alert " + oiId + " not found"
                    : oi.Status != AlertOpen ? "alert " + oiId + " is " + oi.Status
                    : null;
                if (error == null)
                {
                    oi.Status = AlertCanceled;
                    oi.UpdateTime = OrderStore.Now();
                }
            }
            if (error != null)
            {
                req.Respond(Bytes(new OiStatus { OI_STATUS = AlertRejected, OiId = oiId ?? string.Empty }));
                req.End(Trailer(CodeError, error));
                return;
            }
            Write("alert " + oiId + " deleted by " + user.UserId);
            Answer(req, new[] { new OiStatus { OI_STATUS = AlertCanceled, OiId = oiId } });
        }

        /// <summary>
        /// oiGtGttOrds / oiGtGttClsdOrds (KeyFields: C and an account of the user, D, or B): the open,
        /// or the closed, alerts that place an order, of that account, of the user (placed by them or
        /// on their accounts), or of the user's broker; as OiCreation, oldest first.
        /// </summary>
        void GttBook(CozyServerRequest req, bool open)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string scope = keys.FirstOrDefault() ?? string.Empty;
                string acct = scope == "C" ? Account(user, keys.ElementAtOrDefault(1)) : null;
                if (scope == "C" && acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                if (scope != "C" && scope != "D" && scope != "B")
                {
                    Refuse(req, "no GTT book " + scope);
                    return;
                }
                Answer(req, Alerts(a => a.PlaceOrderParams != null && (a.Status == AlertOpen) == open
                    && (scope == "C" ? a.PlaceOrderParams.AcctId == acct : scope == "D" ? AlertOf(user, a) : a.SrcBrokerId == user.BrokerId)));
            });
        }

        List<OiCreation> Alerts(Func<OiCreation, bool> which)
        {
            lock (_alerts)
                return _alerts.Values.Where(which).OrderBy(a => long.Parse(a.OiId)).ToList();
        }

        /// <summary>Placed by the user, or for one of their accounts.</summary>
        static bool AlertOf(UserEntry user, OiCreation oi)
        {
            return oi.SrcUserId == user.UserId || user.Accounts.Contains(oi.ClientId ?? string.Empty)
                || (oi.PlaceOrderParams != null && user.Accounts.Contains(oi.PlaceOrderParams.AcctId ?? string.Empty));
        }

        /// <summary>
        /// crGtOrdMgn (OrderMargin, an account of the user): the order's value (its price, else its
        /// trigger price, else the last price, times its quantity) as MarginUsed, the account's
        /// available cash (LimitsService.cs) as TotalCash, both in paise, and whether it covers it.
        /// </summary>
        void OrderMargin(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var m = Read<OrderMargin>(req);
                string acct = Account(user, m.AcctId);
                var scrip = Catalog.FindScrip(m.ExchSeg, m.Token);
                if (acct == null || scrip == null)
                {
                    Refuse(req, acct == null ? "no such account of " + user.UserId : "scrip " + m.ExchSeg + " " + m.Token + " not found");
                    return;
                }
                long margin = m.QtyToFill * (m.PriceToFill > 0 ? m.PriceToFill : m.TriggerPrice > 0 ? m.TriggerPrice : LastPrice(scrip));
                long available = AvailablePaise(user, acct);
                Answer(req, new[] { new OrderMarginAck { MarginUsed = margin, TotalCash = available, Remarks = margin <= available ? MarginSufficient : MarginShort } });
            });
        }
    }
}
