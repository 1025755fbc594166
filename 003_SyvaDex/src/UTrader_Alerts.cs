/*
 * Shows a short-lived notification popup near the top of the screen and hides it again when a
 * timer runs out; PluginInfo is a separate observable holder for three plugin strings. The
 * PopupAlerts window is never really closed: closing, Escape and the close command all just hide
 * it, so one instance is reused for every alert. ShowCaptionAlert passes the text to
 * PopupAlertsViewModel, which restarts a dispatcher timer using the duration from settings, may
 * play a sound, and shows the window. A timer tick, the close command and the window itself all
 * end in CancelAlert. The notify command brings the main window forward unless the user is logged
 * out.
 */
namespace SyvaDex;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Mvvm;
using SyreVex;
using static MilaBex.NorenConstants;

/// <summary>
/// Constructor arguments fill the fields directly, so no change notification is raised for the
/// starting values.
/// </summary>
public sealed class PluginInfo(string strName, string strVersion, string strBuildNum) : ObservableObject
{
    private string strPluginName = strName;

    public string PluginName
    {
        get => strPluginName;
        set
        {
            // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" raises a
            // notification, while assigning the same string again does nothing.
            if (string.Equals(strPluginName, value, StringComparison.Ordinal)) return;
            strPluginName = value;
            RaisePropertyChanged(nameof(PluginName));
        }
    }

    private string strPluginVersion = strVersion;

    public string PluginVersion
    {
        get => strPluginVersion;
        set
        {
            if (string.Equals(strPluginVersion, value, StringComparison.Ordinal)) return;
            strPluginVersion = value;
            RaisePropertyChanged(nameof(PluginVersion));
        }
    }

    private string strPluginBuildNum = strBuildNum;

    public string PluginBuildNum
    {
        get => strPluginBuildNum;
        set
        {
            if (string.Equals(strPluginBuildNum, value, StringComparison.Ordinal)) return;
            strPluginBuildNum = value;
            RaisePropertyChanged(nameof(PluginBuildNum));
        }
    }
}

/// Popup Alerts
public sealed partial class PopupAlerts
{
    private PopupAlertsViewModel viewModel;

    public PopupAlerts()
    {
        InitializeComponent();
        // The view model gets this window so that it can show and hide it itself.
        viewModel = new PopupAlertsViewModel(this);
        DataContext = viewModel;
        Top = 5;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Closing is cancelled and the window is only hidden, so the same instance stays alive for
        // later alerts.
        e.Cancel = true;
        CancelAlert();
    }

    public void WinAlert_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape && e.IsDown)
            CancelAlert();
    }
   
    public void CancelAlert()
    {
        Hide();
        // Visibility is set after Hide so that ShowAlert can test and restore it later.
        Visibility = Visibility.Hidden;
    }

    internal void ShowCaptionAlert(string message)
    {
        try
        {
            //Reset position
            WindowStartupLocation = WindowStartupLocation.Manual;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            //Set message
            viewModel.ShowAlert(message);

            //Set popup position
            if (Top != 5)
                UFT_Helper.RunOnStaThreadWhenReady(300, () => { Top = 5; });
        }
        catch (Exception e)
        {
            // Exceptions are logged and swallowed, so a failed alert never reaches the caller.
            UFT_Helper.LogException(e);
        }
    }

    private void PopupAlerts_Loaded(object sender, RoutedEventArgs e)
    {
        // Once layout is done, the window is pinned at Top 5 again.
        Top = 5;
    }
}

/// Popup Alerts View model
public sealed class PopupAlertsViewModel : BaseWinViewModel
{
    private readonly PopupAlerts win;
    /// <summary>
    /// A DispatcherTimer ticks on the UI thread, so its handler can hide the window directly.
    /// </summary>
    private readonly DispatcherTimer timer;

    private RelayCommand cmdClose;
    private RelayCommand cmdNotify;
    public PopupAlertsViewModel(PopupAlerts popupAlerts)
    {
        win = popupAlerts;
        cmdCloseNotification = new RelayCommand(CloseCaptionAlert);
        cmdNotifyMgr = new RelayCommand(ActivateUTrader);

        // One timer is created here; ShowAlert sets its interval again for each alert.
        timer = new DispatcherTimer();
        timer.Tick += OnTimerEvent;
    }

    private void BringMainFormToFront()
    {
        // While logged out, nothing happens: the window is not restored and the command below is
        // not sent.
        if (NorenStores.AppStatus == AppStatus.UserLoggedOut)
            return;
        if (App.MainWindow != null)
        {
            if (!App.MainWindow.IsVisible)
                App.MainWindow.Show();

            if (App.MainWindow.WindowState == WindowState.Minimized)
                App.MainWindow.WindowState = WindowState.Normal;
            App.MainWindow.Activate();
            App.MainWindow.Focus();
        }
        // This command is sent even when App.MainWindow is null, as long as the user is not logged
        // out.
        NorenStores.uft_GCommands.OpenWindow("UTrader_Activated", null);
    }

    public RelayCommand cmdCloseNotification
    {
        get => cmdClose;
        set
        {
            if (Equals(cmdClose, value)) return;
            cmdClose = value;
            RaisePropertyChanged(nameof(cmdCloseNotification));
        }
    }

    public RelayCommand cmdNotifyMgr
    {
        get => cmdNotify;
        set
        {
            if (Equals(cmdNotify, value)) return;
            cmdNotify = value;
            RaisePropertyChanged(nameof(cmdNotifyMgr));
        }
    }

    private string strMsg = string.Empty;

    public string strNotifyMsg
    {
        get => strMsg;
        set
        {
            if (string.Equals(strMsg, value, StringComparison.Ordinal)) return;
            strMsg = value;
            RaisePropertyChanged(nameof(strNotifyMsg));
        }
    }

    private void HidePopup()
    {
        // Stopping the timer on a manual close keeps a pending tick from firing later.
        if (timer.IsEnabled)
            timer.Stop();

        win.CancelAlert();
    }

    private void OnTimerEvent(object sender, EventArgs e)
    {
        HidePopup();
    }

    public void ShowAlert(string message)
    {
        // Null or empty messages are ignored, so the current popup and its timer stay as they are.
        if (string.IsNullOrEmpty(message)) return;
        // Stopping and then starting again restarts the countdown. With 3 seconds, an alert at t=0
        // followed by one at t=2 hides at t=5, not t=3.
        if (timer.IsEnabled)
            timer.Stop();

        strNotifyMsg = message;

        // The setting is in seconds and falls back to 3 when it is not set.
        timer.Interval = TimeSpan.FromSeconds(NorenStores.settingsStore.GetValue(UFTConstants.PopupDuration, 3));

        timer.Start();
        if (NorenStores.settingsStore.GetValue(UFTConstants.PopupSound, false))
        {
            UFT_Helper.PlaySound();
        }

        if (!win.IsVisible)
            win.Show();
        // This is set on every call, because CancelAlert leaves Visibility as Hidden.
        win.Visibility = Visibility.Visible;
    }

    private void CloseCaptionAlert()
    {
        HidePopup();
    }

    private void ActivateUTrader()
    {
        BringMainFormToFront();
    }
}
