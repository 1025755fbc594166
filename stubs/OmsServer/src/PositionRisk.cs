// Stand-in for the trading servers (stubs/OmsServer): the dealer-side position requests of the
// terminal: the dealer's net positions (slpmGtPosDCSP), the securities lending and borrowing
// positions (slbmGtPos), the risk and expiry square-off (swSqrOff) and the position conversion
// (swPosConv), worked out from the fills. Own code.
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
        public const string KeyPositionConversion = "swPosConv";

        /// <summary>The Ack statuses of a position conversion, as the terminal reads them (MultiProductViewModel).</summary>
        public const string StatusConversionReceived = "Received by OMS Server";
        public const string StatusConversionRejected = "PositionConv_Reject";

        /// <summary>RedSqroff.MktInd bit: Token is the scrip's unique key (its listings on every exchange), not its token.</summary>
        public const int SquareOffByUniqueKey = 64;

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
            _handlers[KeyPositionConversion] = ConvertPosition;
        }

        /// <summary>
        /// OraProductConversion: FillQty of the day buys (MsgFlag 1) or day sells (MsgFlag 3) of the
        /// account's position in the scrip move from PrevProduct to Product; Ack StatusConversionReceived.
        /// Refused with Ack StatusConversionRejected and the reason (trailer 1): an account not the
        /// user's, an unknown scrip, a product the user or the exchange does not have, the same
        /// product, a carry-forward leg (MsgFlag 2 or 4: no carry-forward positions here), or more
        /// than the position holds.
        /// </summary>
        void ConvertPosition(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var c = Read<OraProductConversion>(req);
                var scrip = Catalog.FindScrip(c.ExchSeg, c.TradingSymbol);
                string error = !user.Accounts.Contains(c.AcctId) ? "account " + c.AcctId + " is not assigned to " + user.UserId
                    : scrip == null ? "scrip " + c.ExchSeg + " " + c.TradingSymbol + " not found"
                    : !user.Products.Contains(c.Product) || !Catalog.Products.Any(p => p.Product == c.Product && p.Exchanges.Contains(scrip.Exchange))
                        ? "product " + c.Product + " is not enabled for " + user.UserId + " on " + scrip.Exchange
                    : c.Product == c.PrevProduct ? "the position is " + c.Product + " already"
                    : c.MsgFlag != 1 && c.MsgFlag != 3 ? "no carry-forward position to convert"
                    : Orders.Convert(user, c.AcctId, scrip, c.PrevProduct, c.Product, c.MsgFlag == 1, c.FillQty);
                if (error != null)
                {
                    Write("position conversion refused: " + error);
                    req.Respond(Bytes(new Ack { ReqStatus = StatusConversionRejected, RejReason = error }));
                    req.End(Trailer(CodeError, error));
                    return;
                }
                Write("position conversion of " + c.FillQty + " " + scrip.TradingSymbol + " for " + c.AcctId + ": " + c.PrevProduct + " to " + c.Product);
                Answer(req, new[] { new Ack { ReqStatus = StatusConversionReceived } });
            });
        }

        /// <summary>
        /// RedSqroff: the open positions of the user's accounts (AcctId: that account) in the
        /// segment (and token, or with MktInd's SquareOffByUniqueKey the scrips of that unique key,
        /// and product) named are closed with a market order each; an expiry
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
                    && (string.IsNullOrEmpty(p.Token) || ((p.MktInd & SquareOffByUniqueKey) != 0 ? UniqueKeyOf(Catalog.FindScrip(x.ExchSeg, x.Token)) == p.Token : x.Token == p.Token))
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
                    PushOrder(order, fill);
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

        /// <summary>
        /// The unique key the scrip master gives the scrip (Feed.cs): a listing without expiry has its
        /// symbol, which pairs it with its listings on the other exchanges (the snap quotes' NSE/BSE
        /// pair); a contract with an expiry, listed once, its trading symbol (the BLU create-line
        /// window sends an NFO line with the scrip's unique key as its symbol, and the terminal finds
        /// a line's scrip by its exchange and symbol).
        /// </summary>
        static string UniqueKeyOf(ScripEntry scrip)
        {
            return scrip == null ? null : string.IsNullOrEmpty(scrip.Expiry) ? scrip.Symbol : scrip.TradingSymbol;
        }

        static bool ExpiresBy(ScripEntry scrip, DateTime last)
        {
            return DateTime.TryParseExact(scrip.Expiry, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry)
                && expiry >= DateTime.Today && expiry <= last;
        }
    }
}
