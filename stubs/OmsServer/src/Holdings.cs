// Stand-in for the trading servers (stubs/OmsServer): holdings. What each account held at the start
// of the day comes from data/holdings.txt; what it sold of a holding today and what it bought for
// delivery today (the next-day, BTST, part) come from the orders and fills of this run. The hand-shake
// token (crGtHndShkTkn) that the holdings' eDIS authorisation, and the terminal's web launches, ask for
// before they open their page. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyHoldings = "crGtHldngs";
        public const string KeyHandShakeToken = "crGtHndShkTkn";

        /// <summary>The product of margin-funded holdings; any other request gets the rest.</summary>
        public const string ProductMtf = "MTF";
        /// <summary>The delivery product whose buys of today are the next-day holdings.</summary>
        public const string ProductDelivery = "C";

        void AddHoldingHandlers()
        {
            _handlers[KeyHoldings] = GetHoldings;
            _handlers[KeyHandShakeToken] = HandShakeToken;
        }

        /// <summary>
        /// KeyFields (the request: the page and what it is for, e.g. "session|admin:account"): one UserDetails of the
        /// user the request names (KeyFields' SrcUserId) with a new token for it in UserSessOtp; an empty request is refused.
        /// </summary>
        void HandShakeToken(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var ask = Read<KeyFields>(req);
                if (string.IsNullOrEmpty(ask.Keys.FirstOrDefault()))
                {
                    Refuse(req, "no hand-shake request");
                    return;
                }
                string userId = string.IsNullOrEmpty(ask.SrcUserId) ? user.UserId : ask.SrcUserId;
                Write("hand-shake token for " + userId + ": " + ask.Keys[0]);
                Answer(req, new[] { new UserDetails { UserId = userId, UserSessOtp = Guid.NewGuid().ToString("N") } });
            });
        }

        /// <summary>
        /// GetHoldingInfo (account, product): one HoldingInfoParam per holding of the account (of
        /// every account of the user when none is named), MTF ones only when the product is MTF.
        /// UsedQty is what its sell orders of today take (working or filled), UsedQtyTrade and
        /// SellAmtTrade (paise) what they filled; the day's buys give Btstholdingdata, on the
        /// holding's row or on a row of their own. Fund holdings (on BSTAR) are crGtMHolInf's (MutualFunds.cs).
        /// </summary>
        void GetHoldings(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var ask = Read<GetHoldingInfo>(req);
                if (!string.IsNullOrEmpty(ask.AcctId) && !user.Accounts.Contains(ask.AcctId))
                {
                    Refuse(req, "account " + ask.AcctId + " is not assigned to " + user.UserId);
                    return;
                }
                bool mtf = ask.Product == ProductMtf;
                string product = mtf ? ProductMtf : ProductDelivery;
                Func<string, bool> asked = acct => string.IsNullOrEmpty(ask.AcctId) ? user.Accounts.Contains(acct) : acct == ask.AcctId;
                var sells = Orders.Orders(user).Where(o => o.TransType == "S" && o.Product == product && asked(o.AcctId)).ToList();
                var fills = Orders.Fills(user).Where(f => f.Order.Product == product && asked(f.Order.AcctId)).ToList();
                var held = Catalog.Holdings.Where(h => asked(h.Account) && (h.Product == ProductMtf) == mtf && !h.Scrips.Any(s => s.Exchange == ExchFunds)).ToList();
                var rows = new List<HoldingInfoParam>();
                foreach (var h in held)
                {
                    var row = new HoldingInfoParam { Holdingdata = Holding(h.Account, h.Product, h.Isin, h.Scrips, h.Quantity, h.NonPoaQuantity) };
                    row.Holdingdata.UploadPrice = h.Price;
                    var first = Catalog.FindScrip(h.Scrips.FirstOrDefault().Exchange, h.Scrips.FirstOrDefault().Token);
                    if (first != null)
                        row.Holdingdata.ClosePrice = first.ClosePrice;
                    var sold = sells.Where(o => o.AcctId == h.Account && h.Holds(o.Scrip)).ToList();
                    var filled = fills.Where(f => f.Order.AcctId == h.Account && h.Holds(f.Order.Scrip)).ToList();
                    if (sold.Count > 0)
                    {
                        row.UsedQty = sold.Sum(o => { lock (o) return o.State == OrdState.CANCELED || o.State == OrdState.REJECTED ? o.FilledQty : o.Quantity; });
                        row.UsedQtyTrade = filled.Where(f => f.Order.TransType == "S").Sum(f => f.Quantity);
                        row.SellAmtTrade = filled.Where(f => f.Order.TransType == "S").Sum(f => (double)f.Quantity * f.Price);
                    }
                    long bought = filled.Where(f => f.Order.TransType == "B").Sum(f => f.Quantity) + h.T1Quantity;
                    if (bought > 0)
                        row.Btstholdingdata = Holding(h.Account, h.Product, h.Isin, h.Scrips, bought);
                    rows.Add(row);
                }
                // Bought today where the account held nothing before: a next-day row of its own.
                foreach (var g in fills.Where(f => f.Order.TransType == "B" && !held.Any(h => h.Account == f.Order.AcctId && h.Holds(f.Order.Scrip)))
                    .GroupBy(f => (f.Order.AcctId, f.Order.Scrip)))
                {
                    var scrips = new List<(string Exchange, string Token)> { (g.Key.Scrip.Exchange, g.Key.Scrip.Token) };
                    rows.Add(new HoldingInfoParam { Btstholdingdata = Holding(g.Key.AcctId, product, string.Empty, scrips, g.Sum(f => f.Quantity)) });
                }
                Answer(req, rows);
            });
        }

        /// <summary>A holding of the quantity; nonPoa above zero: that much of it is held without a power of attorney (NpoaDispQty).</summary>
        static Holdings Holding(string account, string product, string isin, List<(string Exchange, string Token)> scrips, long quantity, long nonPoa = 0)
        {
            var holding = new Holdings { AcctId = account, Product = product, Isin = isin, HoldingQty = quantity, DpHoldingQty = quantity };
            if (nonPoa > 0)
                holding.NpoaDispQty = nonPoa;
            holding.ExchSegs.AddRange(scrips.Select(s => s.Exchange));
            holding.Tokens.AddRange(scrips.Select(s => s.Token));
            return holding;
        }
    }
}
