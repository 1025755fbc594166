/*
 * Drives the broker disclaimer checklist shown during login, counting check replies from each
 * configured broker. UFTConfig.BrokerList values are '|'-separated strings whose first piece is
 * the broker URI and whose last piece is a status, and they are tested for DIS and NODIS markers.
 * With one broker, the constructor sends a check to LoadDisclaimer, which either requests a
 * handshake token or cancels. With several brokers, checks are answered in
 * LoginCheckRequestReceived. That method updates iTotalBrokers, iSucceededLogin and
 * iSOSucceededLogin on the UI dispatcher and hides or shows entries in the view model's UrlName
 * list. A fresh automatic recount can be started again from a grid click.
 */
using DevExpress.Utils.Commands;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Editors;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginPanel.xaml
    /// </summary>
    public sealed partial class LoginChkList : UserControl
    {
        public LoginWindowViewModel LwViewModel;
        public int iSucceededLogin = 0;
        public int iSOSucceededLogin = 0;
        /// <summary>
        /// This is read at construction and recounted in the constructor and in
        /// LoadServerResources(bool).
        /// </summary>
        public int iTotalBrokers = UFTConfig.BrokerList.Count;
        /// <summary>
        /// Tells the reply handlers whether the current round was started in manual mode (true) or
        /// automatic mode (false).
        /// </summary>
        public bool bManual = true;
        /// <summary>
        /// Starts true, so the first single-broker reply with bClearPwd set asks for a handshake
        /// token.
        /// </summary>
        public bool bLoadBrokers = true;
        public LoginChkList()
        {
            if (UFTConfig.BrokerList == null)
                CancelLogin();
            else if (UFTConfig.BrokerList.Count == 0)
            {
                CancelLogin();
            }
            else
            {
                DataContext = NorenStores.loginWindowViewModel;
                LwViewModel = NorenStores.loginWindowViewModel;
                // The single-broker path builds the control before sending the check, whose reply
                // goes to LoadDisclaimer.
                if (UFTConfig.BrokerList.Count == 1)
                {
                    LwViewModel.bLoadDisclaimer = true;
                    InitializeComponent();
                    LoadServerResources();
                }
                else
                {
                    iTotalBrokers = UFTConfig.BrokerList.Count();
                    iSucceededLogin = 0;
                    // When no broker carries DIS, the control is not built here. The first
                    // bClearPwd reply finds IsInitialized false and calls ReloadLoginControl.
                    if (UFTConfig.BrokerList.Any(isloginb => isloginb.Value.Contains(AppConstants.DIS)) == false)
                    {
                        foreach (var broker in UFTConfig.BrokerList)
                        {
                            if (broker.Key != null)
                                MilaBex.ReqBroker.GetPostLoginChkInfo(this.LoginCheckRequestReceived, broker.Key, AppConstants.LOGIN_CHECK_REQ, broker.Value);
                        }
                        if (iTotalBrokers == 0)
                        {
                            CancelLogin();
                            return;
                        }
                    }
                    iTotalBrokers = UFTConfig.BrokerList.Count();
                    if (UFTConfig.BrokerList.Any(isLoad => isLoad.Value.Contains(AppConstants.DIS)) == true)
                    {
                        LwViewModel.bLoadDisclaimer = true;
                        InitializeComponent();
                        // Passing true sets bManual, so NODIS brokers are counted when their
                        // replies arrive rather than in advance.
                        LoadServerResources(true);
                    }
                }

                // One entry per broker. A value with no '|' gives a URI equal to the whole value.
                // Status is filled from the last piece only when the value contains
                // AppConstants.SEPARATOR.
                foreach (var broker in UFTConfig.BrokerList)
                {
                    DisclaimerData disData = new DisclaimerData();
                    disData.Title = broker.Key;
                    disData.isMand = !broker.Value.Contains(AppConstants.NODIS);
                    disData.bHide = false;
                    disData.URI = broker.Value.Split('|').First();
                    disData.Status = (!string.IsNullOrEmpty(broker.Value) && broker.Value.Contains(AppConstants.SEPARATOR) ? broker.Value.Split('|').Last() : string.Empty);
                    // Duplicate entries are skipped according to DisclaimerData's equality.
                    if (!LwViewModel.UrlName.Contains(disData))
                    {
                        LwViewModel.UrlName.Add(disData);
                    }
                }
            }

        }
        /// <summary>
        /// Acts only when there is exactly one broker, and routes its reply to LoadDisclaimer
        /// instead of LoginCheckRequestReceived.
        /// </summary>
        public void LoadServerResources()
        {
            if (UFTConfig.BrokerList != null)
                if (UFTConfig.BrokerList.Count == 1)
                {
                    var broker = UFTConfig.BrokerList.First();
                    MilaBex.ReqBroker.GetPostLoginChkInfo(this.LoadDisclaimer, broker.Key, AppConstants.LOGIN_CHECK_REQ, broker.Value);
                }
        }
        /// <param name="bLoadOnLoginLoad"></param>
        public void LoadServerResources(bool bLoadOnLoginLoad)
        {
            // Resets all counters, then sends one check per broker with a non-null key. In
            // automatic mode each NODIS broker is counted as succeeded in advance. For example,
            // three brokers, one NODIS and one DIS, called with false give iTotalBrokers 2,
            // iSucceededLogin 1 and iSOSucceededLogin 1.
            if (UFTConfig.BrokerList == null)
                return;
            if (UFTConfig.BrokerList.Count == 0)
                return;
            iTotalBrokers = UFTConfig.BrokerList.Count;
            iSucceededLogin = 0;
            iSOSucceededLogin = 0;
            foreach (var broker in UFTConfig.BrokerList)
            {
                bManual = bLoadOnLoginLoad;

                if (broker.Key != null)
                {
                    // Both tests can apply to the same broker, since they are separate ifs.
                    if (broker.Value.Contains(AppConstants.NODIS) && !bLoadOnLoginLoad)
                    {
                        iTotalBrokers--;
                        iSucceededLogin++;
                    }
                    if (broker.Value.Contains(AppConstants.DIS))
                    {
                        iSOSucceededLogin++;
                    }
                    MilaBex.ReqBroker.GetPostLoginChkInfo(this.LoginCheckRequestReceived, broker.Key, AppConstants.LOGIN_CHECK_REQ, broker.Value);
                }
            }
        }
        public void CancelLogin()
        {
            NorenStores.NorenWindows.loginWindow.CloseSplashScreen(true);
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e) => CancelLogin();
        /// <summary>
        /// Runs synchronously on the UI dispatcher, and the empty catch swallows every error,
        /// including when data is not a UserDataStore. A null access_token leaves strOutput empty.
        /// </summary>
        public void LoginCheckRequestReceived(ProtoBuf.IExtensible data, bool bClearPwd, byte[] access_token, byte[] RCMB)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    OmsProtos.UserDataStore optDataStore = data as OmsProtos.UserDataStore;
                    string strOutput = string.Empty;
                    if (access_token != null)
                        strOutput = Encoding.ASCII.GetString(access_token);

                    // The completion message is shown only in automatic mode, and only when every
                    // configured broker has counted as succeeded. Which message appears depends on
                    // whether any DIS counts remain.
                    if (bClearPwd)
                    {
                        if (!strOutput.Contains(AppConstants.NODIS))
                            iSucceededLogin++;
                        if (iTotalBrokers == 0)
                            CancelLogin();
                        else
                        {
                            if (!this.IsInitialized)
                                this.ReloadLoginControl();
                            else if (iSucceededLogin == UFTConfig.BrokerList.Count && iTotalBrokers != 0 && bManual == false)
                            {
                                if (iSOSucceededLogin != 0)
                                    UFT_Helper.ShowMessageBox(null, AppConstants.GTITLE, AppConstants.LOAD_DCMR, MilaBex.NorenConstants.IconType.Stop);
                                else
                                    UFT_Helper.ShowMessageBox(null, AppConstants.GTITLE, AppConstants.NO_LOAD_DCMR, MilaBex.NorenConstants.IconType.Stop);
                            }
                        }

                    }
                    else
                    {
                        // The market is the first '|' piece of the token and is matched against
                        // each entry's URI.
                        string strMarket = strOutput.Split('|').First();
                        if (strOutput.Contains(AppConstants.NODIS))
                        {
                            if (bManual)
                            {
                                iSucceededLogin++;
                                iTotalBrokers--;
                            }
                        }
                        else if (strOutput.Contains(AppConstants.DIS))
                        {
                            // The time is the last '|' piece of the reply's Data. When
                            // CompareDateTime returns true, the DIS broker drops out of both
                            // counts and its entry is hidden. Otherwise First throws if no entry
                            // matches, and the exception is swallowed.
                            string strTime = optDataStore.Data.Split('|').Last();
                            if (MilaBex.UFT_Convertor.CompareDateTime(MilaBex.UFT_Convertor.GetULongValue(strTime), 2))
                            {
                                iSOSucceededLogin--;
                                iTotalBrokers--;
                                if (LwViewModel.UrlName.Any(x => x.URI.Equals(strMarket)))
                                    LwViewModel.UrlName.First(x => x.URI.Equals(strMarket)).bHide = true;
                            }
                            else
                                LwViewModel.UrlName.First(x => x.URI.Equals(strMarket)).bHide = false;
                        }
                        else
                        {
                            iTotalBrokers--;
                        }
                        // Every reply without DIS hides its matching entry, so only DIS entries
                        // can stay visible.
                        if (!strOutput.Contains(AppConstants.DIS))
                        {
                            if (LwViewModel.UrlName.Any(x => x.URI.Equals(strMarket)))
                                LwViewModel.UrlName.First(x => x.URI.Equals(strMarket)).bHide = true;
                        }
                    }

                }
                catch (Exception) { }
            });
        }
        /// <summary>
        /// Handles the single-broker check on the UI dispatcher and swallows all errors.
        /// </summary>
        public void LoadDisclaimer(ProtoBuf.IExtensible data, bool bClearPwd, byte[] access_token, byte[] RCMB)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                try
                {
                    OmsProtos.UserDataStore optDataStore = data as OmsProtos.UserDataStore;
                    string strOutput = string.Empty;
                    if (access_token != null)
                        strOutput = Encoding.ASCII.GetString(access_token);
                    string[] strVal;
                    string strTime;

                    if (bClearPwd)
                    {
                        if (bLoadBrokers)
                        {
                            string strHandShake = string.Empty;
                            var broker = UFTConfig.BrokerList.First();
                            strVal = broker.Value.Split('|');
                            if (strVal != null)
                            {
                                // The handshake string is built as first piece + SEPARATOR + key +
                                // HANDSHAKE_TAG, followed by SEPARATOR + second piece when the
                                // value has one.
                                strHandShake = strVal[0] + AppConstants.SEPARATOR + broker.Key + AppConstants.HANDSHAKE_TAG;
                                strHandShake += strVal.Count() > 1 ? AppConstants.SEPARATOR + strVal[1] : string.Empty;
                            }
                            MilaBex.ReqBroker.GetHandShakeToken(NorenStores.loginWindowViewModel.HandShakeTokenReceived, strHandShake, string.Empty);
                        }
                    }
                    else
                    {
                        if (strOutput.Contains(AppConstants.DIS))
                        {
                            strTime = optDataStore.Data.Split('|').Last();
                            // A DIS reply for which CompareDateTime returns false keeps login
                            // going and returns early. Any other reply stops broker loading and
                            // cancels.
                            if (!MilaBex.UFT_Convertor.CompareDateTime(MilaBex.UFT_Convertor.GetULongValue(strTime), 2))
                            {
                                bLoadBrokers = true;
                                return;
                            }
                        }
                        bLoadBrokers = false;
                        CancelLogin();
                    }
                }
                catch (Exception) { }
            });
        }

        public void ReloadLoginControl()
        {
            // The guard makes repeated calls build the control and hide the splash screen at most
            // once.
            if (!this.IsInitialized)
            {
                this.InitializeComponent();
                NorenStores.NorenWindows.loginWindow.HideSplashScreen();
            }
        }

        private void Grid_MouseDown(object sender, RoutedEventArgs e)
        {
            // Starts a new round in automatic mode, so the completion message can appear once all
            // replies are counted.
            LoadServerResources(false);
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    // WPF DragMove throws unless the left button is pressed, which the empty catch
                    // absorbs.
                    NorenStores.NorenWindows.loginWindow.DragMove();
                }
                catch { }
            }
        }

        private void PART_CloseButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.EXIT, string.Empty);

        }

        private void UserControl_ManualPassReset_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // The reset page's disclaimer visibility is updated before the frame shows it.
            NorenStores.NorenWindows.passWordResetPage.DisclaimerVisibilityChange();

            NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.passWordResetPage);
        }

        private void HyperlinkEdit_RequestNavigation(object sender, HyperlinkEditRequestNavigationEventArgs e)
        {
            // Cancelling stops the editor from following the link itself.
            e.Cancel = true;
        }

        private void PART_ListBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Finds the list item that holds the clicked element. When the click misses every
            // item, the previous selection stays and ShowLink still runs.
            ListBoxItem lbi = ItemsControl.ContainerFromElement(PART_ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            try
            {
                if (lbi != null && lbi.Content != null)
                {
                    LwViewModel.SelectedChkListItem = lbi.Content as DisclaimerData;
                }
            }
            catch (Exception)
            { }
            LwViewModel.ShowLink();
        }
    }
}
