/*
 * Connection callbacks for messaging endpoints, with static routing of the messages they receive.
 * NorenDeviceCb watches one endpoint. It records subscriptions and registrations in backup
 * dictionaries and replays them on reconnect, through ReplayStores, or onto another endpoint when
 * SwitchToBackup moves the stores over. When built without an explicit NorenApiMain, it uses the
 * shared instance in NorenStore. In that mode SetCozyDevice picks one of the NorenSubscriptions
 * routers by endpoint name, and OnConnected registers response handlers. Incoming messages pass
 * through OnElseMsgNotify to a per-key delegate, then to the chosen router, and then to the base
 * class. The routers decode the payload according to the first subscription key element and call
 * the matching NorenApiNotify method.
 */
using System;
using System.Collections.Generic;

using CozyMQFramework;
using CozyMQSpace.Core.Utils;

using OmsProtos;


namespace MilaBex
{
    /// <summary>
    /// Callback for one endpoint. Its backup dictionaries can be shared with other instances
    /// through SwitchToBackup, so a change made through one instance is seen by all of them.
    /// </summary>
    class NorenDeviceCb : CozyDeviceCallback
    {
        /// <summary>
        /// True only when the constructor got no apiMain. Both SetCozyDevice and the handler
        /// registration in OnConnected do nothing unless it is set.
        /// </summary>
        bool bFrmUFT;
        NorenApiMain norenApiMain;

        /// <summary>
        /// Compared with the request, order, feed and touchline endpoint fields of norenApiMain to
        /// choose a router and a handler set.
        /// </summary>
        public string m_EndPointName;
        public string m_BrkMaskName;
        NorenApiNotify m_NorenNotifier;
        /// <summary>
        /// Run by OnReconnected before the stores are replayed. It is null until SetReconCallBack
        /// is called, or until SwitchToBackup copies it over.
        /// </summary>
        Action m_ReconCallBack;

        /// <summary>
        /// Maps a subscription key to its own copy of the subscription data. Entries stay here
        /// until FindAndRemove drops them, and each one is replayed on reconnect.
        /// </summary>
        public Dictionary<string, string[]> m_SubBackupStores;
        /// <summary>
        /// Keyed by the first element of a subscription key. The callback found here gets a
        /// matching message before ElseNotifyCaller does.
        /// </summary>
        public Dictionary<string, CozyDeviceCallback> m_subdelegatestore;

        /// <summary>
        /// The router picked by SetCozyDevice. It stays null when no endpoint matches or when the
        /// instance is not in bFrmUFT mode, and then messages reach only the delegate store and the
        /// base class.
        /// </summary>
        Func<string[], Msg, NorenApiNotify, bool> ElseNotifyCaller;

        /// <summary>
        /// Maps a registration key to its registration string. It is replayed after the
        /// subscriptions on reconnect.
        /// </summary>
        public Dictionary<string, string> m_RegBackupStores;
        public NorenDeviceCb(string EndPoint, string BrokerUIName
                            , NorenApiNotify notify
                            , NorenApiMain apiMain = null)
        {
            m_EndPointName = EndPoint;
            m_NorenNotifier = notify;
            m_BrkMaskName = BrokerUIName;
            m_SubBackupStores = new Dictionary<string, string[]>();
            m_subdelegatestore = new Dictionary<string, CozyDeviceCallback>();
            m_RegBackupStores = new Dictionary<string, string>();

            // The shared NorenStore.m_NorenApiMain must be assigned before this constructor runs
            // with a null apiMain. If it is not, norenApiMain stays null and the later logging and
            // endpoint comparisons dereference null.
            if (apiMain == null)
            {
                bFrmUFT = true;
                norenApiMain = NorenStore.m_NorenApiMain;
            }
            else
            {
                bFrmUFT = false;
                norenApiMain = apiMain;
            }
        }

        /// <summary>
        /// Moves this instance's state onto newDev. The dictionaries are handed over as references,
        /// not copied, so both objects then work on the same stores. Live subscriptions,
        /// registrations and response handlers are re-added only when the new endpoint's device
        /// exists and is already connected. Otherwise the shared stores are what ReplayStores or a
        /// later reconnect will use.
        /// </summary>
        public void SwitchToBackup(NorenDeviceCb newDev)
        {
            newDev.m_ReconCallBack = m_ReconCallBack;
            newDev.m_SubBackupStores = m_SubBackupStores;
            newDev.m_subdelegatestore = m_subdelegatestore;

            // The router moves with the state, even when newDev would have picked a different one
            // for its own endpoint name.
            newDev.ElseNotifyCaller = ElseNotifyCaller;
            newDev.m_RegBackupStores = m_RegBackupStores;

            CozyDevice dev = norenApiMain.m_theCozyApp.getDevice(newDev.m_EndPointName);
            if (dev != null)
            {
                if (dev.isConnected())
                {
                    foreach (KeyValuePair<string[], CozyServiceCallback> value in _Subscriptions)
                    {
                        norenApiMain.m_theCozyApp.AddSubscription(newDev.m_EndPointName, value.Key);
                    }

                    foreach (KeyValuePair<string, CozyServiceCallback> keyvalue in _ReqServiceCBMap)
                    {
                        // Each registration key held in _ReqServiceCBMap is registered on the new
                        // endpoint with the SCONTRACT context type.
                        norenApiMain.m_theCozyApp.AddRegistration(newDev.m_EndPointName, keyvalue.Key, (Int16)CommonEnums.ctx_types.SCONTRACT);
                    }

                    foreach (KeyValuePair<string, CozyServiceCallback> keyvalue in _RespServiceCBMap)
                    {
                        // Response handlers are moved onto newDev's own map, keeping the same
                        // handler objects under the same keys.
                        newDev.AddRespSCBmap(keyvalue.Key, keyvalue.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Has to run before messages arrive, or ElseNotifyCaller stays null and no router sees
        /// them. The endpoint names are tested in the order request, order, feed, touchline, and
        /// the first match wins. With no match the existing value is kept.
        /// </summary>
        public void SetCozyDevice()
        {
            if (!bFrmUFT)
                return;
            if (m_EndPointName == norenApiMain._req_endpoint)
            {
                ElseNotifyCaller = NorenSubscriptions.Notify_Request_Subscriptions;
            }
            else if (m_EndPointName == norenApiMain._order_endpoint)
            {
                ElseNotifyCaller = NorenSubscriptions.Notify_Order_Subscriptions;
            }
            else if (m_EndPointName == norenApiMain._feed_endpoint)
            {
                ElseNotifyCaller = NorenSubscriptions.Notify_Feed_Subscriptions;
            }
            else if (m_EndPointName == norenApiMain._touchline_endpoint)
            {
                ElseNotifyCaller = NorenSubscriptions.Notify_TouchLine_Subscriptions;
            }
        }

        internal void SetReconCallBack(Action callBackAction)
        {
            m_ReconCallBack = callBackAction;
        }

        /// <summary>
        /// Always logs the connection. Response handlers are mapped by request key only in bFrmUFT
        /// mode, and only on the request and order endpoints. A feed or touchline endpoint gets no
        /// handlers here.
        /// </summary>
        public override void OnConnected()
        {
            base.OnConnected();

            NorenUtils.AddToLog(norenApiMain.ServiceName + "Connected", m_BrkMaskName, NorenConstants.LogMsgType.SUCCESS);
            if (!bFrmUFT)
                return;
            if (m_EndPointName == norenApiMain._req_endpoint)
            {
                AddRespSCBmap("crAuthUsr", new NorenLoginRequest());
                AddRespSCBmap("crGtPrmsLvl", new NorenLimitsLvlInfo());
                AddRespSCBmap("crGtPrmsLvlM", new NorenLimitsLvlInfo());
                AddRespSCBmap("crGtPrmsLvlMA", new NorenLimitsLvlInfo());
                AddRespSCBmap("crGtPrmsLvlME", new NorenLimitsLvlInfo());
                AddRespSCBmap("crGtProflst", new NorenRedGetProfiles());
                AddRespSCBmap("crGtPos:C", new NorenRqGetPositions());
                AddRespSCBmap(NorenConstants.NOREN_REQ_GETPOSITIONS_CLIENT_INT, new NorenRqGetPositions());
                AddRespSCBmap("crGtPos:U", new NorenRqGetPositions());
                AddRespSCBmap(NorenConstants.NOREN_REQ_GETPOSITIONS_USER_INT, new NorenRqGetPositions());
                AddRespSCBmap("crGtPosAll", new NorenRqGetPositions());
                AddRespSCBmap(NorenConstants.NOREN_REQ_GETALLPOSITIONS_INT, new NorenRqGetPositions());
                AddRespSCBmap("slpmGtPosDS", new NorenRqGetDSPositions());
                AddRespSCBmap("crGtProfInf", new NorenRqGetPositionsInfo());
                AddRespSCBmap("crGtrulslst", new NorenRqGetAllRules());
                AddRespSCBmap("whiOrdGtHsty", new NorenRqGetOrdHistory());
                AddRespSCBmap(NorenConstants.NOREN_REQ_ORDER_RECOVERY, new NorenOrderRecoveryRequest());
                AddRespSCBmap(NorenConstants.NOREN_REQ_TRADE_RECOVERY, new NorenTradeRecoveryRequest());
                AddRespSCBmap("whiAOrdGtHsty", new NorenRqGetOrdHistory());
                AddRespSCBmap("crGtAOrdsOFS", new NorenOFSOrdRecoveryRequest());
                AddRespSCBmap("crGtClis", new NorenGetClientsRequest());
                AddRespSCBmap("crActGtClis", new NorenGetClientsRequest());
                AddRespSCBmap("slPrdGtLst", new NorenGetProductsRequest());
                AddRespSCBmap(NorenConstants.NOREN_REQ_GET_SCRIPS, new NorenGetScripsRequest());
                AddRespSCBmap("smGtInf:AU", new NorenGetAuScripsInfoRequest());
                AddRespSCBmap("crChngAuthUsr", new NorenChangePassword());
                AddRespSCBmap("crValUsrPwd", new NorenPasswordValidate());
                AddRespSCBmap("crSetAuthUsr", new NorenResetPassword());
                AddRespSCBmap("crGtSqrOffExclLst", new NorenGetExclusionList());
                AddRespSCBmap("crUpdSqrOffExclLst", new NorenUpdateExclusionList());
                AddRespSCBmap("crSqrOffUnBlk", new NorenUnblockAutoSquareOff());
                AddRespSCBmap("crGtScpBsklst", new NorenGetMarginBasketList());
                AddRespSCBmap("crGtAlwBsklst", new NorenGetAllowedBasketList());
                AddRespSCBmap("crGtRstBsklst", new NorenGetRestrictedBasketList());
                AddRespSCBmap("crGtAgnScpBsk", new NorenGetAssignedMarginBasketForProfile());
                AddRespSCBmap("crGtAgnAlwBsk", new NorenGetAssignedAllowedBasketForProfile());
                AddRespSCBmap("crGtAgnRstBsk", new NorenGetAssignedRestrictedBasketForProfile());
                AddRespSCBmap("crAgnScpBsk", new NorenAssignMarginBasket());
                AddRespSCBmap("crAgnAlwBsk", new NorenAssignAllowedBasket());
                AddRespSCBmap("crAgnRstBsk", new NorenAssignRestrictedBasket());
                AddRespSCBmap("crGtScpBskInf", new NorenMarginBasketDetails());
                AddRespSCBmap("crGtRstInf", new NorenRestrictedBasketDetails());
                AddRespSCBmap("crGtAlwBskInf", new NorenAllowedBasketDetails());
                AddRespSCBmap("crGtScpBskProflst", new NorenMarginBasketProfileList());
                AddRespSCBmap("crGtRstBskProflst", new NorenRestrictedBasketProfileList());
                AddRespSCBmap("crGtAlwBskProflst", new NorenAllowedBasketProfileList());
                AddRespSCBmap("crGtBlkLst", new NorenRiskViewBlockList());
                AddRespSCBmap("crGtBlkInf", new NorenViewRiskBlock());
                AddRespSCBmap("crGtBrks", new NorenGetBrokers());
                AddRespSCBmap("crGtUsrs", new NorenGetDealers());
                AddRespSCBmap("crGtRgns", new NorenGetRegions());
                AddRespSCBmap("crAdUsr", new NorenAddUser());
                AddRespSCBmap("crMdUsr", new NorenModifyUser());
                AddRespSCBmap("crDlUsr", new NorenDeleteUser());
                AddRespSCBmap("crAdCli", new NorenAddAccount());
                AddRespSCBmap("crMdCli", new NorenModifyAccount());
                AddRespSCBmap("crDlCli", new NorenDeleteAccount());
                AddRespSCBmap("crAdInv", new NorenAddInvestor());
                AddRespSCBmap("crMdInv", new NorenModifyInvestor());
                AddRespSCBmap("crDlInvUsr", new NorenDeleteInvestor());
                AddRespSCBmap("crGtOrdMgn", new NorenGetOrderMargin());
                AddRespSCBmap("crEtSrch:D:N", new NorenEntitySearchUserName());
                AddRespSCBmap("crEtSrch:D:I", new NorenEntitySearchUserId());
                AddRespSCBmap("crEtSrch:A:N", new NorenEntitySearchAccountName());
                AddRespSCBmap("crEtSrch:A:I", new NorenEntitySearchAccountId());
                // A single handler object serves all four assigned-user lookups, so any state it
                // keeps is shared by those requests.
                NorenGetAssignedUser assignedUserHandler = new NorenGetAssignedUser();
                AddRespSCBmap("etGtDlrLst", assignedUserHandler);
                AddRespSCBmap("etGtAgnUsrBrk", assignedUserHandler);
                AddRespSCBmap("etGtAgnUsrRgn", assignedUserHandler);
                AddRespSCBmap("etGtAgnCliUsr", assignedUserHandler);
                AddRespSCBmap("crRlsGtKys", new NorenGetAllRoles());
                AddRespSCBmap("crRlsGt", new NorenGetRoleInfo());
                AddRespSCBmap("slpmGtPosDCSP", new NorenGetDlrNetPositions());
                AddRespSCBmap("slExchSt", new NorenGetExchStatus());
                AddRespSCBmap("crActCli", new NorenActivateAccount());
            }
            else if (m_EndPointName == norenApiMain._order_endpoint)
            {
                // The order endpoint handles only order placement and the two square-off requests.
                AddRespSCBmap("swPlcOrd", new NorenPlaceOrderRequest());
                AddRespSCBmap("swSqrOff", new NorenAutoSquareOff());
                AddRespSCBmap("swPrSqrOff", new NorenPreAutoSquareOff());
            }
        }

        public override void OnDisconnected()
        {
            NorenUtils.AddToLog(norenApiMain.ServiceName + "Disconnected", m_BrkMaskName, NorenConstants.LogMsgType.WARNING);
            base.OnDisconnected();
        }

        /// <summary>
        /// The order is: user callback first, then subscriptions, then registrations, and the base
        /// handler last. Any subscriptions or registrations the callback stores are therefore
        /// replayed in this same pass.
        /// </summary>
        public override void OnReconnected()
        {
            NorenUtils.AddToLog(norenApiMain.ServiceName + "Reconnected", m_BrkMaskName, NorenConstants.LogMsgType.SUCCESS);
            NorenUtils.AddToLog(norenApiMain.ServiceName + "Started to reconcile...", m_BrkMaskName, NorenConstants.LogMsgType.NORMAL);

            m_ReconCallBack?.Invoke();

            ReconSubscriptions();
            ReconRegistration();

            base.OnReconnected();
        }

        public override void OnBeginReconnect(int delay)
        {
            base.OnBeginReconnect(delay);
        }

        /// <summary>
        /// A null or empty key is dropped at once, because every later step reads element 0. Once
        /// the application is marked closed, every message is ignored. One message can reach a
        /// delegate, the router and the base class in turn.
        /// </summary>
        public override void OnElseMsgNotify(string[] sSubScriptionKey, Msg Payload)
        {
            if (sSubScriptionKey == null || sSubScriptionKey.Length == 0)
                return;
            if (NorenUtils.bIsAppClosed)
                return;

            if (m_subdelegatestore.ContainsKey(sSubScriptionKey[0]))
            {
                m_subdelegatestore[sSubScriptionKey[0]].OnElseMsgNotify(sSubScriptionKey, Payload);
            }

            ElseNotifyCaller?.Invoke(sSubScriptionKey, Payload, m_NorenNotifier);

            base.OnElseMsgNotify(sSubScriptionKey, Payload);
        }

        /// <summary>
        /// The first callback stored for a key wins. A later add with the same key is ignored
        /// without any log entry.
        /// </summary>
        public void AddSubtoDelegateStore(String subscriteria, CozyDeviceCallback cozyDeviceCallback)
        {
            if (m_subdelegatestore.ContainsKey(subscriteria))
            {
                return;
            }

            m_subdelegatestore.Add(subscriteria, cozyDeviceCallback);
        }

        /// <summary>
        /// A key that is already present is logged as an error and keeps its old data. Null or
        /// empty data is not stored, so a later IsAlreadySubbed call for that key returns false.
        /// </summary>
        public void AddToSubStore(string strKey, string[] strSubData)
        {
            if (m_SubBackupStores.ContainsKey(strKey))
            {
                NorenUtils.AddToLog(norenApiMain.ServiceName + "Subscription already active", m_BrkMaskName, NorenConstants.LogMsgType.ERROR);
                return;
            }

            if (strSubData == null || strSubData.Length == 0)
                return;

            //To atvoid mem to mem
            string[] sNewSubData = new string[strSubData.Length];
            // The stored array is separate from the caller's, so if the caller later changes its
            // array, the data replayed on reconnect stays as it was.
            strSubData.CopyTo(sNewSubData, 0);

            m_SubBackupStores.Add(strKey, sNewSubData);
        }

        public bool IsAlreadySubbed(string strKey)
        {
            return m_SubBackupStores.ContainsKey(strKey);
        }

        /// <summary>
        /// Hands back the stored array and removes the key, so that subscription is no longer
        /// replayed. Returns null when the key is not present.
        /// </summary>
        public string[] FindAndRemove(string strKey)
        {
            if (m_SubBackupStores.ContainsKey(strKey))
            {
                string[] strSub;

                strSub = m_SubBackupStores[strKey];
                m_SubBackupStores.Remove(strKey);
                return strSub;
            }

            return null;
        }

        /// <summary>Replays the stored subscriptions and registrations (after a switch to another server).</summary>
        internal void ReplayStores()
        {
            ReconSubscriptions();
            ReconRegistration();
        }

        /// <summary>
        /// Passes each stored key and data array back to norenApiMain.AddSubscription for this
        /// endpoint, with false as the final argument.
        /// </summary>
        void ReconSubscriptions()
        {
            if (m_SubBackupStores.Count == 0)
                return;

            foreach (KeyValuePair<string, string[]> kvPair in m_SubBackupStores)
            {
                norenApiMain.AddSubscription(kvPair.Key, m_EndPointName, kvPair.Value, false);
            }
        }

        /// <summary>
        /// Works the same way as ReconSubscriptions, passing each key and string to AddRegistration
        /// with false.
        /// </summary>
        void ReconRegistration()
        {
            if (m_RegBackupStores.Count == 0)
                return;

            foreach (KeyValuePair<string, string> kvPair in m_RegBackupStores)
            {
                norenApiMain.AddRegistration(kvPair.Key, m_EndPointName, kvPair.Value, false);
            }
        }

        /// <summary>
        /// The first registration for a key is kept, and a duplicate is logged as an error. A null
        /// or empty registration string is skipped without any log entry.
        /// </summary>
        public void AddToRegStore(string strAbt, string strRegString)
        {
            if (m_RegBackupStores.ContainsKey(strAbt))
            {
                NorenUtils.AddToLog(norenApiMain.ServiceName + "Duplicate Registration key!", m_BrkMaskName, NorenConstants.LogMsgType.ERROR);
                return;
            }

            if (string.IsNullOrEmpty(strRegString))
                return;

            m_RegBackupStores.Add(strAbt, strRegString);
        }

    }

    /// <summary>
    /// Holds the shared NorenApiMain. Reading Notifier before m_NorenApiMain is assigned throws,
    /// because the getter dereferences it.
    /// </summary>
    static class NorenStore
    {
        static public NorenApiNotify Notifier { get { return m_NorenApiMain.m_NorenAppNotifier; } }

        static public NorenApiMain m_NorenApiMain;
    }

    static class NorenSubscriptions
    {
        /// <summary>
        /// Routes feed-endpoint messages by their first key element. Keys that match no branch are
        /// ignored, and every path returns true. The method reads element 0 without a check, which
        /// relies on OnElseMsgNotify having rejected an empty key.
        /// </summary>
        public static bool Notify_Feed_Subscriptions(string[] sSubScriptionKey, Msg Payload, NorenApiNotify Notifier)
        {
            if (sSubScriptionKey[0] == "B" || sSubScriptionKey[0] == "MARKETFEED")
            {
                // Both "B" and "MARKETFEED" go to the same feed handler, which gets the raw
                // payload with false and null.
                Notifier.OnFeedUpdate(Payload, false, null);
            }
            else if (sSubScriptionKey[0] == "IV")
            {
                if (!Payload.Equals(null))
                    Notifier.OnIVFeedUpdate(Payload, false, null);
            }
            else if (sSubScriptionKey[0] == "EXCH_MSG")
            {
                // Decodes the Size bytes that start at Offset in the payload's buffer. A null
                // result is skipped without notice.
                ExchangeBcstMsg broadcastparams = UFT_Convertor.ProtoDeSerializer<ExchangeBcstMsg>(Payload.Data, Payload.Offset, Payload.Size, true);
                if (broadcastparams != null)
                {
                    Notifier.OnExchMsgReceived(broadcastparams, sSubScriptionKey, Payload);
                }
            }
            else if (sSubScriptionKey[0] == "EXST")
            {
                // Exchange status messages are decoded the same way. The notifier gets the decoded
                // object, the key and the raw payload together.
                MarketStatusMsg broadcastparams = UFT_Convertor.ProtoDeSerializer<MarketStatusMsg>(Payload.Data, Payload.Offset, Payload.Size, true);
                if (broadcastparams != null)
                {
                    Notifier.OnExchStatusUpdate(broadcastparams, sSubScriptionKey, Payload);
                }
            }
            else if (sSubScriptionKey[0] == "AUFEED")
            {
                if (!Payload.Equals(null))
                    Notifier.OnAUScripUpdate(Payload, sSubScriptionKey);
            }

            return true;
        }

        /// <summary>
        /// Touchline routing: "T" sends the raw feed and "D" sends depth, each together with its
        /// key. Other keys are ignored.
        /// </summary>
        public static bool Notify_TouchLine_Subscriptions(string[] sSubScriptionKey, Msg Payload, NorenApiNotify Notifier)
        {
            if (sSubScriptionKey[0] == "T")
            {
                Notifier.OnTLFeedUpdate(Payload, sSubScriptionKey);
            }
            else if (sSubScriptionKey[0] == "D")
            {
                if (!Payload.Equals(null))
                    Notifier.OnTLDepthUpdate(Payload, sSubScriptionKey);
            }

            return true;
        }

        /// <summary>
        /// Order updates. OSW_UPD, OSW_USO and OSW_ANC all decode as SafBroadcastParams but go to
        /// different notifier calls; an OSW_UPD/OSW_USO update that reports a fill (report type 49)
        /// is also the live trade (OnFillUpdate). A payload that fails to decode to an object is skipped.
        /// </summary>
        public static bool Notify_Order_Subscriptions(string[] sSubScriptionKey, Msg Payload, NorenApiNotify Notifier)
        {
            if (sSubScriptionKey[0] == "OSW_UPD" || sSubScriptionKey[0] == "OSW_USO")
            {
                SafBroadcastParams broadcastparams = UFT_Convertor.ProtoDeSerializer<SafBroadcastParams>(Payload.Data, Payload.Offset, Payload.Size, true);
                if (broadcastparams != null)
                {
                    Notifier.OnOrderUpdate(broadcastparams, sSubScriptionKey);
                    if (broadcastparams.ReportType == 49)
                        Notifier.OnFillUpdate(broadcastparams, sSubScriptionKey);
                }
            }
            else if (sSubScriptionKey[0] == "OSW_FILL")
            {
                // Standalone fills decode as FillBroadcastParams, unlike the order updates above.
                FillBroadcastParams fillparams = UFT_Convertor.ProtoDeSerializer<FillBroadcastParams>(Payload.Data, Payload.Offset, Payload.Size, true);
                if (fillparams != null)
                {
                    Notifier.OnFillUpdate(fillparams, sSubScriptionKey);
                }
            }
            else if (sSubScriptionKey[0] == "OSW_ANC")
            {
                SafBroadcastParams ofsorderparams = UFT_Convertor.ProtoDeSerializer<SafBroadcastParams>(Payload.Data, Payload.Offset, Payload.Size, true);
                if (ofsorderparams != null)
                {
                    Notifier.OnOFSOrdUpdate(ofsorderparams, sSubScriptionKey);
                }
            }
            return true;
        }

        /// <summary>
        /// Routes request-endpoint messages. Every branch decodes from one fresh buffer and passes
        /// that buffer on. Keys that match no branch, and payloads that decode to null, are
        /// dropped. Every path returns true.
        /// </summary>
        public static bool Notify_Request_Subscriptions(string[] sSubScriptionKey, Msg payload, NorenApiNotify Notifier)
        {
            // The payload slice is copied into its own zero-based array. For example, with Offset
            // 10 and Size 5, buffer bytes 10 to 14 become pload[0] to pload[4], so the decoders
            // and the notifier never see the rest of the shared buffer.
            byte[] pload = new byte[payload.Size];
            System.Buffer.BlockCopy(payload.Data, payload.Offset, pload, 0, pload.Length);

            if (sSubScriptionKey[0] == "LOGN_MSG")
            {
                LoginResponse login_response = UFT_Convertor.ProtoDeSerializer<LoginResponse>(pload, true);
                if (login_response != null)
                {
                    Notifier.OnLoginNotify(login_response, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "LOGT_MSG")
            {
                LoginResponse logout_response = UFT_Convertor.ProtoDeSerializer<LoginResponse>(pload, true);
                if (logout_response != null)
                {
                    Notifier.OnLogoutNotify(logout_response, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "BROKER_EXCH_MSG")
            {
                ExchangeBrokerMsg exchange_broker_message = UFT_Convertor.ProtoDeSerializer<ExchangeBrokerMsg>(pload, true);
                if (exchange_broker_message != null)
                {
                    Notifier.OnBrkExchMsgReceived(exchange_broker_message, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "ADMIN_MSG")
            {
                KeyFields admin_message = UFT_Convertor.ProtoDeSerializer<KeyFields>(pload, true);
                if (admin_message != null)
                {
                    Notifier.OnAdminMsgReceived(admin_message, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "REQ_LMT")
            {
                Limits lims = UFT_Convertor.ProtoDeSerializer<Limits>(pload, true);
                if (lims != null)
                {
                    Notifier.OnReqLimReceived(lims, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "PMTR_PSH")
            {
                GetPositions positions = UFT_Convertor.ProtoDeSerializer<GetPositions>(pload, true);
                if (positions != null)
                {
                    Notifier.OnPositionAlertsPushNotify(positions, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "PMTR_POP")
            {
                KeyFields pos_pop = UFT_Convertor.ProtoDeSerializer<KeyFields>(pload, true);
                if (pos_pop != null)
                {
                    Notifier.OnPositionAlertsPopNotify(pos_pop, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "SA" ||
                     sSubScriptionKey[0] == "AA" ||
                     sSubScriptionKey[0] == "DA")
            {
                MessageStreamAlerts alerts = UFT_Convertor.ProtoDeSerializer<MessageStreamAlerts>(pload, true);
                if (alerts != null)
                {
                    Notifier.OnAlertsNotify(alerts, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "ACCT_ACT")
            {
                EntityListItem client_data = UFT_Convertor.ProtoDeSerializer<EntityListItem>(pload, true);
                if (client_data != null)
                {
                    Notifier.OnActivateAccountNotify(client_data, sSubScriptionKey, pload);
                }
            }
            else if (sSubScriptionKey[0] == "UI_MSG")
            {
                UiMsgData uiDatas = UFT_Convertor.ProtoDeSerializer<UiMsgData>(pload, true);
                if (uiDatas != null)
                {
                    // A UI message addressed to a different user is dropped. One with an empty or
                    // null UserId is delivered to everyone. The comparison reads srcUserId from
                    // the shared NorenStore instance, not from the notifier that was passed in.
                    if (!string.IsNullOrEmpty(uiDatas.UserId) && NorenStore.m_NorenApiMain.srcUserId != uiDatas.UserId)
                        return true;
                    Notifier.OnGetUiMsgTypeUpdate(uiDatas, sSubScriptionKey);
                }
            }

            return true;
        }

    }
}
