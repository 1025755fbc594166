// Stand-in for the trading servers (stubs/OmsServer): the orders, fills and positions of this run,
// kept in memory from what was placed. Own code.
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

    /// <summary>Thread-safe: every member locks the store.</summary>
    public class OrderStore
    {
        readonly object _lock = new object();
        readonly List<OrderEntry> _orders = new List<OrderEntry>();
        readonly List<FillEntry> _fills = new List<FillEntry>();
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

        /// <summary>Net position per (account, exchange, symbol, product) from the fills; amounts in paise.</summary>
        public List<GetPositions> Positions(UserEntry user, string acctId)
        {
            lock (_lock)
            {
                return _fills.Where(f => Sees(user, f.Order) && (string.IsNullOrEmpty(acctId) || f.Order.AcctId == acctId))
                    .GroupBy(f => (f.Order.AcctId, f.Order.Scrip.Exchange, f.Order.Scrip.Token, f.Order.Product))
                    .Select(g =>
                    {
                        var first = g.First().Order;
                        var buys = g.Where(f => f.Order.TransType == "B").ToList();
                        var sells = g.Where(f => f.Order.TransType != "B").ToList();
                        return new GetPositions
                        {
                            AcctId = first.AcctId,
                            ExchSeg = first.Scrip.Exchange,
                            Token = first.Scrip.Token,
                            TradingSymbol = first.Scrip.TradingSymbol,
                            InstrumentName = first.Scrip.Instrument,
                            Product = first.Product,
                            DayBuyQty = buys.Sum(f => f.Quantity),
                            DaySellQty = sells.Sum(f => f.Quantity),
                            DayBuyAmt = buys.Sum(f => f.Quantity * f.Price),
                            DaySellAmt = sells.Sum(f => f.Quantity * f.Price),
                            Ltp = first.Scrip.LastPrice,
                            UpdateTime = g.Max(f => f.Time),
                        };
                    }).ToList();
            }
        }

        /// <summary>Every fill of the instrument (any user), oldest first: the traded volume of this run.</summary>
        public List<FillEntry> FillsOf(string exchange, string token)
        {
            lock (_lock)
                return _fills.Where(f => f.Order.Scrip.Exchange == exchange && f.Order.Scrip.Token == token).ToList();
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
