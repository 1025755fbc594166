// Stand-in for the trading servers (stubs/OmsServer): entity lists and the entity manager's user and account
// master. crGtUsrs (ReqBroker.SendGetDealers) answers the dealers of the asker's broker from the user master;
// the entity manager's searches (crEtSrch:D:N, crEtSrch:A:I, crEtSrch:A:N; crEtSrch:D:I is PluginRequests.cs'),
// the dealer details' brokers and regions (crGtBrks, crGtRgns), user details (crGtUsrDtls), add, modify and
// delete of users (crAdUsr, crMdUsr, crMdInv, crDlUsr, crDlInvUsr), delete and activation of accounts (crDlCli,
// crActCli) read and change the users of the catalogue and the accounts they hold. Own code.
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>No keys: one EntityList with an item per dealer (privilege 6) of the asker's broker.</summary>
        public const string KeyDealers = "crGtUsrs";
        public const string KeyUserNameSearch = "crEtSrch:D:N";
        public const string KeyAccountIdSearch = "crEtSrch:A:I";
        public const string KeyAccountNameSearch = "crEtSrch:A:N";
        public const string KeyBrokers = "crGtBrks";
        public const string KeyRegions = "crGtRgns";
        public const string KeyUserDetails = "crGtUsrDtls";
        public const string KeyAddUser = "crAdUsr";
        public const string KeyModifyUser = "crMdUsr";
        public const string KeyModifyInvestor = "crMdInv";
        public const string KeyDeleteUser = "crDlUsr";
        public const string KeyDeleteInvestor = "crDlInvUsr";
        public const string KeyDeleteAccount = "crDlCli";
        public const string KeyActivateAccounts = "crActCli";

        /// <summary>The activation answers (ActivateEntResp.StatusMsg) as the entity manager tells them apart.</summary>
        public const string StatusActivated = "ActivationSuccess";
        public const string StatusAlreadyActivated = "AlreadyActivated";
        public const string StatusInvalidRequest = "Invalid Request";

        const uint PrivilegeDealer = 6;

        /// <summary>The details of the users added or changed this run, as last kept (no password); the others are built from users.txt.</summary>
        readonly Dictionary<string, UserDetails> _userDetails = new Dictionary<string, UserDetails>(StringComparer.OrdinalIgnoreCase);
        readonly object _entityLock = new object();

        void AddEntityHandlers()
        {
            _handlers[KeyDealers] = req => WithUser(req, user => Answer(req, new[] { Dealers(user) }));
            _handlers[KeyUserNameSearch] = req => WithUser(req, user => Answer(req, new[] { UserNameSearch(user, SearchText(req)) }));
            _handlers[KeyAccountIdSearch] = req => WithUser(req, user => Answer(req, new[] { Clients(user, BrokerAccounts(user.BrokerId)
                .Where(a => a.StartsWith(SearchText(req), StringComparison.OrdinalIgnoreCase))) }));
            _handlers[KeyAccountNameSearch] = req => WithUser(req, user => Answer(req, new[] { Clients(user, BrokerAccounts(user.BrokerId)
                .Where(a => AccountName(a).Contains(SearchText(req), StringComparison.OrdinalIgnoreCase))) }));
            _handlers[KeyBrokers] = req => WithUser(req, user => Answer(req, new[] { new KeyFields { Keys = { user.BrokerId } } }));
            _handlers[KeyRegions] = req => WithUser(req, user =>
            {
                string broker = SearchText(req);
                var regions = new KeyFields();
                regions.Keys.AddRange(Catalog.Users.Values.Where(u => u.BrokerId == broker).Select(u => u.Region).Distinct().OrderBy(r => r));
                Answer(req, new[] { regions });
            });
            _handlers[KeyUserDetails] = req => WithUser(req, user =>
            {
                var entry = BrokerUser(user, SearchText(req));
                if (entry == null)
                    Refuse(req, "no user " + SearchText(req));
                else
                    Answer(req, new[] { DetailsOf(entry) });
            });
            _handlers[KeyAddUser] = req => WithUser(req, user => AddUser(req, user, Read<UserDetails>(req)));
            _handlers[KeyModifyUser] = req => WithUser(req, user => ModifyUser(req, user, Read<UserDetails>(req)));
            _handlers[KeyModifyInvestor] = req => WithUser(req, user => ModifyUser(req, user, Read<InvestorDetails>(req).Userdetails ?? new UserDetails()));
            _handlers[KeyDeleteUser] = req => WithUser(req, user => DeleteUser(req, user, SearchText(req), false));
            _handlers[KeyDeleteInvestor] = req => WithUser(req, user => DeleteUser(req, user, SearchText(req), true));
            _handlers[KeyDeleteAccount] = req => WithUser(req, user => DeleteAccount(req, user, SearchText(req)));
            _handlers[KeyActivateAccounts] = req => WithUser(req, user => Answer(req, new[] { new ActivateEntResp { StatusMsg = Activate(user, Read<KeyFields>(req).Keys) } }));
        }

        EntityList Dealers(UserEntry asker)
        {
            var list = new EntityList();
            list.Entities.AddRange(Catalog.Users.Values
                .Where(u => u.Privilege == PrivilegeDealer && u.BrokerId == asker.BrokerId)
                .OrderBy(u => u.UserId)
                .Select(u => new EntityListItem { Id = u.UserId, BrokerId = u.BrokerId }));
            return list;
        }

        static string SearchText(CozyServerRequest req)
        {
            return Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>The users of the asker's broker whose name holds the text, as UserSearch gives them.</summary>
        EntityList UserNameSearch(UserEntry asker, string text)
        {
            return UserSearch(asker, u => u.UserName.Contains(text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Every account a user of the broker holds, each once, in id order.</summary>
        IEnumerable<string> BrokerAccounts(string broker)
        {
            return Catalog.Users.Values.Where(u => u.BrokerId == broker).SelectMany(u => u.Accounts).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(a => a).ToList();
        }

        /// <summary>An account's name: that of the client user of its id, else the id.</summary>
        string AccountName(string account)
        {
            return Catalog.Users.TryGetValue(account, out var owner) ? owner.UserName : account;
        }

        UserEntry BrokerUser(UserEntry asker, string userId)
        {
            return Catalog.Users.TryGetValue(userId, out var entry) && entry.BrokerId == asker.BrokerId ? entry : null;
        }

        /// <summary>The user's details as kept (no password), else as users.txt gives them.</summary>
        UserDetails DetailsOf(UserEntry entry)
        {
            lock (_entityLock)
            {
                if (_userDetails.TryGetValue(entry.UserId, out var kept))
                    return ProtoBuf.Serializer.DeepClone(kept);
            }
            var details = UserDetails(entry);
            details.ResetUserSessId();
            if (!entry.Enabled)
                details.Status = "INACTIVE";
            return details;
        }

        /// <summary>
        /// UserDetails of a new user of the asker's broker (none named: the asker's): kept, and the user, enabled,
        /// joins the user master with the password sent (AES under the user id); an id in use is refused.
        /// </summary>
        void AddUser(CozyServerRequest req, UserEntry asker, UserDetails details)
        {
            if (string.IsNullOrWhiteSpace(details.UserId) || Catalog.Users.ContainsKey(details.UserId))
            {
                Refuse(req, "user id " + details.UserId + " is empty or in use");
                return;
            }
            if (string.IsNullOrEmpty(details.BrokerId))
                details.BrokerId = asker.BrokerId;
            if (details.BrokerId != asker.BrokerId)
            {
                Refuse(req, "broker " + details.BrokerId + " is not " + asker.UserId + "'s");
                return;
            }
            var entry = new UserEntry { UserId = details.UserId, Password = string.Empty, Enabled = true };
            Keep(entry, details);
            lock (_entityLock)
                Catalog.Users = new Dictionary<string, UserEntry>(Catalog.Users, StringComparer.OrdinalIgnoreCase) { [entry.UserId] = entry };
            Write("user " + entry.UserId + " added by " + asker.UserId);
            req.End(Trailer(CodeOk, StatusOk));
        }

        /// <summary>
        /// The fields the change sets (a reset or unblock sets only its status and flags) replace the user's
        /// kept ones; a list it carries replaces the kept list.
        /// </summary>
        void ModifyUser(CozyServerRequest req, UserEntry asker, UserDetails change)
        {
            var entry = BrokerUser(asker, change.UserId ?? string.Empty);
            if (entry == null)
            {
                Refuse(req, "no user " + change.UserId);
                return;
            }
            var details = DetailsOf(entry);
            if (change.AcctIds.Count > 0) details.AcctIds.Clear();
            if (change.Products.Count > 0) details.Products.Clear();
            if (change.UserAccessTypes.Count > 0) details.UserAccessTypes.Clear();
            if (change.UserExchDetails.Count > 0) details.UserExchDetails.Clear();
            if (change.UserOrdTypes.Count > 0) details.UserOrdTypes.Clear();
            details = ProtoBuf.Serializer.Deserialize(new ReadOnlyMemory<byte>(Bytes(change)), details);
            Keep(entry, details);
            Write("user " + entry.UserId + " changed by " + asker.UserId);
            req.End(Trailer(CodeOk, StatusOk));
        }

        /// <summary>The user master takes the details' name, place, privilege, role, accounts, products, exchanges and password; the details are kept without it.</summary>
        void Keep(UserEntry entry, UserDetails details)
        {
            lock (_entityLock)
            {
                entry.UserName = details.UserName;
                entry.BrokerId = details.BrokerId;
                entry.Region = details.Region;
                entry.Privilege = details.UserPrivilege;
                entry.Role = details.UserAccessGrp;
                entry.Accounts = details.AcctIds.ToList();
                entry.Products = details.Products.ToList();
                entry.Exchanges = details.UserExchDetails.Select(e => e.ExchSeg).Distinct().ToList();
                if (details.ShouldSerializeLoginPassword())
                    entry.Password = AesGcm256.AES_DECRYPT(details.LoginPassword, details.UserId) ?? entry.Password;
                details.ResetLoginPassword();
                _userDetails[entry.UserId] = details;
            }
        }

        /// <summary>KeyFields user: the user leaves the user master (an investor with the account of its id); not the asker.</summary>
        void DeleteUser(CozyServerRequest req, UserEntry asker, string userId, bool investor)
        {
            var entry = BrokerUser(asker, userId);
            if (entry == null || entry == asker)
            {
                Refuse(req, "user " + userId + " cannot be deleted");
                return;
            }
            lock (_entityLock)
            {
                _userDetails.Remove(entry.UserId);
                var users = new Dictionary<string, UserEntry>(Catalog.Users, StringComparer.OrdinalIgnoreCase);
                users.Remove(entry.UserId);
                Catalog.Users = users;
            }
            if (investor)
                RemoveAccount(asker.BrokerId, entry.UserId);
            Write((investor ? "investor " : "user ") + userId + " deleted by " + asker.UserId);
            req.End(Trailer(CodeOk, StatusOk));
        }

        /// <summary>KeyFields account: no user of the broker holds it any more, and its client user (of its id) is deleted.</summary>
        void DeleteAccount(CozyServerRequest req, UserEntry asker, string account)
        {
            if (!BrokerAccounts(asker.BrokerId).Contains(account, StringComparer.OrdinalIgnoreCase))
            {
                Refuse(req, "no account " + account);
                return;
            }
            RemoveAccount(asker.BrokerId, account);
            lock (_entityLock)
            {
                _userDetails.Remove(account);
                var users = new Dictionary<string, UserEntry>(Catalog.Users, StringComparer.OrdinalIgnoreCase);
                users.Remove(account);
                Catalog.Users = users;
            }
            Write("account " + account + " deleted by " + asker.UserId);
            req.End(Trailer(CodeOk, StatusOk));
        }

        void RemoveAccount(string broker, string account)
        {
            lock (_entityLock)
            {
                foreach (var u in Catalog.Users.Values.Where(u => u.BrokerId == broker))
                {
                    u.Accounts = u.Accounts.Where(a => !a.Equals(account, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (_userDetails.TryGetValue(u.UserId, out var kept))
                        kept.AcctIds.RemoveAll(a => a.Equals(account, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        /// <summary>
        /// KeyFields ids (users or accounts of the broker): their users are enabled. Any unknown id: Invalid Request;
        /// all active already: AlreadyActivated; else ActivationSuccess.
        /// </summary>
        string Activate(UserEntry asker, List<string> ids)
        {
            var accounts = BrokerAccounts(asker.BrokerId);
            if (ids.Count == 0 || ids.Any(id => BrokerUser(asker, id) == null && !accounts.Contains(id, StringComparer.OrdinalIgnoreCase)))
                return StatusInvalidRequest;
            var inactive = ids.Select(id => BrokerUser(asker, id)).Where(u => u != null && !u.Enabled).ToList();
            if (inactive.Count == 0)
                return StatusAlreadyActivated;
            lock (_entityLock)
                inactive.ForEach(u => u.Enabled = true);
            Write("activated " + string.Join(",", inactive.Select(u => u.UserId)) + " by " + asker.UserId);
            return StatusActivated;
        }
    }
}
