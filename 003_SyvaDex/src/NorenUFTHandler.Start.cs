using MilaBex;
using OmsProtos;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Reply handlers that the start path and the login pages name and that the handler above has
    /// under no other name: PRO accounts, brokers, dealers, regions, unblock and OTP replies,
    /// threshold alerts, and the completion of the order and trade recovery start-up steps.
    /// </summary>
    public sealed partial class NorenUFTHandler
    {
        /// <summary>
        /// The success status of a user-registration reply (OnRqSetPwd), matched on the upper-cased
        /// status: the OK status every UserAuthKeyResponse success carries.
        /// </summary>
        private static readonly string REQ_USER_AUTH_RESP_SUCCESS = STATUS_OK.ToUpperInvariant();

        /// <summary>
        /// PRO accounts (ReqBroker.GetProAccounts, a start-up request): the accounts go to the
        /// entity store's PRO list; the closing call completes the start-up step.
        /// </summary>
        public void OnGetProAccounts(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("PRO accounts received - " + NorenStores.entityStore.GetUnsubscribedClients().Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184457154));
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                NorenStores.entityStore.HandleUnsubscribedClients(proto as EntityList);
            });
        }

        /// <summary>
        /// Brokers (ReqBroker.SendGetBrokers): each new broker id is added to the list that
        /// EntityStore.GetBrokers handed out; at the end the search boxes refresh.
        /// </summary>
        public void OnBrokerList(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    NorenStores.entityStore.RefreshEntities(EntityType.BROKER);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                KeyFields keyFields = proto as KeyFields;
                if (keyFields?.Keys == null)
                {
                    return;
                }
                ObservableCollection<string> brokers = NorenStores.entityStore.GetBrokers();
                foreach (string key in keyFields.Keys)
                {
                    if (!string.IsNullOrWhiteSpace(key) && !brokers.Contains(key))
                    {
                        brokers.Add(key);
                    }
                }
            });
        }

        /// <summary>
        /// Dealers (ReqBroker.SendGetDealers): each new dealer id is added to the list that
        /// EntityStore.GetDealers handed out; at the end the search boxes refresh.
        /// </summary>
        public void OnDealerList(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    NorenStores.entityStore.RefreshEntities(EntityType.Dealer);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                EntityList entityList = proto as EntityList;
                if (entityList?.Entities == null)
                {
                    return;
                }
                var dealers = NorenStores.entityStore.GetDealers();
                foreach (EntityListItem item in entityList.Entities)
                {
                    if (item != null && !string.IsNullOrWhiteSpace(item.Id) && !dealers.Contains(item.Id))
                    {
                        dealers.Add(item.Id);
                    }
                }
            });
        }

        /// <summary>
        /// Regions of a broker (ReqBroker.SendGetRegions); the broker comes back as the echo and
        /// the regions replace that broker's list in the entity store.
        /// </summary>
        public void OnBrokerRegions(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                KeyFields keyFields = proto as KeyFields;
                if (keyFields?.Keys == null || reqID == null)
                {
                    return;
                }
                List<string> regions = new List<string>();
                foreach (string key in keyFields.Keys)
                {
                    if (!string.IsNullOrWhiteSpace(key) && !regions.Contains(key))
                    {
                        regions.Add(key);
                    }
                }
                NorenStores.entityStore.StoreRegions(Encoding.ASCII.GetString(reqID), regions);
            });
        }

        /// <summary>
        /// Unblock-user reply (ReqBroker.SendUnblockUser from the forgot-password page); the user
        /// id comes back as the echo and is kept as the last user, so the login page pre-fills it.
        /// </summary>
        public void OnUnblockUser(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                if (!(userResponse is UserAuthKeyResponse response))
                {
                    return;
                }
                if (response.ReqStatus == "Ok")
                {
                    if (reqID != null)
                    {
                        NorenStores.settingsStore.SetValue(UFTConstants.strLastUser, Encoding.ASCII.GetString(reqID), string.Empty);
                    }
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, "User unblocked successfully. Please login again", IconType.INFORMATION);
                    NorenStores.NorenWindows.forgotPasswordPage?.ClearInputs();
                    NorenStores.NorenWindows.loginPage.ResetLogin();
                    NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
                    return;
                }
                UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, response.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
            });
        }

        /// <summary>
        /// OTP reply (ReqBroker.SendGetOTP from the login page or the forgot-password page): the
        /// server sends the OTP by its own channel, the reply only tells whether it did.
        /// </summary>
        public void OnGetOTP(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                if (!(userResponse is UserAuthKeyResponse response))
                {
                    return;
                }
                if (response.ReqStatus.Contains(STATUS_OK))
                {
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, response.ReqStatus, IconType.INFORMATION);
                    return;
                }
                UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, response.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
            });
        }

        /// <summary>
        /// Demat (DP) details of a client login (LoginWindow.OnlineDataLoaded asks for them before
        /// the exchange choice): the values are kept as the user's config strings; with the
        /// closing call the login goes on to the exchange choice, as it does for other users.
        /// </summary>
        public void OnGetDpDetail(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    NorenStores.NorenWindows.loginWindow.NavigateToBridge(false);
                    return;
                }
                NorenStores.userData.ReadConfigStringValue(proto as ConfigData);
            });
        }

        /// <summary>
        /// Reply to the unlock window's password check (ReqBroker.SendValidatePassword): an
        /// accepted password unlocks the application; otherwise the reason is shown and the
        /// password box is cleared for another try.
        /// </summary>
        public void OnValidatePassword(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                UnlockUFT unlockWindow = NorenStores.NorenWindows.unlockUFT;
                if (isResFailed)
                {
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                if (unlockWindow == null || !(userResponse is UserAuthKeyResponse response))
                {
                    return;
                }
                if (response.ReqStatus.Contains(STATUS_OK))
                {
                    // The lock's undo: the unlock window closes, the hidden windows come back and
                    // windows open in the regular mode again (CreateUnlockUFT queued them).
                    UFT_Helper.ActivateApplication();
                    UFT_Invoker.SetRegularMode();
                    return;
                }
                UFT_Helper.ShowMessageBox(unlockWindow, ResourceConstants.Error, response.ReqStatus, IconType.ERROR);
                unlockWindow.ResetPassword();
            });
        }

        /// <summary>
        /// Threshold alerts pushed under ReqBroker.AddThresholdAlertsSubscription: they go to the
        /// threshold alerts window's list once that window has been opened.
        /// </summary>
        public void OnThresholdAlerts(IExtensible proto, string[] src)
        {
            NorenStores.thresholdAlertsViewModel?.MsgHandler(proto, src);
        }

        /// <summary>
        /// End of the order recovery (a start-up request, or a step of ReconcileHelper after a
        /// reconnect): the order book is sorted first, then the step completes, so the next
        /// request goes out after the book is loaded.
        /// </summary>
        private void OnOrderRecoveryLoaded(byte[] echo)
        {
            NorenStores.orderStore.Updateorderresponse(echo);
            if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
            {
                NorenStores.loginHelper.ProgressDisplay(n.cor(-184455432));
                return;
            }
            // A recovery after a reconnect (ReconcileHelper) goes on with its next request.
            NorenStores.reconHelper?.RemoveSubStatus(n.cor(-184455432));
        }

        /// <summary>
        /// End of the trade recovery (a start-up request): as OnOrderRecoveryLoaded, for trades.
        /// </summary>
        private void OnTradeRecoveryLoaded(byte[] echo)
        {
            NorenStores.tradeStore.OnTradesLoaded(echo);
            if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
            {
                NorenStores.loginHelper.ProgressDisplay(n.cor(-184455537));
                return;
            }
            // A recovery after a reconnect (ReconcileHelper) goes on with its next request.
            NorenStores.reconHelper?.RemoveSubStatus(n.cor(-184455537));
        }
    }
}
