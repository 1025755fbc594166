using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TrendMonitor.xaml
    /// </summary>
    public sealed partial class TrendMonitor : UFT_DockWindow
    {
        public TrendMonitorVM TrendMonitorVM;

        /// <summary>
        /// To construct instance of <see cref="TrendMonitor"/>
        /// </summary>
        public TrendMonitor()
        {
            InitializeComponent();
            // The view model is created before DataContext is set so bindings resolve against it,
            // then given a back reference to this window.
            this.TrendMonitorVM = new TrendMonitorVM();
            base.DataContext = TrendMonitorVM;
            TrendMonitorVM.SetView(this);
        }

        /// <summary>
        /// Gets the role key.
        /// </summary>
        /// <value>The role key.</value>
        public static string RoleKey => "a4UjqHIuRfwHtrEt";

        /// <summary>
        /// Initializes data when the dock window is invoked
        /// </summary>
        public override void OnInvokeDockWindow(object[] values)
        {
            base.OnInvokeDockWindow(values);
            // Sort items are cleared before the data is reloaded, so the retained view starts
            // empty on each invoke.
            if (TrendMonitorVM.sComboItems != null)
            {
                TrendMonitorVM.sComboItems.Clear();
                TrendMonitorVM.CondList.Clear();
            }
            TrendMonitorVM.Refresh();
            // The refresh timer only starts while connected; otherwise the grid stays with
            // whatever SerializeTrendData loaded.
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Ready)
            {
                TrendMonitorVM.RefreshTimer.Start();
            }
        }

        /// <summary>
        /// To close the dock window
        /// </summary>
        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Stops refreshing after close so a hidden window does not keep reloading.
            this.TrendMonitorVM.RefreshTimer.Stop();
        }

        /// <summary>
        /// To clear the combo selection on selection changed
        /// </summary>
        private void OnExchListChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                // Resetting the selection keeps the combo acting as a checkbox list; this raises
                // SelectionChanged again, this time with no item selected.
                comboBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Invokes when a retain item CheckBox is checked/unchecked
        /// </summary>
        private void RetainCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.TrendMonitorVM.LoadTrendRefresh();
        }

        /// <summary>
        /// Invokes when the Exchange list selection changed
        /// </summary>
        private void OnExchSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.TrendMonitorVM.TrendMDataList.Clear();
            // Saves the chosen exchange as a preference, with "All Exchanges" as the default
            // value.
            NorenStores.settingsStore.SetValue(UFTConstants.TrendMonitorExch, this.TrendMonitorVM.SelectedExch, "All Exchanges");
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Ready)
            {
                this.TrendMonitorVM.Refresh();
            }
        }

        /// <summary>
        /// Restarts the timer when the window activation changes
        /// </summary>
        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            // Starts the timer on every activation change, deactivation included, and without the
            // connection check used elsewhere.
            this.TrendMonitorVM.RefreshTimer.Start();
        }

        /// <summary>
        /// Reloads the trend data when a filter CheckBox is checked/unchecked
        /// </summary>
        private void TMHighLow_Checked(object sender, RoutedEventArgs e)
        {
            this.TrendMonitorVM.TrendMDataList.Clear();
            this.TrendMonitorVM.Refresh();
        }

        private void ToggleHighLowCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // IsHighLowBrEn is bound to the checkbox, so it already holds the new state when this
            // runs.
            if (TrendMonitorVM.IsHighLowBrEn)
            {
                // Clears any grid filter that the retained view may have left in place.
                TMInstrView.FilterString = string.Empty;
                RetainCombo.Visibility = System.Windows.Visibility.Collapsed;
                this.TrendMonitorVM.RetainComboVis = System.Windows.Visibility.Visible;
            }
            else
            {
                RetainCombo.Visibility = System.Windows.Visibility.Visible;
                this.TrendMonitorVM.RetainComboVis = System.Windows.Visibility.Collapsed;
                this.TrendMonitorVM.LoadTrendRefresh();
            }
            // Clearing the list and the pending-request count makes the reload start at once in
            // the new mode (replies of the old round are dropped by their round number).
            this.TrendMonitorVM.TrendMDataList.Clear();
            this.TrendMonitorVM.PairCount = 0;
            this.TrendMonitorVM.Refresh();
        }
    }
}
