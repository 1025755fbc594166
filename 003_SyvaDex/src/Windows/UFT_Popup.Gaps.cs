namespace SyvaDex.Windows
{
    public sealed partial class UFT_Popup
    {
        /// <summary>
        /// An extra button with this caption that shows the information message (the login page's
        /// 2FA prompt offers the configured information text this way).
        /// </summary>
        public void AddInfoButton(string info, string caption)
        {
            if (string.IsNullOrEmpty(info))
                return;
            ShowMessage(() => UFT_Helper.ShowMessageBox(null, caption, info), caption);
        }

        /// <summary>
        /// Keeps the popup above the other windows (the login window is topmost while it shows).
        /// </summary>
        public void KeepOnTop()
        {
            Topmost = true;
        }
    }
}
