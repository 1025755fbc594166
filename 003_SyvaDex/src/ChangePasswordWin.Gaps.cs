namespace SyvaDex
{
    public sealed partial class ChangePasswordWin
    {
        /// <summary>
        /// The server set a new login password (auth key) for the user (UserData auth key
        /// replies): it is put in the current-password box, so the user can change it here.
        /// </summary>
        public void SetLoginPassword(string loginPassword)
        {
            tbCurPass.Clear();
            tbCurPass.pwFld.EditValue = loginPassword;
        }

        /// <summary>
        /// The password was changed (NorenUFTHandler.OnRqUserAuthKey): the entered passwords are
        /// cleared before the window closes, so it opens empty next time.
        /// </summary>
        public void ResetCloseOnCmd()
        {
            tbCurPass.Clear();
            tbNewPass.Clear();
            tbConfirmPass.Clear();
        }
    }
}
