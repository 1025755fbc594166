// Stand-in for the trading servers (stubs/OmsServer): the holdings requests of the holdings book
// besides the list itself (Holdings.cs): a holding or T1 holding added to an account (crAdHldngs),
// the holdings of a scrip (crGtScpHldngs) and the conversion of a holding's quantity to the normal
// product (crCnvHldng), all on the holdings store of Holdings.cs (Catalog.Holdings). Own code.
using System.Text;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyScripHoldings = "crGtScpHldngs";
        public const string KeyAddHoldings = "crAdHldngs";
        public const string KeyConvertHolding = "crCnvHldng";

        /// <summary>The AddHoldings segment of a cash scrip named by its unique key (here: the holding's ISIN).</summary>
        public const string SegmentSecurity = "Security";

        /// <summary>The product a holding is converted into (the normal product).</summary>
        public const string ProductNormal = "M";

        void AddHoldingDeskHandlers()
        {
            _handlers[KeyAddHoldings] = AddHoldings;
            _handlers[KeyScripHoldings] = req => WithUser(req, user =>
            {
                var p = Read<GetHoldingInfo>(req);
                var scrips = p.ExchSegs.Zip(p.Tokens, (e, t) => (e, t)).ToList();
                List<HoldingEntry> held;
                lock (Catalog.Holdings)
                    held = Catalog.Holdings.Where(h => user.Accounts.Contains(h.Account)
                        && ((!string.IsNullOrEmpty(p.InteropKey) && h.Isin == p.InteropKey) || h.Scrips.Any(scrips.Contains))).ToList();
                Answer(req, held.Select(h => new HoldingInfoParam { Holdingdata = Holding(h.Account, h.Product, h.Isin, h.Scrips, h.Quantity, h.NonPoaQuantity) }));
            });
            _handlers[KeyConvertHolding] = ConvertHolding;
        }

        /// <summary>
        /// AddHoldings: its holding (or T1 holding, Btstholdings) is added to what the account holds
        /// of that scrip in that product. A cash scrip comes by its unique key (segment Security:
        /// the ISIN of a holding the store knows), any other by segment and token of a known scrip.
        /// </summary>
        void AddHoldings(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<AddHoldings>(req);
                bool t1 = p.Btstholdings != null;
                var data = p.Btstholdings ?? p.Holdings;
                bool security = p.Segment == SegmentSecurity;
                HoldingEntry known = null;
                lock (Catalog.Holdings)
                    known = security ? Catalog.Holdings.FirstOrDefault(h => h.Isin == p.ScripUniqKey) : null;
                string why = data == null ? "no holding sent"
                    : !user.Accounts.Contains(data.AcctId ?? string.Empty) ? "account " + data.AcctId + " is not assigned to " + user.UserId
                    : data.HoldingQty <= 0 ? "quantity must be above zero"
                    : security ? (known == null ? "unknown scrip key " + p.ScripUniqKey : null)
                    : data.ExchSegs.Count == 0 || data.Tokens.Count == 0 || Catalog.FindScrip(data.ExchSegs[0], data.Tokens[0]) == null ? "unknown scrip"
                    : null;
                if (why != null)
                {
                    Refuse(req, why);
                    return;
                }
                var scrips = security ? known.Scrips : new List<(string Exchange, string Token)> { (data.ExchSegs[0], data.Tokens[0]) };
                lock (Catalog.Holdings)
                {
                    var h = Catalog.Holdings.FirstOrDefault(x => x.Account == data.AcctId && x.Product == data.Product && x.Scrips.Any(scrips.Contains));
                    if (h == null)
                        Catalog.Holdings.Add(h = new HoldingEntry { Account = data.AcctId, Product = data.Product, Isin = security ? known.Isin : data.Isin, Scrips = scrips, Price = data.UploadPrice });
                    if (t1)
                        h.T1Quantity += (long)data.HoldingQty;
                    else
                        h.Quantity += (long)data.HoldingQty;
                }
                Write("holding of " + data.AcctId + " +" + data.HoldingQty + (t1 ? " (T1)" : string.Empty));
                Answer(req, new[] { new Ack { ReqStatus = StatusOk } });
            });
        }

        /// <summary>
        /// Holdings (account, product, ISIN and the quantity to convert, HoldingQty); the echo is
        /// the CTB flag. The quantity moves from the holding in that product to the account's
        /// holding of the same scrip in the normal product; more than it holds is refused.
        /// </summary>
        void ConvertHolding(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<Holdings>(req);
                long qty = (long)p.HoldingQty;
                string why = null;
                lock (Catalog.Holdings)
                {
                    var from = Catalog.Holdings.FirstOrDefault(x => x.Account == p.AcctId && x.Product == p.Product && x.Isin == p.Isin);
                    if (!user.Accounts.Contains(p.AcctId ?? string.Empty))
                        why = "account " + p.AcctId + " is not assigned to " + user.UserId;
                    else if (from == null)
                        why = "no holding of " + p.Isin + " in " + p.Product;
                    else if (qty <= 0 || qty > from.Quantity || from.Product == ProductNormal)
                        why = "nothing to convert";
                    else
                    {
                        var to = Catalog.Holdings.FirstOrDefault(x => x.Account == from.Account && x.Product == ProductNormal && x.Isin == from.Isin);
                        if (to == null)
                            Catalog.Holdings.Add(to = new HoldingEntry { Account = from.Account, Product = ProductNormal, Isin = from.Isin, Scrips = from.Scrips, Price = from.Price });
                        from.Quantity -= qty;
                        to.Quantity += qty;
                    }
                }
                if (why != null)
                {
                    Refuse(req, why);
                    return;
                }
                Write("converted " + qty + " of " + p.Isin + " (" + p.AcctId + ", CTB " + Encoding.ASCII.GetString(req.EchoBack ?? Array.Empty<byte>()) + ")");
                Answer(req, new[] { new Ack { ReqStatus = StatusOk } });
            });
        }
    }
}
