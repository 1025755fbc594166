/*
 * Runs the login screen. The constructor binds the page to the shared login view model, builds the
 * app-name display from configuration and registers the page with that model. Page_Loaded reloads
 * saved login settings and, only the first time, queues InitLoginView to set the two-factor and
 * branding visibility and mark the page built; later loads only restore the last user ID.
 * LoginButton_Click checks the user ID, the password and, when two-factor login is on, the PIN. It
 * then sets LoginFactor from the PIN's length, disables the button and sends the login; ResetLogin
 * reopens the form if sending fails.
 */
#nullable enable

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginPage.xaml
    /// </summary>
    public sealed partial class LoginPage : SyreVex.UFT_Page
    {
        /// <summary>
        /// The end of the message shown when the session's user or entity is inactive
        /// (NorenUFTHandler.OnLoginResponse). Its text is not in the code: an opaque placeholder
        /// made from its key, as in StringTables.cs.
        /// </summary>
        public string LoginOrUpdate => "#LoginPage.LoginOrUpdate";

        /// <summary>
        /// Holds the MenuText context menu captured in the constructor; MenuText_MouseDown reads
        /// MenuText.ContextMenu directly rather than this field.
        /// </summary>
        private System.Windows.Controls.ContextMenu _menu;
        public bool IsBusy;
        /// <summary>
        /// Starts from a fixed App.ria string and is replaced in LoginButton_Click by one of three
        /// other values, chosen by PIN length: 10, 8, or any other accepted length.
        /// </summary>
        public string LoginFactor = App.ria(-184455905);

        public LoginPage()
        {
            InitializeComponent();
            // All pages and the login window share NorenStores.loginWindowViewModel, so values set
            // on it here are seen by LoginPrefPage as well.
            DataContext = NorenStores.loginWindowViewModel;
            SetupAppName();

            PinBox.SetWaterMark(UFTConfig.aaur, UFTConfig.aaur, 15);
            PinBox.AllowOnlyUpperAlphaNumeric();

            try
            {
                // Logo and menu setup share one try block, and any failure there is swallowed so
                // the page still opens; if DisplayDataLogo throws, _menu is left unset.
                UFT_Helper.DisplayDataLogo(LogoImage);
                _menu = MenuText.ContextMenu;
            }
            catch
            { }

            // Registered only after InitializeComponent and the setup above have run, so the view
            // model never holds this page while its named controls are still unset.
            NorenStores.loginWindowViewModel.SetLoginPage(this);
        }

        /// <summary>
        /// Sets the shared AppTitle resource and then picks one of two displays. When
        /// UFTConfig.aauw is blank, the name comes from configuration and is split at a configured
        /// index into prefix and suffix. Otherwise aauw is rendered as a custom hyperlink in
        /// AppNameText, and the plain name is hidden.
        /// </summary>
        private void SetupAppName()
        {
            try
            {
                System.Windows.Application.Current.Resources[App.ria(-184455900)] = UFTConfig.AppTitle;

                if (string.IsNullOrWhiteSpace(UFTConfig.aauw))
                {
                    var liStr = UFTConfig.GetConfigValue(App.ria(-184302188))?.ToString();
                    // A missing cut value leaves an empty string, which int.Parse rejects with an
                    // exception; the catch below logs it and the rest of the name setup is
                    // skipped.
                    var iCut = int.Parse(UFTConfig.GetConfigValue(App.ria(-184455882))?.ToString() ?? string.Empty);

                    // An empty configured name is replaced by a fixed default before the
                    // visibility check below.
                    if (string.IsNullOrEmpty(liStr)) liStr = App.ria(-184315813);
                    NorenStores.loginWindowViewModel.AppTitle = liStr;
                    NorenStores.loginWindowViewModel.bShowAppName = true;

                    if (!string.IsNullOrWhiteSpace(liStr))
                    {
                        // The cut must lie within 0..Length. For example, name ABCDEF with cut 2
                        // gives prefix AB and suffix CDEF, and cut 6 gives prefix ABCDEF with an
                        // empty suffix. Cut -1 or 7 puts the whole name in the suffix and leaves
                        // AppPrefix unchanged.
                        if (iCut < 0 || iCut > liStr.Length)
                        {
                            NorenStores.loginWindowViewModel.AppSufix = liStr;
                        }
                        else
                        {
                            NorenStores.loginWindowViewModel.AppPrefix = liStr[..iCut];
                            NorenStores.loginWindowViewModel.AppSufix = liStr[iCut..];
                        }
                    }
                    else
                    {
                        NorenStores.loginWindowViewModel.bShowAppName = false;
                    }
                }
                else
                {
                    NorenStores.loginWindowViewModel.bShowAppName = false;
                    NorenStores.loginWindowViewModel.bShowClrAppName = true;
                    UFT_Helper.CreateCustomHyperLink(UFTConfig.aauw, AppNameText);
                }
            }
            catch (System.Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        private void Page_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the whole application through UFT_Exit, not just this page.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.CLOSE);
            }
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            PerfMonitor.PerfStop(App.ria(-184302504));

            // Settings are reloaded and stores initialised on every Loaded event, not just the
            // first.
            LoadLoginSettings();
            NorenStores.InitStores();

            // The view is built only once: InitLoginView sets IsPageBuilt, so later Loaded events
            // only restore the user ID. Background priority lets loading and rendering of the page
            // finish before InitLoginView loads the stores.
            if (!NorenStores.loginWindowViewModel.IsPageBuilt)
            {
                System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    InitLoginView();
                },
                System.Windows.Threading.DispatcherPriority.Background);
            }
            else
            {
                RestoreUserId();
            }
        }

        private void RestoreUserId()
        {
            // The empty-string default means no user ID was saved.
            var lsUserId = NorenStores.settingsStore.GetValue(UFTConstants.strLastUser, string.Empty);

            // Focus changes are queued at background priority so they run after pending layout,
            // when the boxes can take focus. A restored user ID sends focus straight to the
            // password box.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (!string.IsNullOrEmpty(lsUserId))
                {
                    UserIdBox.Text = lsUserId;
                    PwdBox.InputFocus();
                }
                else
                {
                    UserIdBox.Focus();
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void LoginButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Blocks login while a particular file exists in the user folder and the EULA setting
            // is not yet accepted; the popup is shown and nothing is sent.
            if (System.IO.File.Exists(System.IO.Path.Combine(UFTConstants.USER_FOLDERPATH, App.ria(-184454443))) && !NorenStores.settingsStore.GetValue(UFTConstants.strAcceptedEula, false))
            {
                UFT_Helper.ShowPopUpMessage(null, App.ria(-184287922), App.ria(-184454519), MilaBex.NorenConstants.IconType.Exclamation);
                return;
            }

            var lsUserID = UserIdBox.Text;
            var lsPWD = PwdBox.Password();
            var pinCode = PinBox.Password();

            #region Check User Entries

            // Checks run in order and stop at the first failure, moving focus to the box at fault;
            // a password equal to the user ID is also rejected.
            if (string.IsNullOrEmpty(lsUserID) || lsUserID.Length == 0)
            {
                UserIdBox.Focus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184474955), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }
            else if (string.IsNullOrEmpty(lsPWD) || lsPWD.Length == 0)
            {
                PwdBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184454581), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }
            else if (lsUserID == lsPWD)
            {
                PwdBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184386738), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }

            // The PIN is checked only when the API reports two-factor login as enabled; otherwise
            // whatever PinBox holds is passed to SendLogin unchecked.
            if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
            {
                if (string.IsNullOrEmpty(pinCode) || pinCode.Length == 0)
                {
                    PinBox.InputFocus();
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184454570) + PinBox.NullText(), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                    return;
                }

                // PIN length picks the login factor. Ten characters are upper-cased and must pass
                // ValidateClientCode, and eight must give a non-zero GetLongValue and are
                // reformatted. Any other length from 4 to 9 must also give a non-zero
                // GetLongValue, while lengths below 4 or above 10 are rejected.
                if (pinCode.Length == 10)
                {
                    pinCode = pinCode.ToUpper();
                    if (!UFT_Helper.ValidateClientCode(pinCode))
                    {
                        PinBox.InputFocus();
                        UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184475015), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                        return;
                    }

                    LoginFactor = App.ria(-184476386);
                }
                else if (pinCode.Length == 8)
                {
                    if (MilaBex.UFT_Convertor.GetLongValue(pinCode) == 0)
                    {
                        PinBox.InputFocus();
                        UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184454534), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                        return;
                    }

                    // Inserts the same string at index 2 and then at index 5 of the already
                    // lengthened text; with a one-character string x, 12345678 becomes 12x34x5678.
                    pinCode = pinCode.Insert(2, App.ria(-184318481)).Insert(5, App.ria(-184318481));
                    LoginFactor = App.ria(-184454638);
                }
                else
                {
                    // Reached only for lengths other than 8 and 10, so the lengths accepted here
                    // are 4, 5, 6, 7 and 9.
                    if (pinCode.Length < 4 || pinCode.Length > 10)
                    {
                        PinBox.InputFocus();
                        UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184367001) + PinBox.NullText(), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                        return;
                    }

                    if (MilaBex.UFT_Convertor.GetLongValue(pinCode) == 0)
                    {
                        PinBox.InputFocus();
                        UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184367001) + PinBox.NullText(), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                        return;
                    }

                    LoginFactor = App.ria(-184454599);
                }
            }
            #endregion

            // After a successful send, the loader stays up and the button stays disabled; only a
            // false return from SendLogin resets the form here.
            NorenStores.NorenWindows.loginWindow.ShowLoaderCtrl(App.ria(-184454602));
            LoginButton.IsEnabled = false;

            if (!MilaBex.ReqBroker.SendLogin(lsUserID, lsPWD, pinCode))
            {
                // The reset goes through the page registered in NorenWindows.loginPage rather than
                // through this instance.
                NorenStores.NorenWindows.loginPage.ResetLogin();
            }
        }

        /// <summary>
        /// Restores the form for another try. Password and PIN are cleared but the user ID is kept,
        /// focus goes to the password box and the login window's loader is hidden.
        /// </summary>
        public void ResetLogin()
        {
            UserIdBox.IsEnabled = true;
            PwdBox.Clear();
            PinBox.Clear();
            PwdBox.pwFld.IsEnabled = true;
            LoginButton.IsEnabled = true;
            PwdBox.InputFocus();
            NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
        }

        private void LoadLoginSettings()
        {
            // QuickLogin defaults to false and ConfirmDwnld to true when the settings store has no
            // saved value.
            NorenStores.loginWindowViewModel.QuickLogin = NorenStores.settingsStore.GetValue(UFTConstants.strQuickLogin, false);
            NorenStores.loginWindowViewModel.ConfirmDwnld = NorenStores.settingsStore.GetValue(UFTConstants.strConfirmDwnLd, true);
        }

        /// <summary>
        /// Runs once, from the call Page_Loaded queues. It ends by setting IsPageBuilt and then
        /// restoring the user ID, so focus is restored only after the stores are loaded.
        /// </summary>
        private void InitLoginView()
        {
            NorenStores.NorenWindows.loginWindow.LoadStores();

            NorenStores.loginWindowViewModel.bTwoFAMode = NorenStores.Noren_ApiMain.bIs2FAEnabled
                                            ? System.Windows.Visibility.Visible
                                            : System.Windows.Visibility.Collapsed;

            // White-label mode hides the branding; both flags are turned into Visibility values
            // for binding.
            NorenStores.loginWindowViewModel.bShowBranding = NorenStores.Noren_ApiMain.bWhiteLbln
                                            ? System.Windows.Visibility.Collapsed
                                            : System.Windows.Visibility.Visible;

            var liStr = UFTConfig.GetConfigValue(App.ria(-184454711))?.ToString();
            // A missing or blank config value leaves IsQuickLoginEnabled as it was; a value read
            // as true disables quick login, because the flag is inverted.
            if (!string.IsNullOrWhiteSpace(liStr))
            {
                NorenStores.loginWindowViewModel.IsQuickLoginEnabled = !SyreVex.GeneralConvertor.GetBoolValue(liStr);
            }

            PinBox.Show();
            NorenStores.loginWindowViewModel.IsPageBuilt = true;
            RestoreUserId();
        }

        private void MenuText_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                // Opens the menu on a left click, placed at the clicked text block; marking the
                // event handled stops it from reaching later MouseDown handlers on its route.
                var loSender = sender as System.Windows.Controls.TextBlock;
                var loContextMenu = MenuText.ContextMenu;

                loContextMenu.PlacementTarget = loSender;
                loContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        private void ClearUserText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clears the user ID before ResetLogin, then moves focus back to the user ID box,
            // overriding the password-box focus that ResetLogin sets.
            UserIdBox.Clear();
            ResetLogin();
            UserIdBox.Focus();
        }

        private void RootGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Window.DragMove throws InvalidOperationException unless the left button is down, for
            // example on a middle click, so that exception is swallowed.
            if (e.RightButton != System.Windows.Input.MouseButtonState.Pressed)
            {
                try
                {
                    NorenStores.NorenWindows.loginWindow.DragMove();
                }
                catch { }
            }
        }

        private void UserHelpText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Passes the typed user ID, which may be empty, to the forgotten-password page.
            NorenStores.NorenWindows.loginWindow.LaunchForgetPasswordPage(UserIdBox.Text);
        }

        private void GetOtpText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lsUserID = UserIdBox.Text;
            var lsPWD = PwdBox.Password();

            #region Check User Entries

            // Same entry checks as LoginButton_Click, without the PIN, since SendGetOTP is given
            // only the user ID and password.
            if (string.IsNullOrEmpty(lsUserID) || lsUserID.Length == 0)
            {
                UserIdBox.Focus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184474955), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }
            else if (string.IsNullOrEmpty(lsPWD) || lsPWD.Length == 0)
            {
                PwdBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184454581), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }
            else if (lsUserID == lsPWD)
            {
                PwdBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184474961), App.ria(-184386738), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
                return;
            }
            #endregion

            var _2faCode = App.ria(-184454178);
            // Starts at -1 so nothing is sent unless ShowMessage writes 1 back through the ref
            // argument.
            var _result = -1;

            // A new popup is created on every click and stored in NorenWindows.uftPopup, replacing
            // any earlier one there.
            NorenStores.NorenWindows.uftPopup = new Windows.UFT_Popup();
            NorenStores.NorenWindows.uftPopup.SetCheckOption(App.ria(-184454394), false);
            NorenStores.NorenWindows.uftPopup.AddInfoButton(UFTConfig.aaup, App.ria(-184454973));
            NorenStores.NorenWindows.uftPopup.KeepOnTop();
            NorenStores.NorenWindows.uftPopup.ShowMessage(App.MainWindow, App.ria(-184319943), _2faCode, ref _result, MilaBex.NorenConstants.MsgBoxButtons.OKCancel, MilaBex.NorenConstants.IconType.Exclamation, false);

            // OnGetOTP is passed as the callback for the reply; only a false return from
            // SendGetOTP shows the error message here.
            if (_result == 1 && !MilaBex.ReqBroker.SendGetOTP(lsUserID, lsPWD, NorenStores.NorenUFT_Handler.OnGetOTP))
            {
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, App.ria(-184319985), App.ria(-184474691), MilaBex.NorenConstants.MsgBoxButtons.OK, MilaBex.NorenConstants.IconType.Exclamation, true);
            }
        }

        private void RegInfoText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Does nothing when no registration info is set; otherwise it runs the command first
            // and then shows the info in the web links window.
            if (string.IsNullOrWhiteSpace(NorenStores.loginWindowViewModel.sebiRegInfo)) return;

            NorenStores.uft_GCommands.I1ilIlI11Iii.FinalExecute(null);
            NorenStores.NorenWindows.webLinksWin.ShowRegInfo(NorenStores.loginWindowViewModel.sebiRegInfo);
        }

        private void LinkText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each link handler opens a fixed target through Safe_StartProcess and ignores any
            // exception, so a failed launch has no visible effect.
            try
            {
                SyreVex.ApiUtils.Safe_StartProcess(App.ria(-184454956));
            }
            catch
            { }
        }

        private void LinkImage1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SyreVex.ApiUtils.Safe_StartProcess(App.ria(-184454926));
            }
            catch
            { }
        }

        private void LinkImage2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SyreVex.ApiUtils.Safe_StartProcess(App.ria(-184455021));
            }
            catch
            { }
        }

        private void LinkImage3_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SyreVex.ApiUtils.Safe_StartProcess(App.ria(-184454992));
            }
            catch
            { }
        }

        private void LinkImage4_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SyreVex.ApiUtils.Safe_StartProcess(App.ria(-184455087));
            }
            catch
            { }
        }
    }
}
