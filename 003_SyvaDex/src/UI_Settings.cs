using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// The settings window: the settings as the tabs of one tab control (connection, charts and
    /// the settings tabs: general, colours, notifications, order, presets, workspace, BLU, BLU notifications). Each tab
    /// reads its settings when the window is shown and saves them when it is closed; closing only
    /// hides it, so the tabs keep their state for the next opening.
    /// </summary>
    public sealed partial class UI_Settings : WindowBase
    {
        private readonly CheckBox promptReconnect;
        private readonly CheckBox externalChart;
        public readonly TabGeneral tabGeneral;
        public readonly TabColor tabColor;
        public readonly TabNotify tabNotify;
        public readonly TabOrder tabOrder;
        public readonly TabPresets tabPresets;
        public readonly TabWorskspace tabWorkspace;
        public readonly TabBluSettings tabBluSettings;
        public readonly TabBluNotifySettings tabBluNotify;

        public UI_Settings()
        {
            Title = "Settings";
            Width = 720;
            Height = 560;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // The connection tab holds the screen-lock prompt option; it writes the setting the
            // screen-lock check reads.
            promptReconnect = new CheckBox
            {
                Content = "Prompt before reconnecting after the screen lock",
                IsChecked = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgConfirmOnScrLock, true),
                Margin = new Thickness(10)
            };
            promptReconnect.Click += (s, e) => NorenStores.settingsStore.SetValue(UFTConstants.AppCfgConfirmOnScrLock, promptReconnect.IsChecked == true, true);

            // The charts tab: web charts open in the external browser instead of a dock window.
            externalChart = new CheckBox
            {
                Content = "Open charts in the external browser",
                IsChecked = NorenStores.settingsStore.GetValue(UFTConstants.Show_ChartExternal_As, false),
                Margin = new Thickness(10)
            };
            externalChart.Click += (s, e) => NorenStores.settingsStore.SetValue(UFTConstants.Show_ChartExternal_As, externalChart.IsChecked == true, false);

            TabControl tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = "Connection", Content = promptReconnect });
            tabs.Items.Add(new TabItem { Header = "Charts", Content = externalChart });
            // The saved alert rows (sound, toast) go into the settings store's map, which the
            // notifications tab lists.
            NorenStores.settingsStore.LoadNotifications(UFTConstants.aazn);
            tabs.Items.Add(tabGeneral = new TabGeneral { Header = "General" });
            tabs.Items.Add(tabColor = new TabColor { Header = "Colours" });
            tabs.Items.Add(tabNotify = new TabNotify { Header = "Notifications" });
            tabs.Items.Add(tabOrder = new TabOrder { Header = "Order" });
            tabs.Items.Add(tabPresets = new TabPresets { Header = "Presets" });
            tabs.Items.Add(tabWorkspace = new TabWorskspace { Header = "Workspace" });
            // The BLU tabs name this window as theirs (their view models' _targetWin, as the tabs above).
            tabs.Items.Add(tabBluSettings = new TabBluSettings { Header = "BLU" });
            // The saved BLU alert rows (sound, toast, popup) join the map after the notifications tab
            // took its rows from it; the BLU notifications tab lists them.
            NorenStores.settingsStore.LoadNotificationsWithPopup(UFTConstants.aazo);
            tabs.Items.Add(tabBluNotify = new TabBluNotifySettings { Header = "BLU Notifications" });
            // The presets tab builds its segment and account lists once. Its view model's change
            // notices name hidden strings, so the tab is bound again to show what was loaded.
            tabPresets.ViewModel.cmd_loadPref_Win_Start();
            tabPresets.DataContext = null;
            tabPresets.DataContext = tabPresets.ViewModel;
            // The BLU tab reads its settings once (its load appends the saved alert accounts to its
            // list); its change notices name hidden strings too, so it is bound again the same way.
            tabBluSettings.ViewModel.LoadPreferences();
            tabBluSettings.DataContext = null;
            tabBluSettings.DataContext = tabBluSettings.ViewModel;
            Content = tabs;

            Closing += UI_Settings_Closing;
        }

        /// <summary>
        /// The screen-lock prompt option as the connection tab shows it.
        /// </summary>
        public bool chkPromptRecon
        {
            get => promptReconnect.IsChecked == true;
            set => promptReconnect.IsChecked = value;
        }

        /// <summary>
        /// The external-browser chart option as the charts tab shows it.
        /// </summary>
        public bool chkExtBrw
        {
            get => externalChart.IsChecked == true;
            set => externalChart.IsChecked = value;
        }

        public override void OnShowWindow(object[] args)
        {
            tabColor.TCVM.sbLoadSettings();
            tabNotify.ViewModel.LoadSettings();
            tabOrder.ViewModel.ApplyPref();
            tabWorkspace.vmSettings.RestoreLastWorkpace();
            base.OnShowWindow(args);
        }

        private void UI_Settings_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Visibility = Visibility.Hidden;
            tabColor.TCVM.sbSaveSettings();
            tabNotify.ViewModel.SaveSettings();
            tabPresets.ViewModel.cmd_save_preference();
            tabWorkspace.vmSettings.SaveLastWorkpace();
            tabOrder.ViewModel.SavePref();
            tabBluSettings.ViewModel.SavePreferences();
            tabBluNotify._Model.SaveData();
        }
    }
}
