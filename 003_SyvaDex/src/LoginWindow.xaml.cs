using System;
using System.Windows;
using System.Diagnostics;
using SyreVex;
using MilaBex;
using NewsApi;
using NorenBluApi;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Utils.Commands;
using System.IO;
using System.IO.Pipes;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Data.Utils;
using CozyMQ;
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using ExitType = NorenApi.NorenConstants.ExitType;
using UserPrev = NorenApi.NorenConstants.UserPrev;
using Noren_MT = NorenApi.NorenConstants.LogMsgType;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public sealed partial class LoginWindow : UFT_Window
    {
        protected bool bLoaded = false;

        public LoginWindow()
        {
            try
            {
                InitializeComponent();

                NorenStores.ulStoreObject.oLoginPage = new LoginPage();

                this.DataContext = NorenStores.oDataStore;

                NorenStores.ulStoreObject.oLoginWindow = this;

                // The loader is shown at once so the page stays covered until LoadStores hides it.
                // In debug mode the loader stays off, in line with ShowLoaderCtrl and
                // HideLoaderCtrl.
                if (!UFTConfig.bEnableDebug)
                    NorenStores.oDataStore.ShowLoaderCtrl = Visibility.Visible;


                frameMain.Navigate(NorenStores.ulStoreObject.oLoginPage);

                // With an external auth value set, this window hides itself and hands login to the
                // external auth window.
                if (!string.IsNullOrEmpty(UFTConfig.extauth))
                    LaunchLoginExtAuth();
            }
            catch (Exception exp)
            {
                //Catch a crash
                UFT_Helper.LogException(exp);
            }
        }

        public void LoadStores()
        {
            ShowLoaderCtrl(n.cor(-184454822));

            UFTConfig.GetConnectSettings(out string strOvrUsr, out string strOvrPwd, out string strOvrServerName);

            // The override server is used only when both the user and the password overrides are
            // non-blank. Otherwise the default connection is created and its endpoint is mapped to
            // a server name.
            if (!string.IsNullOrWhiteSpace(strOvrUsr) && !string.IsNullOrWhiteSpace(strOvrPwd))
            {
                NorenStores.oDataStore.strSelConName= strOvrServerName;
                NorenStores.api.ConnectToChosenServer(strOvrUsr, strOvrPwd, strOvrServerName);
            }
            else
            {
                NorenStores.api.CreateConnection();
                NorenStores.oDataStore.strSelConName = UFTConfig.GetServerName(NorenStores.api._config_endpoint);
            }

            //Enable the Login Window controls
            NorenStores.ulStoreObject.oLoginWindow.IsEnabled = true;
            NorenStores.ulStoreObject.oLoginPage.IsEnabled = true;

            HideLoaderCtrl();

#region Auto updates
            try
            {

                // A blank update endpoint skips auto update entirely. If the update manager fails,
                // the error is logged and login goes on.
                if (!string.IsNullOrWhiteSpace(NorenStores.api._update_endpoint))
                {

                    App.updateManager = new UpdateManager(NorenStores.api._update_endpoint);
                    App.updateManager.StartUpdate();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.WriteToLog("Initialization Error - Remote update not available,using the local file. You are choosing an unsecured connection ",
                    string.Empty, Noren_MT.none);
                UFT_Helper.LogException(ex);
            }
#endregion

        }

        public void OnlineDataLoaded(OmsProtos.LoginResponse oUshUserData)
        {
            try
            {
                //set the current user session log file name
                NorenStores.SetLogId(oUshUserData.Userdetails?.UserId);

                NorenStores.oSecIDs.LoadSecIDs();

                NorenStores.oUshUSerSetting.LoadData();

                UFT_SettingStore.LoadSettings();

                // If the session rejects the user details, a logout is sent and the app exits for
                // relogin. That happens before any heartbeat or subscription is registered.
                if (!NorenStores.oUshSession.Logged_In(oUshUserData.Userdetails))
                {
                    ReqBroker.SendLogout(NorenStores.oUshSession.LoggedInUser);
                    UFT_Exit.ExitApp(ExitType.Relogin, string.Empty);
                    return;
                }

                //Set the applicaiton instance info here in heartbeats
                NorenStores.api.SetAppInstallInfo( GetInstallID(oUshUserData.UserId), UFT_Helper.NowAsULong());


                NorenStores.api.SetUserIdAndBrokerId(NorenStores.oUshSession.LoggedInUser, NorenStores.oUshSession.GetBrokerId(), NorenStores.oUshSession.Region);
                NorenStores.api.SetUserPrivilege(NorenStores.oUshSession.UserPrivilege);
                NorenStores.api.SetOrderTypes(NorenStores.oUshSession.EnabledOrdTypes);

                ReqBroker.AddLoginSubscription();

                ReqBroker.AddLogOutSubscription();

                NorenStores.oSO.SaveValue(UFTConstants.strLastUser, oUshUserData.UserId,string.Empty);

                //Writing to connection History
                UFTConfig.ConnectionHistory();

#region Register Heart Beat
                ReqBroker.RegisterHeartBeatPing();

#endregion
                //Get Demat Getails only for the client login
                if (string.IsNullOrEmpty(UFTConfig.extauth) && NorenStores.oUshSession.UserPrivilege == UserPrev.CLIENT)
                {
                    ReqBroker.GetConfigData(NorenStores.oUftHandler.OnGetDpDetail, n.cor(-184456543), n.cor(-184454900), string.Empty);
                }
                else
                {
                    NavigateToBridge(false);
                    SaveLoginSettings();
                }
            }
            catch (Exception exp)
            {
                //Catch a crash
                UFT_Helper.LogException(exp);
                UFT_Helper.WriteToLog("LoginPage: OnlineDataLoaded : Load Script Master failed", string.Empty, Noren_MT.none);
            }
        }

        public void OnForcedLogin(string strMsg)
        {
            NorenStores.ulStoreObject.oPassWordResetPage = new PassWordResetPage();
            // The typed password is cleared before the reset page is shown, so it does not remain
            // in the login page's box.
            NorenStores.ulStoreObject.oLoginPage.loginCtrl.txtPassword.Clear();
            NorenStores.ulStoreObject.oPassWordResetPage.SetMessage(strMsg);

            frameMain.Navigate(NorenStores.ulStoreObject.oPassWordResetPage);
        }

        public void LaunchForgetPasswordPage(string strUser)
        {
            try
            {
                //If the login site is configured , this will navigate to the login site
                if(!string.IsNullOrWhiteSpace(UFTConfig.OpenSwitchtIP))
                    ApiUtils.Safe_StartProcess(UFTConfig.OpenSwitchtIP);
                else
                {
                    NorenStores.ulStoreObject.oForgotPasswordPage = new ForgotPasswordPage();
                    NorenStores.ulStoreObject.oForgotPasswordPage.txtUserId.Text = strUser;

                    NorenStores.ulStoreObject.oForgotPasswordPage.ShowForgotPasswordMode();

                    frameMain.Navigate(NorenStores.ulStoreObject.oForgotPasswordPage);
                }
                    
            }
            catch
            {
            }
        }

        public void OpenWindowForSecondLogin(string strUser)
        {
            NorenStores.ulStoreObject.oForgotPasswordPage = new ForgotPasswordPage();
            NorenStores.ulStoreObject.oForgotPasswordPage.txtUserId.Text = strUser;

            NorenStores.ulStoreObject.oForgotPasswordPage.ShowSecondLoginMode();

            frameMain.Navigate(NorenStores.ulStoreObject.oForgotPasswordPage);
        }

        public void OpenWindowforqr(string strUser)
        {
            NorenStores.ulStoreObject.oForgotPasswordPage = new ForgotPasswordPage();
            NorenStores.ulStoreObject.oForgotPasswordPage.txtUserId.Text = strUser;

            NorenStores.ulStoreObject.oForgotPasswordPage.ShowQrMode();

            frameMain.Navigate(NorenStores.ulStoreObject.oForgotPasswordPage);
        }
        public void LaunchLoginChkList()
        {
            NorenStores.ulStoreObject.oLoginChkList = new LoginChkList();

            // The checklist page is always created, but it is shown only when a disclaimer is due.
            // GoToDisclaimerPage returns early if it was never created.
            if (NorenStores.oDataStore.bLoadDisclaimer)
                GoToDisclaimerPage();

        }

        public void GoToDisclaimerPage()
        {
            if (NorenStores.ulStoreObject.oLoginChkList == null)
                return;

            frameMain.Navigate(NorenStores.ulStoreObject.oLoginChkList);
            SaveLoginSettings();
        }

        public void LaunchLoginPrefPage()
        {
            NorenStores.ulStoreObject.oLoginPrefPage = new LoginPrefPage();
            NorenStores.ulStoreObject.oLoginPrefPage.LoadPreferences();

            // The loader is hidden before navigating, so the preference page is not covered by the
            // wait indicator.
            NorenStores.ulStoreObject.oLoginWindow.HideLoaderCtrl();

            frameMain.Navigate(NorenStores.ulStoreObject.oLoginPrefPage);
            SaveLoginSettings();


            // Quick login downloads straight away only when no download confirmation is required.
            if (NorenStores.oDataStore.QuickLogin && NorenStores.oDataStore.ConfirmDwnld == false)
                NorenStores.ulStoreObject.oLoginPrefPage.QuickdowaNDLogin();


            //show the window again after 800 milliseconds
            UFT_Helper.DelayedInvoker.Invoke(800, () => 
            {

                NorenStores.ulStoreObject.oLoginWindow.Visibility = Visibility.Visible;
                NorenStores.ulStoreObject.oLoginWindow.Activate();
                NorenStores.ulStoreObject.oLoginWindow.Focus();
            });
        }

        private void LaunchLoginExtAuth()
        {
            this.Visibility = Visibility.Hidden;

            NorenStores.ulStoreObject.oLoginExtAuth = new LoginExtAuth();

            NorenStores.ulStoreObject.oLoginExtAuth.Show();

            NorenStores.ulStoreObject.oLoginExtAuth.KickOff(UFTConfig.extauth);

            NorenStores.ulStoreObject.oLoginExtAuth.Activate();
        }

        //Save Login settings
        private void SaveLoginSettings()
        {
            NorenStores.oSO.SaveEntry(UFTConstants.strQuickLogin, NorenStores.oDataStore.QuickLogin, false);
            // The two entries are saved with different flags. The meaning of the third argument
            // depends on SaveEntry.
            NorenStores.oSO.SaveEntry(UFTConstants.strConfirmDwnLd, NorenStores.oDataStore.ConfirmDwnld, true);
        }

        private void LoginWin_Loaded(object sender, RoutedEventArgs e)
        {
            if (NorenStores.oDataStore.bAppClosing)
                return;

            // Queued at Render priority so store creation runs after the window has been laid out
            // and drawn. This handler returns early while the app is closing, so no stores are
            // built then.
            Dispatcher.BeginInvoke(new Action(OpenMainWindow), DispatcherPriority.Render);

            Dispatcher.BeginInvoke(new Action(() =>
            {
                string strEulaPath = Path.Combine(UFTConstants.strUserDir, n.cor(-184454443));

                // The EULA is shown only if it has not been accepted yet and the file exists in
                // the user directory. A missing file skips the prompt silently.
                if (!NorenStores.oSO.GetValueWithDefault(UFTConstants.strAcceptedEula, false) && File.Exists(strEulaPath))
                {
                    EULAWin eula_popup = new EULAWin();

                    eula_popup.LoadEULA(strEulaPath);
                }

            }), DispatcherPriority.Render);
        }

        public void CriticalCodeLogic()
        {
            try
            {

                // The log id is taken from the executable path until OnlineDataLoaded switches it
                // to the user id.
                NorenStores.SetLogId(UFT_Helper.GetID(Process.GetCurrentProcess().MainModule.FileName));

                if (!UFTConfig.bEnableDebug)
                {
                    NorenStores.ulStoreObject.oLoginWindow.IsEnabled = false;
                    NorenStores.ulStoreObject.oLoginPage.IsEnabled = false;
                }

                string strLastUser = NorenStores.oSO.GetValue(UFTConstants.strLastUser, string.Empty);

                NorenStores.oUftHandler = new NorenUFTHandler();

                // The last user is read before the API is built, because it is passed into the
                // constructor.
                NorenStores.api = new NorenApiMain(n.cor(-184453436), NorenStores.oUftHandler, strLastUser, UFTConfig.bEnableDebug);
                NorenStores.api.SetApplicationAppDataPath(UFTConstants.strUserDir);
                NorenStores.api.SetAppVerionData(NorenStores.oDataStore.versionNum, n.cor(-184320413));

                NorenStores.oOrderBroker = new OrderBroker();

                // The callbacks are registered right after the API is created, so API-side
                // logging, message boxes and app close route through this app.
                NorenUtils._putLogCallBack(UFT_Helper.PutLog);
                NorenUtils._popMsgBoxCallBack(UFT_Helper.PopMsgBox);
                NorenUtils._popMsgDlgDlgCallBack(UFT_Helper.PopMsgDlg);
                NorenUtils._showNotifyCallBack(UFT_Helper.ShowNotify);
                NorenUtils._set_IsActionAlwdOnAccId(UFT_Helper.IsActionAlwdOnAccId);
                NorenUtils._set_GetConfigData(UFTConfig.GetConfigValue);
                // A close request from the API leaves through the normal exit path with CloseApp.
                NorenUtils._closeAppCallBack(() =>
                {
                    UFT_Exit.ExitApp(ExitType.CloseApp, string.Empty);
                });
            }
            catch (Exception exp)
            {
                UFT_Helper.LogException(exp);
            }
        }

        private string GetInstallID(string user)
        {
            string str = NorenStores.oSO.GetValueWithDefault(UFTConstants.kInstallId, string.Empty);

            if (!string.IsNullOrWhiteSpace(str))
            {
                string[] dataset = str.Split('|');

                // The saved entry has the form "user+tag|guid". The stored id is reused only when
                // the entry splits into exactly two parts and the prefix matches this user. Any
                // other user, or a malformed entry, falls through and gets a fresh id.
                if(dataset !=null && dataset.Length==2 && dataset[0] == user + n.cor(-184320413) ) 
                {
                    return dataset[1];
                }
            }

            // A new GUID is made whenever the stored id is missing or belongs to another user. It
            // overwrites the single saved entry, so switching users replaces the previous user's
            // id.
            str = Guid.NewGuid().ToString();

            //if new installation, then add new id
            NorenStores.oSO.SaveEntry(UFTConstants.kInstallId, user + n.cor(-184453410) + str, string.Empty);

            return str;
        }

        public void InitBluStores()
        {
            NorenStores.oBluHandler = new NorenUFTBluHandler();
            NorenStores.apiBlu = new NorenBluApiMain(NorenStores.api);

            NorenStores.apiBlu.OnAssignBasketRequestInst = NorenStores.oBluHandler.OnAssignBasketRequest;
            NorenStores.apiBlu.OnAssignBasketLineRequestInst = NorenStores.oBluHandler.OnAssignBasketLineRequest;
            NorenStores.apiBlu.OnAssignBasketSubLineRequestInst = NorenStores.oBluHandler.OnAssignBasketSubLineRequest;
            NorenStores.apiBlu.OnApproveModifyBasketRequestInst = NorenStores.oBluHandler.OnApproveModifyBasketRequest;
            NorenStores.apiBlu.OnApproveCancelRequestInst = NorenStores.oBluHandler.OnApproveCancelRequest;
            NorenStores.apiBlu.OnNotifyAssignBasketReqInst = NorenStores.oBluHandler.OnNotifyAssignBasketReq;
            NorenStores.apiBlu.OnNotifyAssignBasketLineReqInst = NorenStores.oBluHandler.OnNotifyAssignBasketLineReq;
            NorenStores.apiBlu.OnNotifyAssignBasketSubLineReqInst = NorenStores.oBluHandler.OnNotifyAssignBasketSubLineReq;
            NorenStores.apiBlu.OnBluUpatesInst = NorenStores.oBluHandler.OnBluUpdates;
            NorenStores.apiBlu.OnAlertUpdatesInst = NorenStores.oBluHandler.OnAlertUpdates;
            NorenStores.apiBlu.OnBluFixRejUpdateInst = NorenStores.oBluHandler.OnBluFixRejUpdate;
            NorenStores.apiBlu.OnBluLineUpatesInst = NorenStores.oBluHandler.OnBluLineUpdates;
            NorenStores.apiBlu.OnBluGlobalPauseInst = NorenStores.oBluHandler.OnBluGlobalPause;
            NorenStores.apiBlu.OnBluLinkUpdate = NorenStores.oBluHandler.OnBluLinkUpdate;
            NorenStores.apiBlu.OnBluUnlinkUpdate = NorenStores.oBluHandler.OnBluUnlinkUpdate;

            // Every basket callback is assigned before registration starts, so responses that
            // arrive straight after the register request find a handler.
            NorenStores.apiBlu.InitializeRegisterResponse();
            NorenStores.apiBlu.SendRegisterRequestBeforeRegistering();
        }

        public void InitNewsStores()
        {
            NorenStores.oNewsHandler = new NewsHandlerData();
            NorenStores.oNewsApi = new NewsApiMain(NorenStores.api);
        }

        public void NavigateToBridge(bool bRunApp)
        {
            // This guard makes the bridge run only once per window instance. A second call from
            // the disclaimer path or the non-client path would otherwise create the preference
            // page, basket stores and news stores twice.
            if (bLoaded)
                return;

            bLoaded = true;

            // The preference page is opened before the basket and news stores are set up. Those
            // stores take NorenStores.api, so they must come after the API is created in
            // CriticalCodeLogic.
            NorenStores.ulStoreObject.oLoginWindow.LaunchLoginPrefPage();
            NorenStores.ulStoreObject.oLoginWindow.InitBluStores();
            NorenStores.ulStoreObject.oLoginWindow.InitNewsStores();
        }

        public void ShowLoaderCtrl(string strText)
        {
            if (UFTConfig.bEnableDebug)
                return;

            NorenStores.oDataStore.loadText = strText;
            NorenStores.oDataStore.ShowLoaderCtrl = Visibility.Visible;
        }

        public void HideLoaderCtrl()
        {
            if (UFTConfig.bEnableDebug)
                return;

            NorenStores.oDataStore.ShowLoaderCtrl = Visibility.Hidden;
        }

        private void OpenMainWindow()
        {
            //Create the store
            CriticalCodeLogic();
            this.Activate();
        }
    }
}
