namespace SyvaDex;

public sealed partial class PassWordResetPage
{
    string oldPassWord = string.Empty;

    public PassWordResetPage()
    {
        InitializeComponent();

        // The new-password boxes get a second, longer hint string; the current-password box does
        // not.
        txtPassword.SetPlaceHolder("Enter Current Password", UFTConfig.Version, 20);
        txtNewPassword.SetPlaceHolder("Create New Password", UFTConfig.Version, "Create New " + UFTConfig.Version, 20);
        txtNewPassword2.SetPlaceHolder("Re-Enter Password", UFTConfig.Version, "Re-Enter " + UFTConfig.Version, 20);

        UFT_Helper.setImageIcon(imglogo);

        DataContext = NorenStores.UFTLogin;
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        var passWord = txtPassword.IsPasswordEntered();
        var newPassword = txtNewPassword.IsPasswordEntered();
        var newPassword2 = txtNewPassword2.IsPasswordEntered();

        // The checks run in a fixed order. The first failure focuses the box concerned, shows an
        // error and stops, so only one message appears per click.
        if (string.IsNullOrEmpty(passWord))
        {
            txtPassword.SetKeyboardFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.UFTPages.UFTWindow, "Password",
            $"Please enter your current password.",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(newPassword))
        {
            txtNewPassword.SetKeyboardFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.UFTPages.UFTWindow, "Password",
            "Please enter new password",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        if (string.IsNullOrEmpty(newPassword2))
        {
            txtNewPassword2.SetKeyboardFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.UFTPages.UFTWindow, "Password",
                "Please re-enter new password",
                MilaBex.NorenConstants.IconType.Error);
            return;
        }

        // On a mismatch, both new-password boxes are cleared so the user types the pair again.
        if (!newPassword.Equals(newPassword2))
        {
            txtNewPassword.SetKeyboardFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.UFTPages.UFTWindow, "Password",
                "Password not matched, Please re-enter new password",
                MilaBex.NorenConstants.IconType.Error);

            txtNewPassword.KeyboardClear();
            txtNewPassword2.KeyboardClear();
            return;
        }

        // This compares against the value stored by SetOldPassWord, not the text typed into
        // txtPassword.
        if (newPassword.Equals(oldPassWord))
        {
            txtNewPassword.SetKeyboardFocus();
            UFT_Helper.ShowMessageBox(
                NorenStores.UFTPages.UFTWindow, "Password",
                $"New password and old password are same, please select different password.",
                MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Warning, true, string.Empty);
            return;
        }

        // This is reached only after every check passes, so newPassword2 equals newPassword here.
        // The reply goes to the shared password-response handler.
        MilaBex.ReqBroker.SendChangePassword(
                NorenStores.onPswdRes.uftOnResponse,
                oldPassWord, newPassword2, passWord, string.Empty);
    }

    internal void SetOldPassWord(string oldPwd)
    {
        oldPassWord = oldPwd;
    }

    private void btnClose(object s, MouseButtonEventArgs e) => UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.CLOSE, string.Empty);

    private void btnBack(object sender, MouseButtonEventArgs e)
    {
        // This also resets the stored old password, so reopening the page starts empty.
        ClearFields();
        NorenStores.UFTPages.UFTLoginPage.ToMainPage();
        NorenStores.UFTPages.UFTWindow.MainFrame.Navigate(NorenStores.UFTPages.UFTLoginPage);
    }

    internal void ClearFields()
    {
        this.oldPassWord = string.Empty;

        txtPassword.KeyboardClear();
        txtNewPassword.KeyboardClear();
        txtNewPassword2.KeyboardClear();
    }

    private void topbar_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Right-button presses do not start a window drag.
        if (e.RightButton != MouseButtonState.Pressed)
            NorenStores.UFTPages.UFTWindow.DragMove();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Posting at Loaded priority sets focus after layout finishes, when the box can take
        // keyboard focus.
        Dispatcher.BeginInvoke(new Action(() => LoadWindow()), System.Windows.Threading.DispatcherPriority.Loaded);
    }

    private void LoadWindow()
    {
        txtPassword.SetKeyboardFocus();
    }
}
