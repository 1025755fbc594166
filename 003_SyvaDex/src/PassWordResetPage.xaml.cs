/*
 * Password-change page hosted in the login window's frame. btnSave_Click checks the inputs in a
 * fixed order: current password given, new password given, re-entry given, both new entries equal,
 * new differs from oldPassWord. The first failure focuses the offending box, shows an error box on
 * the login window and stops. Only when every check passes is the change request sent through
 * ReqBroker, with NorenUFT_Handler.OnRqChangePwd as the callback. oldPassWord is set from outside
 * through SetOldPassWord and emptied by ClearFields, which the back button and the manual-reset
 * entry point both call.
 */
namespace SyvaDex;

public sealed partial class PassWordResetPage
{
    /// <summary>
    /// Empty unless SetOldPassWord supplied a value; reset to empty by ClearFields.
    /// </summary>
    string oldPassWord = string.Empty;

    public PassWordResetPage()
    {
        InitializeComponent();

        txtPassword.SetWaterMark("Enter Current Password", UFTConfig.Version, 20);
        txtNewPassword.SetWaterMark("Create New Password", UFTConfig.Version, "Create New " + UFTConfig.Version, 20);
        txtNewPassword2.SetWaterMark("Re-Enter Password", UFTConfig.Version, "Re-Enter " + UFTConfig.Version, 20);

        UFT_Helper.DisplayDataLogo(imglogo);

        // Binds to the shared login window view model rather than a page-specific one.
        DataContext = NorenStores.loginWindowViewModel;
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        var passWord = txtPassword.Password();
        var newPassword = txtNewPassword.Password();
        var newPassword2 = txtNewPassword2.Password();

        if (string.IsNullOrEmpty(passWord))
        {
            txtPassword.InputFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.NorenWindows.loginWindow, "Password",
            $"Please enter your current password.",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(newPassword))
        {
            txtNewPassword.InputFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.NorenWindows.loginWindow, "Password",
            "Please enter new password",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(newPassword2))
        {
            txtNewPassword2.InputFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.NorenWindows.loginWindow, "Password",
                "Please re-enter new password",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        // Equals is ordinal and case-sensitive, so "Abc1" and "abc1" count as a mismatch.
        if (!newPassword.Equals(newPassword2))
        {
            txtNewPassword.InputFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.NorenWindows.loginWindow, "Password",
                "Password not matched, Please re-enter new password",
                MilaBex.NorenConstants.IconType.Error);

            // Both new-password boxes are cleared on a mismatch, so the user must type both again.
            txtNewPassword.Clear();
            txtNewPassword2.Clear();
            return;
        }

        // With oldPassWord empty (manual reset or after ClearFields), this check can never fire,
        // because newPassword is already known to be non-empty.
        if (newPassword.Equals(oldPassWord))
        {
            txtNewPassword.InputFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.NorenWindows.loginWindow, "Password",
                $"New password and old password are same, please select different password.",
                MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Warning, true, string.Empty);
            return;
        }

        // No result is handled here; the outcome arrives through the OnRqChangePwd callback. At
        // this point newPassword2 equals newPassword, so either could be passed.
        MilaBex.ReqBroker.SendChangePassword(
                NorenStores.NorenUFT_Handler.OnRqChangePwd,
                oldPassWord, newPassword2, passWord, string.Empty);
    }

    /// <summary>
    /// The reason the server asks for a new password (LoginWindow.OnForcedLogin), shown above the
    /// password boxes.
    /// </summary>
    internal void SetMessage(string message)
    {
        txtMessage.Text = message ?? string.Empty;
    }

    internal void SetOldPassWord(string oldPwd)
    {
        oldPassWord = oldPwd;
    }

    /// <summary>
    /// Closing from this page exits the whole application, not just the page.
    /// </summary>
    private void btnClose(object s, MouseButtonEventArgs e) => UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.CLOSE, string.Empty);

    private void btnBack(object sender, MouseButtonEventArgs e)
    {
        // Clears the fields before leaving, so a stored old password and typed entries do not
        // persist into the next visit.
        ClearFields();
        NorenStores.NorenWindows.loginPage.ResetLogin();
        NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
    }

    /// <summary>
    /// The page is opened from the broker check list (manual password reset): it starts empty.
    /// </summary>
    internal void DisclaimerVisibilityChange()
    {
        ClearFields();
    }

    internal void ClearFields()
    {
        this.oldPassWord = string.Empty;

        txtPassword.Clear();
        txtNewPassword.Clear();
        txtNewPassword2.Clear();
    }

    private void topbar_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Right-button presses do not start a window drag. DragMove throws unless the left button
        // is down, so the throw from other buttons is swallowed.
        if (e.RightButton != MouseButtonState.Pressed)
        {
            try
            {
                NorenStores.NorenWindows.loginWindow.DragMove();
            }
            catch { }
        }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Focus is queued at Loaded dispatcher priority instead of being set inside the handler,
        // so it runs after the current loading work has been processed.
        Dispatcher.BeginInvoke(new Action(() => LoadWindow()), System.Windows.Threading.DispatcherPriority.Loaded);
    }

    private void LoadWindow()
    {
        txtPassword.InputFocus();
    }
}
