/*
 * Hosts the scanner dock window and wires its controls to a ScannersViewModel, which is created as
 * the DataContext and given this window so it can set the caption. Invoking the dock window with
 * an action string clears the view model and loads the scanner types for that action. It also
 * starts the refresh timer once the application is ready. Combo box handlers apply a group or
 * refetch data only while the window is active. Closing stops the timer, and activation or layout
 * restore start it again.
 */
using MilaBex;
using System.Windows;
using System.Windows.Controls;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for Scanners.xaml
    /// </summary>
    public sealed partial class ScannersWin: UFT_DockWindow
    {
        ScannersViewModel? _objScannersViewModel = null;
        public ScannersWin()
        {
            InitializeComponent();
            _objScannersViewModel = new ScannersViewModel();
            DataContext = _objScannersViewModel;

            // SetProperties writes to the window's Caption through this reference, so it must be
            // assigned before OnInvokeDockWindow runs.
            _objScannersViewModel.AssigningWinObj(this);
        }
        public static string RoleKey { get { return NorenConstants.UFT_ROLEKEY_NSCANNER; } }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            
        }

        private void OnScannerTypeChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectedGroup = string.Empty;

            // A null selection, such as after the list is emptied, has no group to apply.
            if (cmbScTypes.SelectedItem == null)
                return;

            selectedGroup = cmbScTypes.SelectedItem.ToString();

            _objScannersViewModel.SetScannerGroup(selectedGroup);
        }

        public override void OnInvokeDockWindow(object[] obj)
        {
            base.OnInvokeDockWindow(obj);

            // Runs before the argument check, so the group list is requested even when no action
            // is passed.
            NorenStores.userData.GetScannerGroupList();

            if (obj == null || (obj != null && obj.Length == 0))
                return;

            string action  = (string)obj[0];
            // Clear resets the exchange and empties both result lists before SetProperties loads
            // the type list for the new action.
            _objScannersViewModel.Clear();
            _objScannersViewModel.SetProperties(action);

            ModeInfo = action;

            if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.Ready)
            {
                _objScannersViewModel.StartScannerTimer();
            }
           
        }
        private void OnGroupChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbGroupTypes.SelectedItem == null)
                return;

            // GetData(false) skips the group-list reload that the Get button path performs.
            if (this.IsActive == true)
            {
                _objScannersViewModel.GetData(false);
            }
        }

        private void OnScannerChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbScannerType.SelectedItem == null)
                return;

            if (this.IsActive == true)
            {
                _objScannersViewModel.GetData(false);
            }
        }
        /// ////   ON DOCUMENT CLOSE   //// 
        public override void OnDockWindowClose()
        {
            // Stopping the timer keeps its ticks from sending scanner requests after the window
            // closes.
            if (_objScannersViewModel.timer_Scanners.IsEnabled == true)
            {
                _objScannersViewModel.timer_Scanners.Stop();
            }

            base.OnDockWindowClose(); 
        }

        public override void OnLayoutRestored()
        {
            base.OnLayoutRestored();

            if (this.IsActive == true)
            {
                _objScannersViewModel.StartScannerTimer();
            }
        }
        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            // Runs on both activation and deactivation; StartScannerTimer does nothing when the
            // timer is already running.
            _objScannersViewModel.StartScannerTimer();
        }    

     
    }
}
