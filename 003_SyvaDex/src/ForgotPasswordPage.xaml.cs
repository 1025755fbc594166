/*
 * Drives one login-window page that serves three account recovery flows: resetting a password,
 * unblocking a user and requesting an OTP. One of the public Show methods sets the mode, which
 * changes the title, the button text and whether the date-of-birth row is shown. The submit
 * handler then reads that same mode to decide which inputs to validate and which broker request to
 * send. Back navigation returns to the login page and restores reset-password mode after a delay.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace SyvaDex
{
    public sealed partial class ForgotPasswordPage : UFT_Page
    {
        /// <summary>
        /// Selects both the layout chosen in ShowMode and the validation and request path taken in
        /// OnSubmitClick.
        /// </summary>
        private enum RecoveryMode
        {
            ResetPassword = 0,
            UnblockUser = 1,
            GetOtp = 2
        }

        /// <summary>
        /// Holds ResetPassword, the zero value, until a Show method runs; OnSubmitClick reads it on
        /// every click.
        /// </summary>
        private RecoveryMode mode;
        /// <summary>
        /// Binds to the shared login window view model. The second box accepts only upper-case
        /// letters and digits and is later checked for exactly 10 characters. The third accepts
        /// only digits, so an 8-digit entry can be reformatted with dashes on submit.
        /// </summary>
        public ForgotPasswordPage()
        {
            InitializeComponent();
            DataContext = NorenStores.loginWindowViewModel;
            panBox.SetWaterMark("PASSWORD", "PASSWORD", 15);
            panBox.AllowOnlyUpperAlphaNumeric();
            dobBox.SetWaterMark("VERIFY PASSWORD", "VERIFY PASSWORD", 15);
            dobBox.AllowOnlyNumber();
            UFT_Helper.DisplayDataLogo(logoImage);
        }
        public void ShowResetPassword ()
        {
            ShowMode(RecoveryMode.ResetPassword);
        }
        public void ShowUnblockUser()
        {
            ShowMode(RecoveryMode.UnblockUser);
        }
        public void ShowGetOtp()
        {
            ShowMode(RecoveryMode.GetOtp);
        }
        /// <summary>
        /// The date-of-birth row is made visible before the switch so that moving from GetOtp,
        /// which collapses it, to another mode brings it back.
        /// </summary>
        private void ShowMode(RecoveryMode recoveryMode)
        {
            mode = recoveryMode;
            dobGrid.Visibility = Visibility.Visible;
            switch (recoveryMode)
            {
                case RecoveryMode.ResetPassword: 
                {
                    titleTextBlock.Text = "Set New Password";
                    submitButton.Content = "Submit";
                    dobBox.Show();
                    panBox.Show();
                    break;
                }
                case RecoveryMode.UnblockUser:
                {
                    titleTextBlock.Text = "Unblock User";
                    submitButton.Content = "Unblock";
                    dobBox.Show();
                    panBox.Show();
                    break;
                }
                case RecoveryMode.GetOtp:
                {
                    titleTextBlock.Text = "Get OTP";
                    submitButton.Content = "Get OTP";
                    dobGrid.Visibility = Visibility.Collapsed;
                    panBox.Show();
                    break;
                }
                default: { break; }
            }
        }
        private void OnSubmitClick (Object sender, RoutedEventArgs e)
        {
            // Validation runs in a fixed order and stops at the first failure, moving focus to the
            // offending box and showing a warning.
            string userId = userIdTextBox.Text;
            string pan = panBox.Password();
            string dateOfBirth = dobBox.Password();
            if (String.IsNullOrEmpty(userId) || userId.Length <= 0)
            {
                userIdTextBox.Focus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Invalid Input", "Please enter your user ID.",
                                NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                return;
            }
            if (String.IsNullOrEmpty(pan) || pan.Length <= 0) 
            {
                panBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Invalid Input", "Please choose a password of atleast 8 characters in length.",
                                NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                return;
            }
            // Any non-empty value that is not exactly 10 characters is rejected here, for example
            // 9 or 11 characters.
            if (pan.Length != 10) 
            {
                panBox.InputFocus();
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Invalid Input", "Invalid PAN of your Trading Account.\nPlease enter your PAN in the correct format.",
                                NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                return;
            }
            // Upper-cased after the length check; the box already limits entry to upper-case
            // letters and digits.
            pan = pan.ToUpper();
            // GetOtp sends no date of birth, so these checks and the formatting are skipped and
            // the box's value goes unused in that mode.
            if (mode != RecoveryMode.GetOtp) 
            {
                if (String.IsNullOrEmpty(dateOfBirth) || dateOfBirth.Length <= 0) 
                {
                    dobBox.InputFocus();
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Invalid Input", "Please enter your Date of Birth as per your Trading Account.",
                                    NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                    return;
                }
                if (dateOfBirth.Length != 8) 
                {
                    dobBox.InputFocus();
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Invalid Input", "Please enter your Date of Birth of your Trading Account in the correct format. e.g. (DD-MM-YYYY)",
                                    NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                    return;
                }
                // Turns the 8 digits into DD-MM-YYYY. The second index is 5 rather than 4 because
                // the first dash has already shifted the text, so 01021990 becomes 01-021990 and
                // then 01-02-1990.
                dateOfBirth = dateOfBirth.Insert(2, "-").Insert(5, "-");
            }
            // Each request is given a handler on the shared UFT handler for its reply. The message
            // box appears only when the send call returns false; a true return ends the click with
            // nothing shown here.
            if (mode == RecoveryMode.ResetPassword)
            {
                if (!ReqBroker.SendResetPassword(new OnResponse(NorenStores.NorenUFT_Handler.OnResetUser), userId, pan, dateOfBirth))
                {
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Success", "Password reset request sent successfully.",
                                    NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                    return;
                }
            }
            else if (mode == RecoveryMode.UnblockUser) 
            {
                if (!ReqBroker.SendUnblockUser(userId, pan, dateOfBirth, new OnResponse(NorenStores.NorenUFT_Handler.OnUnblockUser))) 
                {
                    UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Success", "Unblock user request sent successfully.",
                                    NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
                    return;
                }
            } 
            else if (!ReqBroker.SendGetOTP(userId, pan, new OnResponse(NorenStores.NorenUFT_Handler.OnGetOTP))) 
            {
                UFT_Helper.ShowMessageBox(NorenStores.NorenWindows.loginWindow, "Success", "OTP request sent successfully.",
                                NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, true);
            }
        }
        /// <summary>
        /// Used by the Clear button and by back navigation, and leaves focus in the user ID box.
        /// </summary>
        public void ClearInputs() 
        {
            userIdTextBox.Text = String.Empty;
            userIdTextBox.Focus();
            dobBox.Clear();
            panBox.Clear();
        }
        private void OnBackgroundMouseDown(Object sender, MouseButtonEventArgs e) 
        {
            // DragMove throws unless the left mouse button is down, so the call is wrapped and any
            // exception ignored; right-button presses are skipped before trying.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    NorenStores.NorenWindows.loginWindow.DragMove();
                }
                catch { }
            }
        }
        private void OnClearMouseUp(Object sender, MouseButtonEventArgs e) 
        {
            ClearInputs();
        }
        /// <summary>
        /// Resets and shows the login page first. After the delay given to the helper, it switches
        /// this page back to reset-password mode so a later visit does not keep the last mode.
        /// </summary>
        private void OnBackMouseUp(Object sender, MouseButtonEventArgs e) 
        {
            NorenStores.NorenWindows.loginPage.ResetLogin();
            ClearInputs();
            NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(500, (Action) delegate() 
            {
                ShowResetPassword();
            });
        }
        private void OnPageLoaded(object sender, RoutedEventArgs e) 
        {
            // Queued at Loaded priority so focus is set after the page has finished loading; an
            // empty user ID box gets focus, otherwise the second box does.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action) delegate() 
            {
                if (String.IsNullOrEmpty(userIdTextBox.Text))
                {
                    userIdTextBox.Focus();
                    return;
                }
                panBox.InputFocus();
            });
        }
        
    }
}
