/*
 * Runs the start-up sequence after login. PerformLogin sends a role request. When ProgressDisplay
 * receives the start key, it builds a queue of request actions keyed by reply key and downloads
 * each exchange's scrip master in turn. It then sends the queued requests one at a time. Each key
 * passed back to ProgressDisplay removes its entry and triggers the next send; once the queue is
 * empty, subscriptions and extra configuration requests go out and requestsCompleted is set.
 * TryCompleteLogin succeeds only when scripsLoaded and requestsCompleted are both true, and a
 * progress bar counts exchanges plus requests plus one.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Windows;
using static MilaBex.NorenConstants;
using SyvaDex;
using System.Windows.Controls;
using NorenBluApi;

namespace SyvaDex
{
    //To maintin all the types of logins.
    internal sealed class LoginHelper
    {
        /// <summary>
        /// Maps each reply key to the action that sends its request. An entry stays here after it
        /// is sent and is removed only when ProgressDisplay receives the same key, so the first
        /// entry is always the request in flight.
        /// </summary>
        public Dictionary<string, Action> pendingRequests;
        /// <summary>
        /// Set when the exchange queue is empty, or when ProgressDisplay is handed a null exchange
        /// list. TryCompleteLogin needs it.
        /// </summary>
        public bool scripsLoaded;
        /// <summary>
        /// Set by ProcessNextRequest after the last queued request has been answered and the
        /// follow-up subscriptions and config requests have been sent.
        /// </summary>
        public bool requestsCompleted;
        /// <summary>
        /// Exchanges still waiting for a scrip download, taken from the front one at a time by
        /// LoadNextExchangeScrips.
        /// </summary>
        public List<ExchListGridDataForm> pendingExchanges;
        /// <summary>
        /// Denominator of the progress bar: queued requests plus queued exchanges plus one, the
        /// extra step being the Increment made when the exchange queue runs empty.
        /// </summary>
        private int totalSteps;
        /// <summary>
        /// Counts Increment calls; divided by totalSteps to give the bar value.
        /// </summary>
        private int completedSteps;

        public LoginHelper()
        {
            pendingRequests = new Dictionary<string, Action>();
            pendingExchanges = new List<ExchListGridDataForm>();
            requestsCompleted = false;
            scripsLoaded = false;
        }

        /// <summary>
        /// Every start-up reply funnels through here by key. The start key begins the sequence, and
        /// any key still in pendingRequests completes one step and sends the next request.
        /// </summary>
        public void ProgressDisplay(string obbj)
        {
            if (obbj == n.cor(-184457122))
            {
                // Once the main window exists, a repeated start key is ignored, so the queue is
                // not rebuilt and Add is not hit with duplicate keys.
                if (NorenStores.NorenWindows.mainWindow != null)
                    return;
                NorenStores.NorenWindows.InitViewModels();
                BuildStartupRequests();
                ProgressDisplayInit();
                PerfMonitor.PerfStart($"bultakProgressDspChanged ");
                // Scrip downloads run first. ProcessNextRequest is reached only from
                // LoadNextExchangeScrips once the exchange queue is empty, so no config request is
                // sent before then.
                LoadNextExchangeScrips();
                return;
            }

            // When the abfp reply arrives and launch buttons already exist, two other queued
            // config requests are dropped. This runs before the ContainsKey check so that
            // ProcessNextRequest never picks them.
            if (obbj == UFTConstants.abfp && NorenStores.mainWindowViewModel.launchButtonData.Count > 0)
            {
                pendingRequests.Remove(n.cor(-184456410));
                pendingRequests.Remove(n.cor(-184456999));
            }

            // Unknown or already-handled keys fall through and change nothing, so a duplicate
            // reply cannot advance the queue twice.
            if (pendingRequests.ContainsKey(obbj))
            {
                Increment();
                pendingRequests.Remove(obbj);
                ProcessNextRequest();
            }
        }

        /// <summary>
        /// Receives the exchanges to download. Null means there is nothing to download, so scrips
        /// count as loaded straight away. The list is counted in totalSteps only if it arrives
        /// before the start key.
        /// </summary>
        public void ProgressDisplay(List<ExchListGridDataForm> tstUserID)
        {
            if (tstUserID == null)
            {
                scripsLoaded = true;
                return;
            }
            pendingExchanges = tstUserID;
        }

        /// <summary>
        /// Entry point of the sequence. It resets the bar to zero and sends the role request with
        /// the start key as its echo, the same key ProgressDisplay treats as the signal to build
        /// the queue.
        /// </summary>
        internal void PerformLogin()
        {
            PerfMonitor.PerfStart("subjButton_Clicked ");
            ScripsStore.LoadScripCache();
            NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
            SetProgressMessage("Connecting to web server..");
            NorenStores.NorenWindows.loginPrefPage.DownloadProgress.Value = 0;
            NorenStores.NorenWindows.loginPrefPage.DownloadProgress.Visibility = Visibility.Visible;
            ReqBroker.SendRequestToGetRoleInfo(NorenStores.userData.UserRoleName, n.cor(-184457122), NorenStores.NorenUFT_Handler.OnGetRoleData);
        }

        /// <summary>
        /// Wraps a reply handler that does not report to the start-up sequence itself: after the
        /// closing call (IsEndofResp true) the request's key is handed to ProgressDisplay on the
        /// UI thread, so the next start-up request is sent.
        /// </summary>
        private SyreVex.OnResponse CompletesStep(string key, SyreVex.OnResponse handler)
        {
            return (response, isEndOfResp, echoBack, payload) =>
            {
                handler(response, isEndOfResp, echoBack, payload);
                if (isEndOfResp)
                {
                    // The wrapped handler runs first, so its data is stored before ProgressDisplay
                    // advances to the next request. Invoke hands the key to the UI thread and
                    // waits for it.
                    Application.Current.Dispatcher.Invoke(() => ProgressDisplay(key));
                }
            };
        }

        /// <summary>
        /// Queues one action per start-up request, chosen by the user's enabled segments, roles and
        /// privilege. Dictionary.Add throws ArgumentException on a duplicate key, so this expects
        /// an empty pendingRequests and no two branches producing the same key.
        /// </summary>
        private void BuildStartupRequests()
        {
            // One settings handler is shared by every GetConfigData entry. Each of those entries
            // is told apart by the key passed as its echo.
            SyreVex.OnResponse onConfig = NorenStores.NorenUFT_Handler.OnUpdateSettings;
            this.pendingRequests.Add(n.cor(-184457171), () => ReqBroker.SendReqToGetProductsInfo(NorenStores.NorenUFT_Handler.OnUsrGetAssignedProducts));
            if (NorenStores.userData.get_PropOrdFlag())
                this.pendingRequests.Add(n.cor(-184457154), () => ReqBroker.GetProAccounts(NorenStores.NorenUFT_Handler.OnGetProAccounts));

            if (UFT_Helper.IsRoleEnabled(n.cor(-184379944)) || UFT_Helper.IsRoleEnabled(n.cor(-184456768)) || UFT_Helper.IsRoleEnabled(n.cor(-184456751)))
                this.pendingRequests.Add(n.cor(-184456733), () => ReqBroker.SendGetREDProfiles(NorenStores.NorenUFT_Handler.OnUpdateMsgReceived, -1));

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456768)))
                pendingRequests.Add(n.cor(-184456824), () => ReqBroker.GetAllRules(NorenStores.NorenUFT_Handler.OnUpdateRuleMsgReceived));
            // Exactly one client-list request is queued. The first branch needs one segment
            // without the other and a privilege other than CLIENT or DEALER, the second needs the
            // other segment, and the third covers everything else. The last two share a reply key.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184368192)) && !NorenStores.userData.EnabledSegSet.Contains(n.cor(-184478164)) && NorenStores.userData.UserPrivilege != UserPrev.CLIENT && NorenStores.userData.UserPrivilege != UserPrev.DEALER)
                pendingRequests.Add(n.cor(-184456804), () => ReqBroker.SendReqToGetActiveClients(CompletesStep(n.cor(-184456804), NorenStores.NorenUFT_Handler.OnGetClientsIdList)));
            else if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184478164)))
                pendingRequests.Add(n.cor(-184456793), () => ReqBroker.SendReqToGetClientsWithBrkRegInfo(CompletesStep(n.cor(-184456793), NorenStores.NorenUFT_Handler.OnGetClientsIdList)));
            else
                pendingRequests.Add(n.cor(-184456793), () => ReqBroker.SendReqToGetClients(CompletesStep(n.cor(-184456793), NorenStores.NorenUFT_Handler.OnGetClientsIdList)));

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456887)))
            {
                pendingRequests.Add(n.cor(-184318622), () => ReqBroker.GetConfigData(onConfig, n.cor(-184318622), n.cor(-184456425), string.Empty));
                NorenStores.bluApiMain.AddRegistration();
                // The view model is created before the lambda is queued, because the lambda reads
                // its handler from NorenStores.onlineUserViewModel when it runs.
                if (NorenStores.onlineUserViewModel == null)
                    NorenStores.onlineUserViewModel = new OnlineUserViewModel();

                pendingRequests.Add(n.cor(-184456892), () => ReqBroker.GetOnlineUsers(CompletesStep(n.cor(-184456892), NorenStores.onlineUserViewModel.OnOnlineUsersResponse)));
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184413480)))
                    pendingRequests.Add(n.cor(-184456851), () => NorenBluApi.BluOrdBroker.BluGetPendingAssignBakset(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Denied, NorenStores.userData.LoggedInUser));
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184458093)))
                {
                    pendingRequests.Add(n.cor(-184456841), () => NorenBluApi.BluOrdBroker.BluGetPendingAssignBaksetLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsgRevert_Action_Denied, NorenStores.userData.LoggedInUser));
                    pendingRequests.Add(n.cor(-184456929), () => NorenBluApi.BluOrdBroker.BluGetPendingAssignBaksetSubLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Accepted, NorenStores.userData.LoggedInUser));
                }
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456902)))
            {
                // abfp is set here to a prefix plus the privilege description. The same value is
                // the queue key and is what ProgressDisplay compares against, so this must run
                // before that reply can arrive.
                UFTConstants.abfp = n.cor(-184455473) + NorenConstants.GetDescription(NorenStores.userData.UserPrivilege);
                pendingRequests.Add(UFTConstants.abfp, () => ReqBroker.GetConfigData(onConfig, UFTConstants.abfp, UFTConstants.abfp, string.Empty));
                pendingRequests.Add(n.cor(-184456410), () => ReqBroker.GetConfigData(onConfig, n.cor(-184456410), n.cor(-184456394), string.Empty));
            }
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455458)))
                pendingRequests.Add(n.cor(-184456999), () => ReqBroker.GetConfigData(onConfig, n.cor(-184456999), n.cor(-184456999), string.Empty));

            this.pendingRequests.Add(n.cor(-184456992), () => ReqBroker.GetConfigData(onConfig, n.cor(-184456992), n.cor(-184456961), string.Empty));
            this.pendingRequests.Add(n.cor(-184457085), () => ReqBroker.GetConfigData(onConfig, n.cor(-184457085), n.cor(-184457058), string.Empty));
            // The extra config request is queued only when the stored setting under abbf is
            // non-blank. Null, empty or whitespace skips it.
            if (!string.IsNullOrWhiteSpace(NorenStores.settingsStore.GetValue(UFTConstants.abbf, string.Empty)))
                this.pendingRequests.Add(n.cor(-184457054), () => ReqBroker.GetConfigData(onConfig, n.cor(-184457054), n.cor(-184457143), string.Empty));

            // Order, trade and OFS recovery are queued unless this is a quick login without 2FA.
            if (!NorenStores.loginWindowViewModel.QuickLogin || NorenStores.Noren_ApiMain.bIs2FAEnabled)
            {
                if (UFT_Helper.IsRoleEnabled(n.cor(-184478126)) || UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
                    pendingRequests.Add(n.cor(-184455432), () => ReqBroker.Send_Order_RecoveryReq(NorenStores.NorenUFT_Handler.OnOrdGetAllUserOrders, ++UFT_Stores.OrdersStore.OrderRecoveryReqNo, NorenStores.NorenUFT_Handler.safOrdBatchProcessor.SetReqNumber, 0));
                if (UFT_Helper.IsRoleEnabled(n.cor(-184478098)))
                    pendingRequests.Add(n.cor(-184455537), () => ReqBroker.Send_Trade_RecoveryReq(NorenStores.NorenUFT_Handler.OnOrdGetAllUserTrades, ++UFT_Stores.TradesStore.TradeRecoveryReqNo, NorenStores.NorenUFT_Handler.safTrdBatchProcessor.SetReqNumber, 0));
                if (UFT_Helper.IsRoleEnabled(n.cor(-184455534)))
                    this.pendingRequests.Add(n.cor(-184455517), () => ReqBroker.Send_OFSOrder_RecoveryReq());
            }

            // Example: 5 queued requests and 3 exchanges give 9 steps. The three exchange sends,
            // the final empty-queue step and the five replies make 9 Increments, which brings the
            // bar to 100.
            totalSteps = pendingRequests.Count + pendingExchanges.Count + 1;
        }

        /// <summary>
        /// A true result also switches the app status to LoginProgress and shows the final message.
        /// A false result changes nothing, so it can be called repeatedly until both flags are set.
        /// </summary>
        public bool TryCompleteLogin()
        {

            if (requestsCompleted && scripsLoaded)
            {
                NorenStores.SetAppStatus(AppStatus.LoginProgress);
                SetProgressMessage(n.cor(-184455606));
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Registers push subscriptions once the start-up queue is done. Order subscriptions need
        /// at least one of three roles, and the Blu subscriptions depend on nested segment checks.
        /// </summary>
        public void GetSubscriptions()
        {
            if (UFT_Helper.IsRoleEnabled(n.cor(-184478126)) || UFT_Helper.IsRoleEnabled(n.cor(-184478098)) || UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
            {
                bool blockStoplossSubscription = UFT_Helper.IsRoleEnabled(n.cor(-184455534));
                OrderBroker.AddOrderSubscription(NorenStores.userData.LoggedInUser, blockStoplossSubscription);
            }


            // The exchange message feed is subscribed unless the aazz setting is false. It
            // defaults to true when unset.
            if (NorenStores.settingsStore.GetValue(UFTConstants.aazz, true))
                FeedBroker.AddExchMessageSubscription();

            ReqBroker.AddAdminMsgSub();
            ReqBroker.AddBrkExchMsgSubscription(NorenStores.userData.UserPrivilege);

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455571)) || NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455553)))
            {
                ReqBroker.AddPositinAlertsPushSubscription();
                ReqBroker.AddPositinAlertsPopSubscription();
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455655)))
            {
                NorenStores.Noren_ApiMain.NorenApi_AddSubscription(n.cor(-184455618), NorenStores.Noren_ApiMain.GetRequestEndPoint(), new string[] { n.cor(-184455645) }, new NorenApiSubscription<OmsProtos.GetPositions>(NorenStores.NorenUFT_Handler.OnNetPositionBroadcast));
            }
            if (UFT_Helper.IsRoleEnabled(n.cor(-184455208)))
            {
                ReqBroker.AddThresholdPosAlertsSubscription(NorenStores.NorenUFT_Handler.OnInitThresholdData);
            }

            ReqBroker.AddSqrOffAlertSub();
            ReqBroker.AddAdminDealerAlertSub();

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184368192)))
            {
                ReqBroker.AddSearchAndActivateClientSub();
            }

            // The Blu block requires its parent segment. Inside it, the two sub-segments pick the
            // full or plain basket subscription, the linking subscriptions and the line
            // subscription.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456887)))
            {
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184413480)))
                {
                    if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184406356)))
                    {
                        BluOrdBroker.AddAllBluSubscription();
                        BluOrdBroker.AddAllBluSubscriptionAdminRegion();
                    }
                    else
                    {
                        BluOrdBroker.AddBluSubscription();
                    }
                    BluOrdBroker.AddBluFixRejSubscription();
                }
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184413480)) || NorenStores.userData.EnabledSegSet.Contains(n.cor(-184458093)))
                {
                    BluReqBroker.AddAlertSubscription();
                    BluOrdBroker.AddBluLinkingSub();
                    BluOrdBroker.AddBluUnLinkingSub();
                }
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184458093)))
                {
                    BluReqBroker.AddBluLineSubscription();
                }
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184297232)))
                {
                    NorenStores.NorenBlu_Handler.FHandle_SubscribeMsg_AlgoOrders_Action_Accepted();
                }
            }

            // The global pause subscription sits outside the parent-segment check, so it depends
            // only on the two sub-segments.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184413480)) || NorenStores.userData.EnabledSegSet.Contains(n.cor(-184458093)))
            {
                BluReqBroker.AddBluLineGlobalPauseSubscription();
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455193)))
                ReqBroker.SengUIMsgTypeSub((uint)NorenStores.userData.UserPrivilege);

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455288)))
            {
                // The request limit subscription needs the segment and also BROKER or BRANCH
                // privilege.
                if (NorenStores.userData.UserPrivilege == UserPrev.BROKER || NorenStores.userData.UserPrivilege == UserPrev.BRANCH)
                    ReqBroker.AddRequestLimitSub();
            }

            // Each endpoint gets a reconnect callback that reloads its part of the market watch:
            // LTP, delisted feed, market watch load or delisted watcher.
            NorenStores.Noren_ApiMain.SetBrokerReconCallBack(NorenStores.Noren_ApiMain._touchline_endpoint, () => NorenStores.UpdateLTPInMktWatch());
            NorenStores.Noren_ApiMain.SetBrokerReconCallBack(NorenStores.Noren_ApiMain._feed_endpoint, () => NorenStores.StartMktWatchDelistedFeed());
            NorenStores.Noren_ApiMain.SetBrokerReconCallBack(NorenStores.Noren_ApiMain._req_endpoint, () => NorenStores.LoadMarketWatchOnThread());
            NorenStores.Noren_ApiMain.SetBrokerReconCallBack(NorenStores.Noren_ApiMain._order_endpoint, () => NorenStores.StartDelistedFeedWatcher());
        }
        /// <summary>
        /// Sends further configuration and data requests without queuing them. They do not move the
        /// progress bar or hold back requestsCompleted, and their replies go straight to their
        /// handlers.
        /// </summary>
        private void GetDataForEnables()
        {
            var priv = NorenConstants.GetDescription(NorenStores.userData.UserPrivilege);
            SyreVex.OnResponse resp = NorenStores.NorenUFT_Handler.OnUpdateSettings;
            ReqBroker.GetConfigData(resp, n.cor(-184455280), n.cor(-184455257), string.Empty);
            ReqBroker.GetConfigData(resp, n.cor(-184455357), n.cor(-184455320), string.Empty);

            // Both conditions are needed: a non-CLIENT privilege and one of two segments.
            if (NorenStores.userData.UserPrivilege != UserPrev.CLIENT)
                if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184479275)) || NorenStores.userData.EnabledSegSet.Contains(n.cor(-184479217)))
                    ReqBroker.GetConfigData(resp, n.cor(-184455309), n.cor(-184455309), string.Empty);
            ReqBroker.GetConfigData(resp, n.cor(-184455419), n.cor(-184455383), string.Empty);

            if (NorenStores.userData.UserPrivilege == UserPrev.CLIENT)
            {
                // If entityStore is null, the ?. makes the count null and the comparison false, so
                // the holdings request is skipped. Otherwise the first account is used.
                if (NorenStores.entityStore?.GetAccounts().Count > 0)
                {
                    ReqBroker.SendGetHoldingsforInvestor(NorenStores.redViewHoldingsViewModel.OnHoldings, NorenStores.entityStore?.GetAccounts()[0], n.cor(-184317514));
                }
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184455374)))
                ReqBroker.GetConfigData(resp, n.cor(-184455997), n.cor(-184455982), string.Empty);

            if (UFT_Helper.IsRoleEnabled(n.cor(-184456887)))
            {
                ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, n.cor(-184455946), n.cor(-184456035), string.Empty);
                ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, n.cor(-184456019), n.cor(-184456002), string.Empty);
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184456121)))
            {
                ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, n.cor(-184456091), n.cor(-184456179), string.Empty);
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184456149)))
            {
                ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, n.cor(-184456139), n.cor(-184455737), string.Empty);
            }

            ReqBroker.GetConfigData(resp, n.cor(-184455704), n.cor(-184455706), priv);

            if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
            {
                NorenStores.reqBroker.SendGetPrevQR(NorenStores.userData.OnGetPrevQR);
            }

            // This request uses the privilege description itself as its key, with a prefixed form
            // of it as the second argument.
            ReqBroker.GetConfigData(resp, priv, n.cor(-184455689) + priv, string.Empty);
            ReqBroker.GetPostLoginChkInfo(NorenStores.userData.OnUserDataStoreResponse, n.cor(-184455784), n.cor(-184455763), null);
            if (UFT_Helper.IsRoleEnabled(n.cor(-184321549)))
            {
                ReqBroker.Send_GetAuctionScrips(NorenStores.NorenUFT_Handler.OnGetScripUpdates);
                FeedBroker.AddAuctionFeedSubscription();
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184455757)))
            {
                // The flag is set before the IVR start and stop handlers are registered.
                NorenStores.entityStore.IsIvrEnabled = true;
                ReqBroker.Register_IVR_StartCALL(NorenStores.entityStore.MessageUtilityForSubscribeClient);
                ReqBroker.Register_IVR_StopCALL(NorenStores.entityStore.MessageUtilityForUnsubscribeClient);
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184413480)))
            {
                NorenBluApi.BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);
                NorenStores.bluStore.UpdateUserBluBook();
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184458093)))
            {
                BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, System.Text.Encoding.ASCII.GetBytes(n.cor(-184457897)), NorenStores.userData.LoggedInUser);
                NorenStores.bluStore.BluGetLineUserDetails1();
            }

            if (UFT_Helper.IsRoleEnabled(n.cor(-184455858)))
            {
                // Existing alerts are fetched only if the view model already exists. The
                // subscription is added either way.
                if (NorenStores.thresholdAlertsViewModel != null)
                    NorenStores.thresholdAlertsViewModel.GetThresholdAlerts();
                ReqBroker.AddThresholdAlertsSubscription(NorenStores.NorenUFT_Handler.OnThresholdAlerts);
            }
        }
        private void SetProgressMessage(string msg)
        {
            NorenStores.NorenWindows.loginPrefPage.StatusText.Text = msg;
        }

        public void ProgressDisplayInit()
        {
            NorenStores.NorenWindows.loginPrefPage.DownloadProgress.Visibility = Visibility.Visible;
            // Recomputes the same total as BuildStartupRequests, which has just run with the same
            // queue contents.
            totalSteps = pendingRequests.Count + pendingExchanges.Count + 1;
        }

        /// <summary>
        /// Can be called from a reply thread. The percentage is computed on the calling thread and
        /// written to the bar through a synchronous Dispatcher.Invoke.
        /// </summary>
        public void Increment()
        {
            double progress = 0;
            completedSteps++;
            progress = ((double)completedSteps / (double)totalSteps) * 100;
            System.Windows.Application.Current.Dispatcher.Invoke(() => { NorenStores.NorenWindows.loginPrefPage.DownloadProgress.Value = progress; });

        }
        /// <summary>
        /// Sends the first queued request but does not remove it. Removal waits for its key to come
        /// back through ProgressDisplay. An empty queue ends the request phase instead.
        /// </summary>
        public void ProcessNextRequest()
        {
            if (pendingRequests.Count == 0)
            {
                // The layout is restored, then subscriptions and extra data are requested, and
                // only then is requestsCompleted set. TryCompleteLogin cannot succeed before these
                // calls have returned.
                NorenStores.uftWorkSpace.RestoreLastLayout();
                GetSubscriptions();
                GetDataForEnables();
                requestsCompleted = true;
                return;
            }
            // First() relies on enumeration order. Dictionary does not guarantee that order, so
            // queued requests should not depend on one another.
            KeyValuePair<string, Action> nextRequest = pendingRequests.First();
            Action requestAction = nextRequest.Value;
            if (requestAction != null)
            {
                SetProgressMessage(n.cor(-184455831) + nextRequest.Key);
                requestAction();
            }
        }
        /// <summary>
        /// Downloads one exchange's scrips per call. When none remain, it finishes the scrip phase,
        /// builds the scrip indexes and starts the request queue.
        /// </summary>
        public void LoadNextExchangeScrips()
        {
            if (pendingExchanges.Count == 0)
            {
                PerfMonitor.PerfStop($"bultakProgressDspChanged ");
                Increment();
                scripsLoaded = true;
                ScripsStore.BuildScripIndexes();
                ProcessNextRequest();
                return;
            }
            // Before switching exchanges, the running download count is written back into the
            // previous exchange's Count. DownloadCount is then loaded from the new one.
            LoginPrefPage.SelectedExchangeDownloadCount = 0;
            if (LoginWindowViewModel.DownloadingExchange != null)
                LoginWindowViewModel.DownloadingExchange.Count = LoginPrefPage.DownloadCount;
            string exchange = pendingExchanges[0].ExchName;
            LoginWindowViewModel.DownloadingExchange = pendingExchanges[0];
            LoginPrefPage.DownloadCount = LoginWindowViewModel.DownloadingExchange.Count;
            SetProgressMessage(n.cor(-184455823) + exchange);
            // The exchange is removed before its request is sent, so the next call moves on to the
            // following exchange.
            pendingExchanges.RemoveAt(0);
            Increment();
            // A zero snapshot is recorded in LoginPrefPage.WaitDone before the request is sent, and the
            // same value is passed with the request.
            ulong scripSnapshot = ScripsStore.GetExchUpdTime(exchange);
            LoginPrefPage.WaitDone = (scripSnapshot == 0);
            ReqBroker.Send_GetScripsRequest(NorenStores.NorenUFT_Handler.OnGetAllScripMaster, exchange, scripSnapshot);
        }

        internal void StopProgress()
        {
            NorenStores.NorenWindows.loginPrefPage.DownloadTimer.Stop();
            pendingRequests.Clear();
        }
    }
}
