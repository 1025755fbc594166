using MilaBex;

namespace SyvaDex
{
    public sealed partial class LoginWindow
    {
        private int failedLogins;

        /// <summary>
        /// The login was refused because the user is logged in elsewhere (NorenUFTHandler
        /// .OnLoginResponse, after it kept the user id as the last user): the login choices are
        /// saved and the login page gets ready for another try.
        /// </summary>
        public void SaveLoginState(string userId)
        {
            SaveLoginSettings();
            UFT_Helper.ShowLogMessage("Login refused for " + userId + ": already logged in", string.Empty, NorenConstants.LogMsgType.ERROR);
            NorenStores.NorenWindows.loginPage.ResetLogin();
        }

        /// <summary>
        /// The user id or the password was refused: the refused tries of this session are counted
        /// in the log, and the login page gets ready for another try.
        /// </summary>
        public void IncrementLoginFailed(string userId)
        {
            failedLogins++;
            UFT_Helper.ShowLogMessage("Login failed for " + userId + " (" + failedLogins.ToString() + " refused in this session)", string.Empty, NorenConstants.LogMsgType.ERROR);
            NorenStores.NorenWindows.loginPage.ResetLogin();
        }

        /// <summary>
        /// The broker check list (LoginChkList) is built: the loader over the login window goes away.
        /// </summary>
        public void HideSplashScreen()
        {
            HideLoaderCtrl();
        }

        /// <summary>
        /// The broker check ended (no broker to check, or the check list was cancelled): the loader
        /// goes away and, when the login is cancelled, the login page is shown again.
        /// </summary>
        public void CloseSplashScreen(bool bCancelLogin)
        {
            HideLoaderCtrl();
            if (bCancelLogin)
            {
                NorenStores.NorenWindows.loginPage.ResetLogin();
                frameMain.Navigate(NorenStores.NorenWindows.loginPage);
            }
        }

        /// <summary>
        /// The external sign-in page takes over the login window: its own login controls (the
        /// loader) are hidden.
        /// </summary>
        public void HideDevComponents()
        {
            HideLoaderCtrl();
        }

        /// <summary>
        /// Asks the server again for the default symbols (the configuration item of that name),
        /// whose reply NorenUFTHandler.OnUpdateSettings keeps.
        /// </summary>
        public void RefreshDefaultSymbols()
        {
            ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, PreferenceConstants.DEFAULT_SYMBOLS, string.Empty, string.Empty);
        }
    }
}
