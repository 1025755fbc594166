/*
 * Sends the terminal's remaining requests and defines their keys. Each public method picks a key,
 * mostly from ReqKeys, then builds or forwards a message and hands it to Request with a log label,
 * the reply type as the type argument, the callback and usually an echo tag. A message is either
 * built by KeysOf, as a KeyFields stamped with this user's id whose keys are the arguments as text
 * in call order, or passed through unchanged from the caller as an IExtensible. The echo is most
 * often an account, entity, tag or request number, or "exchange|token", so the callback can match
 * a reply to the call that asked for it. Send_GetScripsInfoRequestForDepth may add a depth
 * subscription after its request. The last region registers handlers for server requests and
 * subscribes to risk surveillance, with a matching unsubscribe.
 */
using System.Collections;
using System.Collections.Generic;

using CozyMQFramework;
using OmsProtos;
using ProtoBuf;
using SyreVex;

namespace MilaBex
{
    /// <summary>
    /// Request keys of the requests below, which the code names nowhere; defined here in the
    /// style of the others ("cr" common, "sl"/"slpm" limits and positions, "sm" scrips, "aq"
    /// algo orders, "oi" scrip alerts and GTT orders, "rs" risk surveillance).
    /// </summary>
    static class ReqKeys
    {
        /// <summary>
        /// The two recovery keys are sent with the same message shape: a KeysOf whose only key is
        /// the account id, with that id also as the echo. Both decode their replies as
        /// SafBroadcastParams, so only the key differs between the order book and trade book
        /// requests.
        /// </summary>
        public const string OrderRecoveryAcct = "crGtAOrdsAcct";
        public const string TradeRecoveryAcct = "crGtATrdsAcct";
        public const string ModifyFills = "crGtMdfFlls";
        /// <summary>
        /// The nemr keys serve the allocation and BOD requests below. Most of them send a KeysOf
        /// message with no values, so it carries only this user's id.
        /// </summary>
        public const string AllocateBOD = "nemrAlcBOD";
        public const string DropT1Margin = "nemrDrpT1Mgn";
        public const string BODAllocStatus = "nemrGtBODSts";
        public const string OnlineAllocStatus = "nemrGtOnlnAlcSts";
        public const string TimerStatus = "nemrGtTmrSts";
        public const string UpdateTimerBOD = "nemrUpdTmrBOD";
        public const string PushPayins = "nemrPshPyIns";
        public const string AllocationHistory = "nemrGtAlcHsty";
        /// <summary>
        /// AlgoPlace is shared by PlaceAlgoOrder, PlaceAlgoIceBergOrder and
        /// PlaceAlgoOptionStraddle. All three send the caller's message under this one key; what
        /// differs on the reply side is the echo, either the algo type or the caller's tag.
        /// </summary>
        public const string AlgoPlace = "aqPlcOrd";
        public const string AlgoModify = "aqMdfyOrd";
        /// <summary>
        /// AlgoCancel is used with a message the screen built (SendReqToCancelAlgoQuickOrder,
        /// SendReqToCancelOptSTraddleOrder) and also with a KeysOf message of order number, account
        /// and action (CancelAlgoOrder).
        /// </summary>
        public const string AlgoCancel = "aqCnclOrd";
        public const string AlgoPause = "aqPsOrd";
        public const string AlgoResume = "aqRsmOrd";
        public const string AlgoOrders = "aqGtOrds";
        public const string AlgoOrdersUser = "aqGtOrdsUsr";
        public const string AlgoPositions = "aqGtPos";
        public const string AlgoNames = "aqGtAlgoNms";
        public const string AlgoOfUser = "aqGtUsrAlgos";
        public const string AlgoAssign = "aqSetUsrAlgos";
        /// <summary>
        /// Both GTT keys take a KeysOf pair. The first key is a one-letter selector: "C" from the
        /// client methods, "D" from the dealer methods and "B" from the broker methods. The id
        /// comes second, and the caller's tag is the echo.
        /// </summary>
        public const string GttOrders = "oiGtGttOrds";
        public const string GttClosedOrders = "oiGtGttClsdOrds";
        public const string ScripAlertPlace = "oiPlcAlrt";
        public const string ScripAlertReplace = "oiRplcAlrt";
        public const string ScripAlertDelete = "oiDlAlrt";
        public const string ScripAlertUsers = "oiGtAlrtUsrs";
        public const string BanDelta = "slGtBanDlt";
        public const string PrevBanDelta = "slGtPrvBanDlt";
        /// <summary>
        /// The five ban-symbol keys share the base slGtBanSym and differ only in the letter after
        /// the colon. Each is sent with the caller's search value as the single key and reqNo as
        /// the echo.
        /// </summary>
        public const string BanSymAcc = "slGtBanSym:A";
        public const string BanSymBrk = "slGtBanSym:B";
        public const string BanSymDealer = "slGtBanSym:D";
        public const string BanSymFamily = "slGtBanSym:F";
        public const string BanSymRegion = "slGtBanSym:R";
        public const string TopN = "smGtTopN";
        public const string BottomN = "smGtBtmN";
        public const string TopNKeys = "smGtTopNKys";
        public const string Indices = "smGtIdxs";
        public const string CompanyInfo = "smGtCmpInf";
        public const string ConsolidBalSheet = "smGtCnsBlSht";
        public const string ConsolidPnL = "smGtCnsPnL";
        public const string ConsolidRatios = "smGtCnsRtos";
        public const string ConsolidResult = "smGtCnsRslt";
        public const string StandAlnBalSheet = "smGtStdBlSht";
        public const string StandAlnPnL = "smGtStdPnL";
        public const string StandAlnResult = "smGtStdRslt";
        public const string CorpAction = "smGtCorpAct";
        public const string ExchMessages = "smGtExchMsgs";
        public const string VwapTpHistory = "smGtTpHsty";
        public const string ScannerGroups = "smGtScnGrps";
        public const string ScannerDetails = "smGtScnDtls";
        public const string PivotData = "smGtPvtDt";
        public const string MagDefinitions = "crGtMagDefs";
        public const string MagDefinition = "crGtMagDef";
        public const string MagDefinitionUpdate = "crUpdMagDef";
        public const string MagDefinitionDelete = "crDlMagDef";
        public const string NOETargetSubIdGet = "cfgGtNoeTgt";
        public const string NOETargetSubIdSet = "cfgStNoeTgt";
        public const string PayOffGraph = "slGtPyOff";
        public const string SessionDetails = "crGtSsnDtls";
        public const string UIMessageType = "crGtUiMsgTyp";
        public const string BlockUnblockFund = "slBlkFnd";
        /// <summary>
        /// slGtLmts is used bare and with the suffixes :A, :N and :L, one method each. All four
        /// send the caller's message unchanged and decode a RedParam, so apart from the message,
        /// only the key's suffix tells the requests apart.
        /// </summary>
        public const string ActiveEntityLimits = "slGtLmts:A";
        public const string NonActiveEntityLimits = "slGtLmts:N";
        public const string LmtsEntityLimits = "slGtLmts:L";
        public const string EntityLimits = "slGtLmts";
        /// <summary>
        /// slGtLmtsSt is a key of its own, not a suffixed variant of slGtLmts.
        /// </summary>
        public const string EntityLimitsToSet = "slGtLmtsSt";
        /// <summary>
        /// The updated-limits keys follow the same bare, :A and :N scheme. Unlike the plain limits
        /// requests, their methods pass no echo tag.
        /// </summary>
        public const string ActiveUpdEntityLimits = "slGtUpdLmts:A";
        public const string NonActiveUpdEntityLimits = "slGtUpdLmts:N";
        public const string UpdEntityLimits = "slGtUpdLmts";
        public const string AvailableCash = "slGtAvlCsh";
        public const string RiskLimits = "slGtRskLmts";
        public const string UpdateLimits = "slUpdLmts";
        public const string ApproveLimits = "slAprvLmts";
        public const string ResendAllocation = "slRsndAlcLmts";
        public const string BrokerLvlFundsGet = "slGtBrkLvlFnds";
        public const string BrokerLvlFundsSet = "slStBrkLvlFnds";
        public const string AddNonPoAHoldings = "crAdNonPoaHldngs";
        public const string AddHoldings = "crAdHldngs";
        public const string ScripwiseHoldings = "crGtScpHldngs";
        public const string ConvertHolding = "crCnvHldng";
        public const string BulkPayout = "crBlkPyOut";
        public const string AddRiskBlock = "crAdBlk";
        public const string DeleteRiskBlock = "crDlBlk";
        public const string CausMsgLog = "crUpdCausMsgLog";
        public const string GenOrderOTP = "crGnOrdOtp";
        public const string ValidateTPIN = "crValTpin";
        public const string ScripGrpCreate = "crCrtScpGrp";
        public const string ScripGrpDelete = "crDlScpGrp";
        public const string ScripGrpAssign = "crAgnScpGrp";
        public const string ScripGrpAssigned = "crGtAgnScpGrp";
        public const string ScripGrpInfo = "crGtScpGrpInf";
        public const string ScripGrpList = "crGtScpGrpLst";
        public const string ScripGrpMargin = "crGtScpGrpMgn";
        public const string ScripGrpProfList = "crGtScpGrpProflst";
        public const string ScripGrpRulesList = "crGtScpGrpRulslst";
        public const string UnderlyingMargin = "crGtUndMgn";
        public const string BasketMargin = "crGtBskMgn";
        public const string BasketMarginMarket = "crGtBskMgnMkt";
        public const string OptimizedBasket = "crGtOptBsk";
        public const string SpanCalc = "crGtSpnClc";
        public const string SpanReport = "crGtSpnRpt";
        public const string ProductConversionHistory = "crGtPrdCnvHsty";
        public const string RoleAddUpdate = "crRlsAdUpd";
        public const string RoleDelete = "crRlsDl";
        public const string LogoutOnlineUser = "crLgOutOnlnUsr";
        public const string LogoutOnlineApiUser = "crLgOutOnlnApiUsr";
        /// <summary>
        /// The three AMD keys get the add, modify or delete choice only as the echo and label text.
        /// The basket message itself goes unchanged.
        /// </summary>
        public const string MarginBasketAMD = "crAMDScpBsk";
        public const string AllowedBasketAMD = "crAMDAlwBsk";
        public const string RestrictedBasketAMD = "crAMDRstBsk";
        /// <summary>
        /// IVR_START, IVR_STOP and RS are never passed to Request. The first two name
        /// server-request registrations in RegisterForRequests, and RS is the topic of
        /// SendredSurvSubscription.
        /// </summary>
        public const string IvrStartCall = "IVR_START";
        public const string IvrStopCall = "IVR_STOP";
        public const string RiskSurveillance = "RS";
        /// <summary>
        /// The NSLB trade keys use the suffixes :B, :A and :R, each sent with the broker, account
        /// or region id as its one key. The bare key is sent with no key beyond the user.
        /// </summary>
        public const string NslbTradesBroker = "slbmGtTrds:B";
        public const string NslbTradesAccount = "slbmGtTrds:A";
        public const string NslbTradesRegion = "slbmGtTrds:R";
        public const string NslbTradesAll = "slbmGtTrds";
        public const string EdisReport = "crGtEdisRpt";
        public const string SlbmPositions = "slbmGtPos";
        public const string RedProfile = "crGtProf";
        public const string RiskViolations = "crGtRskVltn";
        /// <summary>
        /// The eDIS reports share crGtEdisRpt, bare and with :N or :MF. Each sends an empty KeysOf
        /// and takes reqNo as the echo.
        /// </summary>
        public const string EdisReportNsdl = "crGtEdisRpt:N";
        public const string EdisReportMF = "crGtEdisRpt:MF";
        /// <summary>
        /// PrevQR is sent with the user id as SrcUserId, as the only key and as the echo; see
        /// SendGetPrevQR.
        /// </summary>
        public const string PrevQR = "crGtPrvQr";
    }

    /// <summary>
    /// The rest of the request layer, as the terminal's screens call it. Values that only become
    /// keys of the request are taken as they come (object, sent as text); messages the screens
    /// build are sent as they are (IExtensible).
    /// </summary>
    public partial class ReqBroker
    {
        /// <summary>
        /// Turns a value into key or echo text. Null gives an empty string and anything else gives
        /// its ToString, so 42 becomes "42" and true becomes "True". Object keys and echoes in this
        /// class go through here, so none of them is null.
        /// </summary>
        static string Text(object value)
        {
            return value?.ToString() ?? string.Empty;
        }

        /// <summary>A KeyFields message of this user; a list given as one value adds each of its items.</summary>
        static KeyFields KeysOf(params object[] values)
        {
            // SrcUserId is set on every message built here, so even KeysOf() with no values names
            // the user. Requests that send the caller's own message get no user from this helper.
            KeyFields fields = new KeyFields { SrcUserId = UserId };
            // Keys are appended in argument order. KeysOf(accountId, tpin) therefore puts the
            // account in Keys[0] and the TPIN in Keys[1]; the position of each key is fixed by the
            // call.
            foreach (object value in values)
            {
                // A string is itself IEnumerable of char, so it is excluded here; without this
                // test "ABC" would go out as three keys, "A", "B" and "C". A null value fails the
                // is-test and is added as one empty key.
                if (value is IEnumerable items && !(value is string))
                {
                    // Flattening goes one level deep: KeysOf("C", new[] { "X", "Y" }) gives the
                    // keys "C", "X", "Y", but an item that is itself a list goes through Text as
                    // its ToString. This is how ResendAllocationUpdateLimits sends a list of
                    // entities as one key each.
                    foreach (object item in items)
                        fields.Keys.Add(Text(item));
                }
                else
                    fields.Keys.Add(Text(value));
            }
            // With no values the message has no keys and holds only the user id, which is what the
            // parameterless requests rely on.
            return fields;
        }

        #region Accounts' orders, trades, fills

        /// <summary>The orders of one account (its order book).</summary>
        public static bool SendGetOrderRecovery(object accountId, OnResponse callback)
        {
            // The account id is the only key and also the echo, so the callback can tell which
            // account's orders a reply carries.
            return Request<SafBroadcastParams>("Orders of " + accountId, ReqKeys.OrderRecoveryAcct, KeysOf(accountId), callback, Text(accountId));
        }

        public static bool SendGetTradeRecovery(object accountId, OnResponse callback)
        {
            // The trade book request has the same shape under the trade key, and trades also
            // arrive as SafBroadcastParams rather than FillBroadcastParams.
            return Request<SafBroadcastParams>("Trades of " + accountId, ReqKeys.TradeRecoveryAcct, KeysOf(accountId), callback, Text(accountId));
        }

        /// <summary>The fills of an account that were modified (moved to another account, busted).</summary>
        public static bool SendRequestToGetModifyFills(object accountId, OnResponse callback)
        {
            // Modified fills are decoded as FillBroadcastParams, again with the account id as both
            // key and echo.
            return Request<FillBroadcastParams>("Modified fills of " + accountId, ReqKeys.ModifyFills, KeysOf(accountId), callback, Text(accountId));
        }

        public static bool SendCausMsgLogUpdate(IExtensible order, bool bCautionAccepted)
        {
            // No callback is given. The order message is sent unchanged, and the caution choice is
            // carried only as the echo text "True" or "False".
            return Request("Cautionary message log", ReqKeys.CausMsgLog, order, bCautionAccepted.ToString());
        }

        public static bool SendGenOrdOTPRequest(OnResponse callback, IExtensible orderParams)
        {
            // The order parameters go unchanged and the reply is decoded as ClientDetails. With no
            // echo, the callback gets no tag to match the reply by.
            return Request<ClientDetails>("Order OTP", ReqKeys.GenOrderOTP, orderParams, callback);
        }

        public static bool SendReqToValidateTPIN(object tpin, object accountId, OnResponse callback)
        {
            // The keys are the account first and then the TPIN. The echo is the account alone, so
            // the TPIN does not come back with the reply.
            return Request<ClientDetails>("Validate TPIN " + accountId, ReqKeys.ValidateTPIN, KeysOf(accountId, tpin), callback, Text(accountId));
        }

        #endregion

        #region Algo orders

        public static bool PlaceAlgoOrder(IExtensible algoOrder, OnResponse callback, object instrumentName, object algoType = null)
        {
            // The algo type is both the first word of the label and the echo; left at its default
            // of null, Text turns it into an empty echo. instrumentName reaches only the log
            // label.
            return Request<AlgoQuicksAck>("Place algo order " + Text(algoType) + " " + Text(instrumentName), ReqKeys.AlgoPlace, algoOrder, callback, Text(algoType));
        }

        public static bool PlaceAlgoIceBergOrder(IExtensible algoOrder, OnResponse callback, object tag, object instrumentName)
        {
            // The iceberg and straddle placements use the same key as PlaceAlgoOrder. Here the
            // echo is the caller's tag, and no algo type goes into the label or echo.
            return Request<AlgoQuicksAck>("Place iceberg order " + Text(instrumentName), ReqKeys.AlgoPlace, algoOrder, callback, Text(tag));
        }

        public static bool PlaceAlgoOptionStraddle(IExtensible algoOrder, OnResponse callback, object tag, object instrumentName)
        {
            return Request<AlgoQuicksAck>("Place option straddle " + Text(instrumentName), ReqKeys.AlgoPlace, algoOrder, callback, Text(tag));
        }

        public static bool ModifyAlgoOrder(IExtensible algoOrder, OnResponse callback, object algoType = null)
        {
            // The algo type is the echo, as in PlaceAlgoOrder. SendReqToModifyOptStraddleOrder
            // below sends under the same key with no echo.
            return Request<AlgoQuicksAck>("Modify algo order " + Text(algoType), ReqKeys.AlgoModify, algoOrder, callback, Text(algoType));
        }

        public static bool SendReqToModifyOptStraddleOrder(IExtensible algoOrder, OnResponse callback)
        {
            return Request<AlgoQuicksAck>("Modify option straddle", ReqKeys.AlgoModify, algoOrder, callback);
        }

        public static bool SendReqToCancelAlgoQuickOrder(IExtensible algoOrder, OnResponse callback)
        {
            return Request<AlgoQuicksAck>("Cancel algo order", ReqKeys.AlgoCancel, algoOrder, callback);
        }

        public static bool SendReqToCancelOptSTraddleOrder(IExtensible algoOrder, OnResponse callback, object algoName)
        {
            // The algo name is the echo, under the same cancel key used for the plain algo cancel.
            return Request<AlgoQuicksAck>("Cancel option straddle " + Text(algoName), ReqKeys.AlgoCancel, algoOrder, callback, Text(algoName));
        }

        /// <summary>Cancels, pauses or resumes an algo order by its number and account; action names the screen's action.</summary>
        public static bool CancelAlgoOrder(OnResponse callback, object orderNum, object accountId, object action)
        {
            // Whatever the action text says, the key here is AlgoCancel. The action reaches the
            // server only as the third key, after order number and account, and the order number
            // is the echo.
            return Request<AlgoQuicksAck>("Cancel algo order " + orderNum, ReqKeys.AlgoCancel, KeysOf(orderNum, accountId, action), callback, Text(orderNum));
        }

        public static bool SendPauseAlgoOrder(OnResponse callback, object orderNum, object accountId, object action)
        {
            // Pause and resume send the same three keys, in the same order, as CancelAlgoOrder;
            // only the request key differs.
            return Request<AlgoQuicksAck>("Pause algo order " + orderNum, ReqKeys.AlgoPause, KeysOf(orderNum, accountId, action), callback, Text(orderNum));
        }

        public static bool SendResumeAlgoOrder(OnResponse callback, object orderNum, object accountId, object action)
        {
            return Request<AlgoQuicksAck>("Resume algo order " + orderNum, ReqKeys.AlgoResume, KeysOf(orderNum, accountId, action), callback, Text(orderNum));
        }

        /// <summary>The algo orders changed since the time given (0: all).</summary>
        public static bool GetAllAlgoQuickOrders(OnResponse callback, object sinceTime)
        {
            // The since-time becomes the only key as text, so 0 goes as "0". No echo is passed.
            return Request<AlgoQuicks>("Algo orders", ReqKeys.AlgoOrders, KeysOf(sinceTime), callback);
        }

        public static bool GetAllAlgoQuickOrdersUser(OnResponse callback, object sinceTime, object client)
        {
            // The client is added as a second key after the time and is also the echo, so replies
            // for different clients can be kept apart.
            return Request<AlgoQuicks>("Algo orders of " + client, ReqKeys.AlgoOrdersUser, KeysOf(sinceTime, client), callback, Text(client));
        }

        public static bool SendGetAlgoPositions(OnResponse callback, IExtensible request, object reqNo)
        {
            // The screen's request goes unchanged. reqNo is not part of the message and comes back
            // only as the echo.
            return Request<GetPositions>("Algo positions", ReqKeys.AlgoPositions, request, callback, Text(reqNo));
        }

        /// <summary>The algo names the server offers (KeyFields; a name may carry a dotted suffix).</summary>
        public static bool GetAllAlgoNames(OnResponse callback)
        {
            // KeysOf() with no values, so the message holds only this user's id.
            return Request<KeyFields>("Algo names", ReqKeys.AlgoNames, KeysOf(), callback);
        }

        /// <summary>The algos assigned to a user (UserDataStore: the user and the names joined by '|').</summary>
        public static bool GetAlgoData(string user, OnResponse callback)
        {
            // This sends a UserDataStore rather than KeysOf, so the user travels in the Name field
            // and this class sets no SrcUserId; the user is also the echo.
            return Request<UserDataStore>("Algos of " + user, ReqKeys.AlgoOfUser, new UserDataStore { Name = user }, callback, user);
        }

        /// <summary>Assigns the algos (names joined by '|') to a user, replacing the ones assigned before.</summary>
        public static bool SendAlgoData(string user, string data)
        {
            // No callback is passed, so the returned bool is all this call gives back to the
            // caller.
            return Request<UserDataStore>("Assign algos to " + user, ReqKeys.AlgoAssign, new UserDataStore { Name = user, Data = data }, null, user);
        }

        #endregion

        #region GTT orders and scrip alerts

        public static bool GetAllGTTOrderForClient(object tag, OnResponse callback, object accountId)
        {
            // Sends the keys ["C", accountId], with the tag as both echo and label suffix.
            return Request<OiCreation>("GTT orders " + tag, ReqKeys.GttOrders, KeysOf("C", accountId), callback, Text(tag));
        }

        public static bool GetAllGTTPendingOrderForDealer(object tag, OnResponse callback, object dealer)
        {
            return Request<OiCreation>("GTT orders " + tag, ReqKeys.GttOrders, KeysOf("D", dealer), callback, Text(tag));
        }

        public static bool GetAllGTTOrderForBroker(object tag, OnResponse callback, object broker)
        {
            return Request<OiCreation>("GTT orders " + tag, ReqKeys.GttOrders, KeysOf("B", broker), callback, Text(tag));
        }

        public static bool GetAllGTTClosedOrderForClient(object tag, OnResponse callback, object accountId)
        {
            // Closed orders use GttClosedOrders with the same selector pairs as the open ones.
            return Request<OiCreation>("Closed GTT orders " + tag, ReqKeys.GttClosedOrders, KeysOf("C", accountId), callback, Text(tag));
        }

        public static bool GetAllGTTClosedOrderForDealer(object tag, OnResponse callback, object dealer)
        {
            return Request<OiCreation>("Closed GTT orders " + tag, ReqKeys.GttClosedOrders, KeysOf("D", dealer), callback, Text(tag));
        }

        public static bool GetAllGTTClosedOrderForBroker(object tag, OnResponse callback, object broker)
        {
            return Request<OiCreation>("Closed GTT orders " + tag, ReqKeys.GttClosedOrders, KeysOf("B", broker), callback, Text(tag));
        }

        public static bool SendPlaceScripAlertReq(object tag, IExtensible alert, OnResponse callback)
        {
            // The alert message goes unchanged and the reply is decoded as OiStatus, with the tag
            // as the echo. SendRePlaceScripAlertReq differs only by its key.
            return Request<OiStatus>("Place scrip alert " + tag, ReqKeys.ScripAlertPlace, alert, callback, Text(tag));
        }

        public static bool SendRePlaceScripAlertReq(object tag, IExtensible alert, OnResponse callback)
        {
            return Request<OiStatus>("Replace scrip alert " + tag, ReqKeys.ScripAlertReplace, alert, callback, Text(tag));
        }

        public static bool SendDeleteOIReq(OnResponse callback, object oiId)
        {
            // A delete needs only the alert id, which is sent as the single key and echoed back.
            return Request<OiStatus>("Delete scrip alert " + oiId, ReqKeys.ScripAlertDelete, KeysOf(oiId), callback, Text(oiId));
        }

        public static bool GetAllScripAlertUser(object tag, OnResponse callback)
        {
            // This user's alerts: no key beyond SrcUserId, with the reply decoded as OiCreation
            // like the GTT lists.
            return Request<OiCreation>("Scrip alerts " + tag, ReqKeys.ScripAlertUsers, KeysOf(), callback, Text(tag));
        }

        #endregion

        #region Allocation, funds, limits

        public static bool AllocateBOD(OnResponse callback)
        {
            // BOD allocation and the parameterless requests beside it send only the user id, and
            // the reply is decoded without an echo.
            return Request<Ack>("Allocate BOD", ReqKeys.AllocateBOD, KeysOf(), callback);
        }

        public static bool DropT1MarginReq(OnResponse callback)
        {
            return Request<Ack>("Drop T1 margin", ReqKeys.DropT1Margin, KeysOf(), callback);
        }

        public static bool GetBODAllocStatus(OnResponse callback)
        {
            return Request<Ack>("BOD allocation status", ReqKeys.BODAllocStatus, KeysOf(), callback);
        }

        public static bool GtOnlineAllocStatus(OnResponse callback)
        {
            // The same empty message as the requests beside it, but the reply type is
            // NemrOnlineAllocStatus, which UpdateTimerBODReq also decodes after sending its timer
            // message.
            return Request<NemrOnlineAllocStatus>("Online allocation status", ReqKeys.OnlineAllocStatus, KeysOf(), callback);
        }

        public static bool GetTimerStatus(OnResponse callback)
        {
            return Request<KeyFields>("Timer status", ReqKeys.TimerStatus, KeysOf(), callback);
        }

        public static bool UpdateTimerBODReq(OnResponse callback, IExtensible timer)
        {
            return Request<NemrOnlineAllocStatus>("Update BOD timer", ReqKeys.UpdateTimerBOD, timer, callback);
        }

        public static bool SendPushPayinsReq(OnResponse callback)
        {
            return Request<Ack>("Push pay-ins", ReqKeys.PushPayins, KeysOf(), callback);
        }

        public static bool SendAllocationHistory(object orderId, OnResponse callback)
        {
            // The order id is both the key and the echo.
            return Request<NclAllocUpd>("Allocation history " + orderId, ReqKeys.AllocationHistory, KeysOf(orderId), callback, Text(orderId));
        }

        public static bool ResendAllocationUpdateLimits(object entities)
        {
            // entities may be one value or a list, and KeysOf makes one key per item of a list: a
            // list of "E1" and "E2" gives two keys. No callback or echo is passed.
            return Request("Resend allocation", ReqKeys.ResendAllocation, KeysOf(entities));
        }

        public static bool SendGetBrokerLvlFundsReq(OnResponse callback)
        {
            // The broker id comes from the session. When Api is null, the ?. operator yields null
            // and Text turns it into an empty key.
            return Request<BrkDepositLimits>("Broker level funds", ReqKeys.BrokerLvlFundsGet, KeysOf(Api?.srcBrokerId), callback);
        }

        public static bool SendSetBrokerLvlFundsReq(OnResponse callback, IExtensible funds)
        {
            return Request<BrkDepositLimits>("Set broker level funds", ReqKeys.BrokerLvlFundsSet, funds, callback);
        }

        public static bool ReqBlockUnBblockFund(OnResponse callback, IExtensible limit, object reqType, bool bBlock)
        {
            // The limit message goes unchanged, with reqType as both echo and label text.
            return Request<Ack>("Block/unblock funds " + reqType, ReqKeys.BlockUnblockFund, limit, callback, Text(reqType));
        }

        public static bool ReqGetAvailablecash(OnResponse callback, object bank, object reqNo, bool bRefresh)
        {
            // The screens send the bank account as a Limits message (its EntityId); a plain value goes as a key.
            IExtensible request = bank as IExtensible ?? KeysOf(bank, bRefresh);
            // For example, bank "B1" with bRefresh true sends the keys ["B1", "True"]. reqNo is
            // the echo in both branches.
            return Request<Limits>("Available cash", ReqKeys.AvailableCash, request, callback, Text(reqNo));
        }

        public static bool ReqGetEntityLimits(OnResponse callback, IExtensible param, bool bRefresh, object entity)
        {
            // The entity is used only for the echo and the label; the param message the screen
            // built is what gets sent.
            return Request<RedParam>("Limits of " + entity, ReqKeys.EntityLimits, param, callback, Text(entity));
        }

        public static bool ReqGetEntityLimitsToSet(OnResponse callback, IExtensible param, bool bRefresh, object tag)
        {
            return Request<RedParam>("Limits to set " + tag, ReqKeys.EntityLimitsToSet, param, callback, Text(tag));
        }

        public static bool ReqGetActiveEntityLimits(OnResponse callback, IExtensible param, object tag, bool bRefresh)
        {
            // The active, non-active and :L limits requests take the caller's tag as their echo,
            // whereas the updated-limits methods below send none.
            return Request<RedParam>("Active limits", ReqKeys.ActiveEntityLimits, param, callback, Text(tag));
        }

        public static bool ReqGetNonActiveEntityLimits(OnResponse callback, IExtensible param, object tag, bool bRefresh)
        {
            return Request<RedParam>("Non-active limits", ReqKeys.NonActiveEntityLimits, param, callback, Text(tag));
        }

        public static bool ReqGetLmtsEntityLimits(OnResponse callback, IExtensible param, object tag, bool bRefresh)
        {
            return Request<RedParam>("Limits", ReqKeys.LmtsEntityLimits, param, callback, Text(tag));
        }

        public static bool ReqGetUpdEntityLimits(OnResponse callback, IExtensible param, bool bRefresh)
        {
            return Request<RedParam>("Updated limits", ReqKeys.UpdEntityLimits, param, callback);
        }

        public static bool ReqGetActiveUpdEntityLimits(OnResponse callback, IExtensible param, bool bRefresh)
        {
            return Request<RedParam>("Updated active limits", ReqKeys.ActiveUpdEntityLimits, param, callback);
        }

        public static bool ReqGetNonActiveUpdEntityLimits(OnResponse callback, IExtensible param, bool bRefresh)
        {
            return Request<RedParam>("Updated non-active limits", ReqKeys.NonActiveUpdEntityLimits, param, callback);
        }

        public static bool ReqGetRisklimits(OnResponse callback, IExtensible param, bool bRefresh)
        {
            // A null param falls back to an empty KeysOf, so the risk limits can be requested with
            // just the user id.
            return Request<RedGetParamInput>("Risk limits", ReqKeys.RiskLimits, param ?? KeysOf(), callback);
        }

        public static bool UpdateLimits(IExtensible limits)
        {
            // Fire-and-forget: no callback and no echo, so the returned bool is all the caller
            // learns.
            return Request("Update limits", ReqKeys.UpdateLimits, limits);
        }

        public static bool SendRequestToApproveLimits(IExtensible limits)
        {
            return Request("Approve limits", ReqKeys.ApproveLimits, limits);
        }

        public static bool SendBulkPayoutReq(IExtensible cashTran, OnResponse callback, object accountId)
        {
            // The account id is used only as echo and label; the cash transaction message carries
            // the pay-out itself.
            return Request<CashTranData>("Pay-out " + accountId, ReqKeys.BulkPayout, cashTran, callback, Text(accountId));
        }

        #endregion

        #region Holdings, margins, span

        public static bool SendScripwiseHoldings(OnResponse callback, IExtensible request, object scripKey)
        {
            // The scrip key is used only as the echo; the request message is sent unchanged.
            return Request<HoldingInfoParam>("Scrip holdings " + scripKey, ReqKeys.ScripwiseHoldings, request, callback, Text(scripKey));
        }

        public static bool SendAddNonPoAHoldings(IExtensible holdings)
        {
            return Request("Add non-POA holdings", ReqKeys.AddNonPoAHoldings, holdings);
        }

        /// <summary>Adds a holding (AddHoldings: a holding or a T1 holding) to an account; the reply is the status alone.</summary>
        public static bool SendAddHoldings(IExtensible holdings, OnResponse callback)
        {
            return Request<Ack>("Add holdings", ReqKeys.AddHoldings, holdings, callback);
        }

        public static bool SendConvertHolding(IExtensible holdings, bool bCTBConversion, OnResponse callback)
        {
            // The CTB flag is carried only as echo text, "True" or "False".
            return Request<Ack>("Convert holding", ReqKeys.ConvertHolding, holdings, callback, bCTBConversion.ToString());
        }

        public static bool SendGetBasketMargin(IExtensible orderMargin, OnResponse callback)
        {
            // The three basket-margin requests send the same kind of order-margin message under
            // different keys and all decode an OrderMarginAck, so only the key differs between
            // them.
            return Request<OrderMarginAck>("Basket margin", ReqKeys.BasketMargin, orderMargin, callback);
        }

        public static bool SendGetBasketMarginMarket(IExtensible orderMargin, OnResponse callback)
        {
            return Request<OrderMarginAck>("Basket margin (market)", ReqKeys.BasketMarginMarket, orderMargin, callback);
        }

        public static bool SendGetOptimizedBasket(IExtensible orderMargin, OnResponse callback)
        {
            return Request<OrderMarginAck>("Optimized basket", ReqKeys.OptimizedBasket, orderMargin, callback);
        }

        public static bool SendSpanCalcReq(OnResponse callback, IExtensible positions)
        {
            return Request<SpanAndExposureMargin>("Span calculation", ReqKeys.SpanCalc, positions, callback);
        }

        public static bool SendGetObavvaSpanReport(OnResponse callback, object exchange, object reqNo)
        {
            // The exchange is the single key and reqNo is the echo.
            return Request<SpanReport>("Span report " + exchange, ReqKeys.SpanReport, KeysOf(exchange), callback, Text(reqNo));
        }

        public static bool SendGetUnderlyingMargin(object entity, OnResponse callback)
        {
            // The entity is both the key and the echo; the product conversion history request
            // below has the same shape.
            return Request<RedUnderlyingMargin>("Underlying margin " + entity, ReqKeys.UnderlyingMargin, KeysOf(entity), callback, Text(entity));
        }

        public static bool SendGetProductConversionHistory(object entity, OnResponse callback)
        {
            return Request<OraProductConversion>("Product conversions " + entity, ReqKeys.ProductConversionHistory, KeysOf(entity), callback, Text(entity));
        }

        public static bool GetPayOffGraph(OnResponse callback, IExtensible request)
        {
            return Request<GetPayOffAndSummaryOutput>("Pay-off graph", ReqKeys.PayOffGraph, request, callback);
        }

        #endregion

        #region Ban list reports

        public static bool GetAllBanDeltaRpt(OnResponse callback, object reqNo)
        {
            // Both delta reports send no key beyond the user, so reqNo is the only way to match a
            // reply.
            return Request<GetPositionsDelta>("Ban delta report", ReqKeys.BanDelta, KeysOf(), callback, Text(reqNo));
        }

        public static bool GetPrevBanSymDeltaRpt(OnResponse callback, object reqNo)
        {
            return Request<GetPositionsDelta>("Previous ban delta report", ReqKeys.PrevBanDelta, KeysOf(), callback, Text(reqNo));
        }

        public static bool GetBanSymAccRpt(OnResponse callback, object search, object reqNo)
        {
            return Request<GetPositionsDelta>("Ban report (accounts)", ReqKeys.BanSymAcc, KeysOf(search), callback, Text(reqNo));
        }

        public static bool GetBanSymBrkRpt(OnResponse callback, object search, object reqNo)
        {
            return Request<GetPositionsDelta>("Ban report (brokers)", ReqKeys.BanSymBrk, KeysOf(search), callback, Text(reqNo));
        }

        public static bool GetBanSymDealerRpt(OnResponse callback, object search, object reqNo)
        {
            return Request<GetPositionsDelta>("Ban report (dealers)", ReqKeys.BanSymDealer, KeysOf(search), callback, Text(reqNo));
        }

        public static bool GetBanSymFamilyRpt(OnResponse callback, object search, object reqNo)
        {
            return Request<GetPositionsDelta>("Ban report (families)", ReqKeys.BanSymFamily, KeysOf(search), callback, Text(reqNo));
        }

        public static bool GetBanSymRegionRpt(OnResponse callback, object search, object reqNo)
        {
            return Request<GetPositionsDelta>("Ban report (regions)", ReqKeys.BanSymRegion, KeysOf(search), callback, Text(reqNo));
        }

        #endregion

        #region Market data and company data

        public static bool GetTopNItems(object exchange, IExtensible keys, OnResponse callback)
        {
            // The caller supplies the keys message. The exchange is used only as echo and label
            // and is not added to the keys.
            return Request<TrendData>("Top N " + exchange, ReqKeys.TopN, keys, callback, Text(exchange));
        }

        public static bool GetBottonNItems(object exchange, IExtensible keys, OnResponse callback)
        {
            return Request<TrendData>("Bottom N " + exchange, ReqKeys.BottomN, keys, callback, Text(exchange));
        }

        public static bool GetTopNKeysforEnabledExch(object exchange, OnResponse callback)
        {
            // Unlike Top N, this request uses the exchange as the key as well as the echo.
            return Request<KeyFields>("Top N keys " + exchange, ReqKeys.TopNKeys, KeysOf(exchange), callback, Text(exchange));
        }

        public static bool GetIndicesForExch(object exchange, OnResponse callback)
        {
            return Request<Indexdata>("Indices of " + exchange, ReqKeys.Indices, KeysOf(exchange), callback, Text(exchange));
        }

        public static bool GetCompanyInfo(OnResponse callback, object exchange, object token)
        {
            // The keys are [exchange, token], and the echo joins them with '|', so exchange "EX"
            // and token 101 give "EX|101". The seven company reports below send the same keys and
            // echo under their own keys, decoding CompanyDataReport.
            return Request<CompanyData>("Company info", ReqKeys.CompanyInfo, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetConsolidBalSheet(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Consolidated balance sheet", ReqKeys.ConsolidBalSheet, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetConsolidPnL(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Consolidated P&L", ReqKeys.ConsolidPnL, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetConsolidRatios(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Consolidated ratios", ReqKeys.ConsolidRatios, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetConsolidResult(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Consolidated results", ReqKeys.ConsolidResult, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetStandAlnBalSheet(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Standalone balance sheet", ReqKeys.StandAlnBalSheet, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetStandAlnPnL(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Standalone P&L", ReqKeys.StandAlnPnL, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        public static bool GetStandAlnResult(OnResponse callback, object exchange, object token)
        {
            return Request<CompanyDataReport>("Standalone results", ReqKeys.StandAlnResult, KeysOf(exchange, token), callback, Text(exchange) + "|" + Text(token));
        }

        /// <summary>Corporate actions: all of them, or of one scrip.</summary>
        public static bool GetCorpActionData(OnResponse callback, object exchange, object token, object symbol)
        {
            // Three keys in the order exchange, token, symbol; the symbol alone is the echo.
            return Request<CorpActionData>("Corporate actions " + symbol, ReqKeys.CorpAction, KeysOf(exchange, token, symbol), callback, Text(symbol));
        }

        public static bool GetHistoricalExchMessages(OnResponse callback, object exchange)
        {
            return Request<ExchangeBcstMsg>("Exchange messages " + exchange, ReqKeys.ExchMessages, KeysOf(exchange), callback, Text(exchange));
        }

        /// <summary>The time-price history of a symbol (OHLC bars of multiplier minutes from the date); tag comes back as the echo.</summary>
        public static bool SendGetVwapTpHistory(object symbol, OnResponse callback, object multiplier, object date, bool bIntraday, bool bIncremental, object tag)
        {
            // Six keys in this order: symbol, multiplier, date, intraday flag, incremental flag,
            // tag. The two flags go as "True" or "False", and the tag is sent as the last key as
            // well as returned as the echo.
            return Request<TimepriceParams>("Time-price history " + symbol, ReqKeys.VwapTpHistory,
                KeysOf(symbol, multiplier, date, bIntraday, bIncremental, tag), callback, Text(tag));
        }

        public static bool SendGetScannerGroupRequest(object group, OnResponse callback)
        {
            return Request<KeyFields>("Scanner groups " + group, ReqKeys.ScannerGroups, KeysOf(group), callback, Text(group));
        }

        public static bool SendGetScannerDetailsRequest(object exchange, IExtensible fields, OnResponse callback, object tag)
        {
            // exchange is used only when fields is null, and then as the single key; a fields
            // message that is given is sent as it is.
            return Request<ContentAnalysisItem>("Scanner " + tag, ReqKeys.ScannerDetails, fields ?? KeysOf(exchange), callback, Text(tag));
        }

        /// <summary>
        /// The pivot levels (supports, pivot point, resistances) of a scrip; the reply is a
        /// ContentAnalysisDataPoints.
        /// </summary>
        public static bool GetPivotData(object exchange, object symbol, bool isCashSegment, OnResponse callback)
        {
            // isCashSegment becomes the third key, "True" or "False", and the symbol is the echo.
            return Request<ContentAnalysisDataPoints>("Pivot data " + symbol, ReqKeys.PivotData, KeysOf(exchange, symbol, isCashSegment), callback, Text(symbol));
        }

        /// <summary>The details of a scrip for the depth window, whose depth ("D") is subscribed too.</summary>
        public static bool Send_GetScripsInfoRequestForDepth(OnResponse callback, string exchange, string token, bool bSubscribe, string tag)
        {
            // A null exchange or token becomes an empty string in the GetScripInfo message.
            GetScripInfo info = new GetScripInfo { ExchSeg = exchange ?? string.Empty, Token = token ?? string.Empty };
            // With no tag, the echo defaults to "exchange|token", for example "EX|101". String
            // concatenation turns a null part into nothing, so a null exchange gives "|101".
            bool sent = Request<Scripdetails>("Get scrip info (depth) " + exchange + "|" + token, NorenConstants.NOREN_REQ_GET_SCRIP_INFO, info, callback,
                string.IsNullOrEmpty(tag) ? exchange + "|" + token : tag);
            NorenApiMain api = Api;
            // Depth is subscribed only after the request was sent, so a failed send adds no
            // subscription. The subscription's own result does not affect the returned value.
            if (sent && bSubscribe && api != null)
            {
                // The touchline endpoint carries the depth when it is set; an empty or null one
                // falls back to the feed endpoint.
                string endpoint = string.IsNullOrEmpty(api._touchline_endpoint) ? api._feed_endpoint : api._touchline_endpoint;
                // The depth key is the [exchange, token] pair exactly as passed in, with no
                // callback object attached.
                api.NorenApi_AddSubscription(NorenConstants.SUB_DEPTH, endpoint, new[] { exchange, token }, null);
            }
            return sent;
        }

        #endregion

        #region Multi-asset definitions (MAG), NOE, session, UI messages

        public static bool GetAllMagDefinition(OnResponse callback)
        {
            // All definitions are requested with no key beyond the user, and each reply is decoded
            // as MagDefinition.
            return Request<MagDefinition>("MAG definitions", ReqKeys.MagDefinitions, KeysOf(), callback);
        }

        public static bool GetMagDefinition(OnResponse callback, IExtensible request, bool bRefresh)
        {
            return Request<MagDefinition>("MAG definition", ReqKeys.MagDefinition, request, callback);
        }

        public static bool SendMAgDefinitionUpdateReq(object tag, OnResponse callback, IExtensible definition)
        {
            // The tag is the echo. The update and delete requests both decode the reply as
            // MagDefinition.
            return Request<MagDefinition>("Update MAG definition " + tag, ReqKeys.MagDefinitionUpdate, definition, callback, Text(tag));
        }

        public static bool SendMAgDefinitionDeleteReq(OnResponse callback, IExtensible definition)
        {
            return Request<MagDefinition>("Delete MAG definition", ReqKeys.MagDefinitionDelete, definition, callback);
        }

        public static bool GetNOETargetSubId(IExtensible config, OnResponse callback)
        {
            return Request<ConfigData>("NOE target sub-id", ReqKeys.NOETargetSubIdGet, config, callback);
        }

        public static bool SetNOETargetSubId(IExtensible config)
        {
            return Request("Set NOE target sub-id", ReqKeys.NOETargetSubIdSet, config);
        }

        public static bool GetSessionDetails(OnResponse callback, IExtensible fields)
        {
            return Request<LoginResponse>("Session details", ReqKeys.SessionDetails, fields, callback);
        }

        public static bool GetUserUIMessageType(OnResponse callback, uint userPrivilege)
        {
            // The privilege number becomes its decimal text as the only key, so 3 is sent as "3".
            return Request<UiMsgData>("UI message types", ReqKeys.UIMessageType, KeysOf(userPrivilege), callback);
        }

        #endregion

        #region Scrip groups, baskets, roles, risk blocks

        public static bool SendCreateScripGrp(OnResponse callback, IExtensible group)
        {
            return Request<ScripGroupData>("Create scrip group", ReqKeys.ScripGrpCreate, group, callback);
        }

        public static bool SendDelScripGrp(OnResponse callback, object group)
        {
            // The group name is both the key and the echo.
            return Request<KeyFields>("Delete scrip group " + group, ReqKeys.ScripGrpDelete, KeysOf(group), callback, Text(group));
        }

        public static bool SendAssignScripGrp(OnResponse callback, IExtensible assignment)
        {
            return Request<KeyFields>("Assign scrip group", ReqKeys.ScripGrpAssign, assignment, callback);
        }

        public static bool SendGetAssignedScripGrp(OnResponse callback, object profile)
        {
            return Request<KeyFields>("Assigned scrip groups " + profile, ReqKeys.ScripGrpAssigned, KeysOf(profile), callback, Text(profile));
        }

        public static bool SendGetScripGrpInfo(OnResponse callback, object profile)
        {
            return Request<ScripGroupData>("Scrip group " + profile, ReqKeys.ScripGrpInfo, KeysOf(profile), callback, Text(profile));
        }

        public static bool SendGetScripGrpList(OnResponse callback)
        {
            return Request<KeyFields>("Scrip groups", ReqKeys.ScripGrpList, KeysOf(), callback);
        }

        public static bool SendGetScripGrpMargin(object entity, OnResponse callback)
        {
            return Request<RedScripGroupMargin>("Scrip group margin " + entity, ReqKeys.ScripGrpMargin, KeysOf(entity), callback, Text(entity));
        }

        public static bool SendGetScripGrpProfLst(OnResponse callback, object profile)
        {
            return Request<KeyFields>("Scrip group profiles " + profile, ReqKeys.ScripGrpProfList, KeysOf(profile), callback, Text(profile));
        }

        public static bool SendGetScripGrpRulesLst(OnResponse callback)
        {
            return Request<RedRuleList>("Scrip group rules", ReqKeys.ScripGrpRulesList, KeysOf(), callback);
        }

        public static bool SendGetMarginBasketList(OnResponse callback, IExtensible basket, object tag)
        {
            // The basket list, info and profile keys are written inline, while their
            // add/modify/delete counterparts are ReqKeys constants. The basket message is sent as
            // it is, and the tag is the echo.
            return Request<KeyFields>("Margin baskets", "crGtScpBsklst", basket, callback, Text(tag));
        }

        public static bool SendGetAllowedBasketList(OnResponse callback, IExtensible basket, object tag)
        {
            return Request<KeyFields>("Allowed baskets", "crGtAlwBsklst", basket, callback, Text(tag));
        }

        public static bool SendGetRestrictedBasketList(OnResponse callback, IExtensible basket, object tag)
        {
            return Request<KeyFields>("Restricted baskets", "crGtRstBsklst", basket, callback, Text(tag));
        }

        public static bool SendReq_Get_MarginBasketInfo(OnResponse callback, IExtensible basket)
        {
            // The basket info requests decode the reply as ScripBasket and carry no echo.
            return Request<ScripBasket>("Margin basket", "crGtScpBskInf", basket, callback);
        }

        public static bool SendReq_Get_AllowedBasketInfo(OnResponse callback, IExtensible basket)
        {
            return Request<ScripBasket>("Allowed basket", "crGtAlwBskInf", basket, callback);
        }

        public static bool SendReq_Get_RestrictedBasketInfo(OnResponse callback, IExtensible basket)
        {
            return Request<ScripBasket>("Restricted basket", "crGtRstInf", basket, callback);
        }

        public static bool SendReq_GetProfileList_For_MarginBasket(OnResponse callback, IExtensible basket)
        {
            return Request<KeyFields>("Profiles of margin basket", "crGtScpBskProflst", basket, callback);
        }

        public static bool SendReq_GetProfileList_For_AllowedBasket(OnResponse callback, IExtensible basket)
        {
            return Request<KeyFields>("Profiles of allowed basket", "crGtAlwBskProflst", basket, callback);
        }

        public static bool SendReq_GetProfileList_For_RestrictedBasket(OnResponse callback, IExtensible basket)
        {
            return Request<KeyFields>("Profiles of restricted basket", "crGtRstBskProflst", basket, callback);
        }

        /// <summary>Adds, modifies or deletes a basket (action "Add", "Modify" or "Delete", sent as the echo).</summary>
        public static bool SendReqTo_AMD_MarginBasket(IExtensible basket, object action)
        {
            // An action of "Modify" gives the label "Modify margin basket" and the echo "Modify".
            // No callback is passed.
            return Request(Text(action) + " margin basket", ReqKeys.MarginBasketAMD, basket, Text(action));
        }

        public static bool SendReqTo_AMD_AllowedBasket(IExtensible basket, object action)
        {
            return Request(Text(action) + " allowed basket", ReqKeys.AllowedBasketAMD, basket, Text(action));
        }

        public static bool SendReqTo_AMD_RestrictedBasket(IExtensible basket, object action)
        {
            return Request(Text(action) + " restricted basket", ReqKeys.RestrictedBasketAMD, basket, Text(action));
        }

        public static bool SendRequestAddUpdateRole(IExtensible role)
        {
            return Request("Add/update role", ReqKeys.RoleAddUpdate, role);
        }

        public static bool SendRequestToDeleteRole(object roleName)
        {
            // The role name is both the key and the echo; no callback is passed.
            return Request("Delete role " + roleName, ReqKeys.RoleDelete, KeysOf(roleName), Text(roleName));
        }

        public static bool SendAddRiskBlock(IExtensible block)
        {
            return Request("Add risk block", ReqKeys.AddRiskBlock, block);
        }

        public static bool SendDeleteRiskBlock(IExtensible block)
        {
            return Request("Delete risk block", ReqKeys.DeleteRiskBlock, block);
        }

        #endregion

        #region Reports of the terminal's report screens (instance: NorenStores.reqBroker)

        /// <summary>The securities lending (NSLB) trades of a branch/broker; reqNo comes back as the echo.</summary>
        public bool GetBrokerTrade(OnResponse callback, object brokerId, object reqNo)
        {
            // These report methods are instance members but only call the static helpers. The id
            // is the single key under the suffixed NSLB key, and reqNo is the echo.
            return Request<CfSlbmTradeUpdate>("NSLB trades of broker " + brokerId, ReqKeys.NslbTradesBroker, KeysOf(brokerId), callback, Text(reqNo));
        }

        public bool GetAccountTrade(OnResponse callback, object accountId, object reqNo)
        {
            return Request<CfSlbmTradeUpdate>("NSLB trades of account " + accountId, ReqKeys.NslbTradesAccount, KeysOf(accountId), callback, Text(reqNo));
        }

        public bool GetRegionTrade(OnResponse callback, object regionId, object reqNo)
        {
            return Request<CfSlbmTradeUpdate>("NSLB trades of region " + regionId, ReqKeys.NslbTradesRegion, KeysOf(regionId), callback, Text(reqNo));
        }

        public bool NSLBTradeAll(OnResponse callback, object reqNo)
        {
            // All NSLB trades are requested with no key beyond the user.
            return Request<CfSlbmTradeUpdate>("NSLB trades", ReqKeys.NslbTradesAll, KeysOf(), callback, Text(reqNo));
        }

        /// <summary>
        /// The risk violations of an order (all orders for an empty number): ByteFields of the
        /// order number, the violation id and the margins (RedMarginParam, serialized); reqId
        /// comes back as the echo.
        /// </summary>
        public bool GetRiskViolation(object orderNum, OnResponse callback, object reqId)
        {
            // A null order number also becomes an empty key through Text. reqId is the echo.
            return Request<ByteFields>("Risk violations " + orderNum, ReqKeys.RiskViolations, KeysOf(orderNum), callback, Text(reqId));
        }

        /// <summary>The parameters of the risk profile named (a Profile); the name comes back as the echo.</summary>
        public static bool SendGetREDProfile(OnResponse callback, string profileName)
        {
            // As a key, profileName goes through KeysOf and Text; as the echo it is passed as it
            // is.
            return Request<Profile>("Risk profile " + profileName, ReqKeys.RedProfile, KeysOf(profileName), callback, profileName);
        }

        /// <summary>The securities lending and borrowing positions of an entity; reqNo comes back as the echo.</summary>
        public bool GetSLBMPositions(OnResponse callback, object entity, object reqNo)
        {
            return Request<GetSlbmPositions>("SLBM positions of " + entity, ReqKeys.SlbmPositions, KeysOf(entity), callback, Text(reqNo));
        }

        /// <summary>The eDIS (CDSL) report rows; reqNo comes back as the echo of every row and of the end.</summary>
        public bool GeteDISReport(OnResponse callback, object reqNo)
        {
            // The three eDIS variants send no keys beyond the user and differ only by the key
            // suffix.
            return Request<EdisReportMsg>("eDIS report", ReqKeys.EdisReport, KeysOf(), callback, Text(reqNo));
        }

        public bool GeteDISReportinNSDL(OnResponse callback, object reqNo)
        {
            return Request<EdisReportMsg>("eDIS report (NSDL)", ReqKeys.EdisReportNsdl, KeysOf(), callback, Text(reqNo));
        }

        public bool GeteDISReportMF(OnResponse callback, object reqNo)
        {
            return Request<EdisReportMsg>("eDIS report (mutual funds)", ReqKeys.EdisReportMF, KeysOf(), callback, Text(reqNo));
        }

        /// <summary>The authenticator key of this user's second factor given before (its QR value in Keys[0]).</summary>
        public bool SendGetPrevQR(OnResponse callback)
        {
            // UserId appears three times here: as SrcUserId, as the only key and as the echo.
            return Request<KeyFields>("Previous QR of " + UserId, ReqKeys.PrevQR, KeysOf(UserId), callback, UserId);
        }

        #endregion

        #region Online users, IVR, surveillance

        public static bool SendLogoutfromOnlineUser(IExtensible login)
        {
            // The screen's login message is sent as it is, with no callback or echo.
            return Request("Log out online user", ReqKeys.LogoutOnlineUser, login);
        }

        public static bool SendLogoutfromOnlineUserAPI(IExtensible keys)
        {
            return Request("Log out online API user", ReqKeys.LogoutOnlineApiUser, keys);
        }

        /// <summary>
        /// Registers this user for the server's requests to start (or stop) a voice call; each
        /// request is decoded as KeyFields and handed to the handler as (message, echo, lMsg).
        /// </summary>
        public static bool Register_IVR_StartCALL(OnRequest handler)
        {
            return RegisterForRequests(ReqKeys.IvrStartCall, handler);
        }

        public static bool Register_IVR_StopCALL(OnRequest handler)
        {
            return RegisterForRequests(ReqKeys.IvrStopCall, handler);
        }

        static bool RegisterForRequests(string name, OnRequest handler)
        {
            NorenApiMain api = Api;
            // With no api or no handler, nothing is registered and the method returns false.
            if (api == null || handler == null)
                return false;
            // The response name joins the request name and the user, for example "IVR_START|"
            // followed by this user's id, so each user's handler gets a name of its own.
            string regName = name + "|" + UserId;
            // The handler is attached under regName on the request endpoint first, wrapped so that
            // each incoming request is decoded as KeyFields before it is called.
            api.RegisterResponse(regName, new CozyServiceCallback<KeyFields>(handler), api._req_endpoint);
            // Only after that is the registration added under the plain name, pointing at regName.
            // The returned bool is this call's result alone.
            return api.NorenApi_AddRegistratin(name, api._req_endpoint, regName, true);
        }

        /// <summary>The risk surveillance rows of this user ("RS"), decoded as RedGetParamInput, to the callback.</summary>
        public static bool SendredSurvSubscription(OnElseMessage callback)
        {
            // The user id is the subscription key, and each row is decoded as RedGetParamInput
            // before it reaches the callback.
            return Subscribe(ReqKeys.RiskSurveillance, new[] { UserId }, new NorenApiSubscription<RedGetParamInput>(callback));
        }

        public static bool SendredSurvUnSubscription()
        {
            // Uses the same topic and key as SendredSurvSubscription, so it ends this user's
            // subscription.
            return Unsubscribe(ReqKeys.RiskSurveillance, new[] { UserId });
        }

        #endregion
    }
}
