/*
 * Runs the application's exit paths: close, exit, return to login, reset-and-exit, restart and
 * error exit. ExitApplication is the single entry point. It sets the shared closing flag so that
 * only the first request runs a path, and later calls return false, except that the first later
 * RESTART request still launches a new instance. Several paths save and then reset settings and
 * clear the basket before TryExitCloseApplication closes the API, drains the data queues and calls
 * WPF Shutdown. Every path that commits to closing then kills the named helper processes.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using MilaBex;
using static MilaBex.NorenConstants;
using SyreVex;

namespace SyvaDex
{
#region UFT_Exit ...
internal static class UFT_Exit
{
    /// <summary>
    /// Set once a path commits to closing and never cleared here, so any later ExitApplication call
    /// skips the switch and returns false.
    /// </summary>
    internal static bool closing = false;
    /// <summary>
    /// Guards RestartProcess, so ExitApplication starts at most one new instance whichever order
    /// the requests arrive in.
    /// </summary>
    internal static bool restart = false;
    
    #region private static int ShowCloseMsgBox() ...
    /// <summary>
    /// Shows Usrform/Messagebox that asks user to close or exit.
    /// </summary>
    private static int ShowCloseMsgBox()
    {
        // Stays -1 unless the popup writes the user's choice back through the ref argument, and
        // only 1 lets the GOTOLOGIN case proceed.
        int val = -1;

        var popup = new SyvaDex.Windows.UFT_Popup();
        // Preselects the first option from the stored setting, which defaults to true when nothing
        // has been saved.
        popup.SetPopup1YesChecked("squaroff_Onclose", NorenStores.settingsStore.GetValue(UFTConstants.SQROFF_CLOSE_CHECK, true));			//Seet popup properties
        // The second option is offered only when a second square-off message is configured.
        if (!String.IsNullOrWhiteSpace(UFTConfig.SQROFF_CLOSE_MSG))
            popup.SetPopup2YesChecked("squaroff_Onclose2", NorenStores.settingsStore.GetValue(UFTConstants.SQROFF_CLOSE2_CHECK, true));
        popup.SetPopupVals( App.Current.MainWindow, NorenResx.GetString("SQROFF_CLOSE"), NorenResx.GetString("SQROFF_CLOSE2"), ref val, MsgBoxButtons.OKCancel, IconType.Warning, (false), string.Empty);
        
        // Both choices are persisted whichever button the user pressed, including Cancel.
        NorenStores.settingsStore.SetValue(UFTConstants.SQROFF_CLOSE_CHECK, popup.GetPopup1YesChecked(), true);		//Save the user's radio selections
        NorenStores.settingsStore.SetValue(UFTConstants.SQROFF_CLOSE2_CHECK, popup.GetPopup2YesChecked(), true);		//save the user's radio selections
				
        return val;
    }
    #endregion

    #region private static void TryExitCloseApplication(bool clearCache) ...

    /// <summary>
    /// When clearCache is true, basket orders are also cleared between draining the queues and the
    /// shutdown.
    /// </summary>
    private static void TryExitCloseApplication(bool clearCache)
    {
        try
        {
            // Order is API, data queues (up to 2000 ms), optional cache clear,
            // then WPF shutdown; any exception is logged, the remaining steps are skipped and
            // Shutdown is still called.
            NorenUtils.CloseNorenApi();
            BatchProcessorInstance.CloseAllDataProcessorQ(2000); 
            if (clearCache) NorenStores.basketOrderViewModel?.ClearAll(); 

            Application.Current.Shutdown();
        }
        catch (Exception ex){ UFT_Helper.LogException(ex); Application.Current.Shutdown(); }
    }
    #endregion

    #region private static void RestartProcess() ... this works without locking
    /// <summary>
    /// Only launches a detached copy of the current executable with -norestart and returns at once;
    /// the caller must still shut this process down.
    /// </summary>
    private static void RestartProcess()
    {
        try {
            // If this throws, the empty outer catch swallows it and no new instance starts.
            string file = Process.GetCurrentProcess().MainModule.FileName;

            // If we couldn't resolve the path, just exit (but still "close" in spirit).
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file)) return;

            // Queued on a pool thread so the caller goes straight on to shutdown, which means the
            // new instance may start while this one is still closing.
            ThreadPool.QueueUserWorkItem((_) =>
            {
                try {
                // The empty "" after start is cmd's window-title argument; without it, start would
                // read the quoted executable path as the title.
                var psi = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/C start \"\" " + "\"" + file + "\"" + " -norestart",
                    // The /C start trick spawns a fresh instance that won't "block"
                    // on this singleton handle.
                    CreateNoWindow = true,
                    UseShellExecute = false
                };

                Process.Start(psi);
            } catch (Exception ex) { UFT_Helper.LogException(ex);  }
            });
        } catch  {  }              
    }
    #endregion
    
    #region public static bool ExitApplication(MilaBex.NorenConstants.ExitType type, string reason) ...
    /// <summary>
    /// Returns true only when the request committed to closing; a cancel, a declined popup or an
    /// exit already in progress gives false.
    /// </summary>
    public static bool ExitApplication(ExitType type, string reason = "")
    {
        if (closing)
        {
            // A restart asked for during another exit is still honoured once, but none of the
            // other steps are repeated.
            if (type == ExitType.RESTART && !restart)
            {
                restart = true;
                RestartProcess();
            }
            
            return false;
        }
            
        switch (type)
        {
        case ExitType.CLOSE:
            // Asks for confirmation only when the config value equals the true resource string,
            // and Cancel returns before closing is set, so the app keeps running.
            if (UFTConfig.GetConfigValue("SHOW_CLOSE_POPUP") == NorenResx.GetString("KEYVAL_TRUE"))
            {
                if (MessageBox.Show(NorenResx.GetString("SQROFF_CLOSE"), NorenResx.GetString("OMNITRADER"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                    return false;
            }
            closing = true;
            TryExitCloseApplication(false);
            break;
        case ExitType.EXIT:
            closing = true;
            UFT_Helper.ShowLogMessage(NorenResx.GetString("MSG_EXIT_APP"));
            TryExitCloseApplication(true);
            break;
        case ExitType.GOTOLOGIN:
            // Any result other than 1 leaves closing false, so the method returns false and
            // nothing is closed.
            int cnt = ShowCloseMsgBox();
            if (cnt == 1)
            {
                closing = true;						
                CloseBrokerAndLogin();
            }
            break; 
        case ExitType.DELETE_SAVE_EXIT:
            closing = true;
            UFT_Helper.ShowLogMessage(NorenResx.GetString("MSG_EXIT_APP"));
            NorenStores.settingsStore.SaveSettings();
            NorenStores.basketOrderViewModel?.ClearAll();
            UFT_SettingStore.ResetToDefaultSettingsAndSave(); 
            TryExitCloseApplication(true);
            break;
        case ExitType.RESTART:
            UFT_Helper.ShowLogMessage(NorenResx.GetString("MSG_RESTART_APP"));
            closing = true;
            restart = true;
            // Only in these three states are settings saved, the basket cleared and settings reset
            // before the relaunch; other states just relaunch and shut down without clearing the
            // cache.
            if (NorenStores.AppStatus == AppStatus.Ready || NorenStores.AppStatus == AppStatus.ATTEMPT_LOGIN || NorenStores.AppStatus == AppStatus.LOGIN_FAILED) {
                NorenStores.settingsStore.SaveSettings();
                NorenStores.basketOrderViewModel?.ClearAll();
                UFT_SettingStore.ResetToDefaultSettingsAndSave(); 
                // The relaunch is queued before shutdown begins.
                RestartProcess();

                TryExitCloseApplication(true);
            } else {
                RestartProcess();
                TryExitCloseApplication(false);
            }
            break;
        case ExitType.ERROR_EXIT:
            closing = true;
            // For example, reason "Feed lost" gives "Feed lost Exiting."; the default empty reason
            // gives " Exiting.".
            string errorMsg = reason + " Exiting.";
            // Shown on its own thread so the save, reset and shutdown below go ahead without
            // waiting for the user to dismiss it.
            Thread errorMsgThread = new Thread(() => MessageBox.Show(errorMsg, NorenResx.GetString("OMNITRADER"), MessageBoxButton.OK, MessageBoxImage.Warning));
            errorMsgThread.Start();
            UFT_Helper.ShowLogMessage("Error in application: Exiting.");
            NorenStores.settingsStore.SaveSettings();
            NorenStores.basketOrderViewModel?.ClearAll();
            UFT_SettingStore.ResetToDefaultSettingsAndSave();
            TryExitCloseApplication(true);
            break;
        }
        // Runs for every path that set closing, including GOTOLOGIN, and only after that path has
        // called shutdown.
        if(closing) CloseExtraProcesses();
        return closing;
    }
    #endregion
		
    #region private static void CloseBrokerAndLogin() ...
    /// <summary>
    /// Hides the window, saves and then resets settings, unregisters, logs the current user out and
    /// ends by shutting the application down with the cache cleared.
    /// </summary>
    private static void CloseBrokerAndLogin()
    {
        Application.Current.MainWindow.Hide();
        
        UFT_Helper.ResetWindowStates();
        NorenStores.settingsStore.SaveSettings();
        NorenStores.basketOrderViewModel?.ClearAll();
				
        
        UFT_Helper.ShowLogMessage(NorenResx.GetString("MSG_RESTART_APP"));
        
        UFT_SettingStore.ResetToDefaultSettingsAndSave(); 
        
        //unregister blu 
        NorenStores.bluApiMain?.UnRegistrationBlu();
        
        ReqBroker.SendLogout(NorenStores.userData.LoggedInUser);
        TryExitCloseApplication(true);
        }
    #endregion         
    
    #region	private static void CloseExtraProcesses() ...
    /// <summary>
    /// Kills every running process with either name, with its whole process tree, and waits up to
    /// 2000 ms for each. A failure is logged and the loop moves on to the next process.
    /// </summary>
    private static void CloseExtraProcesses()
    {
        var targets = new[] { PyPrimeDS.WARMUP_PROCESS_NAME, PyPrimeDS.PRIME_PROCESS_NAME};
            
        foreach (string pn in targets)
        {
            Process[] procs = Process.GetProcessesByName(pn);

            if (procs != null)
            {
                foreach (var p in procs)
                {
                    if (p is not null)
                    {
                        try {
                            p.Kill(entireProcessTree: true);
                            p.WaitForExit(2000);
                        } catch (Exception ex) {   UFT_Helper.LogException(ex);  }
                                
                    }
                }
            }
        }
    }
    #endregion
}
#endregion
}
