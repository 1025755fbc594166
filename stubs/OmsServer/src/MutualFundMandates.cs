// Stand-in for the trading servers (stubs/OmsServer): the SIP mandates of the fund plug-in (010). An account's bank
// accounts come from data/bankaccounts.txt; a mandate (crMndteRg:BSTAR) is registered on one of them and kept for this
// run. crGtCliDtls sends both (ActBankDetails, MandateParams), and an XSIP order must name a mandate of its account
// (MutualFunds.cs). Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyMfMandateRegistration = "crMndteRg:BSTAR";
        /// <summary>The second key of a mandate registration's KeyFields reply when it was registered (the plug-in looks for it).</summary>
        public const string MandateRegistered = "SUCCESS";

        Dictionary<string, List<ActBankDetails>> _bankAccounts;
        /// <summary>The mandates registered this run, by account.</summary>
        readonly Dictionary<string, List<MandateParams>> _mandates = new Dictionary<string, List<MandateParams>>(StringComparer.OrdinalIgnoreCase);
        int _nextMandate = 1;

        /// <summary>
        /// data/bankaccounts.txt: Account|BankName|BankAcctNum|BankAcctType|BankIfscCode|BankBranchName. Read once,
        /// then kept.
        /// </summary>
        List<ActBankDetails> BankAccounts(string acct)
        {
            lock (_mandates)
            {
                if (_bankAccounts == null)
                {
                    _bankAccounts = new Dictionary<string, List<ActBankDetails>>(StringComparer.OrdinalIgnoreCase);
                    string path = Path.Combine(DataDir, "bankaccounts.txt");
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : Array.Empty<string>())
                    {
                        string[] f = line.Trim().Split('|');
                        if (f.Length < 6 || f[0].StartsWith("#"))
                            continue;
                        if (!_bankAccounts.TryGetValue(f[0], out var list))
                            _bankAccounts[f[0]] = list = new List<ActBankDetails>();
                        list.Add(new ActBankDetails { BankName = f[1], BankAcctNum = f[2], BankAcctType = f[3], BankIfscCode = f[4], BankBranchName = f[5] });
                    }
                }
                return _bankAccounts.TryGetValue(acct, out var accounts) ? accounts : new List<ActBankDetails>();
            }
        }

        /// <summary>An account's details get its bank accounts and the mandates registered on them.</summary>
        void AddBankAccountsAndMandates(ClientDetails details)
        {
            details.ActBankDetails.AddRange(BankAccounts(details.AcctId));
            lock (_mandates)
                if (_mandates.TryGetValue(details.AcctId, out var mandates))
                    details.MandateParams.AddRange(mandates);
        }

        bool HasMandate(string acct, string mandateId)
        {
            lock (_mandates)
                return _mandates.TryGetValue(acct ?? string.Empty, out var mandates) && mandates.Any(m => m.MandateId == mandateId);
        }

        /// <summary>
        /// MandateParams (account, amount in paise, bank account, start and end dates dd/MM/yyyy): registered when the
        /// account is one of the user's and the bank account one of its own; the reply is KeyFields [mandate id,
        /// SUCCESS], or ["", the reason] and the trailer 1.
        /// </summary>
        void RegisterMandate(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var mandate = Read<MandateParams>(req);
                string acct = mandate.ClientId ?? string.Empty;
                bool dated = DateTime.TryParseExact(mandate.StartDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start)
                    & DateTime.TryParseExact(mandate.EndDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end);
                string error = !user.Accounts.Contains(acct) ? "account " + acct + " is not assigned to " + user.UserId
                    : !BankAccounts(acct).Any(b => b.BankAcctNum == mandate.ActBankDetails?.BankAcctNum) ? "bank account " + mandate.ActBankDetails?.BankAcctNum + " is not one of " + acct + "'s"
                    : mandate.Amount <= 0 ? "no mandate amount"
                    : !dated || end < start ? "the mandate period " + mandate.StartDate + " - " + mandate.EndDate + " is not valid"
                    : null;
                var reply = new KeyFields();
                if (error == null)
                {
                    lock (_mandates)
                    {
                        mandate.MandateId = "MND" + (_nextMandate++).ToString("D6", CultureInfo.InvariantCulture);
                        if (!_mandates.TryGetValue(acct, out var list))
                            _mandates[acct] = list = new List<MandateParams>();
                        list.Add(mandate);
                    }
                    Write("mandate " + mandate.MandateId + " of " + acct + " registered");
                    reply.Keys.AddRange(new[] { mandate.MandateId, MandateRegistered });
                }
                else
                {
                    Write("refused " + req.Name + ": " + error);
                    reply.Keys.AddRange(new[] { string.Empty, error });
                }
                req.Respond(Bytes(reply));
                req.End(error == null ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, error));
            });
        }
    }
}
