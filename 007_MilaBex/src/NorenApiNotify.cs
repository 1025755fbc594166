/*
 * Declares the callbacks through which the API layer hands server replies and server pushes to the
 * application. The class is abstract and every body is empty, so the application subclasses it and
 * overrides only the events it handles; an override need not call base. NorenApiMain takes one
 * instance in its constructor and gives it to each endpoint's NorenDeviceCb. SetupNewConnection
 * passes that same instance to every further connection, so one object receives the events of all
 * connections and endpoints. Reply methods carry an end-of-response flag and the request's echo
 * bytes, while push methods carry the subscription key instead.
 */
using CozyMQSpace.Core.Utils;
using OmsProtos;

namespace MilaBex
{
    /// <summary>
    /// What the API layer tells the application. The reply handlers (NorenApiCalbacks.cs and the
    /// account, user and search handlers) call one method per reply frame: the decoded object
    /// with isEndOfResponse false, then once null with isEndOfResponse true, echoBack being the
    /// echo bytes of the request and payload the raw frame (for the end marker: the server's
    /// status trailer, see NorenUtils.CheckForErrCode). The push routes of NorenHandlers.cs call
    /// the methods that take the subscription key. Every method does nothing here; the
    /// application overrides the ones it needs.
    /// </summary>
    public abstract class NorenApiNotify
    {
        #region Replies

        /// <summary>
        /// The end-of-response call passes a null response, so an override must test
        /// isEndOfResponse before reading response. echoBack and payload default to null, so an
        /// override should also accept null for both.
        /// </summary>
        public virtual void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// OnPlaceOrderResponse, OnAutoSquareOff and OnPreAutoSquareOff all receive an OrderAck, so
        /// the object alone does not tell which request it answers; the method that was called
        /// does.
        /// </summary>
        public virtual void OnPlaceOrderResponse(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAutoSquareOff(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnPreAutoSquareOff(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The redistribution-profile family (RedParam, RedProfileList, Profile, RedRuleList) each
        /// has its own reply type, unlike the position and basket replies that share one.
        /// </summary>
        public virtual void OnGetClientsLimitsLvl(RedParam response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnRedProfilesResponse(RedProfileList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The net, DS and dealer position replies share GetPositions. The echo bytes given with
        /// the request let one override that serves all three match each reply to its request.
        /// </summary>
        public virtual void OnGetPositionResponse(GetPositions response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetDSPositionResponse(GetPositions response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetDlrNetPositionResponse(GetPositions response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnRedGetProfileInfo(Profile response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnRedGetAllRules(RedRuleList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// Order history and the three recovery replies share SafBroadcastParams with the pushed
        /// order updates below. Code shared between them has to note that replies end with a null
        /// object and an end flag, while pushes carry a subscription key.
        /// </summary>
        public virtual void OnGetOrderHistory(SafBroadcastParams response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnOrderRecovery(SafBroadcastParams response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnTradeRecovery(SafBroadcastParams response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnOFSOrderRecovery(SafBroadcastParams response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetClientsResponse(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAllProducts(ProductInfo response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// Scrip search and AU scrip info both decode to Scripdetails. The pushed AU scrip update
        /// further down arrives undecoded as a Msg instead.
        /// </summary>
        public virtual void OnGetScripsResponse(Scripdetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAuScripsInfo(Scripdetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// Change, validate and reset password share UserAuthKeyResponse, so the method that was
        /// called tells which operation the answer belongs to.
        /// </summary>
        public virtual void OnChangePassword(UserAuthKeyResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnPasswordValidate(UserAuthKeyResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnResetPassword(UserAuthKeyResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The exclusion list is fetched as RedExclutionList, but its update answer is only a
        /// KeyFields.
        /// </summary>
        public virtual void OnGetExclusionList(RedExclutionList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// KeyFields is the common answer of the update, unblock and basket-list calls. An override
        /// reads only the fields that its own request fills in.
        /// </summary>
        public virtual void OnUpdateExclusionList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnUnblockAutoSquareOff(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetMarginBasketList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAllowedBasketList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetRestrictedBasketList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAssignedMarginBasketForProfile(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAssignedAllowedBasketForProfile(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAssignedRestrictedBasketForProfile(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAssignMarginBasket(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAssignAllowedBasket(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAssignRestrictedBasket(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The detail of a margin, restricted or allowed basket comes as a ScripBasket, while the
        /// lists and profile assignments of the same baskets above come as KeyFields.
        /// </summary>
        public virtual void OnGetMarginBasketInfo(ScripBasket response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetRestrictedBasketInfo(ScripBasket response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAllowedBasketInfo(ScripBasket response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetMarginBasketProfileList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetRestrictedBasketProfileList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAllowedBasketProfileList(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The risk block list and a single risk block view share BlockCriteria.
        /// </summary>
        public virtual void OnGetRiskBlockList(BlockCriteria response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnViewRiskBlock(BlockCriteria response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetBrokers(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetDealers(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetRegions(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// Add, modify and get of a user return the full UserDetails, while delete returns only
        /// KeyFields; the account and investor groups below follow the same split.
        /// </summary>
        public virtual void OnAddUser(UserDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnModifyUser(UserDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnDeleteUser(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetUserDetails(UserDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAddAccount(ClientDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnModifyAccount(ClientDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnDeleteAccount(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAccountDetails(ClientDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnAddInvestor(InvestorDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnModifyInvestor(InvestorDetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnDeleteInvestor(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The order margin answer has its own type, OrderMarginAck, distinct from the OrderAck of
        /// placing an order.
        /// </summary>
        public virtual void OnGetOrderMargin(OrderMarginAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The four entity searches, by user name, user id, account name and account id, share
        /// EntityList with the client, dealer and assigned-user replies.
        /// </summary>
        public virtual void OnEntitySearchUserName(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnEntitySearchUserId(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnEntitySearchAccountName(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnEntitySearchAccountId(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAssignedUserResponse(EntityList response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetAllRoles(KeyFields response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnGetRoleInfo(RoleData response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// The exchange status reply and the pushed status update further down share
        /// MarketStatusMsg. Only the push also gets the subscription key and the raw Msg.
        /// </summary>
        public virtual void OnGetExchStatusResponse(MarketStatusMsg response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        public virtual void OnActivateAccount(ActivateEntResp response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }
        /// <summary>
        /// Holdings come as HoldingInfoParam; no push method of this class carries that type.
        /// </summary>
        public virtual void OnGetHoldingsResponse(HoldingInfoParam response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null) { }

        #endregion

        #region Pushed messages

        /// <summary>Market feed ("B"/"MARKETFEED"); the payload is handed over undecoded.</summary>
        public virtual void OnFeedUpdate(Msg feed, bool isRequested, byte[] echoBack) { }

        /// <summary>
        /// Takes the same parameters as OnFeedUpdate: an isRequested flag and echo bytes rather
        /// than a subscription key.
        /// </summary>
        public virtual void OnIVFeedUpdate(Msg ivFeed, bool isRequested, byte[] echoBack) { }

        /// <summary>Touchline ("T"), undecoded.</summary>
        public virtual void OnTLFeedUpdate(Msg tlFeed, string[] subscriptionKey) { }

        /// <summary>Depth ("D"), undecoded.</summary>
        public virtual void OnTLDepthUpdate(Msg depth, string[] subscriptionKey) { }

        /// <summary>
        /// The scrip arrives undecoded as a Msg, so an override decodes it itself.
        /// </summary>
        public virtual void OnAUScripUpdate(Msg scrip, string[] subscriptionKey) { }

        /// <summary>
        /// Gets both the decoded exchange message and the raw Msg it came from.
        /// </summary>
        public virtual void OnExchMsgReceived(ExchangeBcstMsg message, string[] subscriptionKey, Msg payload) { }

        /// <summary>
        /// Like the exchange message push, it gets both the decoded status and the raw Msg.
        /// </summary>
        public virtual void OnExchStatusUpdate(MarketStatusMsg status, string[] subscriptionKey, Msg payload) { }

        /// <summary>
        /// Pushed order updates and the recovery replies above share SafBroadcastParams.
        /// </summary>
        public virtual void OnOrderUpdate(SafBroadcastParams order, string[] subscriptionKey) { }

        /// <summary>
        /// OnFillUpdate is overloaded, once for FillBroadcastParams and once for
        /// SafBroadcastParams. Overriding one does not override the other, so an application that
        /// wants every fill must override both.
        /// </summary>
        public virtual void OnFillUpdate(FillBroadcastParams fill, string[] subscriptionKey) { }

        /// <summary>A live trade: an order update that reports a fill (report type 49, NorenHandlers.Notify_Order_Subscriptions).</summary>
        public virtual void OnFillUpdate(SafBroadcastParams fill, string[] subscriptionKey) { }

        /// <summary>
        /// OFS order updates have their own method, apart from the regular order push.
        /// </summary>
        public virtual void OnOFSOrdUpdate(SafBroadcastParams order, string[] subscriptionKey) { }

        /// <summary>Order updates of the orders under the CNT subscription (OrderBroker.AddCNTOrderSubscription).</summary>
        public virtual void OnGetCNTOrderUpdate(SafBroadcastParams order, string[] subscriptionKey) { }

        /// <summary>
        /// Overloaded like OnFillUpdate, with a SafBroadcastParams form and a FillBroadcastParams
        /// form, each needing its own override.
        /// </summary>
        public virtual void OnGetCNTTradeUpdate(SafBroadcastParams trade, string[] subscriptionKey) { }

        public virtual void OnGetCNTTradeUpdate(FillBroadcastParams trade, string[] subscriptionKey) { }

        /// <summary>
        /// Login and logout pushes share LoginResponse with the login reply. The payload is
        /// optional and may be null.
        /// </summary>
        public virtual void OnLoginNotify(LoginResponse login, string[] subscriptionKey, byte[] payload = null) { }

        public virtual void OnLogoutNotify(LoginResponse logout, string[] subscriptionKey, byte[] payload = null) { }

        /// <summary>
        /// From here on, each push takes an optional raw payload that defaults to null, so an
        /// override must allow for it being absent.
        /// </summary>
        public virtual void OnBrkExchMsgReceived(ExchangeBrokerMsg message, string[] subscriptionKey, byte[] payload = null) { }

        public virtual void OnAdminMsgReceived(KeyFields message, string[] subscriptionKey, byte[] payload = null) { }

        public virtual void OnReqLimReceived(Limits limits, string[] subscriptionKey, byte[] payload = null) { }

        /// <summary>
        /// Push and pop of position alerts differ in type: a push brings GetPositions, a pop only
        /// the KeyFields that identify what was removed.
        /// </summary>
        public virtual void OnPositionAlertsPushNotify(GetPositions positions, string[] subscriptionKey, byte[] payload = null) { }

        public virtual void OnPositionAlertsPopNotify(KeyFields keys, string[] subscriptionKey, byte[] payload = null) { }

        /// <summary>
        /// Alerts arrive as MessageStreamAlerts together with their subscription key.
        /// </summary>
        public virtual void OnAlertsNotify(MessageStreamAlerts alerts, string[] subscriptionKey, byte[] payload = null) { }

        /// <summary>
        /// A single EntityListItem is pushed here, whereas the activate-account reply above brings
        /// an ActivateEntResp.
        /// </summary>
        public virtual void OnActivateAccountNotify(EntityListItem entity, string[] subscriptionKey, byte[] payload = null) { }

        /// <summary>
        /// Unlike the pushes above it, this one has no payload parameter, only the decoded
        /// UiMsgData and the subscription key.
        /// </summary>
        public virtual void OnGetUiMsgTypeUpdate(UiMsgData message, string[] subscriptionKey) { }

        #endregion
    }
}
