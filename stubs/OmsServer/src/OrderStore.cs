// Stand-in for the trading servers (stubs/OmsServer): the orders, fills and positions of this run,
// kept in memory from what was placed and converted. Own code.
using OmsProtos;

namespace OmsServer
{
    /// <summary>Order states as the servers number them in OrdStatus, ReportType and GuiStatus (the status the terminal's books show).</summary>
    public enum OrdState
    {
        INVALID = 0,
        PENDING = 1,
        OPEN = 2,
        TRIGGER_PENDING = 3,
        COMPLETE = 4,
        CANCELED = 5,
        REJECTED = 6,
    }

    public class OrderEntry
    {
        public ulong OrderNumber;
        public string UserId;
        public string AcctId;
        public ScripEntry Scrip;
        public string TransType;
        public string PriceType;
        public string Product;
        public string Duration;
        public string Remarks;
        public string OrdSrc;
        /// <summary>The algo that placed the order (PlaceOrderParams.AlgoName), else null.</summary>
        public string AlgoName;
        /// <summary>The basket (BLU) line the order works: placed with these ids, or linked to it; else 0.</summary>
        public ulong BasketOrderId, LineOrderId, SubLineOrderId;
        public long Quantity;
        public long Price;
        public long TriggerPrice;
        public long DiscQty;
        public long FilledQty;
        public long FillAvgPrice;
        public OrdState State;
        public string RejReason;
        public ulong Time;
        /// <summary>Every update pushed for the order, oldest first (lock the order to read it).</summary>
        public List<SafBroadcastParams> History = new List<SafBroadcastParams>();
    }

    public class FillEntry
    {
        public OrderEntry Order;
        public string FillId;
        public long Quantity;
        public long Price;
        public ulong Time;
    }

    /// <summary>
    /// A product conversion of part of a position: Quantity of its day buys (Buy) or sells, worth
    /// Amount, moved from one product to the other.
    /// </summary>
    public class ConversionEntry
    {
        public string UserId;
        public string AcctId;
        public ScripEntry Scrip;
        public string FromProduct;
        public string ToProduct;
        public bool Buy;
        public long Quantity;
        public long Amount;
        public ulong Time;
    }

    /// <summary>Thread-safe: every member locks the store.</summary>
    public class OrderStore
    {
        readonly object _lock = new object();
        readonly List<OrderEntry> _orders = new List<OrderEntry>();
        readonly List<FillEntry> _fills = new List<FillEntry>();
        readonly List<ConversionEntry> _conversions = new List<ConversionEntry>();
        ulong _nextOrder = 25121300000001;
        long _nextFill = 1;

        public OrderEntry Add(OrderEntry order)
        {
            lock (_lock)
            {
                order.OrderNumber = _nextOrder++;
                order.Time = Now();
                _orders.Add(order);
                return order;
            }
        }

        public OrderEntry Find(ulong orderNumber)
        {
            lock (_lock)
                return _orders.FirstOrDefault(o => o.OrderNumber == orderNumber);
        }

        /// <summary>The orders that work the basket, or of it the line (a line id given), or the sub-line (a sub-line id given).</summary>
        public List<OrderEntry> OrdersOfBasket(ulong basketOrderId, ulong lineOrderId, ulong subLineOrderId)
        {
            lock (_lock)
                return _orders.Where(o => o.BasketOrderId == basketOrderId && (lineOrderId == 0 || o.LineOrderId == lineOrderId)
                    && (subLineOrderId == 0 || o.SubLineOrderId == subLineOrderId)).ToList();
        }

        /// <summary>Fills the rest of the order at price; the order is then complete.</summary>
        public FillEntry Fill(OrderEntry order, long price)
        {
            lock (_lock)
            lock (order)
            {
                long qty = order.Quantity - order.FilledQty;
                var fill = new FillEntry { Order = order, FillId = (_nextFill++).ToString(), Quantity = qty, Price = price, Time = Now() };
                order.FillAvgPrice = order.FilledQty + qty == 0 ? 0 : (order.FillAvgPrice * order.FilledQty + price * qty) / (order.FilledQty + qty);
                order.FilledQty += qty;
                order.State = OrdState.COMPLETE;
                order.Time = fill.Time;
                _fills.Add(fill);
                return fill;
            }
        }

        /// <summary>The orders of the user's accounts (or placed by the user), oldest first.</summary>
        public List<OrderEntry> Orders(UserEntry user)
        {
            lock (_lock)
                return _orders.Where(o => Sees(user, o)).ToList();
        }

        public List<FillEntry> Fills(UserEntry user)
        {
            lock (_lock)
                return _fills.Where(f => Sees(user, f.Order)).ToList();
        }

        /// <summary>
        /// Net position per (account, exchange, symbol, product) from the fills and the product
        /// conversions; amounts in paise. A position converted away in full is not listed.
        /// </summary>
        public List<GetPositions> Positions(UserEntry user, string acctId)
        {
            lock (_lock)
            {
                return Legs(user, acctId)
                    .GroupBy(l => (l.AcctId, l.Scrip.Exchange, l.Scrip.Token, l.Product))
                    .Select(g =>
                    {
                        var first = g.First();
                        var buys = g.Where(l => l.Buy).ToList();
                        var sells = g.Where(l => !l.Buy).ToList();
                        return new GetPositions
                        {
                            AcctId = first.AcctId,
                            ExchSeg = first.Scrip.Exchange,
                            Token = first.Scrip.Token,
                            TradingSymbol = first.Scrip.TradingSymbol,
                            InstrumentName = first.Scrip.Instrument,
                            Product = first.Product,
                            DayBuyQty = buys.Sum(l => l.Quantity),
                            DaySellQty = sells.Sum(l => l.Quantity),
                            DayBuyAmt = buys.Sum(l => l.Amount),
                            DaySellAmt = sells.Sum(l => l.Amount),
                            Ltp = first.Scrip.LastPrice,
                            UpdateTime = g.Max(l => l.Time),
                        };
                    }).Where(p => p.DayBuyQty != 0 || p.DaySellQty != 0).ToList();
            }
        }

        /// <summary>
        /// Moves quantity of the day buys (buy) or sells of the account's position in the scrip
        /// from one product to the other, at that side's average price. Gives why not when the
        /// side holds less (or the quantity is not positive), else null.
        /// </summary>
        public string Convert(UserEntry user, string acctId, ScripEntry scrip, string fromProduct, string toProduct, bool buy, long quantity)
        {
            lock (_lock)
            {
                var side = Legs(user, acctId).Where(l => l.Scrip.Exchange == scrip.Exchange && l.Scrip.Token == scrip.Token
                    && l.Product == fromProduct && l.Buy == buy).ToList();
                long held = side.Sum(l => l.Quantity);
                if (quantity <= 0 || quantity > held)
                    return "quantity " + quantity + " is not within the " + held + (buy ? " bought" : " sold") + " under " + fromProduct;
                _conversions.Add(new ConversionEntry
                {
                    UserId = user.UserId,
                    AcctId = acctId,
                    Scrip = scrip,
                    FromProduct = fromProduct,
                    ToProduct = toProduct,
                    Buy = buy,
                    Quantity = quantity,
                    Amount = side.Sum(l => l.Amount) * quantity / held,
                    Time = Now(),
                });
                return null;
            }
        }

        /// <summary>One side of a position as a fill or a conversion makes it up (a conversion: less under its old product, more under its new one).</summary>
        record struct Leg(string AcctId, ScripEntry Scrip, string Product, bool Buy, long Quantity, long Amount, ulong Time);

        /// <summary>The legs of the positions the user sees (of the account, when given); call under the lock.</summary>
        IEnumerable<Leg> Legs(UserEntry user, string acctId)
        {
            var fills = _fills.Where(f => Sees(user, f.Order))
                .Select(f => new Leg(f.Order.AcctId, f.Order.Scrip, f.Order.Product, f.Order.TransType == "B", f.Quantity, f.Quantity * f.Price, f.Time));
            var conversions = _conversions.Where(c => c.UserId == user.UserId || user.Accounts.Contains(c.AcctId))
                .SelectMany(c => new[]
                {
                    new Leg(c.AcctId, c.Scrip, c.FromProduct, c.Buy, -c.Quantity, -c.Amount, c.Time),
                    new Leg(c.AcctId, c.Scrip, c.ToProduct, c.Buy, c.Quantity, c.Amount, c.Time),
                });
            return fills.Concat(conversions).Where(l => string.IsNullOrEmpty(acctId) || l.AcctId == acctId);
        }

        /// <summary>Every fill of the instrument (any user), oldest first: the traded volume of this run.</summary>
        public List<FillEntry> FillsOf(string exchange, string token)
        {
            lock (_lock)
                return _fills.Where(f => f.Order.Scrip.Exchange == exchange && f.Order.Scrip.Token == token).ToList();
        }

        /// <summary>The open limit orders of the instrument (any user): what the book holds of this run.</summary>
        public List<OrderEntry> WorkingLimitOrdersOf(string exchange, string token)
        {
            lock (_lock)
                return _orders.Where(o => o.Scrip.Exchange == exchange && o.Scrip.Token == token && o.State == OrdState.OPEN && o.PriceType == "LMT").ToList();
        }

        static bool Sees(UserEntry user, OrderEntry order)
        {
            return order.UserId == user.UserId || user.Accounts.Contains(order.AcctId);
        }

        internal static ulong Now()
        {
            return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
