// Stand-in for the trading servers (stubs/OmsServer): the risk limits the scenario screen lists
// (slGtRskLmts: one RedGetParamInput per account of the user, from data/limits.txt and its fills) and the
// payoff graph of the option strategy entry (slGtPyOff: the expiry payoff of the legs sent). Request names
// as MilaBex's ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyRiskLimits = "slGtRskLmts";
        public const string KeyPayOffGraph = "slGtPyOff";

        /// <summary>The entity type of an account's limits row ("UC|account").</summary>
        public const string EntityTypeAccount = "UC";

        /// <summary>Points of the payoff curve, and how far (a fraction) it runs below and above the prices sent.</summary>
        public const int PayOffPoints = 101;
        public const double PayOffSpan = 0.3;

        void AddAnalyticsHandlers()
        {
            _handlers[KeyRiskLimits] = req => WithUser(req, user => Answer(req, user.Accounts.Select(acct => RiskLimits(user, acct))));
            _handlers[KeyPayOffGraph] = req => WithUser(req, user =>
            {
                var legs = Read<GetPayoffPositionInput>(req).prPositions;
                if (legs.Count == 0)
                {
                    Refuse(req, "no positions to draw");
                    return;
                }
                Answer(req, new[] { PayOff(legs) });
            });
        }

        /// <summary>
        /// The account's limits (paise): its cash, the margin its open positions use, and the realized and
        /// unrealized profit of its day positions (the bought and sold average prices, the last price).
        /// </summary>
        RedGetParamInput RiskLimits(UserEntry user, string acct)
        {
            double realized = 0, unrealized = 0;
            foreach (var p in Orders.Positions(user, acct))
            {
                double buyAvg = p.DayBuyQty == 0 ? 0 : (double)p.DayBuyAmt / p.DayBuyQty;
                double sellAvg = p.DaySellQty == 0 ? 0 : (double)p.DaySellAmt / p.DaySellQty;
                long net = p.DayBuyQty - p.DaySellQty;
                realized += Math.Min(p.DayBuyQty, p.DaySellQty) * (sellAvg - buyAvg);
                unrealized += net * (p.Ltp - (net > 0 ? buyAvg : sellAvg));
            }
            return new RedGetParamInput
            {
                EntityId = EntityTypeAccount + "|" + acct,
                Cash = CashPaise(acct),
                NorenTimeStamp = OrderStore.Now(),
                Margins = new RedMarginParam { MarginUsed = MarginUsedPaise(user, acct), Realized = realized, Unrealized = unrealized },
            };
        }

        /// <summary>
        /// The legs' payoff at expiry over underlying prices from PayOffSpan below the lowest price or strike
        /// sent to PayOffSpan above the highest: each leg gives its net quantity times (its value at expiry less
        /// what it cost: the average price, or the last price without one); an option is worth its intrinsic
        /// value, any other leg the underlying price. The break-even points are where the curve crosses zero.
        /// </summary>
        internal static GetPayOffAndSummaryOutput PayOff(IReadOnlyList<PayoffPositionData> legs)
        {
            var prices = legs.SelectMany(l => new[] { l.dUndPrc, l.dStkPrc }).Where(x => x > 0).DefaultIfEmpty(1).ToList();
            double low = prices.Min() * (1 - PayOffSpan), step = (prices.Max() * (1 + PayOffSpan) - low) / (PayOffPoints - 1);
            var xs = Enumerable.Range(0, PayOffPoints).Select(i => low + i * step).ToArray();
            var ys = xs.Select(s => legs.Sum(l => l.iNetQuantity * (Worth(l, s) - (l.dAvgPrice != 0 ? l.dAvgPrice : l.dLTP)))).ToArray();
            var beps = new List<double>();
            for (int i = 0; i < xs.Length; i++)
                if (ys[i] == 0)
                    beps.Add(xs[i]);
                else if (i > 0 && ys[i - 1] != 0 && (ys[i - 1] < 0) != (ys[i] < 0))
                    beps.Add(xs[i - 1] + ys[i - 1] / (ys[i - 1] - ys[i]) * step);
            return new GetPayOffAndSummaryOutput { iNumOfPoints = xs.Length, dUndPXs = xs, dPayoffYs = ys, iBEPsize = beps.Count, dBEPs = beps.ToArray() };
        }

        static double Worth(PayoffPositionData leg, double underlying)
        {
            return leg.acType == "CE" ? Math.Max(underlying - leg.dStkPrc, 0)
                : leg.acType == "PE" ? Math.Max(leg.dStkPrc - underlying, 0)
                : underlying;
        }
    }
}
