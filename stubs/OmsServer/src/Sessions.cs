// Stand-in for the trading servers (stubs/OmsServer): login and logout (told to the LOGN_MSG and
// LOGT_MSG subscribers), the password check of a locked terminal, and the start-up requests of the terminal (role info, products, clients,
// config data, online users, risk profiles and rules, scrips per exchange, the earlier authenticator
// key), answered from the data files. Own code.
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        // The request keys the API layer (MilaBex NorenConstants) sends them under.
        public const string KeyLogin = "crAuthUsr";
        public const string KeyLogout = "crLgOutUsr";
        public const string KeyValidatePassword = "crValUsrPwd";
        public const string KeyRoleInfo = "crRlsGt";
        public const string KeyRoleNames = "crRlsGtKys";
        public const string KeyProducts = "slPrdGtLst";
        public const string KeyClients = "crGtClis";
        public const string KeyActiveClients = "crActGtClis";
        public const string KeyProClients = "crGtProClis";
        public const string KeyRedProfiles = "crGtProflst";
        public const string KeyRedRules = "crGtrulslst";
        public const string KeyConfigData = "cfgGetGroup";
        public const string KeyPostLoginCheck = "crGtPstLgnChk";
        public const string KeyOnlineUsers = "crGtOnlnUsrs";
        public const string KeyScrips = "smGtScrps";
        public const string KeyScripInfo = "smGtInf";
        public const string KeyAuctionScrips = "smGtInf:AU";
        public const string KeyPrevQR = "crGtPrvQr";

        public const string TopicLogin = "LOGN_MSG";
        public const string TopicLogout = "LOGT_MSG";

        public const string StatusBadLogin = "INVALID USER ID OR PASSWORD";
        public const string StatusInactive = "USER IS INACTIVE";

        /// <summary>When the scrip file was read: the scrips have not changed since.</summary>
        ulong _scripTime;

        void AddSessionHandlers()
        {
            _handlers[KeyLogin] = Login;
            _handlers[KeyLogout] = Logout;
            _handlers[KeyValidatePassword] = ValidatePassword;
            _handlers[KeyRoleInfo] = RoleInfo;
            _handlers[KeyRoleNames] = req => WithUser(req, user => Answer(req, new[] { RoleNames(user) }));
            _handlers[KeyProducts] = req => WithUser(req, user => Answer(req, Catalog.Products.Where(p => user.Products.Contains(p.Product)).Select(ProductInfo)));
            _handlers[KeyClients] = req => WithUser(req, user => Answer(req, new[] { Clients(user, user.Accounts) }));
            _handlers[KeyActiveClients] = req => WithUser(req, user => Answer(req, new[] { Clients(user, user.Accounts.Where(IsActiveAccount)) }));
            _handlers[KeyProClients] = req => WithUser(req, user => Answer(req, new[] { Clients(user, user.Accounts.Where(a => !Catalog.Users.ContainsKey(a))) }));
            // The risk profiles of data/profiles.txt (LimitsService.cs); no risk rules are kept here: the answer is the empty list.
            _handlers[KeyRedProfiles] = RiskProfileNames;
            _handlers[KeyRedRules] = req => WithUser(req, user => Answer(req, Array.Empty<RedRuleList>()));
            _handlers[KeyConfigData] = ConfigData;
            _handlers[KeyPostLoginCheck] = PostLoginCheck;
            _handlers[KeyOnlineUsers] = req => WithUser(req, user => Answer(req, OnlineUsers(user)));
            _handlers[KeyScrips] = Scrips;
            _handlers[KeyScripInfo] = ScripInfo;
            _handlers[KeyAuctionScrips] = req => WithUser(req, user => Answer(req, Array.Empty<Scripdetails>()));
            _handlers[KeyPrevQR] = PrevQR;
        }

        /// <summary>
        /// UserDetails with the user id and the password AES-encrypted under the user id. A wrong
        /// password or an unknown user gets a LoginResponse with the refusal as ReqStatus and the
        /// trailer 1; a good one the user's details, and this connection is then that user's.
        /// </summary>
        void Login(CozyServerRequest req)
        {
            var p = Read<UserDetails>(req);
            Catalog.Users.TryGetValue(p.UserId ?? string.Empty, out var user);
            string password = AesGcm256.AES_DECRYPT(p.LoginPassword, p.UserId ?? string.Empty);
            var reply = new LoginResponse { UserId = p.UserId ?? string.Empty, NorenTimeStamp = (long)OrderStore.Now() };
            if (user == null || password == null || user.Password != password)
                reply.ReqStatus = StatusBadLogin;
            else if (!user.Enabled)
                reply.ReqStatus = StatusInactive;
            else
            {
                reply.ReqStatus = StatusOk;
                reply.UserId = user.UserId;
                reply.UserPrivilege = user.Privilege;
                reply.AccessType = "UFT";
                reply.Userdetails = UserDetails(user);
                reply.UserSessId = reply.Userdetails.UserSessId;
                req.Client.Tag = user;
                _loggedIn[user.UserId] = user;
                KeepSession(req.Client, user, reply);
            }
            Write("login " + reply.UserId + ": " + reply.ReqStatus);
            req.Respond(Bytes(reply));
            req.End(reply.ReqStatus == StatusOk ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, reply.ReqStatus));
            if (reply.ReqStatus == StatusOk)
                Notify(TopicLogin, reply);
        }

        /// <summary>
        /// UserDetails with the user id and the password AES-encrypted under the user id, as the
        /// login sends them (the terminal's unlock): a UserAuthKeyResponse, ReqStatus Ok for the
        /// password of the user logged in on this connection; a wrong password, or another user,
        /// gets the login's refusal as ReqStatus and the trailer 1.
        /// </summary>
        void ValidatePassword(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<UserDetails>(req);
                string password = AesGcm256.AES_DECRYPT(p.LoginPassword, p.UserId ?? string.Empty);
                bool right = user.UserId.Equals(p.UserId, StringComparison.OrdinalIgnoreCase) && user.Password == password;
                var reply = new UserAuthKeyResponse { ReqStatus = right ? StatusOk : StatusBadLogin };
                Write("password check " + p.UserId + ": " + reply.ReqStatus);
                req.Respond(Bytes(reply));
                req.End(right ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, reply.ReqStatus));
            });
        }

        /// <summary>KeyFields (user): ends the user's session on this connection; the answer is the end marker only.</summary>
        void Logout(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                _loggedIn.TryRemove(user.UserId, out _);
                req.Client.Tag = null;
                req.End(Trailer(CodeOk, StatusOk));
                Notify(TopicLogout, new LoginResponse { UserId = user.UserId, ReqStatus = StatusOk, NorenTimeStamp = (long)OrderStore.Now() });
            });
        }

        /// <summary>Tells the subscribers of [topic, user] (or of [topic], all users) of a login or logout.</summary>
        void Notify(string topic, LoginResponse login)
        {
            _server?.Publish(new[] { topic, login.UserId }, Bytes(login));
        }

        static UserDetails UserDetails(UserEntry user)
        {
            var details = new UserDetails
            {
                UserId = user.UserId,
                UserName = user.UserName,
                BrokerId = user.BrokerId,
                Region = user.Region,
                UserPrivilege = user.Privilege,
                UserAccessGrp = user.Role,
                Status = "ACTIVE",
                UserSessId = Guid.NewGuid().ToString("N"),
                DisplayPrecision = 2,
            };
            details.AcctIds.AddRange(user.Accounts);
            details.Products.AddRange(user.Products);
            details.UserOrdTypes.AddRange(new[] { "LMT", "MKT", "SL-LMT", "SL-MKT" });
            foreach (string exch in user.Exchanges)
                details.UserExchDetails.Add(new UserExchDetails { ExchSeg = exch, Enable = "Y", ExchUserId = user.UserId });
            return details;
        }

        /// <summary>The items of the role asked for (KeyFields: role name); a user may ask for its own role, an admin for any.</summary>
        void RoleInfo(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string role = Read<KeyFields>(req).Keys.FirstOrDefault();
                if (string.IsNullOrEmpty(role))
                    role = user.Role;
                if (!Catalog.Roles.TryGetValue(role, out var items) || (!role.Equals(user.Role, StringComparison.OrdinalIgnoreCase) && !IsAdmin(user)))
                {
                    Refuse(req, "role " + role + " not found");
                    return;
                }
                var data = new RoleData { RoleName = role };
                data.RoleItems.AddRange(items.Select(i => new RoleItem { Item = i }));
                Answer(req, new[] { data });
            });
        }

        KeyFields RoleNames(UserEntry user)
        {
            var keys = new KeyFields { SrcUserId = user.UserId };
            keys.Keys.AddRange(IsAdmin(user) ? Catalog.Roles.Keys.OrderBy(r => r) : new[] { user.Role });
            return keys;
        }

        static bool IsAdmin(UserEntry user)
        {
            return user.Privilege == 1;
        }

        static ProductInfo ProductInfo(ProductEntry product)
        {
            var info = new ProductInfo { Product = product.Product, Alias = product.Alias };
            info.ExchSegs.AddRange(product.Exchanges);
            return info;
        }

        /// <summary>An account is active unless it is a user of users.txt that is not enabled.</summary>
        bool IsActiveAccount(string acct)
        {
            return !Catalog.Users.TryGetValue(acct, out var owner) || owner.Enabled;
        }

        /// <summary>The accounts given, as one EntityList; an account that is a client user carries its name, region and exchanges.</summary>
        EntityList Clients(UserEntry user, IEnumerable<string> accounts)
        {
            var list = new EntityList();
            foreach (string acct in accounts)
            {
                Catalog.Users.TryGetValue(acct, out var owner);
                var item = new EntityListItem
                {
                    Id = acct,
                    Name = owner?.UserName ?? acct,
                    BrokerId = user.BrokerId,
                    Region = owner?.Region ?? user.Region,
                    UserPrivilege = 5,
                };
                foreach (string exch in owner?.Exchanges ?? user.Exchanges)
                    item.ActExchDetails.Add(new ActExchDetails { ExchSeg = exch, ParticId = string.Empty });
                list.Entities.Add(item);
            }
            return list;
        }

        /// <summary>
        /// ConfigData (group, name): the entries of config.txt in that group; when the name is one
        /// of them, only that one. A group with no entries gives the empty list.
        /// </summary>
        void ConfigData(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                Answer(req, ConfigEntries(Read<ConfigData>(req)).Select(c => new ConfigData { BrokerId = user.BrokerId, Group = c.Group, Name = c.Name, Data = c.Data }));
            });
        }

        /// <summary>The post-login check asks as ConfigData does; the client reads each entry as a UserDataStore.</summary>
        void PostLoginCheck(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                Answer(req, ConfigEntries(Read<ConfigData>(req)).Select(c => new UserDataStore { Name = c.Name, Data = c.Data }));
            });
        }

        /// <summary>The config entries of the asked group: only the asked name where the group has it.</summary>
        List<ConfigEntry> ConfigEntries(ConfigData ask)
        {
            var entries = Catalog.Config.Where(c => c.Group == ask.Group).ToList();
            if (entries.Any(c => c.Name == ask.Name))
                entries = entries.Where(c => c.Name == ask.Name).ToList();
            return entries;
        }

        /// <summary>The users of the asker's broker logged in now, one LoginResponse each, with their details (OnlineSessions.cs).</summary>
        IEnumerable<LoginResponse> OnlineUsers(UserEntry asker)
        {
            return _loggedIn.Values.Where(u => u.BrokerId == asker.BrokerId).OrderBy(u => u.UserId)
                .Select(u => new LoginResponse { UserId = u.UserId, ReqStatus = StatusOk, UserPrivilege = u.Privilege, AccessType = "UFT", Userdetails = SessionDetails(u) })
                .ToList();
        }

        /// <summary>
        /// KeyFields (exchange, snapshot time): the exchange's scrips changed after the snapshot
        /// (0: all), one Scripdetails each. The exchange must be enabled for the user.
        /// </summary>
        void Scrips(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string exch = keys.FirstOrDefault() ?? string.Empty;
                ulong.TryParse(keys.Skip(1).FirstOrDefault(), out ulong snapshot);
                if (!user.Exchanges.Contains(exch))
                {
                    Refuse(req, "exchange " + exch + " is not enabled for " + user.UserId);
                    return;
                }
                var changed = snapshot < _scripTime ? Catalog.Scrips.Where(s => s.Exchange == exch) : Enumerable.Empty<ScripEntry>();
                Answer(req, changed.Select(s => new Scripdetails { ExchSeg = s.Exchange, Token = s.Token, Scripupdate = ScripUpdate(s, _scripTime) }));
            });
        }

        /// <summary>GetScripInfo (exchange, token): the scrip with its quote.</summary>
        void ScripInfo(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var ask = Read<GetScripInfo>(req);
                var scrip = Catalog.FindScrip(ask.ExchSeg, ask.Token);
                if (scrip == null)
                {
                    Refuse(req, "scrip " + ask.ExchSeg + "|" + ask.Token + " not found");
                    return;
                }
                var quote = Quote(scrip, true);
                quote.Impvol = ImpliedVolatility(scrip);
                Answer(req, new[] { quote });
            });
        }

        /// <summary>
        /// KeyFields (user): the QR value (an otpauth URI) of the authenticator key the user was
        /// given before (users.txt AuthKey) as Keys[0]; a user without one gets the empty list. A
        /// user asks for its own.
        /// </summary>
        void PrevQR(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string asked = Read<KeyFields>(req).Keys.FirstOrDefault();
                if (!string.IsNullOrEmpty(asked) && !asked.Equals(user.UserId, StringComparison.OrdinalIgnoreCase))
                {
                    Refuse(req, "user " + asked + " is not " + user.UserId);
                    return;
                }
                var keys = new KeyFields { SrcUserId = user.UserId };
                keys.Keys.Add("otpauth://totp/" + user.BrokerId + ":" + user.UserId + "?secret=" + user.AuthKey + "&issuer=" + user.BrokerId);
                Answer(req, string.IsNullOrEmpty(user.AuthKey) ? Array.Empty<KeyFields>() : new[] { keys });
            });
        }
    }
}
