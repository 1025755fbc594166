// Stand-in for the trading servers (stubs/OmsServer): the dealer-side position requests of the
// terminal: the dealer's net positions (slpmGtPosDCSP), the securities lending and borrowing
// positions (slbmGtPos) and the risk and expiry square-off (swSqrOff), worked out from the fills.
// Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyDealerNetPositions = "slpmGtPosDCSP";
        public const string KeySlbmPositions = "slbmGtPos";
        public const string KeySquareOff = "swSqrOff";

        /// <summary>The exchange segment whose positions are lending and borrowing positions.</summary>
        public const string ExchangeSlbm = "NSLB";

        /// <summary>RedSqroff.NavDate at or above this is an expiry square-off of the positions expiring within NavDate - 10000 days.</summary>
        public const long ExpiryDaysBase = 10000;

        void AddPositionRiskHandlers()
        {
            // KeyFields with no key: every position of the dealer's accounts.
            _handlers[KeyDealerNetPositions] = Positions;
            _handlers[KeySlbmPositions] = req => WithUser(req, user =>
            {
                string entity = Read<KeyFields>(req).Keys.FirstOrDefault();
                string acct = string.IsNullOrEmpty(entity) || entity.Equals(user.UserId, StringComparison.OrdinalIgnoreCase) ? null : entity;
                if (acct != null && !user.Accounts.Contains(acct))
                {
                    Refuse(req, "account " + acct + " is not assigned to " + user.UserId);
                    return;
                }
                Answer(req, Orders.Positions(user, acct).Where(p => p.ExchSeg == ExchangeSlbm).Select(p => new GetSlbmPositions
                {
                    AcctId = p.AcctId,
                    ExchSeg = p.ExchSeg,
                    Token = p.Token,
                    TradingSymbol = p.TradingSymbol,
                    Product = p.Product,
                    DayLendQty = p.DaySellQty,
                    DayBorrowQty = p.DayBuyQty,
                }));
            });
            _handlers[KeySquareOff] = SquareOff;
        }

        /// <summary>
        /// RedSqroff: the open positions of the user's accounts (AcctId: that account) in the
        /// segment (and token, and product) named are closed with a market order each; an expiry
        /// square-off (NavDate) takes only scrips expiring within its days. One OrderAck per
        /// order; nothing to close is refused.
        /// </summary>
        void SquareOff(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<RedSqroff>(req);
                if (!string.IsNullOrEmpty(p.AcctId) && !user.Accounts.Contains(p.AcctId))
                {
                    Refuse(req, "account " + p.AcctId + " is not assigned to " + user.UserId);
                    return;
                }
                DateTime? last = p.NavDate >= ExpiryDaysBase ? DateTime.Today.AddDays(p.NavDate - ExpiryDaysBase) : null;
                var open = Orders.Positions(user, string.IsNullOrEmpty(p.AcctId) ? null : p.AcctId).Where(x =>
                    x.DayBuyQty != x.DaySellQty
                    && (string.IsNullOrEmpty(p.ExchSeg) || x.ExchSeg == p.ExchSeg)
                    && (string.IsNullOrEmpty(p.Token) || x.Token == p.Token)
                    && (string.IsNullOrEmpty(p.Product) || x.Product == p.Product)).ToList();
                var acks = new List<OrderAck>();
                foreach (var pos in open)
                {
                    var scrip = Catalog.FindScrip(pos.ExchSeg, pos.Token);
                    if (scrip == null || (last != null && !ExpiresBy(scrip, last.Value)))
                        continue;
                    long net = pos.DayBuyQty - pos.DaySellQty;
                    var order = Orders.Add(new OrderEntry
                    {
                        UserId = user.UserId,
                        AcctId = pos.AcctId,
                        Scrip = scrip,
                        TransType = net > 0 ? "S" : "B",
                        PriceType = "MKT",
                        Product = pos.Product,
                        Duration = "DAY",
                        Remarks = last != null ? "Expiry square-off" : "Square-off",
                        Quantity = Math.Abs(net),
                        State = OrdState.OPEN,
                    });
                    PushOrder(order);
                    var fill = Orders.Fill(order, LastPrice(scrip));
                    PushOrder(order);
                    PushFill(fill);
                    acks.Add(new OrderAck { ReqStatus = StatusOk, NorenOrdNum = order.OrderNumber });
                }
                if (acks.Count == 0)
                {
                    Refuse(req, "no open position to square off");
                    return;
                }
                Write("square-off of " + acks.Count + " positions for " + user.UserId);
                Answer(req, acks);
            });
        }

        static bool ExpiresBy(ScripEntry scrip, DateTime last)
        {
            return DateTime.TryParseExact(scrip.Expiry, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry)
                && expiry >= DateTime.Today && expiry <= last;
        }
    }
}
