// Stand-in for the trading servers (stubs/OmsServer): holdings. The holdings (and T1 holdings) an
// account was given (crAdHldngs), kept in memory, answered per account (crGtHldngs) or per scrip
// (crGtScpHldngs), and the conversion of a holding's quantity to another product (crCnvHldng).
// Own code.
using System.Text;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyGetHoldings = "crGtHldngs";
        public const string KeyScripHoldings = "crGtScpHldngs";
        public const string KeyAddHoldings = "crAdHldngs";
        public const string KeyConvertHolding = "crCnvHldng";

        /// <summary>The AddHoldings segment of a cash scrip named by its unique key.</summary>
        public const string SegmentSecurity = "Security";

        /// <summary>The product a holding is converted into (the normal product).</summary>
        public const string ProductNormal = "NRML";

        /// <summary>One holding: the account's quantity of a scrip in a product, settled or T1.</summary>
        public class HoldingEntry
        {
            public string AcctId;
            public string Product;
            public string ExchSeg;
            public string Token;
            public string UniqueKey;
            public string Isin;
            public double Qty;
            public double T1Qty;
        }

        readonly List<HoldingEntry> _holdings = new List<HoldingEntry>();

        void AddHoldingsHandlers()
        {
            _handlers[KeyAddHoldings] = AddHoldings;
            _handlers[KeyGetHoldings] = req => WithUser(req, user =>
            {
                var p = Read<GetHoldingInfo>(req);
                if (!user.Accounts.Contains(p.AcctId ?? string.Empty))
                {
                    Refuse(req, "account " + p.AcctId + " is not assigned to " + user.UserId);
                    return;
                }
                Answer(req, HoldingsWhere(h => h.AcctId == p.AcctId));
            });
            _handlers[KeyScripHoldings] = req => WithUser(req, user =>
            {
                var p = Read<GetHoldingInfo>(req);
                var scrips = p.ExchSegs.Zip(p.Tokens, (e, t) => (e, t)).ToList();
                Answer(req, HoldingsWhere(h => user.Accounts.Contains(h.AcctId)
                    && ((!string.IsNullOrEmpty(p.InteropKey) && h.UniqueKey == p.InteropKey) || scrips.Contains((h.ExchSeg, h.Token)))));
            });
            _handlers[KeyConvertHolding] = ConvertHolding;
        }

        List<HoldingInfoParam> HoldingsWhere(Func<HoldingEntry, bool> match)
        {
            lock (_holdings)
                return _holdings.Where(match).Select(HoldingInfo).ToList();
        }

        /// <summary>A row of the book: the settled holding and, when it has one, the T1 holding.</summary>
        HoldingInfoParam HoldingInfo(HoldingEntry h)
        {
            var info = new HoldingInfoParam();
            if (h.Qty != 0)
                info.Holdingdata = HoldingData(h, h.Qty);
            if (h.T1Qty != 0)
                info.Btstholdingdata = HoldingData(h, h.T1Qty);
            return info;
        }

        Holdings HoldingData(HoldingEntry h, double qty)
        {
            var data = new Holdings { AcctId = h.AcctId, Product = h.Product, HoldingQty = qty };
            if (!string.IsNullOrEmpty(h.Isin))
                data.Isin = h.Isin;
            if (h.ExchSeg != null)
            {
                data.ExchSegs.Add(h.ExchSeg);
                data.Tokens.Add(h.Token);
            }
            else
            {
                data.InteropKey = h.UniqueKey;
                data.InteropExchSeg = SegmentSecurity;
            }
            return data;
        }

        /// <summary>
        /// AddHoldings: its holding (or T1 holding, Btstholdings) is added to what the account
        /// already holds of that scrip in that product. A cash scrip comes by its unique key
        /// (segment Security), any other by segment and token, which must be a known scrip.
        /// </summary>
        void AddHoldings(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<AddHoldings>(req);
                bool t1 = p.Btstholdings != null;
                var data = p.Btstholdings ?? p.Holdings;
                string why = data == null ? "no holding sent"
                    : !user.Accounts.Contains(data.AcctId ?? string.Empty) ? "account " + data.AcctId + " is not assigned to " + user.UserId
                    : data.HoldingQty <= 0 ? "quantity must be above zero"
                    : p.Segment == SegmentSecurity ? (string.IsNullOrEmpty(p.ScripUniqKey) ? "no scrip key" : null)
                    : data.ExchSegs.Count == 0 || data.Tokens.Count == 0 || Catalog.FindScrip(data.ExchSegs[0], data.Tokens[0]) == null ? "unknown scrip"
                    : null;
                if (why != null)
                {
                    Refuse(req, why);
                    return;
                }
                bool security = p.Segment == SegmentSecurity;
                lock (_holdings)
                {
                    var h = _holdings.FirstOrDefault(x => x.AcctId == data.AcctId && x.Product == data.Product
                        && (security ? x.UniqueKey == p.ScripUniqKey : x.ExchSeg == data.ExchSegs[0] && x.Token == data.Tokens[0]));
                    if (h == null)
                    {
                        h = new HoldingEntry { AcctId = data.AcctId, Product = data.Product, Isin = data.Isin };
                        if (security)
                            h.UniqueKey = p.ScripUniqKey;
                        else
                        {
                            h.ExchSeg = data.ExchSegs[0];
                            h.Token = data.Tokens[0];
                        }
                        _holdings.Add(h);
                    }
                    if (t1)
                        h.T1Qty += data.HoldingQty;
                    else
                        h.Qty += data.HoldingQty;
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
                string why = null;
                lock (_holdings)
                {
                    var from = _holdings.FirstOrDefault(x => x.AcctId == p.AcctId && x.Product == p.Product && x.Isin == p.Isin);
                    if (!user.Accounts.Contains(p.AcctId ?? string.Empty))
                        why = "account " + p.AcctId + " is not assigned to " + user.UserId;
                    else if (from == null)
                        why = "no holding of " + p.Isin + " in " + p.Product;
                    else if (p.HoldingQty <= 0 || p.HoldingQty > from.Qty || from.Product == ProductNormal)
                        why = "nothing to convert";
                    else
                    {
                        var to = _holdings.FirstOrDefault(x => x.AcctId == from.AcctId && x.Product == ProductNormal && x.Isin == from.Isin
                            && x.ExchSeg == from.ExchSeg && x.Token == from.Token && x.UniqueKey == from.UniqueKey);
                        if (to == null)
                            _holdings.Add(to = new HoldingEntry { AcctId = from.AcctId, Product = ProductNormal, Isin = from.Isin, ExchSeg = from.ExchSeg, Token = from.Token, UniqueKey = from.UniqueKey });
                        from.Qty -= p.HoldingQty;
                        to.Qty += p.HoldingQty;
                    }
                }
                if (why != null)
                {
                    Refuse(req, why);
                    return;
                }
                Write("converted " + p.HoldingQty + " of " + p.Isin + " (" + p.AcctId + ", CTB " + Encoding.ASCII.GetString(req.EchoBack ?? Array.Empty<byte>()) + ")");
                Answer(req, new[] { new Ack { ReqStatus = StatusOk } });
            });
        }
    }
}
