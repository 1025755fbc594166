// Stand-in for the trading servers (stubs/OmsServer): the NSLB trade report (slbmGtTrds: the fills of this run
// on the lending and borrowing segment NSLB, of all the user's accounts, or by account, broker or region as the
// ban/delta report picks them) and the modified fills report (crGtMdfFlls). Own code.
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyNslbTrades = "slbmGtTrds";
        public const string KeyModifiedFills = "crGtMdfFlls";

        void AddTradeReportHandlers()
        {
            _handlers[KeyNslbTrades] = req => WithUser(req, user => Answer(req, NslbTrades(user, user.Accounts)));
            foreach (char level in "ABR")
            {
                char by = level;
                // KeyFields: the account, broker or region.
                _handlers[KeyNslbTrades + ":" + by] = req => WithUser(req, user =>
                    Answer(req, NslbTrades(user, AccountsOf(user, by, Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty))));
            }
            // KeyFields (an account of the user): its fills moved to another account or busted. The stand-in moves
            // and busts no fill (swMdfyFllAcct and swTrdBst are not served), so the list is empty.
            _handlers[KeyModifiedFills] = req => WithUser(req, user =>
            {
                string acct = Account(user, Read<KeyFields>(req).Keys.FirstOrDefault());
                if (acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                Answer(req, Array.Empty<FillBroadcastParams>());
            });
        }

        /// <summary>The NSLB fills of these accounts, oldest first, with the broker and region of the user who placed them.</summary>
        List<CfSlbmTradeUpdate> NslbTrades(UserEntry user, IEnumerable<string> accounts)
        {
            var wanted = new HashSet<string>(accounts, StringComparer.OrdinalIgnoreCase);
            return Orders.Fills(user).Where(f => f.Order.Scrip.Exchange == ExchangeSlbm && wanted.Contains(f.Order.AcctId)).Select(f =>
            {
                Catalog.Users.TryGetValue(f.Order.UserId ?? string.Empty, out var placer);
                return new CfSlbmTradeUpdate
                {
                    AcctId = f.Order.AcctId,
                    BrokerId = placer?.BrokerId ?? string.Empty,
                    Region = placer?.Region ?? string.Empty,
                    ExchSeg = f.Order.Scrip.Exchange,
                    TradingSymbol = f.Order.Scrip.TradingSymbol,
                    SymbolName = f.Order.Scrip.Symbol,
                    InstrumentName = f.Order.Scrip.Instrument,
                    ExpiryDate = f.Order.Scrip.Expiry ?? string.Empty,
                    Product = f.Order.Product,
                    TransType = f.Order.TransType,
                    FillId = f.FillId,
                    FillQty = f.Quantity,
                    FillPrice = f.Price,
                };
            }).ToList();
        }
    }
}
