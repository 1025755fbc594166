// Stand-in for the trading servers (stubs/OmsServer): the broker level funds of the broker level funds window
// (credit against collateral), kept per broker for this run. The deposits per segment and the unallocated amount
// are as an admin of the broker last set them (slStBrkLvlFnds, none at start); what is mapped to the broker's
// accounts is their cash of data/limits.txt, in the cash segment (client: an account that is a user of
// users.txt, pro: any other). The beginning-of-day allocation (nemrAlcBOD, nemrGtBODSts) uses the unallocated
// amount and is undone when it is set again; then each segment with a deposit is allocated online
// (nemrGtOnlnAlcSts), the allocation timer may run (nemrUpdTmrBOD, nemrGtTmrSts) and the pay-ins may be pushed
// (nemrPshPyIns). The T-1 margin is dropped once (nemrDrpT1Mgn). Amounts in paise; request names as MilaBex's
// ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBrokerFundsGet = "slGtBrkLvlFnds";
        public const string KeyBrokerFundsSet = "slStBrkLvlFnds";
        public const string KeyAllocateBod = "nemrAlcBOD";
        public const string KeyBodStatus = "nemrGtBODSts";
        public const string KeyOnlineAllocStatus = "nemrGtOnlnAlcSts";
        public const string KeyTimerStatus = "nemrGtTmrSts";
        public const string KeyUpdateTimer = "nemrUpdTmrBOD";
        public const string KeyPushPayins = "nemrPshPyIns";
        public const string KeyDropT1Margin = "nemrDrpT1Mgn";

        /// <summary>The BOD status of an allocated day (BrokerLevelViewModel.cBODStatusOKSucc), and of one not allocated.</summary>
        public const string StatusBodAllocated = "OK";
        public const string StatusBodNotAllocated = "NOT ALLOCATED";

        /// <summary>The timer actions the window sends, and the status of a running timer (Keys: "TS", minutes).</summary>
        public const string TimerStart = "START";
        public const string TimerStop = "STOP";
        public const string TimerRunning = "TS";

        /// <summary>The shortest allocation timer, in minutes (the window refuses less too).</summary>
        public const int TimerMinimum = 30;

        sealed class BrokerFunds
        {
            public BrkDepositLimits Deposits = new BrkDepositLimits();
            public bool BodAllocated;
            /// <summary>The running timer's minutes; null: stopped.</summary>
            public string TimerMinutes;
            public bool T1MarginDropped;
        }

        readonly Dictionary<string, BrokerFunds> _brokerFunds = new Dictionary<string, BrokerFunds>(StringComparer.OrdinalIgnoreCase);

        void AddBrokerFundsHandlers()
        {
            // KeyFields (broker, none: the asker's): a user of another broker is refused.
            _handlers[KeyBrokerFundsGet] = req => WithUser(req, user =>
            {
                string broker = Read<KeyFields>(req).Keys.FirstOrDefault();
                if (!string.IsNullOrEmpty(broker) && !broker.Equals(user.BrokerId, StringComparison.OrdinalIgnoreCase))
                {
                    Refuse(req, "broker " + broker + " is not the broker of " + user.UserId);
                    return;
                }
                lock (_brokerFunds)
                    Answer(req, new[] { FundsOf(user.BrokerId) });
            });
            _handlers[KeyBrokerFundsSet] = req => WithBrokerFunds(req, (user, funds) =>
            {
                var set = Read<BrkDepositLimits>(req);
                var amounts = new[] { set.CashDeposits, set.FoDeposits, set.CurDeposits, set.ComDeposits, set.OfsDeposits, set.Unallocated };
                if (amounts.Any(a => a < 0))
                    return "an amount is below zero";
                // With the segment details hidden the window sends the unallocated amount alone: the deposits stay.
                if (set.ShouldSerializeCashDeposits()) funds.Deposits.CashDeposits = set.CashDeposits;
                if (set.ShouldSerializeFoDeposits()) funds.Deposits.FoDeposits = set.FoDeposits;
                if (set.ShouldSerializeCurDeposits()) funds.Deposits.CurDeposits = set.CurDeposits;
                if (set.ShouldSerializeComDeposits()) funds.Deposits.ComDeposits = set.ComDeposits;
                if (set.ShouldSerializeOfsDeposits()) funds.Deposits.OfsDeposits = set.OfsDeposits;
                if (set.ShouldSerializeUnallocated())
                {
                    funds.Deposits.Unallocated = set.Unallocated;
                    funds.BodAllocated = false;
                    funds.TimerMinutes = null;
                }
                Write("broker funds of " + user.BrokerId + " set by " + user.UserId);
                Answer(req, new[] { FundsOf(user.BrokerId) });
                return null;
            });
            _handlers[KeyBodStatus] = req => WithUser(req, user =>
            {
                lock (_brokerFunds)
                    Answer(req, new[] { new Ack { ReqStatus = Funds(user.BrokerId).BodAllocated ? StatusBodAllocated : StatusBodNotAllocated } });
            });
            _handlers[KeyAllocateBod] = req => WithBrokerFunds(req, (user, funds) =>
            {
                if (funds.BodAllocated)
                    return "the BOD allocation is done";
                if (funds.Deposits.Unallocated <= 0)
                    return "no unallocated amount";
                funds.BodAllocated = true;
                Answer(req, new[] { new Ack { ReqStatus = StatusBodAllocated } });
                return null;
            });
            _handlers[KeyOnlineAllocStatus] = req => WithUser(req, user =>
            {
                lock (_brokerFunds)
                    Answer(req, new[] { OnlineAllocation(Funds(user.BrokerId)) });
            });
            _handlers[KeyTimerStatus] = req => WithUser(req, user =>
            {
                var status = new KeyFields { SrcUserId = user.UserId };
                lock (_brokerFunds)
                {
                    string minutes = Funds(user.BrokerId).TimerMinutes;
                    status.Keys.AddRange(minutes == null ? new[] { TimerStop } : new[] { TimerRunning, minutes });
                }
                Answer(req, new[] { status });
            });
            // KeyFields: START and the minutes, or STOP.
            _handlers[KeyUpdateTimer] = req => WithBrokerFunds(req, (user, funds) =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string action = keys.FirstOrDefault();
                if (action == TimerStart)
                {
                    string minutes = keys.Skip(1).FirstOrDefault();
                    if (!int.TryParse(minutes, out int value) || value < TimerMinimum)
                        return "the timer needs at least " + TimerMinimum + " minutes";
                    if (!funds.BodAllocated)
                        return "the BOD allocation is not done";
                    funds.TimerMinutes = minutes;
                }
                else if (action == TimerStop)
                    funds.TimerMinutes = null;
                else
                    return "timer action " + action + " is neither " + TimerStart + " nor " + TimerStop;
                Answer(req, new[] { OnlineAllocation(funds) });
                return null;
            });
            _handlers[KeyPushPayins] = req => WithBrokerFunds(req, (user, funds) =>
            {
                if (!funds.BodAllocated)
                    return "the BOD allocation is not done";
                Write("pay-ins of " + user.BrokerId + " pushed");
                Answer(req, new[] { new Ack { ReqStatus = StatusOk } });
                return null;
            });
            _handlers[KeyDropT1Margin] = req => WithBrokerFunds(req, (user, funds) =>
            {
                if (funds.T1MarginDropped)
                    return "the T-1 margin is dropped";
                funds.T1MarginDropped = true;
                Answer(req, new[] { new Ack { ReqStatus = StatusOk } });
                return null;
            });
        }

        /// <summary>
        /// Runs a change of the asker's broker funds (locked); only an admin makes one. The change answers and
        /// returns null, or returns why it is refused.
        /// </summary>
        void WithBrokerFunds(CozyServerRequest req, Func<UserEntry, BrokerFunds, string> change)
        {
            WithUser(req, user =>
            {
                string why = IsAdmin(user) ? null : user.UserId + " is not an admin of " + user.BrokerId;
                if (why == null)
                {
                    lock (_brokerFunds)
                        why = change(user, Funds(user.BrokerId));
                }
                if (why != null)
                    Refuse(req, why);
            });
        }

        /// <summary>The broker's funds (lock _brokerFunds).</summary>
        BrokerFunds Funds(string broker)
        {
            if (!_brokerFunds.TryGetValue(broker, out var funds))
                _brokerFunds[broker] = funds = new BrokerFunds();
            return funds;
        }

        /// <summary>The funds as the window reads them: the deposits, the mapped cash and the unallocated amount used (lock _brokerFunds).</summary>
        BrkDepositLimits FundsOf(string broker)
        {
            var funds = Funds(broker);
            var accounts = Catalog.Users.Values.Where(u => u.BrokerId.Equals(broker, StringComparison.OrdinalIgnoreCase))
                .SelectMany(u => u.Accounts).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var d = funds.Deposits;
            return new BrkDepositLimits
            {
                CashDeposits = d.CashDeposits,
                FoDeposits = d.FoDeposits,
                CurDeposits = d.CurDeposits,
                ComDeposits = d.ComDeposits,
                OfsDeposits = d.OfsDeposits,
                Unallocated = d.Unallocated,
                UnallocatedUsed = funds.BodAllocated ? d.Unallocated : 0,
                CashCliMapped = accounts.Where(Catalog.Users.ContainsKey).Sum(CashPaise),
                CashProMapped = accounts.Where(a => !Catalog.Users.ContainsKey(a)).Sum(CashPaise),
                FoCliMapped = 0, FoProMapped = 0, CurCliMapped = 0, CurProMapped = 0,
                ComCliMapped = 0, ComProMapped = 0, OfsCliMapped = 0, OfsProMapped = 0,
            };
        }

        /// <summary>After the BOD allocation, each segment with a deposit is allocated online.</summary>
        static NemrOnlineAllocStatus OnlineAllocation(BrokerFunds funds)
        {
            return new NemrOnlineAllocStatus
            {
                CmStatus = funds.BodAllocated && funds.Deposits.CashDeposits > 0,
                FoStatus = funds.BodAllocated && funds.Deposits.FoDeposits > 0,
                CdStatus = funds.BodAllocated && funds.Deposits.CurDeposits > 0,
            };
        }
    }
}
