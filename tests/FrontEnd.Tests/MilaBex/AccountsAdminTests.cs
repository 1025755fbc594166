using CozyMQFramework;
using MilaBex;
using OmsProtos;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The entity manager's and dealer details' requests and the holdings' eDIS hand-shake, sent by ReqBroker as
    /// those screens send them, against the trading-server stand-in, logged in as its admin.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class AccountsAdminTests : IDisposable
    {
        /// <summary>
        /// Each test instance opens its own session as the admin of broker BRK1, and Dispose closes
        /// it.
        /// </summary>
        readonly PluginSession session = new PluginSession("ADMIN1", "Admin@123", "BRK1");

        public void Dispose() => session.Dispose();

        /// <summary>
        /// The ids keep the server's order, and the assertions compare them as ordered arrays.
        /// </summary>
        static string[] Ids(EntityList list) => list.Entities.Select(e => e.Id).ToArray();

        [Fact]
        public void EntitySearches_FindTheBrokersUsersByName_AndAccountsByIdAndName()
        {
            // The entity searches are instance methods, unlike the static ReqBroker calls below.
            var broker = new ReqBroker();

            // Each search sends a fragment, and each expects one EntityList with all matches.
            var users = PluginSession.Collect<EntityList>(cb => broker.SendEntitySearchUserName(cb, "dealer"));
            var byId = PluginSession.Collect<EntityList>(cb => broker.SendEntitySearchAccountId(cb, "ACC"));
            var byName = PluginSession.Collect<EntityList>(cb => broker.SendEntitySearchAccountName(cb, "client"));

            Assert.Equal(new[] { "DLR1" }, Ids(Assert.Single(users.Rows)));
            Assert.Equal(new[] { "ACC1", "ACC2" }, Ids(Assert.Single(byId.Rows)));
            Assert.Equal(new[] { "CLI1", "OLD1" }, Ids(Assert.Single(byName.Rows)));
        }

        /// <summary>Dealer details' lists, then a dealer added, read, changed (only what changed is sent) and deleted.</summary>
        [Fact]
        public void Dealer_AddedReadModifiedAndDeleted()
        {
            var brokers = PluginSession.Collect<KeyFields>(cb => ReqBroker.SendGetBrokers(cb));
            var regions = PluginSession.Collect<KeyFields>(cb => ReqBroker.SendGetRegions(cb, "BRK1"));
            // LoginPassword holds the AES_ENCRYPT result of the password, with the user id as the
            // second argument, not the plain text.
            var dealer = new UserDetails { UserId = "DLR2", UserName = "Dealer Two", EmailId = "dlr2@example.com", BrokerId = "BRK1", Region = "PUNE",
                UserPrivilege = 6, UserAccessGrp = "DEALER", Dob = "01-01-1990", LoginPassword = AesGcm256.AES_ENCRYPT("Dealer@234", "DLR2") };
            dealer.AcctIds.Add("ACC1");
            dealer.UserExchDetails.Add(new UserExchDetails { ExchSeg = "NSE", ExchUserInfo = "D2" });

            var added = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendAddUser(dealer, cb));
            // The same user sent again is expected to fail, because DLR2 now exists.
            var addedAgain = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendAddUser(dealer, cb));
            // Only UserName is set. The check below shows that email, privilege, account and
            // exchange rows stay as added.
            var modified = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendModifyUser(cb, new UserDetails { UserId = "DLR2", UserName = "Dealer 2" }, "MODIFY"));
            var details = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendGetUserDetails(cb, "DLR2", "VIEW"));
            var deleted = PluginSession.Collect<KeyFields>(cb => ReqBroker.SendDeleteUser(cb, "DLR2"));
            // Reading details after the delete gives no rows and a failing end.
            var afterDelete = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendGetUserDetails(cb, "DLR2", "VIEW"));

            Assert.Equal(new[] { "BRK1" }, Assert.Single(brokers.Rows).Keys);
            // The regions come in one KeyFields, with MUMBAI before PUNE.
            Assert.Equal(new[] { "MUMBAI", "PUNE" }, Assert.Single(regions.Rows).Keys);
            Assert.True(NorenUtils.IsSuccesCode(added.End));
            Assert.False(NorenUtils.IsSuccesCode(addedAgain.End));
            Assert.True(NorenUtils.IsSuccesCode(modified.End));
            var kept = Assert.Single(details.Rows);
            Assert.Equal(("Dealer 2", "dlr2@example.com", 6u, "ACC1", "NSE"), (kept.UserName, kept.EmailId, kept.UserPrivilege, kept.AcctIds.Single(), kept.UserExchDetails.Single().ExchSeg));
            Assert.True(NorenUtils.IsSuccesCode(deleted.End));
            Assert.Empty(afterDelete.Rows);
            Assert.False(NorenUtils.IsSuccesCode(afterDelete.End));
        }

        /// <summary>The entity manager's activate, an investor's password reset and an account's delete.</summary>
        [Fact]
        public void Accounts_ActivatedResetAndDeleted()
        {
            var activated = PluginSession.Collect<ActivateEntResp>(cb => ReqBroker.SendActivateAccounts(cb, new List<string> { "OLD1" }));
            // OLD1 was activated just above, so this list is refused as a whole with
            // AlreadyActivated.
            var activeAlready = PluginSession.Collect<ActivateEntResp>(cb => ReqBroker.SendActivateAccounts(cb, new List<string> { "OLD1", "ACC1" }));
            // A single unknown id such as NONE gives Invalid Request for the whole list.
            var unknown = PluginSession.Collect<ActivateEntResp>(cb => ReqBroker.SendActivateAccounts(cb, new List<string> { "ACC1", "NONE" }));
            // The reset sends status PASSWORD_RESET with the flag set. The read-back shows those
            // two changed and the name "Client One" kept.
            var investor = new InvestorDetails { Userdetails = new UserDetails { UserId = "CLI1", Status = "PASSWORD_RESET", PasswordReset = true } };
            investor.Clientdetails.Add(new ClientDetails { AcctId = "CLI1" });
            var reset = PluginSession.Collect<InvestorDetails>(cb => ReqBroker.SendModifyInvestor(cb, investor, "RESET_PASSWORD"));
            var details = PluginSession.Collect<UserDetails>(cb => ReqBroker.SendGetUserDetails(cb, "CLI1", "VIEW"));
            var deleted = PluginSession.Collect<KeyFields>(cb => ReqBroker.SendDeleteAccount(cb, "ACC2"));
            // After ACC2 is deleted, the "ACC" search finds only ACC1.
            var accounts = PluginSession.Collect<EntityList>(cb => new ReqBroker().SendEntitySearchAccountId(cb, "ACC"));

            Assert.Equal("ActivationSuccess", Assert.Single(activated.Rows).StatusMsg);
            Assert.Equal("AlreadyActivated", Assert.Single(activeAlready.Rows).StatusMsg);
            Assert.Equal("Invalid Request", Assert.Single(unknown.Rows).StatusMsg);
            Assert.True(NorenUtils.IsSuccesCode(reset.End));
            var kept = Assert.Single(details.Rows);
            Assert.Equal(("PASSWORD_RESET", true, "Client One"), (kept.Status, kept.PasswordReset, kept.UserName));
            Assert.True(NorenUtils.IsSuccesCode(deleted.End));
            Assert.Equal(new[] { "ACC1" }, Ids(Assert.Single(accounts.Rows)));
        }

        /// <summary>The holdings' eDIS asks for a hand-shake token.</summary>
        [Fact]
        public void EdisHandShake_GetsAToken()
        {
            // The hand-shake reply names the logged-in admin, not CLI1, and carries a non-empty
            // one-time value.
            var token = PluginSession.Collect<UserDetails>(cb => ReqBroker.GetHandShakeToken(cb, "session|admin:CLI1", string.Empty));

            var reply = Assert.Single(token.Rows);
            Assert.Equal("ADMIN1", reply.UserId);
            Assert.False(string.IsNullOrEmpty(reply.UserSessOtp));
        }

        /// <summary>The NOE target sub-id window's assign keeps the account's sub-ids, which its client pick reads back.</summary>
        [Fact]
        public void NoeTargetSubIds_AssignedAndReadBack()
        {
            // Reading before any assign gives no rows.
            var none = PluginSession.Collect<ConfigData>(cb => ReqBroker.GetNOETargetSubId(new ConfigData { Group = "NorenTargetSubId", Name = "CLI1", Data = string.Empty }, cb));
            // The assign returns its result directly, with no reply callback. The read after it
            // gets back the same Data string.
            Assert.True(ReqBroker.SetNOETargetSubId(new ConfigData { Group = "NorenTargetSubId", Name = "CLI1", Data = "S1,S2" }));
            var kept = PluginSession.Collect<ConfigData>(cb => ReqBroker.GetNOETargetSubId(new ConfigData { Group = "NorenTargetSubId", Name = "CLI1", Data = string.Empty }, cb));

            Assert.Empty(none.Rows);
            Assert.Equal(("CLI1", "S1,S2"), (Assert.Single(kept.Rows).Name, kept.Rows[0].Data));
        }
    }
}
