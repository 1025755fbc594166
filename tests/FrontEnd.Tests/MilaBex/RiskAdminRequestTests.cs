using MilaBex;
using OmsProtos;
using OmsServer;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The requests of the broker level funds, SPAN, limits, online users, role manager and NSLB/modified fills
    /// screens, through ReqBroker against the trading-server stand-in (PluginSession: its own server, prices still).
    /// A request without a reply callback is seen through what the next one gives.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class RiskAdminRequestTests
    {
        /// <summary>
        /// Hands send a callback that PluginSession.Collect fills with the rows of type T and
        /// returns after the end of the response. Ok is NorenUtils.IsSuccesCode on the end's
        /// payload, so a refused request gives Ok false. ReqBroker methods that take only the
        /// callback fit here as method groups.
        /// </summary>
        static (List<T> Rows, bool Ok) Send<T>(Func<global::SyreVex.OnResponse, bool> send)
        {
            var reply = PluginSession.Collect<T>(send);
            return (reply.Rows, NorenUtils.IsSuccesCode(reply.End));
        }

        /// <summary>
        /// The broker level funds window: the funds set are given back with the cash mapped to the broker's accounts; its
        /// allocation steps: BOD status, allocate, online status, timer, pay-ins, T-1 margin.
        /// </summary>
        [Fact]
        public void BrokerFunds_SetAndAllocated_LetTheTimerRunAndThePayinsGo()
        {
            using var session = new PluginSession("ADMIN1", "Admin@123", "BRK1");

            // Sets cash 5000000 with 2000000 unallocated; the get that follows must give both back
            // unchanged.
            var set = Send<BrkDepositLimits>(cb => ReqBroker.SendSetBrokerLvlFundsReq(cb, new BrkDepositLimits { CashDeposits = 5000000, FoDeposits = 0, Unallocated = 2000000 }));
            var get = Send<BrkDepositLimits>(ReqBroker.SendGetBrokerLvlFundsReq);
            // Pay-ins pushed before the BOD allocation: this first push is expected refused, while
            // the same request after the allocation and timer start goes through.
            var early = Send<Ack>(ReqBroker.SendPushPayinsReq);
            // Status read before and after AllocateBOD: first TradingServer.StatusBodNotAllocated,
            // then "OK".
            var before = Send<Ack>(ReqBroker.GetBODAllocStatus);
            var allocate = Send<Ack>(ReqBroker.AllocateBOD);
            var after = Send<Ack>(ReqBroker.GetBODAllocStatus);
            var online = Send<NemrOnlineAllocStatus>(ReqBroker.GtOnlineAllocStatus);
            // Starts the BOD timer with the keys START and 45; GetTimerStatus then gives TS as the
            // first key with the 45 kept.
            var start = Send<NemrOnlineAllocStatus>(cb => ReqBroker.UpdateTimerBODReq(cb, new KeyFields { Keys = { "START", "45" } }));
            var timer = Send<KeyFields>(ReqBroker.GetTimerStatus);
            var push = Send<Ack>(ReqBroker.SendPushPayinsReq);
            // The T-1 margin drop is sent twice: the first is expected to succeed and the repeat
            // to be refused.
            var drop = Send<Ack>(ReqBroker.DropT1MarginReq);
            var dropAgain = Send<Ack>(ReqBroker.DropT1MarginReq);

            Assert.True(set.Ok);
            var funds = Assert.Single(get.Rows);
            // UnallocatedUsed stays 0, since nothing in this test draws on the unallocated funds.
            Assert.Equal((5000000d, 2000000d, 0d), (funds.CashDeposits, funds.Unallocated, funds.UnallocatedUsed));
            // data/limits.txt, in paise: the client user CLI1 100000, the pro accounts ACC1 and ACC2 500000 + 250000.
            Assert.Equal((10000000d, 75000000d), (funds.CashCliMapped, funds.CashProMapped));
            Assert.False(early.Ok);
            Assert.Equal(TradingServer.StatusBodNotAllocated, Assert.Single(before.Rows).ReqStatus);
            Assert.True(allocate.Ok);
            // BrokerLevelViewModel reads "OK" as done.
            Assert.Equal("OK", Assert.Single(after.Rows).ReqStatus);
            Assert.Equal((true, false, false), (online.Rows[0].CmStatus, online.Rows[0].FoStatus, online.Rows[0].CdStatus));
            Assert.True(start.Ok);
            Assert.Equal(new[] { "TS", "45" }, Assert.Single(timer.Rows).Keys);
            Assert.Equal((true, true, false), (push.Ok, drop.Ok, dropAgain.Ok));
        }

        [Fact]
        public void Span_OfTheLegsSent_AndTheReportOfAnExchange()
        {
            using var session = new PluginSession("ADMIN1", "Admin@123", "BRK1");
            // Three legs on ACC1: a NIFTY future long 75 with 75 more open to buy, a short call at
            // strike 2400000 (24000 in paise) and a long call of a later expiry.
            var legs = new PositionsSpanCalc { AcctId = "ACC1" };
            legs.Positions.Add(new PositionDataSpan { ExchSeg = "NFO", SymbolName = "NIFTY", InstrumentName = "FUTIDX", ExpiryDate = "26-DEC-2030", NetQty = 75, OpenBuyQty = 75 });
            legs.Positions.Add(new PositionDataSpan { ExchSeg = "NFO", SymbolName = "NIFTY", InstrumentName = "OPTIDX", ExpiryDate = "26-DEC-2030", StrikePrice = "2400000", OptionType = "CE", NetQty = -75 });
            legs.Positions.Add(new PositionDataSpan { ExchSeg = "NFO", SymbolName = "NIFTY", InstrumentName = "OPTIDX", ExpiryDate = "30-JAN-2031", StrikePrice = "2450000", OptionType = "CE", NetQty = 75 });

            var margin = Send<SpanAndExposureMargin>(cb => ReqBroker.SendSpanCalcReq(cb, legs));
            var report = Send<SpanReport>(cb => ReqBroker.SendGetObavvaSpanReport(cb, "NFO", 1));

            // 10% SPAN, 3% exposure: the future on 75 x 24150 (with its open buy 150 x 24150 at order level), the
            // short call on 75 x its strike 24000, the long call none.
            var m = Assert.Single(margin.Rows);
            // Worked: 75 × 24150 = 1811250, at 10% 181125 for the future; 75 × 24000 = 1800000, at
            // 10% 180000 for the short call.
            Assert.Equal(181125 + 180000, m.SpanTrade, 6);
            // At order level the open buy counts: 150 × 24150 × 10% = 362250 in place of 181125,
            // plus the same 180000.
            Assert.Equal(362250 + 180000, m.Span, 6);
            // Worked at 3%: 1811250 × 0.03 = 54337.5 and 1800000 × 0.03 = 54000; the 6 is the
            // decimal precision of the comparison.
            Assert.Equal(54337.5 + 54000, m.ExposureTrade, 6);
            // The futures and options of NFO, spreads left out: one short lot each.
            Assert.Equal(9, report.Rows.Count);
            // The future's row in the report carries the same 181125 as its trade-level leg.
            Assert.Equal(181125, report.Rows.Single(r => r.TradingSymbol == "NIFTY30DECFUT").Span, 6);
        }

        [Fact]
        public void Limits_Updated_AreTheLimitsGivenAfterwards()
        {
            using var session = new PluginSession("DLR1", "Dealer@123", "BRK1");
            var log = new List<string>();
            // The server calls Log from its own threads; the lock keeps the list whole for the
            // check at the end.
            session.Server.Log = line => { lock (log) log.Add(line); };

            // As the set-limits window sends them: money in paise.
            Assert.True(ReqBroker.UpdateLimits(new Limits { EntityId = "ACC1", ProfileName = "INTRADAY", Cash = 60000000, MtmLossLimit = 500000, SingleOrderQty = 100 }));
            // Only the send flag is checked here; the log check at the end looks for any line
            // containing refused.
            Assert.True(ReqBroker.ResendAllocationUpdateLimits(new[] { "ACC1", "ACC2" }));
            var limits = Send<RedParam>(cb => ReqBroker.ReqGetEntityLimits(cb, new RedGetParamInput { EntityId = "ACC1" }, false, "ACC1"));
            var cash = Send<Limits>(cb => ReqBroker.ReqGetAvailablecash(cb, new Limits { EntityId = "BANK:ACC1" }, 1, false));

            var l = Assert.Single(limits.Rows).Limits;
            // The entity limits come back in rupees: 60000000 paise is 600000 and 500000 is 5000;
            // SingleOrderQty is a quantity and stays 100.
            Assert.Equal((600000d, 5000d, "INTRADAY", 100d), (l.Cash, l.MtmLossLimit, l.ProfileName, l.SingleOrderQty));
            // The available-cash reply for BANK:ACC1 stays in paise: BlockAmt equals the Cash
            // sent.
            Assert.Equal(60000000, Assert.Single(cash.Rows).BlockAmt);
            lock (log)
                Assert.DoesNotContain(log, line => line.Contains("refused"));
        }

        /// <summary>AMG1 holds the privilege the algo positions window opens for.</summary>
        [Fact]
        public void OnlineApiUser_IsListedWithItsSession_AndLoggedOutByItsToken()
        {
            using var session = new PluginSession("AMG1", "Algo@123", "BRK1");

            // Both lists are taken before the logout; the API list must hold only this session's
            // user for Assert.Single.
            var api = Send<Oauth2Response>(ReqBroker.GetOnlineApiUsers);
            var users = Send<LoginResponse>(ReqBroker.GetOnlineUsers);
            var me = Assert.Single(api.Rows);
            // Logs the session out by its access token; the API list asked afterwards ends with a
            // failure status.
            Assert.True(ReqBroker.SendLogoutfromOnlineUserAPI(new KeyFields { Keys = { me.AccessToken } }));
            var after = Send<Oauth2Response>(ReqBroker.GetOnlineApiUsers);

            Assert.Equal(("AMG1", (uint)NorenConstants.UserPrev.ADMIN_MGMNT_ADMIN), (me.UserId, me.Userdetails.UserPrivilege));
            // The same login appears among the online users, with a session id equal to the API
            // access token.
            Assert.Equal(me.AccessToken, Assert.Single(users.Rows).Userdetails.UserSessId);
            Assert.False(after.Ok);
        }

        [Fact]
        public void Role_SavedThenDeleted_IsGivenThenRefused()
        {
            using var session = new PluginSession("ADMIN1", "Admin@123", "BRK1");
            // Two items in this order; the saved role must give them back in the same order.
            var role = new RoleData { RoleName = "VIEWER" };
            role.RoleItems.Add(new RoleItem { Item = "VIEW" });
            role.RoleItems.Add(new RoleItem { Item = "ORDERS" });

            Assert.True(ReqBroker.SendRequestAddUpdateRole(role));
            var saved = Send<RoleData>(cb => ReqBroker.SendRequestToGetRoleInfo("VIEWER", "role", cb));
            Assert.True(ReqBroker.SendRequestToDeleteRole("VIEWER"));
            var deleted = Send<RoleData>(cb => ReqBroker.SendRequestToGetRoleInfo("VIEWER", "role", cb));

            Assert.Equal(new[] { "VIEW", "ORDERS" }, Assert.Single(saved.Rows).RoleItems.Select(i => i.Item));
            // Once deleted, the lookup of VIEWER ends with a failure status.
            Assert.False(deleted.Ok);
        }

        [Fact]
        public void NslbTrades_AndModifiedFills_OfTheUsersAccounts()
        {
            using var session = new PluginSession("ADMIN1", "Admin@123", "BRK1");
            // One NSLB sell of 10 on ACC1, the only trade the reports can list.
            session.Fill("ACC1", "NSLB", "RELIANCE-SLB-DEC30", "S", 10, "C");
            // The trade reports are instance methods, unlike the other ReqBroker requests here.
            var reports = new ReqBroker();

            var all = Send<CfSlbmTradeUpdate>(cb => reports.NSLBTradeAll(cb, 1));
            var account = Send<CfSlbmTradeUpdate>(cb => reports.GetAccountTrade(cb, "ACC2", 2));
            var broker = Send<CfSlbmTradeUpdate>(cb => reports.GetBrokerTrade(cb, "BRK1", 3));
            var region = Send<CfSlbmTradeUpdate>(cb => reports.GetRegionTrade(cb, "PUNE", 4));
            var modified = Send<FillBroadcastParams>(cb => ReqBroker.SendRequestToGetModifyFills("ACC1", cb));
            var foreign = Send<FillBroadcastParams>(cb => ReqBroker.SendRequestToGetModifyFills("XYZ", cb));

            var trade = Assert.Single(all.Rows);
            Assert.Equal(("ACC1", "S", 10L, 1250L, "BRK1"), (trade.AcctId, trade.TransType, trade.FillQty, trade.FillPrice, trade.BrokerId));
            // ACC2 has no trade, BRK1 holds the ACC1 trade, and region PUNE lists none.
            Assert.Equal((0, 1, 0), (account.Rows.Count, broker.Rows.Count, region.Rows.Count));
            Assert.True(modified.Ok);
            Assert.Empty(modified.Rows);
            // Modified fills for ACC1 succeed with no rows, none having been modified; the account
            // XYZ is refused.
            Assert.False(foreign.Ok);
        }
    }
}
