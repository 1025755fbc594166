using System;
using System.Collections.Generic;
using System.Text;

using CozyMQFramework;
using OmsProtos;
using ProtoBuf;
using SyreVex;

using static MilaBex.NorenConstants;

namespace MilaBex
{
    /// <summary>
    /// The request layer of the request endpoint. Each method builds its OmsProtos message and
    /// sends it through NorenApiMain under its request key. When the caller gives an OnResponse,
    /// that callback is registered for the key first (so a fast reply finds it) and gets every
    /// reply frame decoded, then the end marker with the server's status trailer; without one the
    /// reply goes to the handler NorenHandlers.cs maps to the key, which tells the notifier.
    /// The echo bytes (a tag or request number as ASCII) come back with every reply.
    /// Methods return false when the request could not be sent. An instance is the plug-ins'
    /// IReqApi.
    /// </summary>
    public partial class ReqBroker : IReqApi
    {
        static NorenApiMain Api => NorenStore.m_NorenApiMain;

        static string UserId => Api?.srcUserId ?? string.Empty;

        static byte[] Echo(string tag)
        {
            return string.IsNullOrEmpty(tag) ? null : Encoding.ASCII.GetBytes(tag);
        }

        /// <summary>
        /// Registers callback (when given) for the replies of key, decoded as TReply, and sends
        /// the message to the endpoint (the request endpoint when none is given).
        /// </summary>
        internal static bool Request<TReply>(string about, string key, IExtensible message, OnResponse callback,
            string echo = null, string endpoint = null) where TReply : IExtensible, new()
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            endpoint = endpoint ?? api._req_endpoint;
            if (callback != null)
                api.RegisterRequest(key, new NorenApiResponse<TReply>(callback), endpoint);
            return api.NorenApi_SendRequest(about, endpoint, key, UFT_Convertor.ProtoSerialize(message), Echo(echo));
        }

        /// <summary>Sends with the handler NorenHandlers.cs maps to the key (the notifier gets the reply).</summary>
        internal static bool Request(string about, string key, IExtensible message, string echo = null, string endpoint = null)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            return api.NorenApi_SendRequest(about, endpoint ?? api._req_endpoint, key, UFT_Convertor.ProtoSerialize(message), Echo(echo));
        }

        /// <summary>A KeyFields message of this user with the given keys.</summary>
        static KeyFields Keys(params string[] keys)
        {
            KeyFields fields = new KeyFields { SrcUserId = UserId };
            foreach (string key in keys)
                fields.Keys.Add(key ?? string.Empty);
            return fields;
        }

        internal static bool Subscribe(string topic, string[] key, CozyDeviceCallback callback = null, string endpoint = null)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            return api.NorenApi_AddSubscription(topic, endpoint ?? api._req_endpoint, key, callback);
        }

        internal static bool Unsubscribe(string topic, string[] key, string endpoint = null)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            return api.NorenApi_RemoveSubscription(topic, endpoint ?? api._req_endpoint, key, true);
        }

        #region Login, logout, passwords

        /// <summary>
        /// Logs the user in. The password goes AES-encrypted with the user id as key (as the
        /// user-management screens send it), the PIN of the second factor as the session OTP. The
        /// reply reaches NorenApiNotify.OnLoginResponse.
        /// </summary>
        public static bool SendLogin(string userId, string password, string pin)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            api.srcUserId = userId ?? string.Empty;

            UserDetails user = new UserDetails
            {
                UserId = userId ?? string.Empty,
                LoginPassword = AesGcm256.AES_ENCRYPT(password ?? string.Empty, userId ?? string.Empty),
                UserSessOtp = pin ?? string.Empty,
            };
            return Request("Login " + userId, NOREN_REQ_LOGIN, user, userId);
        }

        /// <summary>
        /// Asks for a one-time password for the user, proved by a secret the server knows (the
        /// password on the login page, the PAN on the forgot-password page), AES-encrypted as at
        /// login. The reply is a UserAuthKeyResponse.
        /// </summary>
        public static bool SendGetOTP(string userId, string secret, OnResponse callback)
        {
            UserDetails user = new UserDetails
            {
                UserId = userId ?? string.Empty,
                LoginPassword = AesGcm256.AES_ENCRYPT(secret ?? string.Empty, userId ?? string.Empty),
            };
            return Request<UserAuthKeyResponse>("Get OTP " + userId, NOREN_REQ_GET_OTP, user, callback, userId);
        }

        public static bool SendLogout(string userId)
        {
            return Request("Logout " + userId, NOREN_REQ_LOGOUT, Keys(userId), userId);
        }

        /// <summary>Changes the password of userId; both passwords go AES-encrypted with the user id as key.</summary>
        public static bool SendChangePassword(OnResponse callback, string userId, string newPassword, string oldPassword, string source)
        {
            KeyFields fields = Keys(AesGcm256.AES_ENCRYPT(oldPassword ?? string.Empty, userId ?? string.Empty),
                AesGcm256.AES_ENCRYPT(newPassword ?? string.Empty, userId ?? string.Empty), source);
            fields.SrcUserId = userId ?? string.Empty;
            return Request<UserAuthKeyResponse>("Change password " + userId, NOREN_REQ_CHANGE_PASSWORD, fields, callback, userId);
        }

        public static bool SendValidatePassword(OnResponse callback, string userId, string password)
        {
            UserDetails user = new UserDetails
            {
                UserId = userId ?? string.Empty,
                LoginPassword = AesGcm256.AES_ENCRYPT(password ?? string.Empty, userId ?? string.Empty),
            };
            return Request<UserAuthKeyResponse>("Validate password " + userId, NOREN_REQ_VALIDATE_PASSWORD, user, callback, userId);
        }

        /// <summary>Resets a forgotten password; the user proves who he is with PAN and date of birth.</summary>
        public static bool SendResetPassword(OnResponse callback, string userId, string pan, string dateOfBirth)
        {
            UserDetails user = new UserDetails { UserId = userId ?? string.Empty, PanNum = pan ?? string.Empty, Dob = dateOfBirth ?? string.Empty };
            return Request<UserAuthKeyResponse>("Reset password " + userId, NOREN_REQ_RESET_PASSWORD, user, callback, userId);
        }

        /// <summary>Unblocks a user locked out after failed logins; proved with PAN and date of birth.</summary>
        public static bool SendUnblockUser(string userId, string pan, string dateOfBirth, OnResponse callback)
        {
            UserDetails user = new UserDetails { UserId = userId ?? string.Empty, PanNum = pan ?? string.Empty, Dob = dateOfBirth ?? string.Empty };
            return Request<UserAuthKeyResponse>("Unblock user " + userId, NOREN_REQ_UNBLOCK_USER, user, callback, userId);
        }

        /// <summary>A token for a hand-shake with another service (a web page, a partner's site) for the request given; the reply is a UserDetails, the token in UserSessOtp.</summary>
        public static bool GetHandShakeToken(OnResponse callback, string request, string userId)
        {
            string user = string.IsNullOrEmpty(userId) ? UserId : userId;
            KeyFields fields = Keys(request);
            fields.SrcUserId = user;
            return Request<UserDetails>("Hand-shake token", NOREN_REQ_HANDSHAKE_TOKEN, fields, callback, request);
        }

        #endregion

        #region Subscriptions of the request endpoint

        /// <summary>Logins of this user elsewhere (LOGN_MSG, [user]); they reach NorenApiNotify.OnLoginNotify.</summary>
        public static bool AddLoginSubscription()
        {
            return Subscribe(SUB_LOGIN, new[] { UserId });
        }

        public static bool AddLogOutSubscription()
        {
            return Subscribe(SUB_LOGOUT, new[] { UserId });
        }

        /// <summary>Logins of every user (for admins and dealers watching their users).</summary>
        public static bool AddLoginSubscriptionAll()
        {
            return Subscribe(SUB_LOGIN, null);
        }

        public static bool AddLogOutSubscriptionAll()
        {
            return Subscribe(SUB_LOGOUT, null);
        }

        /// <summary>Messages of the broker to the exchange's users, by the user's privilege scope.</summary>
        public static bool AddBrkExchMsgSubscription(UserPrev userPrev)
        {
            return Subscribe(SUB_BROKER_EXCH_MSG, ScopeKey(userPrev));
        }

        public static bool AddAdminMsgSub()
        {
            return Subscribe(SUB_ADMIN_MSG, ScopeKey(Api?.srcUserPrev ?? UserPrev.NONE));
        }

        /// <summary>Alerts of the admin to dealers ("DA") and to this user ("SA", "AA").</summary>
        public static bool AddAdminDealerAlertSub()
        {
            bool ok = Subscribe("DA", new[] { UserId });
            ok &= Subscribe("SA", new[] { UserId });
            return Subscribe("AA", new[] { UserId }) && ok;
        }

        public static bool AddRequestLimitSub()
        {
            return Subscribe(SUB_REQ_LIMIT, new[] { UserId });
        }

        public static bool AddPositinAlertsPushSubscription()
        {
            return Subscribe(SUB_POS_ALERT_PUSH, new[] { UserId });
        }

        public static bool AddPositinAlertsPopSubscription()
        {
            return Subscribe(SUB_POS_ALERT_POP, new[] { UserId });
        }

        /// <summary>Accounts activated after a search (ACCT_ACT), for this user's broker.</summary>
        public static bool AddSearchAndActivateClientSub()
        {
            return Subscribe(SUB_ACCT_ACTIVATE, new[] { Api?.srcBrokerId ?? string.Empty });
        }

        /// <summary>Square-off alerts ("SA") of this user.</summary>
        public static bool AddSqrOffAlertSub()
        {
            return Subscribe("SA", new[] { UserId });
        }

        /// <summary>UI messages (UI_MSG) for this user's privilege; the route drops those meant for other users.</summary>
        public static bool SengUIMsgTypeSub(uint userPrivilege)
        {
            return Subscribe(SUB_UI_MSG, new[] { userPrivilege.ToString() });
        }

        /// <summary>Threshold alerts of this user, decoded as ThresholdData, to the callback.</summary>
        public static bool AddThresholdAlertsSubscription(OnElseMessage callback)
        {
            return Subscribe("THRSHLD", new[] { UserId }, new NorenApiSubscription<ThresholdData>(callback));
        }

        public static bool AddThresholdPosAlertsSubscription(OnElseMessage callback)
        {
            return Subscribe("THRSHLD_POS", new[] { UserId }, new NorenApiSubscription<ThresholdData>(callback));
        }

        /// <summary>The key that scopes a subscription by privilege: user, broker, broker and region, or all.</summary>
        static string[] ScopeKey(UserPrev userPrev)
        {
            NorenApiMain api = Api;
            switch (userPrev)
            {
                case UserPrev.srcADMIN:
                    return null;
                case UserPrev.srcBRANCH:
                    return new[] { api?.srcBrokerId ?? string.Empty };
                case UserPrev.srcREGION:
                case UserPrev.srcGROUP:
                    return new[] { api?.srcBrokerId ?? string.Empty, api?.srcRegion ?? string.Empty };
                default:
                    return new[] { api?.srcBrokerId ?? string.Empty, api?.srcRegion ?? string.Empty, UserId };
            }
        }

        #endregion

        #region Heartbeat

        /// <summary>
        /// Registers this terminal for the server's heartbeat: the server sends a request under
        /// "HB|user" and the terminal answers with its install id, install time and version.
        /// </summary>
        public static bool RegisterHeartBeatPing()
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            string regName = NOREN_REG_HEARTBEAT + "|" + UserId;
            api.RegisterResponse(regName, new HeartBeatCallback(api, regName), api._req_endpoint);
            return api.NorenApi_AddRegistratin(NOREN_REG_HEARTBEAT, api._req_endpoint, regName, true);
        }

        sealed class HeartBeatCallback : CozyServiceCallback
        {
            readonly NorenApiMain m_api;
            readonly string m_regName;

            public HeartBeatCallback(NorenApiMain api, string regName)
            {
                m_api = api;
                m_regName = regName;
            }

            public override void OnMsgNotify()
            {
                if (IsRequest())
                {
                    KeyFields answer = new KeyFields { SrcUserId = m_api.srcUserId };
                    answer.Keys.Add(m_api.m_InstallId);
                    answer.Keys.Add(m_api.m_InstallTime.ToString());
                    answer.Keys.Add(m_api.m_AppVersion);
                    m_api.NorenApi_SendResponse("Heartbeat", m_api._req_endpoint, m_regName, UFT_Convertor.ProtoSerialize(answer), lMsg);
                }
                base.OnMsgNotify();
            }
        }

        #endregion

        #region Start-up requests

        /// <summary>The rights of a role; tag comes back as the echo.</summary>
        public static bool SendRequestToGetRoleInfo(string roleName, string tag, OnResponse callback)
        {
            return Request<RoleData>("Get role " + roleName, NOREN_REQ_GET_ROLE_INFO, Keys(roleName), callback, tag);
        }

        public static bool SendRequestToGetRoleNames(OnResponse callback)
        {
            return Request<KeyFields>("Get role names", NOREN_REQ_GET_ROLE_NAMES, Keys(), callback, NOREN_REQ_GET_ROLE_NAMES);
        }

        /// <summary>A config record (group, name) for this broker; name comes back as the echo.</summary>
        public static bool GetConfigData(OnResponse callback, string name, string group, string data)
        {
            ConfigData config = new ConfigData
            {
                BrokerId = Api?.srcBrokerId ?? string.Empty,
                Name = name ?? string.Empty,
                Group = group ?? string.Empty,
                Data = data ?? string.Empty,
            };
            return Request<ConfigData>("Get config " + name, NOREN_REQ_GET_CONFIG, config, callback, name);
        }

        public static bool SendReqToGetProductsInfo(OnResponse callback)
        {
            return Request<ProductInfo>("Get products", NOREN_REQ_GET_PRODUCTS, Keys(), callback, NOREN_REQ_GET_PRODUCTS);
        }

        /// <summary>The accounts of this user.</summary>
        public static bool SendReqToGetClients(OnResponse callback)
        {
            return Request<EntityList>("Get clients", NOREN_REQ_GET_CLIENTS, Keys(), callback, NOREN_REQ_GET_CLIENTS);
        }

        public static bool SendReqToGetActiveClients(OnResponse callback)
        {
            return Request<EntityList>("Get active clients", NOREN_REQ_GET_ACTIVE_CLIENTS, Keys(), callback, NOREN_REQ_GET_ACTIVE_CLIENTS);
        }

        /// <summary>The accounts of this user with their broker and region.</summary>
        public static bool SendReqToGetClientsWithBrkRegInfo(OnResponse callback)
        {
            return Request<EntityList>("Get clients with broker info", NOREN_REQ_GET_CLIENTS,
                Keys(Api?.srcBrokerId, Api?.srcRegion), callback, NOREN_REQ_GET_CLIENTS);
        }

        /// <summary>The PRO accounts (the broker's own).</summary>
        public static bool GetProAccounts(OnResponse callback)
        {
            return Request<EntityList>("Get PRO accounts", NOREN_REQ_GET_PRO_ACCOUNTS, Keys(Api?.srcBrokerId), callback, NOREN_REQ_GET_PRO_ACCOUNTS);
        }

        /// <summary>The risk profiles; -1 asks for all of them.</summary>
        public static bool SendGetREDProfiles(OnResponse callback, int profileId)
        {
            return Request<RedProfileList>("Get risk profiles", NOREN_REQ_GET_RED_PROFILES, Keys(profileId.ToString()), callback, NOREN_REQ_GET_RED_PROFILES);
        }

        public static bool GetAllRules(OnResponse callback)
        {
            return Request<RedRuleList>("Get risk rules", NOREN_REQ_GET_RED_RULES, Keys(), callback, NOREN_REQ_GET_RED_RULES);
        }

        /// <summary>The users logged in now (their login replies).</summary>
        public static bool GetOnlineUsers(OnResponse callback)
        {
            return Request<LoginResponse>("Get online users", NOREN_REQ_GET_ONLINE_USERS, Keys(), callback, NOREN_REQ_GET_ONLINE_USERS);
        }

        public static bool GetOnlineApiUsers(OnResponse callback)
        {
            return Request<Oauth2Response>("Get online API users", NOREN_REQ_GET_ONLINE_API_USERS, Keys(), callback, NOREN_REQ_GET_ONLINE_API_USERS);
        }

        /// <summary>What the broker asks the user to see after login (a disclaimer page, a check): type and key, for the broker.</summary>
        public static bool GetPostLoginChkInfo(OnResponse callback, string brokerId, string checkType, string key)
        {
            ConfigData config = new ConfigData
            {
                BrokerId = string.IsNullOrEmpty(brokerId) ? Api?.srcBrokerId ?? string.Empty : brokerId,
                Group = checkType ?? string.Empty,
                Name = key ?? string.Empty,
            };
            return Request<UserDataStore>("Post-login check " + checkType, NOREN_REQ_POST_LOGIN_CHECK, config, callback, brokerId);
        }

        /// <summary>Asks the server which brokers are online; the reply reaches the request handlers of the key.</summary>
        public static bool CheckIfBrokersAreOnline(bool bShowStatus)
        {
            return Request("Brokers online", NOREN_REQ_BROKERS_ONLINE, Keys(bShowStatus.ToString()));
        }

        #endregion

        #region Scrips

        /// <summary>The scrips of an exchange changed since the snapshot time (0: all); the exchange comes back as the echo.</summary>
        public static bool Send_GetScripsRequest(OnResponse callback, string exchange, ulong snapshot)
        {
            return Request<Scripdetails>("Get scrips " + exchange, NOREN_REQ_GET_SCRIPS, Keys(exchange, snapshot.ToString()), callback, exchange);
        }

        /// <summary>The auction scrips (smGtInf:AU).</summary>
        public static bool Send_GetAuctionScrips(OnResponse callback)
        {
            return Request<Scripdetails>("Get auction scrips", NOREN_REQ_GET_AU_SCRIPS, Keys(), callback, NOREN_REQ_GET_AU_SCRIPS);
        }

        /// <summary>
        /// The details of one scrip; with bSubscribe the scrip's touchline is subscribed too. tag
        /// comes back as the echo ("exchange|token" when none is given).
        /// </summary>
        public static bool Send_GetScripsInfoRequest(OnResponse callback, string exchange, string token, bool bSubscribe = false, string tag = "")
        {
            GetScripInfo info = new GetScripInfo { ExchSeg = exchange ?? string.Empty, Token = token ?? string.Empty };
            bool sent = Request<Scripdetails>("Get scrip info " + exchange + "|" + token, NOREN_REQ_GET_SCRIP_INFO, info, callback,
                string.IsNullOrEmpty(tag) ? exchange + "|" + token : tag);
            if (sent && bSubscribe)
                FeedBroker.SubscribeFor_MW_Update(exchange, token, false);
            return sent;
        }

        #endregion

        #region Orders, trades, positions

        /// <summary>
        /// The orders of this user after orderId (0: all of today's). reqNo is handed to
        /// setReqNumber first and comes back as the echo.
        /// </summary>
        public static bool Send_Order_RecoveryReq(OnResponse callback, int reqNo, Action<int> setReqNumber, ulong orderId)
        {
            setReqNumber?.Invoke(reqNo);
            return Request<SafBroadcastParams>("Order recovery", NOREN_REQ_ORDER_RECOVERY, Keys(orderId.ToString()), callback, reqNo.ToString());
        }

        public static bool Send_Trade_RecoveryReq(OnResponse callback, int reqNo, Action<int> setReqNumber, ulong tradeId)
        {
            setReqNumber?.Invoke(reqNo);
            return Request<SafBroadcastParams>("Trade recovery", NOREN_REQ_TRADE_RECOVERY, Keys(tradeId.ToString()), callback, reqNo.ToString());
        }

        /// <summary>The OFS orders of this user; the reply reaches NorenApiNotify.OnOFSOrderRecovery.</summary>
        public static bool Send_OFSOrder_RecoveryReq()
        {
            return Request("OFS order recovery", NOREN_REQ_OFS_ORDER_RECOVERY, Keys(), NOREN_REQ_OFS_ORDER_RECOVERY);
        }

        /// <summary>The history of one order (its updates as SafBroadcastParams).</summary>
        public static bool SendGetOrdHistory(OnResponse callback, string orderNum, string tag = null)
        {
            return Request<SafBroadcastParams>("Order history " + orderNum, NOREN_REQ_ORDER_HISTORY, Keys(orderNum), callback, tag ?? orderNum);
        }

        /// <summary>
        /// The positions of an account (bRefresh: recomputed now), filtered by exchange and
        /// product when given; the echo is "account|source|reqNo", as the readers split it.
        /// </summary>
        public static bool SendGetPositionsInt(OnResponse callback, string accountId, bool bRefresh, string source, string reqNo, string exchange = null, string product = null)
        {
            return Request<GetPositions>("Positions of " + accountId, NOREN_REQ_GETPOSITIONS_CLIENT_INT,
                Keys(accountId, bRefresh.ToString(), exchange, product), callback, accountId + "|" + source + "|" + reqNo);
        }

        /// <summary>The positions of the users under an entity (exchange or account), for a product; echo "entity|source|reqNo".</summary>
        public static bool SendGetUserPositionsInt(OnResponse callback, string entity, string product, string source, string reqNo)
        {
            return Request<GetPositions>("User positions of " + entity, NOREN_REQ_GETPOSITIONS_USER_INT,
                Keys(entity, product), callback, entity + "|" + source + "|" + reqNo);
        }

        /// <summary>Every position under the entity given; echo "message|source|reqNo".</summary>
        public static bool SendGetAllPositionsInt(OnResponse callback, string entity, string source, string reqNo, string message = "")
        {
            return Request<GetPositions>("All positions " + message, NOREN_REQ_GETALLPOSITIONS_INT, Keys(entity), callback, message + "|" + source + "|" + reqNo);
        }

        /// <summary>Every position of this user that the filter given matches (exchange, product, changed since UpdateTime); echo "message|source|reqNo".</summary>
        public static bool SendGetAllPositionsInt(OnResponse callback, GetAllPositions filter, string source, string reqNo, string message = "")
        {
            return Request<GetPositions>("All positions " + message, NOREN_REQ_GETALLPOSITIONS_INT, filter, callback, message + "|" + source + "|" + reqNo);
        }

        public static bool SendGetPositionsForDealerInt(OnResponse callback, string accountId, bool bRefresh, string source, string reqNo)
        {
            return Request<GetPositions>("Dealer positions of " + accountId, NOREN_REQ_GETPOSITIONS_USER_INT,
                Keys(accountId, bRefresh.ToString()), callback, accountId + "|" + source + "|" + reqNo);
        }

        /// <summary>The day-session positions of a scrip (slpmGtPosDS); term names the session.</summary>
        public static bool SendGetDSPositions(OnResponse callback, string exchange, string token, string term)
        {
            return Request<GetPositions>("DS positions " + exchange + "|" + token, NOREN_REQ_GET_DS_POSITIONS, Keys(exchange, token, term), callback, term);
        }

        public static bool SendGetDealerDCSPosition(OnResponse callback, string reqNo)
        {
            return Request<GetPositions>("Dealer net positions", NOREN_REQ_GET_DLR_NET_POSITIONS, Keys(), callback, reqNo);
        }

        /// <summary>The holdings of an account (MTF: margin-funded ones); the account comes back as the echo.</summary>
        public static bool SendGetHoldings(OnResponse callback, string accountId, bool bMTF, bool bRefresh)
        {
            GetHoldingInfo info = new GetHoldingInfo { AcctId = accountId ?? string.Empty, SrcUserId = UserId, Product = bMTF ? "MTF" : string.Empty };
            return Request<HoldingInfoParam>("Holdings of " + accountId, NOREN_REQ_GET_HOLDINGS, info, callback, accountId);
        }

        /// <summary>The holdings of an investor's account; "account|reqNo" comes back as the echo, as the readers split it.</summary>
        public static bool SendGetHoldingsforInvestor(OnResponse callback, string accountId, string reqNo)
        {
            GetHoldingInfo info = new GetHoldingInfo { AcctId = accountId ?? string.Empty, SrcUserId = UserId };
            return Request<HoldingInfoParam>("Holdings of investor " + accountId, NOREN_REQ_GET_HOLDINGS, info, callback, accountId + "|" + reqNo);
        }

        /// <summary>The margin an order would need.</summary>
        public static bool SendGetOrderMargin(OnResponse callback, OrderMargin orderMargin, string tag)
        {
            return Request<OrderMarginAck>("Order margin", NOREN_REQ_GET_ORDER_MARGIN, orderMargin, callback, tag);
        }

        /// <summary>The limits of an entity at every level (RedParam per level).</summary>
        public static bool RequestClientLimitsAllLvl(OnResponse callback, RedGetParamInput input, string tag, bool bAllLevels)
        {
            return Request<RedParam>("Limits of " + input?.EntityId, bAllLevels ? NOREN_REQ_GET_LIMITS_ALL_LVL : NOREN_REQ_GET_LIMITS_LVL,
                input, callback, tag);
        }

        #endregion

        #region Users, accounts, brokers

        public static bool SendGetUserDetails(OnResponse callback, string userId, string reqType)
        {
            return Request<UserDetails>("User details " + userId, NOREN_REQ_GET_USER_DETAILS, Keys(userId), callback, reqType);
        }

        public static bool SendAddUser(UserDetails user, OnResponse callback)
        {
            return Request<UserDetails>("Add user " + user?.UserId, NOREN_REQ_ADD_USER, user, callback, user?.UserId);
        }

        public static bool SendModifyUser(OnResponse callback, UserDetails user, string reqType)
        {
            return Request<UserDetails>("Modify user " + user?.UserId, NOREN_REQ_MODIFY_USER, user, callback, reqType);
        }

        public static bool SendDeleteUser(OnResponse callback, string userId)
        {
            return Request<KeyFields>("Delete user " + userId, NOREN_REQ_DELETE_USER, Keys(userId), callback, userId);
        }

        public static bool SendModifyInvestor(OnResponse callback, InvestorDetails investor, string reqType)
        {
            return Request<InvestorDetails>("Modify investor", NOREN_REQ_MODIFY_INVESTOR, investor, callback, reqType);
        }

        public static bool SendDeleteInvestor(OnResponse callback, string userId)
        {
            return Request<KeyFields>("Delete investor " + userId, NOREN_REQ_DELETE_INVESTOR, Keys(userId), callback, userId);
        }

        public static bool SendDeleteAccount(OnResponse callback, string accountId)
        {
            return Request<KeyFields>("Delete account " + accountId, NOREN_REQ_DELETE_ACCOUNT, Keys(accountId), callback, accountId);
        }

        /// <summary>Activates the accounts listed.</summary>
        public static bool SendActivateAccounts(OnResponse callback, List<string> accountIds)
        {
            return Request<ActivateEntResp>("Activate accounts", NOREN_REQ_ACTIVATE_ACCOUNT, Keys(accountIds?.ToArray() ?? Array.Empty<string>()), callback);
        }

        public static bool SendGetBrokers(OnResponse callback)
        {
            return Request<KeyFields>("Get brokers", NOREN_REQ_GET_BROKERS, Keys(), callback, NOREN_REQ_GET_BROKERS);
        }

        public static bool SendGetDealers(OnResponse callback)
        {
            return Request<EntityList>("Get dealers", NOREN_REQ_GET_DEALERS, Keys(), callback, NOREN_REQ_GET_DEALERS);
        }

        /// <summary>The regions of a broker; the broker comes back as the echo.</summary>
        public static bool SendGetRegions(OnResponse callback, string brokerId)
        {
            return Request<KeyFields>("Get regions " + brokerId, NOREN_REQ_GET_REGIONS, Keys(brokerId), callback, brokerId);
        }

        /// <summary>The account details, for the plug-ins (IReqApi); tag comes back as the echo.</summary>
        public bool SendGetAccountDetails(OnResponse callback, string accountId, string tag)
        {
            return Request<ClientDetails>("Account details " + accountId, NOREN_REQ_GET_ACCOUNT_DETAILS, Keys(accountId), callback, tag);
        }

        public bool SendEntitySearchUserName(OnResponse callback, string text)
        {
            return Request<EntityList>("Search user name " + text, "crEtSrch:D:N", Keys(text), callback, text);
        }

        public bool SendEntitySearchUserId(OnResponse callback, string text)
        {
            return Request<EntityList>("Search user id " + text, "crEtSrch:D:I", Keys(text), callback, text);
        }

        public bool SendEntitySearchAccountName(OnResponse callback, string text)
        {
            return Request<EntityList>("Search account name " + text, "crEtSrch:A:N", Keys(text), callback, text);
        }

        public bool SendEntitySearchAccountId(OnResponse callback, string text)
        {
            return Request<EntityList>("Search account id " + text, "crEtSrch:A:I", Keys(text), callback, text);
        }

        #endregion

        #region Risk

        public static bool SendGetExclusionList(OnResponse callback, string exchange)
        {
            return Request<RedExclutionList>("Square-off exclusion list " + exchange, NOREN_REQ_GET_EXCLUSION_LIST, Keys(exchange), callback, exchange);
        }

        public static bool SendUpdateExclusionList(OnResponse callback, string exchange, List<string> entityIds)
        {
            RedExclutionList list = new RedExclutionList();
            if (entityIds != null)
                list.EntityIds.AddRange(entityIds);
            return Request<KeyFields>("Update exclusion list " + exchange, NOREN_REQ_UPDATE_EXCLUSION_LIST, list, callback, exchange);
        }

        /// <summary>The risk blocks of a type (ALL, SQROFF, NSQROFF); tag comes back as the echo.</summary>
        public static bool SendReq_GetRedBlockList(OnResponse callback, string blockType, object tag)
        {
            return Request<BlockCriteria>("Risk blocks " + blockType, NOREN_REQ_GET_RED_BLOCKS, Keys(blockType), callback, tag?.ToString());
        }

        public static bool SendViewRiskBlock(OnResponse callback, BlockCriteria block)
        {
            return Request<BlockCriteria>("View risk block", NOREN_REQ_VIEW_RED_BLOCK, block, callback);
        }

        public static bool SendReq_GetMarketStatus(OnResponse callback)
        {
            return Request<MarketStatusMsg>("Market status", NOREN_REQ_GET_EXCH_STATUS, Keys(), callback, NOREN_REQ_GET_EXCH_STATUS);
        }

        #endregion
    }
}
