/*
 * Starts the WPF application and keeps one instance per executable path. OnStartup loads
 * configuration, hooks crash and access-key handling and sets a fixed culture, then
 * OnStartupHandler tries a named mutex derived from that path. A second start either waits for the
 * mutex, when a certain argument is given, or asks the user. If the user agrees, it signals the
 * running instance's named event and ends that process using the id file, then shuts itself down.
 * The running instance blocks in WaitForNewProcess on that event and exits with a restart once it
 * is signalled, while OnUnhandledException writes a Base64 crash report and exits.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using SyreVex;

namespace SyvaDex;

public sealed partial class App : Application
{
    public static Window MainWindow;

    public static UpdateManager UpdateManager;

    /// <summary>
    /// Named per executable path in OnStartupHandler; the instance that acquires it releases it in
    /// OnExit.
    /// </summary>
    private static Mutex m_Mutex;

    /// <summary>
    /// Auto-reset event that a later instance sets to make this one exit; it is created only after
    /// the mutex check passes.
    /// </summary>
    private static EventWaitHandle m_WaitHandle;

    /// <summary>
    /// File under USER_FOLDERPATH holding this process's id as text, which a later instance reads
    /// in CloseOtherInstance.
    /// </summary>
    private static string m_FilePath;

    /// <summary>
    /// Full executable path: its lower-case form keys the names, and its raw form matches processes
    /// in CloseOtherInstance.
    /// </summary>
    private static string m_Filepenode;

    /// <summary>
    /// Stays 0 until the first signal is handled; Interlocked.Exchange then sets it to 1, so the
    /// exit is dispatched only once.
    /// </summary>
    private int m_IsRunning;

    public App()
    {
    }

    [DllImport("kernel32.dll", EntryPoint = "SetDefaultDllDirectories", SetLastError = true)]
    private static extern bool SetDefaultDllDirectories(uint directoryFlags);

    [DllImport("USER32.DLL", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
    public static extern nint FindWindow(string className, string windowName);

    [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(nint hWnd);

    protected override void OnStartup(StartupEventArgs e)
    {
        // Called first, so the DLLs loaded during the rest of start-up use the changed search
        // order.
        SetDefaultDllDirectories(4096u);
        PerfMonitor.PerfStart(n.cor(-184302504));
        UFTConfig.LoadAppConfig();
        NorenControlsStore.UFT_Actions = new UFTActions();
        NorenControlsStore.UFT_Db = new UFTDb();
        // Hooked before the remaining steps, so an unhandled exception raised by them reaches
        // OnUnhandledException.
        AppDomain.CurrentDomain.UnhandledException += delegate (object sender, UnhandledExceptionEventArgs args)
        {
            App.OnUnhandledException(sender, args);
        };
        EventManager.RegisterClassHandler(typeof(System.Windows.UIElement), System.Windows.Input.AccessKeyManager.AccessKeyPressedEvent, new System.Windows.Input.AccessKeyPressedEventHandler(this.OnAccessKeyPressed));
        try
        {
            // The culture step stands alone: its failure (a culture name the system does not know)
            // leaves the start-up steps after it to run.
            try
            {
                CultureInfo cultureInfo = new CultureInfo(n.cor(-184302493));
                // Thirteen entries are needed because .NET month-name arrays hold a 13th month;
                // the empty string fills it for twelve-month calendars.
                cultureInfo.DateTimeFormat.AbbreviatedMonthNames = new string[13]
                {
                    n.cor(-184302465),
                    n.cor(-184302583),
                    n.cor(-184302589),
                    n.cor(-184302563),
                    n.cor(-184302569),
                    n.cor(-184302559),
                    n.cor(-184302533),
                    n.cor(-184302539),
                    n.cor(-184302129),
                    n.cor(-184302119),
                    n.cor(-184332577),
                    n.cor(-184302125),
                    string.Empty
                };
                // The genitive set gets the same names, so formats that put a day before the month
                // show the same abbreviations.
                cultureInfo.DateTimeFormat.AbbreviatedMonthGenitiveNames = cultureInfo.DateTimeFormat.AbbreviatedMonthNames;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                // WPF bindings otherwise format with en-US; this makes XAML text follow the
                // culture set above.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            // Created before OnStartupHandler runs, because the id file m_FilePath is written into
            // this folder.
            if (!Directory.Exists(UFTConstants.USER_FOLDERPATH))
            {
                Directory.CreateDirectory(UFTConstants.USER_FOLDERPATH);
            }
            if (!this.OnStartupHandler(e))
            {
                // Returning here skips the settings load and base.OnStartup; Shutdown has already
                // been requested.
                return;
            }
            UFT_SettingStore.LoadAppSettings();
            // The login window reads and writes the user store (last user, quick login, EULA)
            // before OnlineDataLoaded reads it again after login.
            UFT_SettingStore.LoadSettings();
            NorenStores.settingsStore.LoadCustomThemes();
            NorenStores.settingsStore.ApplySavedTheme();
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
        }
        base.OnStartup(e);
    }

    /// <summary>
    /// Returns true when this process may run: it owns the mutex, the check itself failed, or it
    /// gained the mutex while waiting. Otherwise it shuts the application down and returns false.
    /// </summary>
    private bool OnStartupHandler(StartupEventArgs e)
    {
        bool flag = false;
        string text;
        string key;
        string text2 = string.Empty;
        text = string.Empty;
        bool flag2 = false;
        try
        {
            m_Filepenode = Process.GetCurrentProcess().MainModule.FileName;
            // Lower-casing first gives paths that differ only in case one key, so the mutex, event
            // and file names are the same for them.
            key = UFT_Helper.GetID(m_Filepenode.ToLowerInvariant().ToString());
            m_FilePath = UFTConstants.USER_FOLDERPATH + n.cor(-184302099) + key + n.cor(-184302108);
            text2 = n.cor(-184302096) + key;
            text = n.cor(-184302208) + key;
            m_Mutex = new Mutex(initiallyOwned: false, text2);
            try
            {
                // Matches any argument without regard to case; a failure in the lookup only leaves
                // the flag false.
                flag2 = e.Args.Any((string h) => h.Equals(n.cor(-184302520), StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
            }
            try
            {
                flag = m_Mutex.WaitOne(0, exitContext: false);
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex still passes ownership to this thread, so it counts as
                // acquired.
                flag = true;
            }
        }
        catch (Exception e2)
        {
            // Any failure in the check lets the application start as if no other instance were
            // running.
            flag = true;
            UFT_Helper.LogException(e2);
        }
        if (!flag)
        {
            if (flag2)
            {
                bool flag3 = false;
                // Up to 60 waits of 250 ms each, 15 seconds in total, for the other instance to
                // release the mutex.
                for (int i = 0; i < 60; i++)
                {
                    try
                    {
                        if (m_Mutex.WaitOne(250))
                        {
                            flag3 = true;
                            break;
                        }
                    }
                    catch (AbandonedMutexException)
                    {
                        flag3 = true;
                        break;
                    }
                }
                if (!flag3)
                {
                    MessageBox.Show(UFTConfig.GetConfigValue(n.cor(-184302188)) + n.cor(-184302150), n.cor(-184302216), MessageBoxButton.OK, MessageBoxImage.Information);
                    Application.Current.Shutdown();
                    return false;
                }
            }
            else
            {
                // The result is ignored: whatever the user answers, this instance shuts down.
                ProcessOtherProcess(text);
                Application.Current.Shutdown();
                return false;
            }
        }
        // Written only after the check passes, so the file names the process that holds the mutex.
        UFT_Helper.WriteAllTextToFile(m_FilePath, Process.GetCurrentProcess().Id.ToString());
        m_WaitHandle = new EventWaitHandle(initialState: false, EventResetMode.AutoReset, text);
        // Runs on a thread-pool thread because WaitOne there blocks until another instance
        // signals.
        Task.Run(WaitForNewProcess);
        return true;
    }

    /// <summary>
    /// Returns true on Yes or on an exception and false on No; pipeName is the event name built in
    /// OnStartupHandler.
    /// </summary>
    private bool ProcessOtherProcess(string pipeName)
    {
        try
        {
            string text = UFTConfig.GetConfigValue(n.cor(-184302188));
            EventWaitHandle signalEventFromPipe;
            UFT_Helper.OpenVerifiedExistingMutex(pipeName, out signalEventFromPipe, 3000, 250);
            // No is the default button, so pressing Enter leaves the running instance alone.
            if (MessageBox.Show(text + n.cor(-184302326), n.cor(-184319943), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // Setting the event wakes the other instance's WaitForNewProcess before this one
                // waits for that process to end.
                signalEventFromPipe?.Set();
                CloseOtherInstance();
                return true;
            }
            return false;
        }
        catch (Exception e)
        {
            UFT_Helper.LogException(e);
        }
        return true;
    }

    private async Task WaitForNewProcess()
    {
        m_WaitHandle.WaitOne();
        // Exchange returns the previous value, so only the first signal, which still sees 0,
        // dispatches the exit.
        if (Interlocked.Exchange(ref m_IsRunning, 1) != 1)
        {
            await Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.RESTART, string.Empty);
            }));
        }
    }

    /// <summary>
    /// Prefers the id in m_FilePath: it waits up to 15 seconds for that process to end on its own,
    /// kills its process tree if it does not, and returns. Without the file, or after an error, it
    /// deletes any stale file and kills the first other process with the same name and executable
    /// path.
    /// </summary>
    private static void CloseOtherInstance()
    {
        try
        {
            if (File.Exists(m_FilePath))
            {
                Process processById = Process.GetProcessById(GeneralConvertor.GetIntValue(File.ReadAllText(m_FilePath)));
                if (!processById.WaitForExit((int)TimeSpan.FromSeconds(15.0).TotalMilliseconds))
                {
                    processById.Kill(entireProcessTree: true);
                    processById.WaitForExit();
                    File.Delete(m_FilePath);
                }
                return;
            }
        }
        catch (Exception e)
        {
            UFT_Helper.LogException(e);
        }
        try
        {
            if (File.Exists(m_FilePath))
            {
                File.Delete(m_FilePath);
            }
        }
        catch
        {
        }
        try
        {
            Process[] processesByName = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            foreach (Process process in processesByName)
            {
                // Reading MainModule of a process that cannot be inspected throws, and the
                // surrounding catch then ends the whole loop.
                if (process.Id != Process.GetCurrentProcess().Id && m_Filepenode == process.MainModule.FileName)
                {
                    process.Kill();
                    process.WaitForExit();
                    break;
                }
            }
        }
        catch (Exception e2)
        {
            UFT_Helper.LogException(e2);
        }
    }

    protected override void OnExit(ExitEventArgs e)
    {
        try
        {
            // ReleaseMutex throws when this thread does not own the mutex; the empty catch still
            // lets base.OnExit run.
            m_Mutex?.ReleaseMutex();
            m_Mutex?.Dispose();
            m_WaitHandle?.Dispose();
        }
        catch
        {
        }
        base.OnExit(e);
    }

    private void OnAccessKeyPressed(object sender, System.Windows.Input.AccessKeyPressedEventArgs e)
    {
        try
        {
            // While Enter or Escape is held, the press is left to WPF's normal access-key
            // handling.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Enter) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Escape))
            {
                return;
            }
            // Only unhandled, unscoped presses made without Alt are checked, and they are
            // swallowed when the handler returns false. For example, pressing S alone over a
            // button's AccessText reading _Save finds no MenuItem, so the press is dropped; the
            // same AccessText inside a menu item lets it through.
            if (!e.Handled && e.Scope == null && (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Alt) != System.Windows.Input.ModifierKeys.Alt && !App.OnAccessKeyPressedHandler(sender as System.Windows.UIElement))
            {
                e.Target = null;
                e.Handled = true;
            }
        }
        catch (Exception e2)
        {
            UFT_Helper.LogException(e2);
        }
    }

    /// <summary>
    /// Returns false for a null sender or for an AccessText with no MenuItem above it, and true for
    /// any other element, so no other sender is ever blocked.
    /// </summary>
    private static bool OnAccessKeyPressedHandler(System.Windows.UIElement element)
    {
        if (element == null)
        {
            return false;
        }
        // The cast selects the DependencyObject overload; without it the call would bind to this
        // UIElement overload and recurse.
        if (element is System.Windows.Controls.AccessText element2 && !App.OnAccessKeyPressedHandler((System.Windows.DependencyObject)element2))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks up the visual tree until it finds a MenuItem; an exception during the walk is logged
    /// and counts as not found.
    /// </summary>
    private static bool OnAccessKeyPressedHandler(System.Windows.DependencyObject element)
    {
        try
        {
            while (element != null)
            {
                if (element is System.Windows.Controls.MenuItem)
                {
                    return true;
                }
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }
        }
        catch (Exception e)
        {
            UFT_Helper.LogException(e);
        }
        return false;
    }

    private void ProcessOtherProcess(Process instance)
    {
        nint hWnd = instance.MainWindowHandle;
        // A zero handle means the process has no main window to bring forward.
        if (hWnd != IntPtr.Zero)
        {
            SetForegroundWindow(hWnd);
        }
    }

    /// <summary>
    /// Builds a text report of the exception, up to two inner exceptions and several diagnostic
    /// logs, writes it Base64-encoded to a timestamped file under the AppData path, then exits on
    /// the UI thread.
    /// </summary>
    private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        string contents = string.Empty;
        Exception ex = (Exception)e.ExceptionObject;
        System.DateTime now = System.DateTime.Now;
        string text = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + n.cor(-184300830) + UFTConstants.APP_NAME;
        string text2 = text;
        // text2 appears only inside the report; the file itself is always written under the
        // AppData path held in text.
        if (!string.IsNullOrWhiteSpace(UFTConstants.USER_FOLDERPATH))
        {
            text2 = UFTConstants.USER_FOLDERPATH;
        }
        contents = n.cor(-184300806);
        contents += n.cor(-184300904) + Assembly.GetExecutingAssembly().GetName().Version!.ToString() + n.cor(-184300893);
        contents += n.cor(-184300870);
        contents = contents + n.cor(-184300976) + text2 + n.cor(-184300933);
        contents = contents + n.cor(-184300941) + AppContext.BaseDirectory + n.cor(-184300933);
        contents = contents + n.cor(-184301030) + now.ToString() + n.cor(-184300893);
        contents = contents + n.cor(-184301019) + ex.Source + n.cor(-184300893);
        contents = contents + n.cor(-184300596) + ex.Message + n.cor(-184300893);
        contents = contents + n.cor(-184300585) + ex.TargetSite?.ToString() + n.cor(-184300546);
        contents = contents + n.cor(-184300664) + ex.StackTrace + n.cor(-184300644);
        int num = 1;
        Exception innerException = ex.InnerException;
        // num stops at 2, so any deeper inner exceptions are left out of the report.
        while (innerException != null && num <= 2)
        {
            contents = contents + n.cor(-184300649) + num + n.cor(-184300609) + innerException.Message + n.cor(-184300893);
            contents = contents + n.cor(-184300727) + num + n.cor(-184300893) + innerException.StackTrace + n.cor(-184300644);
            innerException = innerException.InnerException;
            num++;
        }
        contents = contents + n.cor(-184300720) + UFTFocusAssist.GetWinInvokeLog() + n.cor(-184300644);
        contents = contents + n.cor(-184300680) + Diagnostics.UFT_GetBrokerConnectionInfo() + n.cor(-184300644);
        contents = contents + n.cor(-184300798) + NorenStores.logsViewModel.OnCopyLlogtoClipboard() + n.cor(-184300644);
        contents = contents + n.cor(-184300780) + UFT_Helper.BuildEnvInformation();
        // ASCII encoding turns every non-ASCII character into '?' before the Base64 step.
        string contents2 = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(contents));
        text += n.cor(-184300741);
        Directory.CreateDirectory(text);
        File.WriteAllText(text + n.cor(-184300748) + now.ToString(n.cor(-184301369)) + n.cor(-184301334), contents2);
        // Invoke blocks until the exit call has run on the UI thread.
        Application.Current.Dispatcher.Invoke(delegate
        {
            UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.EXIT, string.Empty);
        });
    }
}
