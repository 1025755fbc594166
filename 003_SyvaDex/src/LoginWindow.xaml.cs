/*
 * Drives the client's startup and login flow, keeping shared objects in the static NorenStores
 * members and moving frameMain between pages. The LoginWin_Loaded handler queues OpenMainWindow,
 * whose CriticalCodeLogic builds the API object, handler, broker and library callbacks. LoadStores
 * connects and starts an update check, and both depend on Noren_ApiMain already existing. When the
 * server's login response reaches OnlineDataLoaded, it loads user data and configures the API. It
 * then either requests DP config data or calls NavigateToBridge, which shows the preference page
 * and sets up the basket and news stores once.
 */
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
using ExitType = MilaBex.NorenConstants.ExitType;
using UserPrev = MilaBex.NorenConstants.UserPrev;
using Noren_MT = MilaBex.NorenConstants.LogMsgType;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public sealed partial class LoginWindow : UFT_Window
    {
        /// <summary>
        /// Set by the first NavigateToBridge call so later calls return at once; nothing in this
        /// class resets it.
        /// </summary>
        protected bool bLoaded = false;

        public LoginWindow()
        {
            try
            {
                InitializeComponent();

                // Kept in NorenStores so LoadStores, CriticalCodeLogic and OnForcedLogin can reach
                // the same page instance.
                NorenStores.NorenWindows.loginPage = new LoginPage();

                this.DataContext = NorenStores.loginWindowViewModel;

                NorenStores.NorenWindows.loginWindow = this;

                // The loader overlay is skipped in debug mode, matching ShowLoaderCtrl and
                // HideLoaderCtrl, which also return early under debug.
                if (!UFTConfig.bEnableDebug)
                    NorenStores.loginWindowViewModel.ShowLoaderCtrl = Visibility.Visible;


                frameMain.Navigate(NorenStores.NorenWindows.loginPage);

                // With external auth configured, this window is hidden and a separate LoginExtAuth
                // window takes over.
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
            // The loader stays up only while the connection calls below run and is hidden again
            // once the controls are re-enabled.
            ShowLoaderCtrl(n.cor(-184454822));

            UFTConfig.GetConnectSettings(out string strOvrUsr, out string strOvrPwd, out string strOvrServerName);

            // The override path needs both user and password to be non-blank, so a server name
            // alone is not enough; the shown connection name then comes from the override.
            if (!string.IsNullOrWhiteSpace(strOvrUsr) && !string.IsNullOrWhiteSpace(strOvrPwd))
            {
                NorenStores.loginWindowViewModel.strSelConName= strOvrServerName;
                NorenStores.Noren_ApiMain.ConnectToChosenServer(strOvrUsr, strOvrPwd, strOvrServerName);
            }
            else
            {
                NorenStores.Noren_ApiMain.CreateConnection();
                // Read after CreateConnection, so the displayed server name follows the endpoint
                // that the connection actually set.
                NorenStores.loginWindowViewModel.strSelConName = UFTConfig.GetServerName(NorenStores.Noren_ApiMain._config_endpoint);
            }

            //Enable the Login Window controls
            NorenStores.NorenWindows.loginWindow.IsEnabled = true;
            // Undoes the disabling done in CriticalCodeLogic outside debug mode.
            NorenStores.NorenWindows.loginPage.IsEnabled = true;

            HideLoaderCtrl();

#region Auto updates
            try
            {

                if (!string.IsNullOrWhiteSpace(NorenStores.Noren_ApiMain._update_endpoint))
                {

                    App.UpdateManager = new UpdateManager(NorenStores.Noren_ApiMain._update_endpoint);
                    // The returned task is discarded, so a fault raised after its first await is
                    // not caught below; only failures thrown synchronously, such as from the
                    // constructor, reach this catch.
                    _ = App.UpdateManager.CheckForUpdates();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage("Initialization Error - Remote update not available,using the local file. You are choosing an unsecured connection ",
                    string.Empty, Noren_MT.none);
                UFT_Helper.LogException(ex);
            }
#endregion

        }

        /// <summary>
        /// Receives the server's login response; log id, security ids and both settings stores are
        /// loaded before LoadUserDetails, and the API is configured only after user details
        /// succeed.
        /// </summary>
        public void OnlineDataLoaded(OmsProtos.LoginResponse oUshUserData)
        {
            try
            {
                //set the current user session log file name
                NorenStores.SetLogId(oUshUserData.Userdetails?.UserId);

                NorenStores.userData.LoadSecIDs();

                NorenStores.settingsStore.LoadSettings();

                UFT_SettingStore.LoadSettings();

                // Rejected user details send a logout and return to login, skipping all API
                // configuration below.
                if (!NorenStores.userData.LoadUserDetails(oUshUserData.Userdetails))
                {
                    ReqBroker.SendLogout(NorenStores.userData.LoggedInUser);
                    UFT_Exit.ExitApplication(ExitType.GOTOLOGIN, string.Empty);
                    return;
                }

                //Set the applicaiton instance info here in heartbeats
                NorenStores.Noren_ApiMain.SetAppInstallInfo( GetInstallID(oUshUserData.UserId), UFT_Helper.NowAsULong());


                // These values are read from userData after LoadUserDetails has filled them, so
                // this must stay after that check.
                NorenStores.Noren_ApiMain.SetUserIdAndBrokerId(NorenStores.userData.LoggedInUser, NorenStores.userData.get_LoggedInBroker(), NorenStores.userData.Region);
                NorenStores.Noren_ApiMain.SetUserPrivilege(NorenStores.userData.UserPrivilege);
                NorenStores.Noren_ApiMain.SetOrderTypes(NorenStores.userData.EnabledOrdTypes);

                ReqBroker.AddLoginSubscription();

                ReqBroker.AddLogOutSubscription();

                // Saved so CriticalCodeLogic can pass this user to NorenApiMain on the next start.
                NorenStores.settingsStore.SetValue(UFTConstants.strLastUser, oUshUserData.UserId,string.Empty);

                //Writing to connection History
                UFTConfig.ConnectionHistory();

#region Register Heart Beat
                // Registered only after the user, privilege and install info are set on the API.
                ReqBroker.RegisterHeartBeatPing();

#endregion
                //Get Demat Getails only for the client login
                if (string.IsNullOrEmpty(UFTConfig.extauth) && NorenStores.userData.UserPrivilege == UserPrev.CLIENT)
                {
                    // This branch does not navigate itself; what follows depends on the
                    // OnGetDpDetail callback.
                    ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnGetDpDetail, n.cor(-184456543), n.cor(-184454900), string.Empty);
                }
                else
                {
                    // Other privileges, or any external-auth login, go straight to the preference
                    // page.
                    NavigateToBridge(false);
                    SaveLoginSettings();
                }
            }
            catch (Exception exp)
            {
                //Catch a crash
                UFT_Helper.LogException(exp);
                // Any exception in the sequence above is logged and reported, and the current page
                // stays shown.
                UFT_Helper.ShowLogMessage("LoginPage: OnlineDataLoaded : Load Script Master failed", string.Empty, Noren_MT.none);
            }
        }

        public void OnForcedLogin(string strMsg)
        {
            // A fresh reset page is built on each call, and the password box is cleared so the old
            // password is not left on the login page.
            NorenStores.NorenWindows.passWordResetPage = new PassWordResetPage();
            NorenStores.NorenWindows.loginPage.PwdBox.Clear();
            NorenStores.NorenWindows.passWordResetPage.SetMessage(strMsg);

            frameMain.Navigate(NorenStores.NorenWindows.passWordResetPage);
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
                    // Used only when no login site is configured; the new page is pre-filled with
                    // the user id and set to the reset view.
                    NorenStores.NorenWindows.forgotPasswordPage = new ForgotPasswordPage();
                    NorenStores.NorenWindows.forgotPasswordPage.userIdTextBox.Text = strUser;

                    NorenStores.NorenWindows.forgotPasswordPage.ShowResetPassword();

                    frameMain.Navigate(NorenStores.NorenWindows.forgotPasswordPage);
                }
                    
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a new forgot-password page pre-filled with the user and switched to the OTP view.
        /// </summary>
        public void OpenWindowForSecondLogin(string strUser)
        {
            NorenStores.NorenWindows.forgotPasswordPage = new ForgotPasswordPage();
            NorenStores.NorenWindows.forgotPasswordPage.userIdTextBox.Text = strUser;

            NorenStores.NorenWindows.forgotPasswordPage.ShowGetOtp();

            frameMain.Navigate(NorenStores.NorenWindows.forgotPasswordPage);
        }

        /// <summary>
        /// Performs the same steps as OpenWindowForSecondLogin.
        /// </summary>
        public void OpenWindowforqr(string strUser)
        {
            NorenStores.NorenWindows.forgotPasswordPage = new ForgotPasswordPage();
            NorenStores.NorenWindows.forgotPasswordPage.userIdTextBox.Text = strUser;

            NorenStores.NorenWindows.forgotPasswordPage.ShowGetOtp();

            frameMain.Navigate(NorenStores.NorenWindows.forgotPasswordPage);
        }
        public void LaunchLoginChkList()
        {
            // The checklist page is always created, but it is shown only when bLoadDisclaimer is
            // set.
            NorenStores.NorenWindows.loginChkList = new LoginChkList();

            if (NorenStores.loginWindowViewModel.bLoadDisclaimer)
                GoToDisclaimerPage();

        }

        public void GoToDisclaimerPage()
        {
            // Returns without navigating if LaunchLoginChkList has not yet created the checklist.
            if (NorenStores.NorenWindows.loginChkList == null)
                return;

            frameMain.Navigate(NorenStores.NorenWindows.loginChkList);
            SaveLoginSettings();
        }

        public void LaunchLoginPrefPage()
        {
            NorenStores.NorenWindows.loginPrefPage = new LoginPrefPage();
            // Exchanges are loaded before navigation, so the page has them when it first appears.
            NorenStores.NorenWindows.loginPrefPage.LoadExchanges();

            NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();

            frameMain.Navigate(NorenStores.NorenWindows.loginPrefPage);
            SaveLoginSettings();


            // A quick login that does not ask to confirm downloads continues past the preference
            // page automatically.
            if (NorenStores.loginWindowViewModel.QuickLogin && NorenStores.loginWindowViewModel.ConfirmDwnld == false)
                NorenStores.NorenWindows.loginPrefPage.AutoContinue();


            //show the window again after 800 milliseconds
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(800, () => 
            {

                // Runs after the 800 ms delay and re-shows a window that LaunchLoginExtAuth may
                // have hidden.
                NorenStores.NorenWindows.loginWindow.Visibility = Visibility.Visible;
                NorenStores.NorenWindows.loginWindow.Activate();
                NorenStores.NorenWindows.loginWindow.Focus();
            });
        }

        private void LaunchLoginExtAuth()
        {
            // The window is hidden rather than closed so LaunchLoginPrefPage can show it again
            // later.
            this.Visibility = Visibility.Hidden;

            NorenStores.NorenWindows.loginExtAuth = new LoginExtAuth();

            NorenStores.NorenWindows.loginExtAuth.Show();

            NorenStores.NorenWindows.loginExtAuth.NavigateEnroll(UFTConfig.extauth);

            NorenStores.NorenWindows.loginExtAuth.Activate();
        }

        //Save Login settings
        private void SaveLoginSettings()
        {
            // Called from OnlineDataLoaded, GoToDisclaimerPage and LaunchLoginPrefPage, so both
            // flags are saved whichever path the login takes.
            NorenStores.settingsStore.SetValue(UFTConstants.strQuickLogin, NorenStores.loginWindowViewModel.QuickLogin, false);
            NorenStores.settingsStore.SetValue(UFTConstants.strConfirmDwnLd, NorenStores.loginWindowViewModel.ConfirmDwnld, true);
        }

        private void LoginWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Does nothing once the app is closing.
            if (NorenStores.loginWindowViewModel.bAppClosing)
                return;

            // Both actions are queued at Render priority and run in queue order, so the stores are
            // created before the EULA check runs.
            Dispatcher.BeginInvoke(new Action(OpenMainWindow), DispatcherPriority.Render);

            Dispatcher.BeginInvoke(new Action(() =>
            {
                string strEulaPath = Path.Combine(UFTConstants.USER_FOLDERPATH, n.cor(-184454443));

                // The EULA pops up only if it has not been accepted and its file exists in the
                // user folder.
                if (!NorenStores.settingsStore.GetValue(UFTConstants.strAcceptedEula, false) && File.Exists(strEulaPath))
                {
                    EULAWin eula_popup = new EULAWin();

                    eula_popup.ShowEULA(strEulaPath);
                }

            }), DispatcherPriority.Render);
        }

        /// <summary>
        /// Creates the API, handler, broker and callbacks; LoadStores, OnlineDataLoaded,
        /// InitBluStores and InitNewsStores all use Noren_ApiMain and must run after this.
        /// </summary>
        public void CriticalCodeLogic()
        {
            try
            {

                // Uses an id derived from the executable path until OnlineDataLoaded replaces it
                // with the user's id.
                NorenStores.SetLogId(UFT_Helper.GetID(Process.GetCurrentProcess().MainModule.FileName));

                if (!UFTConfig.bEnableDebug)
                {
                    // Controls stay disabled until LoadStores re-enables them after connecting.
                    NorenStores.NorenWindows.loginWindow.IsEnabled = false;
                    NorenStores.NorenWindows.loginPage.IsEnabled = false;
                }

                // Read before the API is built because it is a constructor argument.
                string strLastUser = NorenStores.settingsStore.GetValue(UFTConstants.strLastUser, string.Empty);

                NorenStores.NorenUFT_Handler = new NorenUFTHandler();

                NorenStores.Noren_ApiMain = new NorenApiMain(n.cor(-184453436), NorenStores.NorenUFT_Handler, strLastUser, UFTConfig.bEnableDebug);
                NorenStores.Noren_ApiMain.SetApplicationAppDataPath(UFTConstants.USER_FOLDERPATH);
                NorenStores.Noren_ApiMain.SetAppVerionData(NorenStores.loginWindowViewModel.versionNum, n.cor(-184320413));

                NorenStores.norenBroker = new OrderBroker();

                // These callbacks route the library's logging, message boxes, notifications,
                // account permission checks, config lookups and close requests into the UI
                // helpers.
                NorenUtils._putLogCallBack(UFT_Helper.PutLog);
                NorenUtils._popMsgBoxCallBack(UFT_Helper.PopMsgBox);
                NorenUtils._popMsgDlgDlgCallBack(UFT_Helper.PopMsgDlg);
                NorenUtils._showNotifyCallBack(UFT_Helper.ShowNotify);
                NorenUtils._set_IsActionAlwdOnAccId(UFT_Helper.IsActionAlwdOnAccId);
                NorenUtils._set_GetConfigData(UFTConfig.GetConfigValue);
                NorenUtils._closeAppCallBack(() =>
                {
                    UFT_Exit.ExitApplication(ExitType.CLOSE, string.Empty);
                });
            }
            catch (Exception exp)
            {
                UFT_Helper.LogException(exp);
            }
        }

        /// <summary>
        /// Reuses a stored install id when the settings entry belongs to this user, and otherwise
        /// creates and stores a new one.
        /// </summary>
        private string GetInstallID(string user)
        {
            string str = NorenStores.settingsStore.GetValue(UFTConstants.kInstallId, string.Empty);

            if (!string.IsNullOrWhiteSpace(str))
            {
                string[] dataset = str.Split('|');

                // Reuse requires exactly two parts split on '|', with the first part equal to the
                // user combined with a fixed suffix.
                if(dataset !=null && dataset.Length==2 && dataset[0] == user + n.cor(-184320413) ) 
                {
                    return dataset[1];
                }
            }

            // Only one entry is kept, so a new id overwrites any other user's. For example, if
            // user A's id is stored and user B logs in, B gets a new GUID that replaces A's entry,
            // and A's next login creates yet another id.
            str = Guid.NewGuid().ToString();

            //if new installation, then add new id
            NorenStores.settingsStore.SetValue(UFTConstants.kInstallId, user + n.cor(-184453410) + str, string.Empty);

            return str;
        }

        public void InitBluStores()
        {
            NorenStores.NorenBlu_Handler = new NorenUFTBluHandler();
            // The basket API is built on the main API, so Noren_ApiMain must already exist.
            NorenStores.bluApiMain = new NorenBluApiMain(NorenStores.Noren_ApiMain);

            NorenStores.bluApiMain.OnAssignBasketRequestInst = NorenStores.NorenBlu_Handler.OnAssignBasketRequest;
            NorenStores.bluApiMain.OnAssignBasketLineRequestInst = NorenStores.NorenBlu_Handler.OnAssignBasketLineRequest;
            NorenStores.bluApiMain.OnAssignBasketSubLineRequestInst = NorenStores.NorenBlu_Handler.OnAssignBasketSubLineRequest;
            NorenStores.bluApiMain.OnApproveModifyBasketRequestInst = NorenStores.NorenBlu_Handler.OnApproveModifyBasketRequest;
            NorenStores.bluApiMain.OnApproveCancelRequestInst = NorenStores.NorenBlu_Handler.OnApproveCancelRequest;
            NorenStores.bluApiMain.OnNotifyAssignBasketReqInst = NorenStores.NorenBlu_Handler.OnNotifyAssignBasketReq;
            NorenStores.bluApiMain.OnNotifyAssignBasketLineReqInst = NorenStores.NorenBlu_Handler.OnNotifyAssignBasketLineReq;
            NorenStores.bluApiMain.OnNotifyAssignBasketSubLineReqInst = NorenStores.NorenBlu_Handler.OnNotifyAssignBasketSubLineReq;
            NorenStores.bluApiMain.OnBluUpatesInst = NorenStores.NorenBlu_Handler.OnBluUpdates;
            NorenStores.bluApiMain.OnAlertUpdatesInst = NorenStores.NorenBlu_Handler.OnAlertUpdates;
            NorenStores.bluApiMain.OnBluFixRejUpdateInst = NorenStores.NorenBlu_Handler.OnBluFixRejUpdate;
            NorenStores.bluApiMain.OnBluLineUpatesInst = NorenStores.NorenBlu_Handler.OnBluLineUpdates;
            NorenStores.bluApiMain.OnBluGlobalPauseInst = NorenStores.NorenBlu_Handler.OnBluGlobalPause;
            NorenStores.bluApiMain.OnBluLinkUpdate = NorenStores.NorenBlu_Handler.OnBluLinkUpdate;
            NorenStores.bluApiMain.OnBluUnlinkUpdate = NorenStores.NorenBlu_Handler.OnBluUnlinkUpdate;

            // All handlers are assigned before registration starts, so the first responses have
            // targets.
            NorenStores.bluApiMain.InitializeRegisterResponse();
            NorenStores.bluApiMain.SendRegisterRequestBeforeRegistering();
        }

        public void InitNewsStores()
        {
            NorenStores.newsHandlerData = new NewsHandlerData();
            // Shares the main API connection in the same way as the basket API.
            NorenStores.newsApiMain = new NewsApiMain(NorenStores.Noren_ApiMain);
            NorenStores.newsApiMain.OnNewsNotifyInst = NorenStores.newsHandlerData.Setting_NewsNotification_HandleData;
        }

        public void NavigateToBridge(bool bRunApp)
        {
            // Protects against running the preference page and store setup twice when this is
            // reached from more than one path.
            if (bLoaded)
                return;

            bLoaded = true;

            // The preference page is opened before the basket and news stores are set up. Those
            // stores take NorenStores.Noren_ApiMain, so they must come after the API is created in
            // CriticalCodeLogic.
            NorenStores.NorenWindows.loginWindow.LaunchLoginPrefPage();
            NorenStores.NorenWindows.loginWindow.InitBluStores();
            NorenStores.NorenWindows.loginWindow.InitNewsStores();
        }

        public void ShowLoaderCtrl(string strText)
        {
            if (UFTConfig.bEnableDebug)
                return;

            // The text is set before the overlay is made visible, so the previous message is not
            // shown.
            NorenStores.loginWindowViewModel.loadText = strText;
            NorenStores.loginWindowViewModel.ShowLoaderCtrl = Visibility.Visible;
        }

        public void HideLoaderCtrl()
        {
            if (UFTConfig.bEnableDebug)
                return;

            // Hidden keeps the overlay's layout space, unlike Collapsed.
            NorenStores.loginWindowViewModel.ShowLoaderCtrl = Visibility.Hidden;
        }

        private void OpenMainWindow()
        {
            //Create the store
            CriticalCodeLogic();
            // Activated only after CriticalCodeLogic returns, even if it logged an exception.
            this.Activate();
        }
    }
}
