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
    }
}
