/*
 * Mirrors the currently selected log entry into the shared status bar view model by polling once a
 * second. The font comes from settings, and double-clicking the text opens the logs view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex.UFT_Windows
{
    public sealed partial class UFT_StatusBar : UserControl
    {
        private StatusBarViewModel status_bar_view_model;
        private DispatcherTimer status_timer;
        
        public UFT_StatusBar()
        {
            InitializeComponent();
            status_bar_view_model = NorenStores.statusBarViewModel;
            DataContext = status_bar_view_model;
            status_timer = new DispatcherTimer();
            status_timer.Interval = TimeSpan.FromMilliseconds(1000.0);
            status_timer.Tick += Timer_OnTick;
            // The timer starts as soon as the control is constructed and keeps polling until it is
            // stopped.
            status_timer.Start();
            ((Control)StatusLogTextBox).FontFamily = new FontFamily(NorenStores.settingsStore.GetValue(UFTConstants.aayc, n.cor(-184369219)));
        }
        
        ~UFT_StatusBar()
        {
            status_timer.Stop();
        }
        
        private void Timer_OnTick(object sender, EventArgs e)
        {
            // With no selected log item, the status bar keeps showing whatever it last displayed.
            if (LogsViewModel.selLogItem == null)
            {
                return;
            }
            // Comparing indices means the view model fields are reassigned only when the selection
            // actually changes, not on every tick.
            if (status_bar_view_model.CurrentLogIndex != LogsViewModel.selLogItem.Index)
            {
                status_bar_view_model.CurrentLogIndex = LogsViewModel.selLogItem.Index;
                status_bar_view_model.statusText = LogsViewModel.selLogItem.LogMsg;
                status_bar_view_model.statusColor = LogsViewModel.selLogItem.Foreground;
                status_bar_view_model.colorCustomize = LogsViewModel.selLogItem.colorCustomize;
            }
        }
        
        /// <summary>
        /// Null or empty input falls back to the same default font name that the constructor passes
        /// to the settings lookup.
        /// </summary>
        public void SetStatusBarFont(string textFont)
        {
            if (string.IsNullOrEmpty(textFont))
            {
                textFont = n.cor(-184369219);
            }
            ((Control)StatusLogTextBox).FontFamily = new FontFamily(textFont);
        }
        
        private void StatusLogTextBox_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            NorenStores.uft_GCommands.OpenLogs(n.cor(-184480144), null);
        }
    }
}
