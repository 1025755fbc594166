/*
 * Static helper class for the trading client's WPF shell. It routes popups, message boxes, toasts,
 * sounds and log lines to shared windows and view models held in NorenStores, moving work onto
 * Application.Current.Dispatcher where needed. Screen-lock handling spans HideAppWindows,
 * ActivateApplication and UnlockAppAndShow, which hand off to each other through the IngnoreFreeze
 * flag and the _scrLockPrompt window. LogOrderUpdate, LogSpreadOrderUpdate, LogFillUpdate and
 * LogBasketUpdate share one StringBuilder to build a log line each, and the toast paths among them
 * end in PlaySound, which collapses bursts through a lazily built timer. The remaining methods are
 * self-contained: hashing, price limits, brush and image creation, JSON file and string
 * round-trips, basket message formatting, risk square-off requests and order splitting by freeze
 * quantity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex.UFT_Stores;
using Icon = System.Drawing.Icon;
using static MilaBex.NorenConstants;
using CozyMQFramework;
using SyvaDex.Windows;

namespace SyvaDex;

public static partial class UFT_Helper
{
    /// <summary>
    /// When true, LogOrderUpdate and LogFillUpdate also raise toasts and sounds for other users'
    /// events, not only the logged-in user's own; it does not change which lines are logged.
    /// </summary>
    public static bool NotifyAllUsers;
    /// <summary>
    /// Created on the first PlaySound call together with _soundPlayer; while it is running, further
    /// PlaySound calls are dropped.
    /// </summary>
    private static DispatcherTimer _playSoundtimer;
    /// <summary>
    /// Loaded once from Sounds\Notify.wav beside the executable, or from the embedded resource when
    /// that file does not exist.
    /// </summary>
    static SoundPlayer _soundPlayer;
    /// <summary>
    /// Set when HideAppWindows closes the lock prompt, or when UnlockAppAndShow cannot ask because
    /// the app is suspended; ActivateApplication clears it and calls UnlockAppAndShow again so the
    /// question is asked once the app is back.
    /// </summary>
    private static bool IngnoreFreeze = false;
    /// <summary>
    /// The screen-lock prompt while it is up (or last shown).
    /// </summary>
    private static UFT_Popup _scrLockPrompt;
    /// <summary>
    /// Reused by LogOrderUpdate, LogSpreadOrderUpdate, LogFillUpdate and LogBasketUpdate; each
    /// clears it first, so its text is valid only until the next of those calls.
    /// </summary>
    private static readonly StringBuilder _logBuilder = new StringBuilder(512);
    /// <summary>
    /// Replaceable delegate: with a delay of 0 the action runs at once on the calling thread,
    /// otherwise it runs on the UI dispatcher after the given number of milliseconds.
    /// </summary>
    public static System.Func<int, Action, bool> RunOnStaThreadWhenReady = static (connectionDelay, action) => {

        // Zero runs the action synchronously on the caller's thread, which need not be the UI
        // thread.
        if (connectionDelay == 0)
        {
            action();
        }
        else
        {
            // The wait happens on a pool thread and the action is then queued to the UI
            // dispatcher; the caller does not wait for either.
            Task.Factory.StartNew(() =>
            {
                Task.Delay(connectionDelay).ContinueWith((t) =>
                {
                    return Application.Current.Dispatcher.InvokeAsync(action);
                });
            });
        }
        // Always true in both branches, so the result carries no information about whether the
        // action ran.
        return true;
    };
    /// <summary>
    /// Guards LoadConfigParams; nothing in this class resets it.
    /// </summary>
    private static bool _configRequested = false;
    /// <summary>
    /// One converter shared by the brush helpers further down.
    /// </summary>
    private static readonly BrushConverter _brushConv = new BrushConverter();

    /// <summary>
    /// Show application tooltips
    /// </summary>
    public static void ShowToolTip(Window owner, string title, string body, IconType iconType) {
        // Empty text shows nothing.
        if (string.IsNullOrEmpty(body)) {
            return;
        }
        // A null owner falls back to the main window when one exists; otherwise null is passed on.
        if (owner is null && App.MainWindow is not null) {
            owner = App.MainWindow;
        }
        // Every tooltip goes through the single shared defaultPopup instance.
        NorenStores.NorenWindows.defaultPopup.ShowMessage(owner, title, body, iconType);
    }

    /// <summary>
    /// Show popup message with title and body.
    /// </summary>
    public static void ShowPopUpMessage(Window owner, string title, string body, IconType iconType) {
        if (string.IsNullOrEmpty(body)) {
            return;
        }

        // Messages are dropped while the app is suspended or has a connection error.
        if (NorenStores.AppStatus == AppStatus.Suspended || NorenStores.AppStatus == AppStatus.ConnectError) {
            return;
        }

        if (owner is null && App.MainWindow is not null) {
            owner = App.MainWindow;
        }
        // A new popup is created for each message, unlike ShowToolTip, which reuses one.
        UFT_Popup upopu = new();
        upopu.ShowMessage(owner, title, body, iconType);
    }

    /// <summary>
    /// MultiLine popup placeOrder
    /// </summary>
    public static void ShowPopUpMessage(Window owner, MultiPopUpCategory category, string body, IconType iconType)
    {
        if (string.IsNullOrEmpty(body)) {
            return;
        }

        if (NorenStores.AppStatus == AppStatus.Suspended || NorenStores.AppStatus == AppStatus.ConnectError) {
            return;
        }

        if (owner is null && App.MainWindow is not null) {
            owner = App.MainWindow;
        }
        // The multi-line window is created on first use and then reused for every later message of
        // this overload.
        if (NorenStores.NorenWindows.multiPopupWin is null) {
            NorenStores.NorenWindows.multiPopupWin = new UFT_MultiPopupWIn();
        }
        NorenStores.NorenWindows.multiPopupWin.SetMsgText(owner, category, body, iconType);
    }

    /// <summary>
    /// Modular placeOrder popup
    /// </summary>
    public static void ShowPopUpMessage(Window owner, MultiPopUpCategory category, string body, UiMsgData data, IconType iconType)
    {
        if (string.IsNullOrEmpty(body)) {
            return;
        }

        if (NorenStores.AppStatus == AppStatus.Suspended || NorenStores.AppStatus == AppStatus.ConnectError) {
            return;
        }

        if (owner is null && App.MainWindow is not null) {
            owner = App.MainWindow;
        }
        // The place-order window is created per call and also receives the order data.
        UFTMultiPopupPlaceOrderWin upopu = new();
        upopu.Open(owner, category, body, data, iconType);
    }

    /// <summary>
    /// Show toast messages from firebase.
    /// </summary>
    private static void ShowTrayNotification(string title, string body, IconType iconType) {
        if (string.IsNullOrEmpty(body)) {
            return;
        }
        // Only the body is passed to the notify manager; the title and icon type are not used.
        NotifyManager.NotifyLog(body, false);
    }

    /// <summary>
    /// Show notification messages from firebase.
    /// </summary>
    public static bool ShowFireBaseNotification(string title, string body, IconType iconType) {
        // Returns true also when an empty body showed nothing.
        ShowTrayNotification(title, body, iconType);
        return true;
    }
    /// <summary>
    /// Clear the notification list
    /// </summary>
    public static void ClearNotifications() {
        // Does nothing when the view model or its list has not been created yet.
        NorenStores.notificationWinViewModel?.notificationSrc?.Clear();
    }
    /// <summary>
    /// Show Notify Window
    /// </summary>
    public static bool ShowNotifyWindow(string body, NotifyType notifyType) {
        // Invoke blocks the caller until the UI thread has handled the message; from the UI thread
        // itself it runs inline.
        Application.Current.Dispatcher.Invoke(() => NotifyManager.NotifyLog(body, notifyType));
        return true;
    }
    public static bool ValidateEmail(string value) {
        // The result is DataValidator.CheckAccountRestriction's answer for the value, with its out
        // value discarded; no address pattern is checked here.
        return DataValidator.CheckAccountRestriction(value, out _, true);
    }
    public static int ShowMessageBox(Window? owner, string title, string body, MsgBoxButtons msgBoxButtons, IconType iconType, bool isCenter, string popupGroup = "") {
        // -1 is returned when nothing is shown; otherwise the popup writes the pressed button
        // through the ref argument. Callers in this class treat 1 as Yes.
        int retCode = -1;

        if(string.IsNullOrEmpty(body))
        {
            return retCode;
        }

        // Invoke is synchronous, so retCode already holds the popup's answer when the call
        // returns; the lambda captures retCode, which lets the ref argument reach the outer
        // variable.
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (owner is null && App.MainWindow is not null) {
                owner = App.MainWindow;
            }
            UFT_Popup upopu = new();
            upopu.ShowMessage(owner, title, body, ref retCode, msgBoxButtons, iconType, isCenter, popupGroup);
        });

        return retCode;
    }
    /// <summary>
    /// custom
    /// </summary>
    public static int ShowMessageBox(Window? owner, string title, string body, string button1, Action? execMethod, MsgBoxButtons msgBoxButtons, IconType iconType, bool isCenter, string popupGroup)
    {
        int retCode = -1;
        if (string.IsNullOrEmpty(body)) {
            return retCode;
        }

        Application.Current.Dispatcher.Invoke(() =>
        {
            if (owner is null && App.MainWindow is not null) {
                owner = App.MainWindow;
            }
            UFT_Popup upopu = new();
            // This call hands the popup the extra button text and its action before the next call
            // shows the box.
            upopu.ShowMessage(execMethod,button1);
            upopu.ShowMessage(owner, title, body, ref retCode, msgBoxButtons, iconType, isCenter, popupGroup);
        });

        return retCode;
    }

    /// <summary>
    /// Shows the messagebox when required.
    /// </summary>
    public static int ShowMessageBox(string title, string body, MsgBoxButtons msgBoxButtons, IconType iconType) {
        // Centred, owned by the main window, with no popup group.
        return ShowMessageBox(null, title, body, msgBoxButtons, iconType, true, string.Empty);
    }
    /// <summary>
    /// Show log messages in log window
    /// </summary>
    public static bool ShowMLogMessage(string timestamp, string logMessage, LogMsgType msgType)
    {
        // Creates the log view model on demand so logging works before the log window opens.
        if (NorenStores.logsViewModel is null) {
            NorenStores.logsViewModel = new LogsViewModel();
        }
        // Always passes false as the third argument, whereas ShowLogMessage computes it from the
        // current thread.
        NorenStores.logsViewModel.LogMessage(timestamp, logMessage, false, msgType);
        return true;
    }

    /// <summary>
    /// ShowLogMessage
    /// </summary>
    public static bool ShowLogMessage(string timestamp, string logMessage = "", LogMsgType msgType = LogMsgType.Normal)
    {
        // True when called off the UI thread; LogMessage receives it as its third argument.
        // Application.Current must exist at this point.
        bool isdisp = Thread.CurrentThread != Application.Current.Dispatcher.Thread;
        if (NorenStores.logsViewModel is null)
        {
            NorenStores.logsViewModel = new LogsViewModel();
        }
        NorenStores.logsViewModel.LogMessage(timestamp, logMessage, isdisp, msgType);
        return true;
    }
    /// <summary>
    /// Hide all SyvaDex windows
    /// </summary>
    public static void HideAppWindows()
    {
        //Hide main window
        App.MainWindow?.Hide();

        //Close the screen lock prompt
        try {
            // Closing the prompt drops its question, so IngnoreFreeze is set for
            // ActivateApplication to ask again after unlock.
            if (_scrLockPrompt is not null && _scrLockPrompt.IsVisible) {
                IngnoreFreeze = true;
                _scrLockPrompt.Close();
            }
        }
        catch (Exception ex) {
            ShowDebugMessage(ex);
        }
        // true hides these window groups here; ActivateApplication passes false to bring them
        // back.
        SyreVex.WindowBase.ShowHideWindows(true);
        UFT_DockWindow.ShowHideWindows(true);
        UpdateDisplayOnScreenFlag(true);

        if(Application.Current?.Windows is not null)
        {
            // Only visible windows are touched. The main window and the unlock window are tested
            // first, so they stay open even if they are also UFT_Window instances; windows of
            // other types are left as they are.
            foreach(Window win in Application.Current.Windows)
            {
                if(win.IsVisible)
                {
                    if (win is MainWindow)
                    { //Already either minimized or hidden. No action
                        continue;
                    }

                    if(win is UnlockUFT)
                    {
                        continue;
                    }

                    if(win is UFT_Window)
                    {
                        win.Close();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Restore Application Window
    /// </summary>
    public static void ActivateApplication()
    {
        // Reverses HideAppWindows. An exception at any step is shown in debug mode and the
        // remaining steps are skipped.
        try
        {
            //Close the screen lock window
            NorenStores.NorenWindows.unlockUFT.oViewModel.bUnlocked = true;
            // bUnlocked is set before Close, so it already reads true while the window is closing.
            NorenStores.NorenWindows.unlockUFT.Close();

            // The lock hid the main window (HideAppWindows); a hidden window takes no state or activation.
            App.MainWindow.Show();
            // The main window is maximised, activated and focused, whatever state it had before.
            App.MainWindow.WindowState = WindowState.Maximized;
            App.MainWindow.Activate();
            App.MainWindow.Focus();

            SyreVex.WindowBase.ShowHideWindows(false);

            UFT_DockWindow.ShowHideWindows(false);
            UpdateDisplayOnScreenFlag(false);

            // Status returns to Ready before the deferred prompt below, because UnlockAppAndShow
            // returns early while the status is Suspended, Reconnecting or ConnectError.
            NorenStores.SetAppStatus(AppStatus.Ready);

            // Cleared before the call so the deferred prompt is requested once per unlock.
            if (IngnoreFreeze)
            {
                IngnoreFreeze = false;
                UnlockAppAndShow();
            }
        }
        catch (Exception ex) {
            ShowDebugMessage(ex);
        }
    }

    /// <summary>
    /// Only asks userData whether the exchange segment given in the argument is enabled.
    /// </summary>
    internal static bool MktwatchScripInfoExists(string scrip)
    {
        return NorenStores.userData.IsExchSegEnabled(scrip);
    }

    /// <summary>
    /// Gives the prefix that GetParamItem joins to an entity id to form the limits EntityId. Broker
    /// maps to user as well; any other type gives an empty prefix, so the id is used bare. Example:
    /// Region with ABC gives regionABC.
    /// </summary>
    internal static string GetPropNameForLevel(EntityType entityType)
    {
        string strPropName = string.Empty;
        switch (entityType) {
            case EntityType.User:
                strPropName = "user";
                break;
            case EntityType.Region:
                strPropName = "region";
                break;
            case EntityType.Segment:
                strPropName = "segment";
                break;
            case EntityType.Exchange:
                strPropName = "exchange";
                break;
            case EntityType.Product:
                strPropName = "product";
                break;
            case EntityType.Broker:
                strPropName = "user";
                break;
        }
        return strPropName;
    }

    /// <summary>
    /// Convert redis key format to param item that holds all data for param window
    /// </summary>
    public static RedParamItem GetParamItem(EntityType entityType, string entity, OmsProtos.RedGetParamInput getParamInput)
    {
        // Slots 0 and 1 of EntityInfo are written, so RedParamItem must create that array with
        // room for two entries.
        RedParamItem redParamItem = new();
        redParamItem.EntityInfo[0] = MilaBex.NorenConstants.GetDescription(entityType);
        redParamItem.EntityInfo[1] = entity;

        redParamItem.Entity = entity;
        redParamItem.Entitytype = MilaBex.NorenConstants.GetDescription(entityType);
        redParamItem.redParam.Limits.EntityId = GetPropNameForLevel(entityType) + entity;

        // Account name, broker and region are filled only for user entities the entity store
        // knows; otherwise they keep their initial values.
        if (entityType == EntityType.User) {
            AccountInfo? accountInfo = NorenStores.entityStore.GetClientInfo(entity);
            if (accountInfo is not null) {
                redParamItem.AcctName = accountInfo.AcName;
                redParamItem.BrokerId = accountInfo.BrokerId;
                redParamItem.RegionId = accountInfo.RegionId;
            }
        }

        // Segment takes precedence over ExchSeg when both are set. Level becomes that text, and
        // with a product a ' ^ ' separator and the product's long name follow: segment X with
        // product P gives 'X ^ ' plus the long name of P.
        if (getParamInput.ShouldSerializeSegment()) {
            redParamItem.redParam.Limits.Segment = getParamInput.Segment;
            redParamItem.Level = getParamInput.Segment;
            if (getParamInput.ShouldSerializeProduct()) {
                redParamItem.Level += " ^ ";
            }
        }
        else if (getParamInput.ShouldSerializeExchSeg()) {
            redParamItem.redParam.Limits.ExchSeg = getParamInput.ExchSeg;
            redParamItem.Level = getParamInput.ExchSeg;
            if (getParamInput.ShouldSerializeProduct()) {
                redParamItem.Level += " ^ ";
            }
        }

        if (getParamInput.ShouldSerializeProduct()) {
            redParamItem.redParam.Limits.Product = getParamInput.Product;
            redParamItem.Level += ExchProd_Data.ConvertProduct(getParamInput.Product, UFTDataForm.Long);
        }

        redParamItem.isDefaultValue = true;
        return redParamItem;
    }
    /// <summary>
    /// Get LvlInfo by parsing the object ToString for the AcctRMS leverl.
    /// User123 ^ NSE ^ MIS[Prod][Seg][Exch][User.....]
    /// </summary>
    public static LvlInfoFormat? GetEntityInfoFromObject(string objectToolTip)
    {
        LvlInfoFormat levelInfo = new LvlInfoFormat();
        int index = 0;
        string[] acctId;
        string colName;
        int openBracket = 0;
        if (string.IsNullOrEmpty(objectToolTip))
            return null;

        // Markers are tried in a fixed order, User, Product, Exchange, Segment, Region; the first
        // one present decides entityType, and text containing none of them returns null.
        levelInfo.entityType = EntityType.User;
        index = objectToolTip.IndexOf("[User]");

        if (index < 0) {  //Check the next class type, if config is not on user
            levelInfo.entityType = EntityType.Product;
            index = objectToolTip.IndexOf("[Product]");
            if (index < 0) {
                levelInfo.entityType = EntityType.Exchange;
                index = objectToolTip.IndexOf("[Exchange]");
                if (index < 0) {
                    levelInfo.entityType = EntityType.Segment;
                    index = objectToolTip.IndexOf("[Segment]");
                    if (index < 0) {
                        levelInfo.entityType = EntityType.Region;
                        index = objectToolTip.IndexOf("[Region]");
                    }
                }
            }
        }
        if (index < 0) return null;

        // The column text runs from the marker up to the next '['. The search starts past the
        // marker's own opening bracket.
        openBracket = objectToolTip.IndexOf('[', index + 1);
        // Without a later '[' the column has no end, so nothing is parsed.
        if (openBracket < 0) return null;

        try {
            // colName starts at the marker itself and runs to just before the next '['; only
            // leading and trailing spaces are trimmed.
            colName = objectToolTip.Substring(index, openBracket - index);
            //format of colName can be [Prod ^ NSE ^ ^ ABC][Segm ^ ABC][Exch ^ NSE ^ ABC][User ABC]
            colName = colName.TrimEnd(' ');
            colName = colName.TrimStart(' ');
            if (colName.Contains(" ^ ")) {
                // Splitting on '^' keeps the spaces around each piece; a text with ' ^ ' always
                // yields at least two pieces.
                acctId = colName.Split('^');
                if (acctId == null)
                    return null;

                if (acctId.Length < 2)
                    return null;

                // The second piece is tried as an exchange first and as a segment only if that
                // fails.
                if (IsValidExchange(acctId[1])) {
                    levelInfo.strExchange = acctId[1];
                }
                else if (IsValidSegment(acctId[1])) {
                    levelInfo.strSegment = acctId[1];
                }

                // The entity id is the first piece without its first two characters; a first piece
                // of two characters or fewer leaves it unset.
                if (acctId[0].Length > 2)
                    levelInfo.strEntityId = acctId[0].Substring(2, acctId[0].Length - 2);

                // With two pieces the second becomes the product only when it matched neither
                // list; with three pieces the third is the product.
                if (acctId.Length == 2) {
                    if (string.IsNullOrEmpty(levelInfo.strExchange) && string.IsNullOrEmpty(levelInfo.strSegment)) {
                        levelInfo.strProduct = acctId[1];
                    }
                }
                else if (acctId.Length == 3) {//Prod and Exch on same line.
                    levelInfo.strProduct = acctId[2];
                }
            }
            else if (colName.Length > 2) {
                // Without a separator the whole column minus its first two characters is the
                // entity id.
                levelInfo.strEntityId = colName.Substring(2, colName.Length - 2);
            }
        }
        catch (Exception) {
            return null;
        }

        return levelInfo;
    }

    internal static bool IsValidExchange(string exchName)
    {
        if (string.IsNullOrEmpty(exchName))
            return false;

        // Prospect exchanges on the user's data are accepted before the general exchange list is
        // consulted; null or empty is never valid.
        if (NorenStores.userData.lstProspectExch.Contains(exchName)) {
            return true;
        }

        return SyreVex.ExchangePref.IsValidExhName(exchName);
    }

    private static bool IsValidSegment(string segmentName)
    {
        if (string.IsNullOrEmpty(segmentName))
            return false;

        // Same order as IsValidExchange: prospect segments first, then the general segment list.
        if (NorenStores.userData.lstProspectSegm.Contains(segmentName)) {
            return true;
        }

        return SyreVex.ExchangePref.IsValidSegName(segmentName);
    }

    /// <summary>
    /// ValidateClientCode
    /// </summary>
    public static bool ValidateClientCode(string clientCode)
    {
        // Exactly ten characters, all ASCII letters or digits: AB12CD34EF passes, while AB12CD34E
        // (nine) and AB12-CD34E fail. Whitespace-only input is rejected before the length check.
        if ((string.IsNullOrWhiteSpace(clientCode)) || (clientCode.Length != 10))
            return false;

        Regex alNumRegex = new Regex(@"^[a-zA-Z0-9]+$");
        return alNumRegex.IsMatch(clientCode);
    }

    /// <summary>
    /// Perform logout
    /// </summary>
    public static void LogoutApp(bool restore)
    {
        // Toast and log come first, then the status becomes LoggedOut before the exit runs, so the
        // order and fill loggers, which skip LoggedOut, stay quiet during shutdown.
        NotifyManager.NotifyLog("NormalLogOut", false);
        ShowMLogMessage("NormalLogOut", string.Empty, LogMsgType.NoLog);
        NorenStores.SetAppStatus(AppStatus.LoggedOut);
        // restore true goes back to the login screen, false exits the application.
        ExitType signoutType = restore ? ExitType.GOTOLOGIN : ExitType.EXIT;
        UFT_Exit.ExitApplication(signoutType);
    }

    /// <summary>
    /// Asks whether to continue after the screen lock and logs in again on confirmation
    /// </summary>
    public static void UnlockAppAndShow()
    {
        // Queued on the UI thread without waiting. Each guard below ends the attempt silently;
        // only the Suspended guard sets IngnoreFreeze so that ActivateApplication tries again.
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            if (!MilaBex.NorenUtils.GetReqBrokerStatus()) {
                return;
            }

            if (NorenStores.AppStatus == AppStatus.Reconnecting || NorenStores.AppStatus == AppStatus.ConnectError) {
                return;
            }

            // Logged before the setting check, so the line appears even when the prompt is turned
            // off.
            ShowMLogMessage("ScrLock : Validation", string.Empty, LogMsgType.Standard);

            //show screen validation
            if (!NorenStores.settingsStore.GetValue(UFTConstants.AppCfgConfirmOnScrLock, true)) {
                return;
            }

            //Verify already running windows
            if (_scrLockPrompt is not null) {
                // A prompt already on screen is not shown a second time.
                if (_scrLockPrompt.IsVisible) {
                    return;
                }
            }
            if (NorenStores.AppStatus == AppStatus.Suspended) {
                IngnoreFreeze = true;
                return;
            }

            int retCode = -1;
            // Kept in the field so HideAppWindows can close it while it is open.
            _scrLockPrompt = new SyvaDex.Windows.UFT_Popup();
            _scrLockPrompt.SetCheckOption("Do not prompt this again.", true);
            _scrLockPrompt.ShowMessage(App.MainWindow, "Permission",
                        "The application is unlocked, disconnected from internet for a period of 10 minutes. Do you still want to continue the connection ?",
                        ref retCode, MsgBoxButtons.YesNo, IconType.Q, true, string.Empty);

            // The bool returned by the parameterless ShowMessage is stored as the confirm-on-lock
            // setting and copied to the settings window's box when that window exists.
            NorenStores.settingsStore.SetValue(UFTConstants.AppCfgConfirmOnScrLock, _scrLockPrompt.ShowMessage(), true);

            if (NorenStores.NorenWindows.uiSettings is not null)
                NorenStores.NorenWindows.uiSettings.chkPromptRecon = _scrLockPrompt.ShowMessage();

            // 1 (Yes) logs out and returns to the login screen; any other answer only writes a log
            // line.
            if (retCode == 1) {
                LogoutApp(true);
            }
            else {
                ShowMLogMessage("ScrLock : The application remains locked", string.Empty, LogMsgType.Standard);
            }
        });
    }

    /// <summary>
    /// Login randomize password
    /// </summary>
    public static string GenerateHMAC_SHA512String(string message, string secKey)
    {
        // Key and message are read as UTF-8; the 64-byte HMAC-SHA512 result is written as 128
        // lowercase hex characters, two per byte through the x2 format.
        StringBuilder sb = new StringBuilder();
        byte[] keyByte = Encoding.UTF8.GetBytes(secKey);
        byte[] messageBytes = Encoding.UTF8.GetBytes(message);
        using (var hmacsha512 = new HMACSHA512(keyByte))
        {
            byte[] hashmessage = hmacsha512.ComputeHash(messageBytes);
            foreach (byte data in hashmessage)
            {
                sb.Append(data.ToString("x2"));
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// Convert string to custom hashformat
    /// </summary>
    public static string ReversibleHashString(string password)
    {

        // Each character is XORed with 111, written in hex, and the last two characters of the
        // NA-prefixed text are kept, so at least two are always there to take. Example: 'A' (65)
        // XOR 111 is 46, hex 2e, and 'B' (66) gives 45, hex 2d, so 'AB' becomes 2E2D. An empty
        // password gives an empty string.
        string xored = string.Empty;
        string hash = string.Empty;
        for (int i = 0; i < password.Length; ++i)
        {
            int c = password[i] ^ 111;
            hash = "NA" + Convert.ToString(c, 16);
            xored += hash.Substring(hash.Length - 2);
        }

        return xored.ToUpper();
    }
    /// <summary>
    /// Get Dictionary of Greeks
    /// </summary>
    public static string GetDictionaryOfGreeks(string exchange, string greekname)
    {
        // A missing or empty table gives null.
        if (NorenStores.userData.NCADictGreeks is null || NorenStores.userData.NCADictGreeks.Count == 0) {
            return null;
        }

        // Lookup order is exchange_greek, CDS_greek, exchange_EOPTIONS, exchange_COPTIONS, then
        // the fixed default name. Example: exchange NFO with greek X tries NFO_X, CDS_X,
        // NFO_EOPTIONS and NFO_COPTIONS in turn.
        if (NorenStores.userData.NCADictGreeks.ContainsKey(exchange + "_" + greekname)) {
            return NorenStores.userData.NCADictGreeks[exchange + "_" + greekname];
        }
        else if (NorenStores.userData.NCADictGreeks.ContainsKey("CDS_" + greekname)) {
            return NorenStores.userData.NCADictGreeks["CDS_" + greekname];
        }
        else if (NorenStores.userData.NCADictGreeks.ContainsKey(exchange + "_EOPTIONS")) {
            return NorenStores.userData.NCADictGreeks[exchange + "_EOPTIONS"];
        }
        else if (NorenStores.userData.NCADictGreeks.ContainsKey(exchange + "_COPTIONS")) {
            return NorenStores.userData.NCADictGreeks[exchange + "_COPTIONS"];
        }
        else {
            return "Greeks_Bsm_Chdmpq";
        }
    }
    /// <summary>
    /// GetDictOfCDS_ExchangeSymbol
    /// </summary>
    public static double GetDictOfCDS_ExchangeSymbol(string? longname)
    {
        // 1 is returned for a missing or empty table, an empty name or an unknown name.
        if (NorenStores.userData.dictCDSExchangeLookup is null || NorenStores.userData.dictCDSExchangeLookup.Count == 0 || string.IsNullOrEmpty(longname)) {
            return 1;
        }
        if (NorenStores.userData.dictCDSExchangeLookup.ContainsKey(longname)) {
            return NorenStores.userData.dictCDSExchangeLookup[longname];
        }
        return 1;
    }
    /// <summary>
/// returns dictLoginAdditionalInfo
/// </summary>
    public static Dictionary<string, string> GetDictOfLoginAdditionalInfo()
    {
        // An empty dictionary is returned as null, so callers need only a null check.
        if (NorenStores.userData.dictLoginAdditionalInfo is null || NorenStores.userData.dictLoginAdditionalInfo.Count == 0) {
            return null;
        }
        return NorenStores.userData.dictLoginAdditionalInfo;
    }
    /// <summary>
    /// Requests the risk configuration data once.
    /// </summary>
    internal static void LoadConfigParams()
    {
        if (_configRequested) return;

        // Set before sending, so a second call returns at once even if these requests fail or have
        // not been answered yet.
        _configRequested = true;

        // Five requests go out together, each with its own request id and config key plus the
        // user's privilege description; every answer arrives at the same OnUpdateSettings handler.
        MilaBex.ReqBroker.GetConfigData(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateSettings),
            "Rq_GlblLimit", "GLOBAL", MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));

        MilaBex.ReqBroker.GetConfigData(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateSettings),
                    "Rq_ExhCLimit", "optionSpecialParams", MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));

        MilaBex.ReqBroker.GetConfigData(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateSettings),
                            "Rq_OthLimit", "redlevels", MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));

        MilaBex.ReqBroker.GetConfigData(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateSettings),
                            "Rq_SqrUpTime", "autoSquareOffTime", MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));

        MilaBex.ReqBroker.GetConfigData(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateSettings),
                            "Rq_MarketTimings", "MarketTimings", MilaBex.NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));
    }

    /// <summary>
    /// Offers to switch to the backup server when the order broker keeps failing to reconnect.
    /// </summary>
    public static void ConnOverload()
    {
        // Each guard returns silently: no network, a suspended or reconnecting session, a
        // connection error, no endpoint list or exactly one endpoint, or fewer than five reconnect
        // attempts on the order endpoint.
        if (!MilaBex.AppNetWork.IsNetWorkAvailable) {
            return;
        }

        if (NorenStores.AppStatus == AppStatus.Suspended) {
            return;
        }

        if (NorenStores.AppStatus == AppStatus.Reconnecting || NorenStores.AppStatus == AppStatus.ConnectError) {
            return;
        }

        if (NorenStores.Noren_ApiMain.avilListEndPts is null || NorenStores.Noren_ApiMain.avilListEndPts.Count == 1) {
            return;
        }

        CozyDeviceMeters brokerStats = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._order_endpoint);
        if (brokerStats is null || brokerStats.ReconAttempts < 5) {
            return;
        }

        // Queued on the UI thread; ShowMessageBox's own Invoke then runs inline there. Answer 1
        // switches to the backup server, anything else only logs.
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            if (ShowMessageBox(App.MainWindow, "Permission", "Broker is Unavailable. Do you wish to continue with the back server ?",
                MsgBoxButtons.YesNo, IconType.Q, false, string.Empty) == 1) {
                ShowMLogMessage("Main : Switching to backup server", string.Empty, LogMsgType.NoLog);
                NorenStores.Noren_ApiMain.ConnectToBackupServer();
                return;
            }
            ShowMLogMessage("Main : Continuing with the current server", string.Empty, LogMsgType.Standard);
        });
    }

    /// <summary>
    /// Conditional("DEBUG") removes every call to these two methods, argument evaluation included,
    /// from builds without that symbol.
    /// </summary>
    [Conditional("DEBUG")]
    public static void DebugShowException(Exception ex)
    {
        if (ex is null) {
            return;
        }
        string message = ex.Message + Environment.NewLine + ex.StackTrace;
        if (string.IsNullOrEmpty(message)) {
            return;
        }
        MessageBox.Show(message, "Debug Information", MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    [Conditional("DEBUG")]
    public static void DebugShowMessage(string message)
    {
        if (string.IsNullOrEmpty(message)) {
            return;
        }
        MessageBox.Show(message, "Debug Information", MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    /// <summary>
    /// Shows the exception when debug mode is configured
    /// </summary>
    public static void ShowDebugMessage(Exception ex)
    {
        // Unlike the two methods above, this one is always compiled in and is gated at run time by
        // the config flag.
        if (!UFTConfig.bEnableDebug) {
            return;
        }
        if (ex is null) {
            return;
        }
        string message = ex.Message + Environment.NewLine + ex.StackTrace;
        if (string.IsNullOrEmpty(message)) {
            return;
        }
        MessageBox.Show(message, "Debug Information", MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    internal static void LogDebugMessage(string message)
    {
        if (!UFTConfig.bEnableDebug) {
            return;
        }
        // Debug lines go to the log window at Info level, and only while the config flag is on.
        ShowMLogMessage("Debug : " + message, string.Empty, LogMsgType.Info);
    }

    /// <summary>
    /// cross frame sharing data
    /// </summary>
    public static T GetSharedData<T>(string name)
    {
        // Convert.ChangeType converts the stored value to T, so T should be an IConvertible type;
        // a missing key gives default(T), and a value that cannot be converted throws.
        if (SharedData.ContainsKey(name)) {
            return (T)Convert.ChangeType(SharedData[name], typeof(T));
        }
        return default;
    }

    public static void LogOrderAck(OrderAck orderAck)
    {
        StringBuilder str = new StringBuilder();
        // Nothing is logged for a null ack.
        if (orderAck is null)
            return;

        str.Append("Order Ack : ");
        str.Append("Id: " + orderAck.NorenOrdNum.ToString());
        // The 'Id: ' text is replaced by the order-number label: ack 42 gives 'Order Ack :
        // <label>: 42' with two spaces, logged as Sent with source Others.
        ShowMLogMessage(str.ToString().Replace("Id: ", " " + BrineLor.OrdNoLabel + ": "), "Others", LogMsgType.Sent);
    }

    public static void ShowInfoWithLog(Window owner, string title, string body)
    {
        if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(body))
            return;

        StringBuilder str = new StringBuilder();
        // Title and body are joined by the 'Id: ' text; the log line replaces it with ' : ', so
        // title T and body B log as 'T : B'. The popup text is built from the builder with each
        // '$' turned into a line break, and always uses the title Error with the error icon.
        str.Append(title + "Id: " + body);
        ShowMLogMessage(str.ToString().Replace("Id: ", " : "), string.Empty, LogMsgType.NoLog);
        string text = str.ToString().Replace('$', '\n');
        ShowToolTip(owner, "Error", text, IconType.E);
    }

    /// <summary>
    /// Logs an order update and raises the configured toast and sound
    /// </summary>
    public static void LogOrderUpdate(OrderBookItem item, bool isNew)
    {
        if (item is null)
            return;

        // Ignored while the status is LoggedOut or Init, and for PartiallyFilled reports.
        if (NorenStores.AppStatus == AppStatus.LoggedOut || NorenStores.AppStatus == AppStatus.Init)
            return;

        if (item.ReportType == MilaBex.NorenConstants.GetDescription(OrderStatus.PartiallyFilled))
            return;

        string source = "Others";
        // Shared builder: cleared first, and read once by ToString at the end.
        _logBuilder.Clear();
        _logBuilder.Append("Order ").Append(item.ReportType).Append(" - ").Append(BrineLor.OrdNoLabel).Append(": ").Append(item.OrderNum).Append(", ");
        if (!string.IsNullOrEmpty(item.ExchOrderNumber)) {
            _logBuilder.Append("Exch Ord : ").Append(item.ExchOrderNumber).Append(", ");
        }
        _logBuilder.Append(item.Exchange).Append(", ").Append(item.PriceType).Append(", ").Append(item.Product).Append(", ")
            .Append("Txn : ").Append(item.TransactionType).Append(", ").Append(item.TradingSymbol).Append(", ")
            .Append(item.Quantity).Append('@').Append(item.Price).Append(", ");
        // The trigger part is written only for a non-zero stop price.
        if (item.StopPrice != 0) {
            _logBuilder.Append("Trigger : ").Append(item.StopPrice).Append(", ");
        }
        _logBuilder.Append("User : ").Append(item.PlacedBy).Append(", ").Append("Acct : ").Append(item.Account);
        if (!string.IsNullOrWhiteSpace(item.PCode)) {
            _logBuilder.Append(", ").Append("PCode : ").Append(item.PCode);
        }
        if (!string.IsNullOrWhiteSpace(item.curOrderText)) {
            _logBuilder.Append(" (").Append(item.curOrderText).Append(')');
        }

        // SBU privilege counts every order as own. Own orders are tagged Self; NotifyAllUsers
        // extends toasts and sounds to other users' orders, which stay tagged Others.
        bool isOwn = item.User == NorenStores.userData.LoggedInUser || NorenStores.userData.UserPrivilege == UserPrev.SBU;
        if (isOwn || NotifyAllUsers) {
            if (isOwn) {
                source = "Self";
            }
            // Notification settings are keyed by the order's UI status; a status without an entry
            // gives no toast or sound, but the line below is still logged.
            if (UFT_SettingStore.Notifications.TryGetValue(item.UIStatus, out NotifyTabClass setting)) {
                // Toasts need both the per-status flag and the global ShowToasts switch, while the
                // sound below needs only the per-status flag. Settings for Rejected or Canceled
                // raise a warning toast with the order text, others an info toast.
                if (setting.Toast && OrdersStore.ShowToasts) {
                    if (setting.Notification == MilaBex.NorenConstants.GetDescription(OrderStatus.Rejected) || setting.Notification == MilaBex.NorenConstants.GetDescription(OrderStatus.Canceled)) {
                        NotifyManager.NotifyWarning($"{BrineLor.OrdNoLabel}: {item.OrderNum} - {item.UIStatus} : {item.curOrderText}", false);
                    }
                    else {
                        NotifyManager.NotifyLog($"{item.ReportType}: {item.SymName}, {item.TransactionType}, {item.Quantity}*@{item.Price}", false);
                    }
                }
                if (setting.Sound) {
                    PlaySound();
                }
            }
        }
        // The log type comes from GetOrderLogType.
        ShowMLogMessage(_logBuilder.ToString(), source, GetOrderLogType(item));
    }

    public static LogMsgType GetOrderLogType(OrderBookItem item)
    {
        // TransTypeCode 1 is taken as buy, any other value as sell. New and every report type
        // other than Canceled and Rejected share this buy/sell split.
        if (item.ReportType == MilaBex.NorenConstants.GetDescription(OrderStatus.New)) {
            return item.TransTypeCode != 1 ? LogMsgType.OrderSell : LogMsgType.OrderBuy;
        }
        if (item.ReportType == MilaBex.NorenConstants.GetDescription(OrderStatus.Canceled)) {
            return LogMsgType.OrderCancelled;
        }
        if (item.ReportType == MilaBex.NorenConstants.GetDescription(OrderStatus.Rejected)) {
            return LogMsgType.OrderRejected;
        }
        return item.TransTypeCode != 1 ? LogMsgType.OrderSell : LogMsgType.OrderBuy;
    }

    internal static void ApplyDefaultOrderMode(RadioButton singleMode, RadioButton allMode, DevExpress.Xpf.Editors.ComboBoxEdit exchCombo)
    {
        if (singleMode is null || allMode is null || exchCombo is null)
            return;

        // Runs 250 ms later on the UI thread through RunOnStaThreadWhenReady. Setting 1 picks all
        // accounts when allowed; otherwise single mode with the first exchange, switched to NFO
        // for setting 2 or BFO for setting 3 when that segment is enabled. Example: setting 1
        // without all-accounts permission ends in single mode on index 0.
        RunOnStaThreadWhenReady(250, () =>
        {
            int defaultMode = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgDefaultOrderMode, 0);
            // Reset to the first exchange before the mode checks, so each fallback starts from
            // index 0.
            exchCombo.SelectedIndex = 0;
            if (defaultMode == 1 && NorenStores.userData.IsAllAccountsAllowed()) {
                allMode.IsChecked = true;
                return;
            }
            singleMode.IsChecked = true;
            if (defaultMode == 2 && NorenStores.userData.IsExchSegEnabled("NSE_FO")) {
                exchCombo.SelectedItem = "NFO";
                return;
            }
            if (defaultMode == 3 && NorenStores.userData.IsExchSegEnabled("BSE_FO")) {
                exchCombo.SelectedItem = "BFO";
            }
        });
    }

    internal static void ApplyDefaultOrderMode(RadioButton singleMode, RadioButton allMode)
    {
        if (singleMode is null || allMode is null)
            return;

        // Same rule as the overload above without an exchange list: only setting 1 with permission
        // picks all accounts.
        RunOnStaThreadWhenReady(250, () =>
        {
            if (NorenStores.settingsStore.GetValue(UFTConstants.AppCfgDefaultOrderMode, 0) == 1 && NorenStores.userData.IsAllAccountsAllowed()) {
                allMode.IsChecked = true;
                return;
            }
            singleMode.IsChecked = true;
        });
    }

    /// <summary>
    /// Logs a spread or multi leg order update
    /// </summary>
    public static void LogSpreadOrderUpdate(OrderBookItem item, bool isNew, OrdType ordType)
    {
        if (item is null)
            return;

        if (NorenStores.AppStatus == AppStatus.LoggedOut || NorenStores.AppStatus == AppStatus.Init)
            return;

        if (item.ReportType == MilaBex.NorenConstants.GetDescription(OrderStatus.PartiallyFilled))
            return;

        // Shared builder again, cleared before use.
        _logBuilder.Clear();
        _logBuilder.Append("Order ").Append(item.ReportType).Append(" - ").Append(BrineLor.OrdNoLabel).Append(": ").Append(item.OrderNum).Append(", ");
        if (!string.IsNullOrEmpty(item.ExchOrderNumber)) {
            _logBuilder.Append("Exch Ord : ").Append(item.ExchOrderNumber).Append(", ");
        }
        _logBuilder.Append(item.Exchange).Append(", ").Append(item.PriceType).Append(", ").Append(item.Product).Append(", ").Append("Txn : ");

        // Spread orders are described through Leg2Info; without it the method returns before
        // logging anything.
        if (ordType == OrdType.Spread) {
            if (item.Leg2Info is null)
                return;

            _logBuilder.Append(item.Leg2Info.TransactionType).Append(", ");
            if (!string.IsNullOrEmpty(item.SpreadTrdSymbol)) {
                _logBuilder.Append(item.SpreadTrdSymbol).Append(", ");
            }
            _logBuilder.Append(item.Leg2Info.Quantity).Append('@').Append(item.Leg2Info.Price).Append(", ");
        }
        else {
            // Multi-leg orders list Leg1 and then each further leg after ' | ', a leg only when
            // LegCount exceeds its position and its info exists; a missing leg also stops the legs
            // after it.
            _logBuilder.Append(item.Leg1Info.TransactionType).Append(", ").Append(item.Leg1Info.TradingSymbol).Append(", ")
                .Append(item.Leg1Info.Quantity).Append('@').Append(item.Leg1Info.Price).Append(", ");
            if (item.LegCount > 1 && item.Leg2Info is not null) {
                _logBuilder.Append(" | ").Append(item.Leg2Info.TransactionType).Append(", ").Append(item.Leg2Info.TradingSymbol).Append(", ")
                    .Append(item.Leg2Info.Quantity).Append('@').Append(item.Leg2Info.Price).Append(", ");
                if (item.LegCount > 2 && item.Leg3Info is not null) {
                    _logBuilder.Append(" | ").Append(item.Leg3Info.TransactionType).Append(", ").Append(item.Leg3Info.TradingSymbol).Append(", ")
                        .Append(item.Leg3Info.Quantity).Append('@').Append(item.Leg3Info.Price).Append(", ");
                    if (item.LegCount > 3 && item.Leg4Info is not null) {
                        _logBuilder.Append(" | ").Append(item.Leg4Info.TransactionType).Append(", ").Append(item.Leg4Info.TradingSymbol).Append(", ")
                            .Append(item.Leg4Info.Quantity).Append('@').Append(item.Leg4Info.Price).Append(", ");
                    }
                }
            }
        }

        _logBuilder.Append("User : ").Append(item.PlacedBy).Append(", ").Append("Acct : ").Append(item.Account);
        if (!string.IsNullOrWhiteSpace(item.PCode)) {
            _logBuilder.Append(", ").Append("PCode : ").Append(item.PCode);
        }
        if (!string.IsNullOrWhiteSpace(item.curOrderText)) {
            _logBuilder.Append(" (").Append(item.curOrderText).Append(')');
            // A rejection toast is raised only for the user's own UFT-sourced orders that carry
            // order text, and only when toasts are on; no per-status setting or sound applies
            // here.
            if (OrdersStore.ShowToasts && item.OrdSrc == "UFT" && item.User == NorenStores.userData.LoggedInUser) {
                NotifyManager.NotifyWarning($"{BrineLor.OrdNoLabel}: {item.OrderNum} is rejected: {item.curOrderText}", false);
            }
        }

        // Source depends on the logged-in user only; unlike LogOrderUpdate, SBU privilege does not
        // make the line Self.
        string source = item.User == NorenStores.userData.LoggedInUser ? "Self" : "Others";
        if (ordType == OrdType.Spread) {
            // Spread lines are typed by the second leg: BUY logs as OrderBuy, any other text as
            // OrderSell.
            ShowMLogMessage(_logBuilder.ToString(), source, item.Leg2Info.TransactionType == "BUY" ? LogMsgType.OrderBuy : LogMsgType.OrderSell);
            return;
        }
        ShowMLogMessage(_logBuilder.ToString(), source, LogMsgType.MultiLeg);
    }

    /// <summary>
    /// Logs a fill update and raises the configured toast and sound
    /// </summary>
    public static void LogFillUpdate(FillBookItem item, bool isFill)
    {
        if (item is null)
            return;

        string source = "Others";
        // LoggedOut and Init suppress the whole update.
        if (NorenStores.AppStatus == AppStatus.LoggedOut || NorenStores.AppStatus == AppStatus.Init)
            return;

        _logBuilder.Clear();
        // Pending is Quantity minus TotalFillQty: quantity 100 with 40 filled writes
        // 'Filled/Pending : 40/60@' followed by the fill price.
        _logBuilder.Append(isFill ? "Fill" : "Fill Update").Append(" - ").Append(BrineLor.OrdNoLabel).Append(": ").Append(item.OrderNumber).Append(", ")
            .Append(item.Exchange).Append(", ").Append(item.PriceType).Append(", ").Append(item.Product).Append(", ")
            .Append("Txn : ").Append(item.TransactionType).Append(", ").Append(item.TradingSymbol).Append(", ")
            .Append("Fill Qty : ").Append(item.FillQty).Append(", ")
            .Append("Filled/Pending : ").Append(item.TotalFillQty).Append('/').Append(item.Quantity - item.TotalFillQty).Append('@').Append(item.FillPrice).Append(", ")
            .Append("User : ").Append(item.User).Append(", ").Append("Acct : ").Append(item.Account);
        if (!string.IsNullOrWhiteSpace(item.PCode)) {
            _logBuilder.Append(", ").Append("PCode : ").Append(item.PCode);
        }
        _logBuilder.Append(", ").Append("Fill Id").Append(": ").Append(item.FillId);
        if (!string.IsNullOrEmpty(item.ExchOrderNumber)) {
            _logBuilder.Append(", ").Append("Exch Ord : ").Append(item.ExchOrderNumber);
        }
        if (!string.IsNullOrWhiteSpace(item.CurRejReason)) {
            _logBuilder.Append(" (").Append(item.CurRejReason).Append(')');
        }

        // Same ownership rule as LogOrderUpdate; NotifyFill then decides by status whether a toast
        // or sound follows.
        bool isOwn = item.User == NorenStores.userData.LoggedInUser || NorenStores.userData.UserPrivilege == UserPrev.SBU;
        if (isOwn || NotifyAllUsers) {
            if (isOwn) {
                source = "Self";
            }
            NotifyFill(item);
        }
        ShowMLogMessage(_logBuilder.ToString(), source, GetFillLogType(item, isFill));
    }

    public static LogMsgType GetFillLogType(FillBookItem item, bool isFill)
    {
        // isFill chooses the Fill types over the FillUpd types, and TransTypeCode 1 chooses buy.
        if (isFill) {
            return item.TransTypeCode != 1 ? LogMsgType.FillSell : LogMsgType.FillBuy;
        }
        return item.TransTypeCode != 1 ? LogMsgType.FillUpdSell : LogMsgType.FillUpdBuy;
    }

    /// <summary>
    /// Shows the toast for a triggered alert
    /// </summary>
    public static void ShowAlertTriggered(string transType, string symbol, string qty, string price, bool isSilent)
    {
        // Without an Alert notification entry there is no toast and no sound; isSilent suppresses
        // both as well.
        if (!UFT_SettingStore.Notifications.ContainsKey("Alert"))
            return;

        NotifyTabClass setting = UFT_SettingStore.Notifications["Alert"];
        if (UFT_SettingStore.Notifications.ContainsKey("Alert") && !isSilent) {
            if (OrdersStore.ShowToasts && setting.Toast) {
                // B shows as BUY, any other code as SELL.
                transType = transType == "B" ? "BUY" : "SELL";
                NotifyManager.NotifyLog("Alert Triggered : " + transType + " " + symbol + " " + qty + "*@" + price, false);
            }
            if (setting.Sound) {
                PlaySound();
            }
        }
    }

    public static void ShowAlertExpired()
    {
        // Here the global toast switch gates the sound too, unlike ShowAlertTriggered, where the
        // sound depends only on the Alert setting.
        if (OrdersStore.ShowToasts && UFT_SettingStore.Notifications.ContainsKey("Alert")) {
            NotifyTabClass setting = UFT_SettingStore.Notifications["Alert"];
            if (setting.Toast) {
                NotifyManager.NotifyLog("Alert Expired", false);
            }
            if (setting.Sound) {
                PlaySound();
            }
        }
    }

    public static void ShowAlertCreated(string transType, string symbol, string qty, string price)
    {
        // Creation toasts also honour MuteAlertCreation and need no Alert setting.
        if (OrdersStore.ShowToasts && !OrdersStore.MuteAlertCreation) {
            NotifyManager.NotifyLog("Alert Created : " + transType + " " + symbol + " " + qty + "*@" + price, false);
        }
    }

    public static void ShowAlertDeleted()
    {
        if (OrdersStore.ShowToasts) {
            NotifyManager.NotifyLog("Alert Deleted", false);
        }
    }

    public static void NotifyFill(FillBookItem item)
    {
        // A fill counts as Filled when its UI status says so, else as PartFill when its order
        // status says so; any other status returns without toast or sound. The chosen text is also
        // the key into the notification settings.
        string status = item.UIStatus == MilaBex.NorenConstants.GetDescription(OrderStatus.Filled) ? item.UIStatus
            : item.OrderStatus == MilaBex.NorenConstants.GetDescription(TradeStatus.PartFill) ? item.OrderStatus : null;

        if (status is null || !UFT_SettingStore.Notifications.TryGetValue(status, out NotifyTabClass setting))
            return;

        if (setting.Toast && OrdersStore.ShowToasts) {
            NotifyManager.NotifyLog($"{status}: {item.SymName} {item.TransactionType} {item.FillQty}*@{item.Price}", false);
        }
        if (setting.Sound) {
            PlaySound();
        }
    }

    internal static double GetMaxPriceForPrecision(int precision)
    {
        // The three limits are the digit string 2147483647 with the decimal point moved left by
        // the precision; any other precision gives 0.
        if (precision == 2)
            return 21474836.47;
        if (precision == 3)
            return 2147483.647;
        if (precision == 4)
            return 214748.3647;
        return 0;
    }

    internal static double ClampPrice(double price, int precision)
    {
        // Prices at or above the limit become 0. Example: precision 2 turns 21474836.47 into 0 and
        // keeps 21474836.46; with any other precision the limit is 0, so every price of 0 or more
        // returns 0.
        if (price >= GetMaxPriceForPrecision(precision))
            return 0;
        return price;
    }

    /// <summary>
    /// Logs a basket book update
    /// </summary>
    public static void LogBasketUpdate(BluBookItem item, bool isUpdate)
    {
        if (item is null)
            return;

        if (NorenStores.AppStatus == AppStatus.LoggedOut || NorenStores.AppStatus == AppStatus.Init)
            return;

        // Shared builder, cleared before use.
        _logBuilder.Clear();
        _logBuilder.Append(isUpdate ? "Basket Update" : "Basket New").Append(" - ").Append("Basket").Append(": ").Append(item.BasketOrdId).Append(", ")
            .Append(item.ExchSeg).Append(", ").Append(item.PriceType).Append(", ")
            .Append("Txn : ").Append(item.TransType).Append(", ").Append(item.TradSym).Append(", ")
            .Append(item.Qtytofill).Append('@').Append(item.PriceTofill).Append(", ")
            .Append("User : ").Append(item.BktInitiatorUserId).Append(", ")
            .Append("Acct : ").Append(item.BktOwnUserId).Append(", ").Append(item.AccId)
            .Append(" Status : ").Append(item.BasketStatus).Append(", ");
        // Quantity counters are written only when non-zero, so a basket with nothing allocated,
        // placed or filled shows none of those parts.
        if (item.UnAllocatedQty != 0) {
            _logBuilder.Append("UnAlloc : ").Append(item.UnAllocatedQty).Append(", ");
        }
        if (item.AllocatedQty != 0) {
            _logBuilder.Append("Alloc : ").Append(item.AllocatedQty).Append(", ");
        }
        if (item.PlacedQty != 0) {
            _logBuilder.Append("Placed : ").Append(item.PlacedQty).Append(", ");
        }
        if (item.TotFillQty != 0) {
            _logBuilder.Append("Filled : ").Append(item.TotFillQty).Append('@').Append(item.FillAvgPrice).Append(", ");
        }
        // TransType BUY logs as BasketBuy, anything else as BasketSell.
        ShowMLogMessage(_logBuilder.ToString(), "BluBook", item.TransType == "BUY" ? LogMsgType.BasketBuy : LogMsgType.BasketSell);
    }

    /// <summary>
    /// ValidateBackupPath
    /// </summary>
    public static bool ValidateBackupPath(string filepath, ref string folderpath)
    {
        try {
            // folderpath is written only once the file exists; every earlier false return leaves
            // the caller's value untouched.
            if (string.IsNullOrWhiteSpace((filepath)))
                return false;

            // A missing file is logged with its path and rejected.
            if (!File.Exists(filepath)) {
                ShowMLogMessage("Pressed finish, but invalid dev param file :" + filepath + " ." , string.Empty, LogMsgType.NoLog);
                return false;
            }
           
            // GetDirectoryName gives null for a root path, which also returns false below.
            folderpath = Path.GetDirectoryName(filepath);

            if (string.IsNullOrEmpty(folderpath))
                return false;
        }
        catch (Exception ex) {
            // Any exception is shown in debug mode and gives false.
            ShowDebugMessage(ex);
            return false;
        }
        return true;
    }
    /// <summary>
    /// ShowSelectedBookItem
    /// </summary>
    internal static void ShowSelectedBookItem(MarketWatchItem item, System.Action<SyreVex.MwItem> showDepth )
    {
        if (item is null || showDepth is null)
            return;

        // The depth view receives a new MwItem built from the item, not the MarketWatchItem
        // itself.
        SyreVex.MwItem mwItem = ConvMwItemFromMarketWatchItem(item);

        showDepth(mwItem);
    }
    /// <summary>
    /// converts MarketWatchItem to tokenInfo
    /// </summary>
    public static SyreVex.MwItem? ConvMwItemFromMarketWatchItem(MarketWatchItem? item)
    {
        if (item is null)
            return null;

        // Copies only exchange, token, last price and quantity, previous close, settlement price
        // and index close; Previous_Close and SetmntPrice feed PrevClose and SetlPrice.
        return new SyreVex.MwItem()
        {
            Exchange = item.Exchange,
            Token = item.Token,
            LTP = item.LTP,
            LTQ = item.LTQ,
            PrevClose = item.Previous_Close,
            SetlPrice = item.SetmntPrice,
            IndClosePrice = item.IndClosePrice
        };
    }

    /// <summary>
    /// UpdateDepthView
    /// </summary>
    public static void UpdateDepthView(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only these five property changes refresh depth views; every other change returns before
        // any dispatch.
        if (e.PropertyName == "LTP" || e.PropertyName == "LTQ" || e.PropertyName == "OpenPrice" || e.PropertyName == "Volume" || e.PropertyName == "Previous_Close")
        {
            // Invoke makes the raising thread wait until every callback has run on the UI thread.
            Application.Current.Dispatcher?.Invoke(() =>
            {
                if (sender is MarketWatchItem) {
                    MarketWatchItem item = sender as MarketWatchItem;
                    if (item.SelMarketWatchItemClbk is null || item.SelMarketWatchItemClbk.Count == 0)
                        return;

                    // One MwItem is built and handed to all registered callbacks.
                    SyreVex.MwItem mwItem = UFT_Helper.ConvMwItemFromMarketWatchItem(item);
                    foreach (Action<SyreVex.MwItem> mwCbk in item.SelMarketWatchItemClbk) {
                        mwCbk(mwItem);
                    }
                }
            });
            
        }
    }

    /// <summary>
    /// Copies a folder tree with all its files
    /// </summary>
    public static void CopyDirectory(string sourcePath, string targetPath)
    {
        // The target root is created first, then every subfolder, so each file copy below has its
        // folder; empty folders are copied too.
        Directory.CreateDirectory(targetPath);
        foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
        }
        foreach (string filePath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
        {
            // Existing target files are overwritten. Each target path is the full source path with
            // sourcePath replaced by targetPath.
            File.Copy(filePath, filePath.Replace(sourcePath, targetPath), true);
        }
    }

    internal static bool AreColorsEqual(Color first, Color second)
    {
        return first.Equals(second);
    }

    internal static void ClearListSelection(DevExpress.Xpf.Editors.ListBoxEdit listBox)
    {
        if (listBox is null)
            return;

        // Both calls run; SelectedItems may be null, hence the conditional clear.
        listBox.UnSelectAll();
        listBox.SelectedItems?.Clear();
    }

    /// <summary>
    /// Writes a fresh settings backup into the backup folder
    /// </summary>
    internal static void BackupSettings()
    {
        try
        {
            // Nothing happens unless backup is enabled.
            if (!UserData.IsBackupEnabled)
                return;

            string backupPath = UFTConstants.USER_FOLDERPATH + UFTConstants.SettingsBkupFolder;
            if (!Directory.Exists(backupPath))
            {
                Directory.CreateDirectory(backupPath);
            }
            DirectoryInfo backupDir = new DirectoryInfo(backupPath);
            // Every file and subfolder is removed first so only the new backup remains; an
            // exception partway is shown in debug mode and stops the method, which can leave the
            // folder partly emptied.
            foreach (FileInfo file in backupDir.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo dir in backupDir.GetDirectories())
            {
                dir.Delete(true);
            }
            // The store then writes the new backup into the emptied folder.
            UFT_SettingStore.BackupSettings(backupPath, true);
        }
        catch (Exception ex)
        {
            ShowDebugMessage(ex);
        }
    }

    /// <summary>
    /// ScripInfoChanged
    /// </summary>
    internal static bool ScripInfoChanged(MarketWatchItem item, Scripdetails value)
    {
        // Missing scrip details count as no change.
        if (item is null || value is null || value.Scripupdate is null)
            return false;

        return ScripInfoChanged(item, value.Token, value.Scripupdate.TradingSymbol);
    }
    /// <summary>
    /// ScripInfoChanged
    /// </summary>
    internal static bool ScripInfoChanged(MarketWatchItem? item, string fToken, string fTradingSymbol)
    {
        if (item is null || string.IsNullOrEmpty(fTradingSymbol) || string.IsNullOrEmpty(fToken))
            return false;
        if (string.IsNullOrWhiteSpace(item.Trading_Symbol))
            return false;
        // A different token means a different scrip and returns false.
        if (!item.Token.Equals(fToken))
            return false;

        // The same token under a new trading symbol is logged and triggers a restart for that
        // exchange; true tells the caller that the restart began.
        if (!item.Trading_Symbol.Equals(fTradingSymbol))
        {
            ShowMLogMessage($"ReindexTokens Onscrip change: Item Trading_Sym is {item.Trading_Symbol} and received message is {fTradingSymbol}.", string.Empty, LogMsgType.NoLog);

            UFT_Exit.ExitApplication(ExitType.RESTART, item.Exchange);
            return true;
        }
        return false;
    }
    /// <summary>
    /// GetAlgoIDFromGenMessage
    /// </summary>
    internal static string GetAlgoIDFromGenMessage(string omsErrDescr, string userId, string usernameUser)
    {
        // Empty text and NA give an empty id.
        if (!string.IsNullOrEmpty(omsErrDescr) && omsErrDescr != "NA") {
            string algoID = omsErrDescr;
            // The first eight characters are dropped when the text is longer than eight:
            // 'ABCDEFGH123' gives '123'; text of eight characters or fewer is kept whole.
            if (omsErrDescr.Length > 8) {
                algoID = omsErrDescr.Remove(0, 8);
            }
            // Both user parts are appended when usernameUser converts to a positive number, only
            // userId when just that one does. Example: '123' with 45 and 67 gives '123.45.67';
            // with 45 and 0 it gives '123.45'.
            if ((SyreVex.GeneralConvertor.GetLongValue(usernameUser)) > 0) {
                algoID = algoID  + "." + userId + "." + usernameUser;
            }
            else if ((SyreVex.GeneralConvertor.GetLongValue(userId)) > 0) {
                algoID = algoID  + "." + userId;
            }

            return algoID;
        }

        return string.Empty;
    }
    /// <summary>
    /// DisplayDataLogo
    /// </summary>
    internal static void DisplayDataLogo(Image image)
    {
        try {
            if (image is null) return;

            // The logo sits in an Images folder beside the executing assembly; a missing file
            // leaves the image unchanged and any error is swallowed.
            string logoPath = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + "\\Images\\DataLogo.png";
            if (File.Exists(logoPath)) {
                image.Source = new BitmapImage(new Uri(logoPath));
            }
        }
        catch { }
    }

    /// <summary>
    /// Checks that a date is selected and shown in the picker
    /// </summary>
    public static bool IsValidDate(DatePicker datePicker)
    {
        // Both a selected value and non-blank picker text are required, so a picker whose text was
        // cleared fails even if SelectedDate still holds a value.
        if (datePicker is null || !datePicker.SelectedDate.HasValue)
            return false;

        if (string.IsNullOrWhiteSpace(datePicker.Text))
            return false;

        return true;
    }

    /// <summary>
    /// Builds the header text of a basket line
    /// </summary>
    public static string GetBasketLineHeader(bool isBuy, bool isModify, bool showIds, LineBookItem line, int level)
    {
        string header = isBuy ? "Buy" : "Sell";

        // Ids are shown only at level 0 when requested; other levels get plain Buy or Sell.
        if (showIds && level == 0) {
            string prefix;
            if (isBuy)
                prefix = isModify ? "Buy Modify : " : "Buy Line : ";
            else
                prefix = isModify ? "Sell Modify : " : "Sell Line : ";

            if (line.SubLineOrdId != null)
                header = prefix + line.BasketOrdId + "." + line.LineOrdId + "." + line.SubLineOrdId + ", " + line.AlgoName;
            else
                header = prefix + line.BasketOrdId + "." + line.LineOrdId + ", " + line.AlgoName;
        }
        return header;
    }

    /// <summary>
    /// Checks if user has right to permform risk mgnt operation.
    /// </summary>
    public static bool IsValidRedOperation(OnlineUserItems userItem)
    {
        bool isViolated = false;

        int currentUserPref = (int)NorenStores.userData.UserPrivilege;

        // Broker is never restricted. RM, RMT0, RMT0Plus and SBU are refused when their enum value
        // is higher than the target user's: a logged-in value of 3 against a target of 2 is
        // refused, equal or lower values pass. Privileges not listed here pass as well.
        switch ((int)NorenStores.userData.UserPrivilege) {
            case (int)UserPrev.Broker:
                break;
            case (int)UserPrev.RM:
                if (currentUserPref > (int)userItem.UserPrevEnum) {
                    isViolated = true;
                }
                break;
            case (int)UserPrev.RMT0:
                if (currentUserPref > (int)userItem.UserPrevEnum) {
                    isViolated = true;
                }
                break;
            case (int)UserPrev.RMT0Plus:
                if (currentUserPref > (int)userItem.UserPrevEnum) {
                    isViolated = true;
                }
                break;
            case (int)UserPrev.SBU:
                if (currentUserPref > (int)userItem.UserPrevEnum) {
                    isViolated = true;
                }
                break;
        }
        // A refusal shows an information tooltip before returning false.
        if (isViolated) {
            ShowToolTip(null, "Information", "You do not have the right to perform this operation", IconType.I);
            return false;
        }

        return true;
    }

    public static Brush GetOStatusBarrdrBrush()
    {
        try
        {
            string themeCol = UFTConfig.GetConfigValue("OStatusBarrdr")?.ToString();
            // A value without '#' gets one, so 'ff0000' becomes '#ff0000'.
            if (!string.IsNullOrEmpty(themeCol) && !themeCol.StartsWith('#'))
            {
                themeCol = "#" + themeCol;
            }
            // An empty config value falls back to the primary theme colour, and a value that does
            // not parse falls back through the catch. Frozen brushes can be used from any thread.
            SolidColorBrush backgroundClr = new((Color)ColorConverter.ConvertFromString(string.IsNullOrEmpty(themeCol) ? UFTConstants.dnaPrimaryColor : themeCol));
            backgroundClr.Freeze();
            return backgroundClr;
        }
        catch
        {
            SolidColorBrush backgroundClr = new((Color)ColorConverter.ConvertFromString(UFTConstants.dnaPrimaryColor));
            backgroundClr.Freeze();
            return backgroundClr;
        }
    }
    /// <summary>
    /// Creates custom hyperlink using a string containing markup like {Contact Support?Color=#febc0f}
    /// </summary>
    public static void CreateCustomHyperLink(string txt, TextBlock tblock)
    {
        try
        {
            // Parse markers like {Visit our site?Color=#ffffff} then plain text like " to search." etc.
            var regex = new Regex(@"\{([^}?]*)(?:\?Color=(#[A-Fa-f0-9]{6}))?\}");
            // Only the braced parts become runs; text between braces is not added. Example:
            // '{Contact Support?Color=#febc0f}' yields the text 'Contact Support' with the colour
            // group '#febc0f'.
            foreach (Match m in regex.Matches(txt))
            {
                string display = m.Groups[1].Value; // text inside braces (click-able part)
                string color = m.Groups[2].Success ? m.Groups[2].Value : null; // optional color

                if (!string.IsNullOrEmpty(display))
                {
                    System.Windows.Documents.Run r = new System.Windows.Documents.Run(display);
                    // White is skipped, and a colour that fails to convert is swallowed, leaving
                    // the run's default foreground.
                    if (!string.IsNullOrEmpty(color)
                        && !color.Equals("#FFFFFF", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            r.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + color));
                        }
                        catch { }
                    }
                    tblock.Inlines.Add(r);
                }
            }
        }
        catch (Exception ex)
        {
            ShowDebugMessage(ex);
            // When the parse as a whole fails, the configured fallback text is added instead.
            tblock.Inlines.Add(new System.Windows.Documents.Run(UFTConfig.GetConfigValue("DisclaimerNotAvailable")));
        }
    }

    public static string GenerateHMAC512(string str)
    {
        // SHA-256 over the UTF-8 text, keeping the first 8 of its 32 bytes as 16 uppercase hex
        // characters; no key is involved, and any exception returns the empty string.
        string result = string.Empty;
        try
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] shaBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(str));
                result = Convert.ToHexString(shaBytes, 0, 8);
            }
        }
        catch
        {
        }
        return result;
    }
    /// <summary>
    /// ValidateBasketItemData
    /// </summary>
    public static void ValidateBasketItemData(BasketItemData basitem)
    {
        // Errors are collected as text; a valid item appends an empty string, which leaves
        // ImportError as it was.
        string errorFor = string.Empty;
        if (basitem.bConsiderprice)
        {
            // The price is checked only when the item is flagged to consider it; a failure records
            // the lower and upper circuit limits in the scrip's price format.
            if (DataValidator.ValidatePrice(basitem.PriceToFill.ToString(), basitem.mwScripInfo, null, null, "Enter a valid Input Price") == false)
            {
                string priceformat = PriceConvertor.GetPriceFormat(basitem.mwScripInfo.ScripInfo);
                errorFor = "LCR: " + UFTConstants.CurrencySymbol + basitem.mwScripInfo.Lower_Circuit.ToString(priceformat) + "   UCR:" + UFTConstants.CurrencySymbol + basitem.mwScripInfo.Upper_Circuit.ToString(priceformat) + Environment.NewLine;
            }
        }
        // Stop-loss types also check the trigger price against the same limits.
        if (basitem.PriceType == "SL-LMT" || basitem.PriceType == "SL-MKT")
        {
            if (DataValidator.ValidatePrice(basitem.TriggerPrice.ToString(), basitem.mwScripInfo, null, null, "Enter a valid Trigger Price") == false)
            {
                string priceformat = PriceConvertor.GetPriceFormat(basitem.mwScripInfo.ScripInfo);
                errorFor += "Trigger LCR: " + UFTConstants.CurrencySymbol + basitem.mwScripInfo.Lower_Circuit.ToString(priceformat) + "   UCR:" + UFTConstants.CurrencySymbol + basitem.mwScripInfo.Upper_Circuit.ToString(priceformat) + Environment.NewLine;
            }
        }
        basitem.ImportError += errorFor;
    }
    public static void WriteAllTextToFile(string fileName, string text)
    {
        try
        {
            // FileMode.Create creates or truncates the file, and FileShare.None keeps others from
            // opening it during the write.
            using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            using var sw = new StreamWriter(fileStream);
            sw.Write(text);
            sw.Flush();
            // Flush(true) asks the OS to write its buffers to disk before returning; failures show
            // only in debug mode.
            fileStream.Flush(true);
        }
        catch (Exception ex)
        {
            ShowDebugMessage(ex);
        }
    }
    /// <summary>
    /// This method tries to access mutex object that would outlast the application itself
    /// </summary>
    public static bool OpenVerifiedExistingMutex(string mtxName, out EventWaitHandle waitHandle, int lockRetryCount, int lockRetryDelay)
    {
        waitHandle = null;
        try
        {
            // Opens an existing named EventWaitHandle and never creates one. j adds up sleep time,
            // so lockRetryCount works as a total wait budget: 1000 with a delay of 200 makes five
            // attempts, sleeping after each failure.
            for (int j = 0; j < lockRetryCount; j += lockRetryDelay)
            {
                if (EventWaitHandle.TryOpenExisting(mtxName, out waitHandle))
                    return true;
                Thread.Sleep(lockRetryDelay);
            }

            // Returns false once the budget is used up; a budget of 0 or less makes no attempt at
            // all.
            return false;
        }
        catch
        {
        }
        // Any exception also gives false.
        return false;
    }
    internal static void DisableWebViewInteractions(Microsoft.Web.WebView2.Wpf.WebView2 webView2)
    {
        try
        {
            // CoreWebView2 is null until the control has initialized, so calling this earlier
            // changes nothing.
            if (webView2 is null || webView2.CoreWebView2 is null) {
                return;
            }

            // Turns off the status bar, dev tools, swipe navigation and browser accelerator keys;
            // errors are swallowed.
            webView2.CoreWebView2.Settings.IsStatusBarEnabled = false;
            webView2.CoreWebView2.Settings.AreDevToolsEnabled = false;
            webView2.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
            webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
        }
        catch
        {
        }
    }
    /// <summary>
    /// Colects Version information.
    /// </summary>
    public static string BuildEnvInformation()
    {
        StringBuilder builder = new();
        try
        {
                           builder.AppendLine($"OS Version:       {Environment.OSVersion}");
            
                           builder.AppendLine($"64-bit OS:        {Environment.Is64BitOperatingSystem}");
            
                           builder.AppendLine($"64-bit Process:   {Environment.Is64BitProcess}");
            
                           builder.AppendLine($"Machine Name:     {Environment.MachineName}");
            
                           builder.AppendLine($"Processor Count:  {Environment.ProcessorCount}");
            
                           builder.AppendLine($".NET Version:     {Environment.Version}");
            
                           // TickCount64 counts milliseconds since the system started.
                           builder.AppendLine($"Uptime:           {TimeSpan.FromMilliseconds(Environment.TickCount64)}");

            var gcInfo = GC.GetGCMemoryInfo();
                           // Sizes are bytes divided by 1024 twice with integer division, so
                           // 1610612736 bytes shows as 1536 MB.
                           builder.AppendLine($"Total Memory:     {gcInfo.TotalAvailableMemoryBytes / 1024 / 1024} MB");

            Process process = Process.GetCurrentProcess();
            try {
                               builder.AppendLine($"Working Set:      {process.WorkingSet64 / 1024 / 1024} MB");
                               builder.AppendLine($"Private Memory:   {process.PrivateMemorySize64 / 1024 / 1024} MB");
                               builder.AppendLine($"CPU Time:         {process.TotalProcessorTime}");
                               builder.AppendLine($"Threads:          {process.Threads.Count}");
                               builder.AppendLine($"Handles:          {process.HandleCount}");
                               builder.AppendLine($"Process Uptime:   {DateTime.Now - process.StartTime}");
                               builder.AppendLine($"Gen0 Collections: {GC.CollectionCount(0)}");
                               builder.AppendLine($"Gen1 Collections: {GC.CollectionCount(1)}");
                               builder.AppendLine($"Gen2 Collections: {GC.CollectionCount(2)}");
                               builder.AppendLine($"GC Memory:        {GC.GetTotalMemory(false) / 1024 / 1024} MB");


                // Describes the drive that holds the application's base directory.
                var drive = new DriveInfo(Path.GetPathRoot(AppContext.BaseDirectory));
                               builder.AppendLine($"Drive Type:       {drive.DriveType}");
                               builder.AppendLine($"File System:      {drive.DriveFormat}");
                               builder.AppendLine($"Free Space:       {drive.AvailableFreeSpace / 1024 / 1024} MB");
                               builder.AppendLine($"Screen Count:     {System.Windows.Forms.Screen.AllScreens.Length}");
                               builder.AppendLine($"Primary Screen:   {System.Windows.Forms.Screen.PrimaryScreen?.Bounds}");

            }
            finally {
                // The process object is disposed even when a line above throws; the outer catch
                // then appends an Error line after whatever was already written.
                process?.Dispose();
            }

        }
        catch (Exception ex)
        {
            builder.AppendLine($"Error:  {ex.Message}");
        }
        return builder.ToString();
    }

    /// <summary>
    /// Gets drawing color brush from text string. 
    /// </summary>
    public static Brush? GetDrawingBrushFromText(string text)
    {
        if (string.IsNullOrEmpty(text)) {
            return null;
        }
        try {
            // Accepts anything BrushConverter parses, such as colour names or #RRGGBB; unparsable
            // text gives null.
            var brush = (Brush)_brushConv.ConvertFromString(text);
            brush.Freeze();
            return brush;
        }
        catch {
            return null;
        }
    }

    /// <summary>
    /// GetDrawingBrushFromHex
    /// </summary>
    public static Brush GetDrawingBrushFromHex(string hex)
    {
        // No catch here: bad input throws from the converter or the cast, unlike
        // GetDrawingBrushFromText.
        SolidColorBrush ret = (SolidColorBrush)_brushConv.ConvertFrom(hex);
        ret.Freeze();
        return ret;
    }
    /// <summary>
    /// GetDrawingBitMapFromURL
    /// </summary>
    public static BitmapImage GetDrawingBitMapFromURL(string url)
    {
        // The URL must be absolute, or the Uri constructor throws; the bitmap is frozen so it can
        // be used across threads.
        BitmapImage ret = new BitmapImage(
                   new Uri(url, UriKind.Absolute));
        ret.Freeze();
        return ret;
    }
    /// <summary>
    /// Gets drawing brush from drawing color.
    /// </summary>
    internal static Brush? GetDrawingBrushFromClr(Color dclr)
    {
        var brush = new SolidColorBrush(dclr);
        brush.Freeze();
        return brush;
    }
    public static bool SetValueIfChanged<T>(T a, T b, Action<T> action)
    {
        // Calls action with b only when the values differ: (5, 7) runs action(7) and returns true,
        // (5, 5) returns false. a must not be null.
        if (!a.Equals(b))
        {
            action(b);
            return true;
        }
        return false;
    }
    public static bool UnorderedEqual(List<string> a, List<string> b)
    {
        if (a.Count != b.Count)
            return false;
        // Counts must match, then both lists are sorted and compared item by item, so duplicates
        // matter: [a, a, b] and [a, b, b] are not equal. Neither input list is reordered.
        if (a.OrderBy(q => q).SequenceEqual(b.OrderBy(q => q)))
            return true;
        else
            return false;
    }
    internal static string GetColoHeaderNameFromValue(int order_rec)
    {
        // Values 1 to 6 pick a named colour column; anything else, 0 included, gets BluWhitCol.
        if (order_rec == 1)
            return "GreenYelloCol";
        if (order_rec == 2)
            return "YellBlacCol";
        if (order_rec == 3)
            return "GreenBlackCol";
        if (order_rec == 4)
            return "OrangeBlackCol";
        if (order_rec == 5)
            return "GreenWhiteCol";
        if (order_rec == 6)
            return "RedWhiteCol";

        return "BluWhitCol";
    }

    /// <summary>
    /// Replaces product markers in a text with their display names
    /// </summary>
    public static string ReplaceProductNames(string text)
    {
        string prodName = string.Empty;
        if (string.IsNullOrEmpty(text))
            return text;

        // Only the first marker found, in the order _MIS_, CNC_, _NRML_, _CO_, _BO_, is replaced
        // (every occurrence of it); other markers stay. Example: 'A_MIS_B' becomes 'A ', the long
        // name of I, then ' B'. An empty long name leaves the text unchanged.
        if (text.Contains("_MIS_")) {
            prodName = ExchProd_Data.ConvertProduct("I", UFTDataForm.Long);
            if (!string.IsNullOrEmpty(prodName))
                text = text.Replace("_MIS_", " " + prodName + " ");
        }
        else if (text.Contains("CNC_")) {
            // CNC_ has no leading underscore, so its replacement adds only a trailing space.
            prodName = ExchProd_Data.ConvertProduct("C", UFTDataForm.Long);
            if (!string.IsNullOrEmpty(prodName))
                text = text.Replace("CNC_", prodName + " ");
        }
        else if (text.Contains("_NRML_")) {
            prodName = ExchProd_Data.ConvertProduct("M", UFTDataForm.Long);
            if (!string.IsNullOrEmpty(prodName))
                text = text.Replace("_NRML_", " " + prodName + " ");
        }
        else if (text.Contains("_CO_")) {
            prodName = ExchProd_Data.ConvertProduct("H", UFTDataForm.Long);
            if (!string.IsNullOrEmpty(prodName))
                text = text.Replace("_CO_", " " + prodName + " ");
        }
        else if (text.Contains("_BO_")) {
            prodName = ExchProd_Data.ConvertProduct("B", UFTDataForm.Long);
            if (!string.IsNullOrEmpty(prodName))
                text = text.Replace("_BO_", " " + prodName + " ");
        }
        return text;
    }

    /// <summary>
    /// Plays sounds
    /// </summary>
    public static void PlaySound()
    {
        try
        {
            // The first call builds the timer and the player; Load reads the sound once so later
            // plays need no file access.
            if(_soundPlayer is null){
                // A DispatcherTimer ticks on the dispatcher of the thread that made the first
                // call.
                _playSoundtimer= new DispatcherTimer();
                _playSoundtimer.Interval = TimeSpan.FromMilliseconds(700);
                // Each tick restarts the sound from the beginning and stops the timer, so it fires
                // once per start.
                _playSoundtimer.Tick += (s, e) => {
                    _soundPlayer.Stop();
                    _soundPlayer.Play();
                    _playSoundtimer.Stop();
                };

                string executableDir = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
                string configFilePath = executableDir + "\\Sounds\\Notify.wav";
                if (File.Exists(configFilePath))
                {
                    _soundPlayer = new SoundPlayer(configFilePath);
                }
                if (_soundPlayer is null)
                {
                    _soundPlayer = new SoundPlayer(Properties.Resources.Notify);
                }

                _soundPlayer.Load();
            }
            // Calls while the timer runs are dropped: requests within 700 ms of the first produce
            // one sound, played 700 ms after that first request.
            if (_playSoundtimer.IsEnabled) return;
            _playSoundtimer.Start();
        }
        catch (Exception ex)
        {
            ShowDebugMessage(ex);
        }
    }
    /// <summary>
    /// Each of these getters reads one setting with its own default: true for the main window at
    /// start, the market watch on cyber alert and the status bar; false for positions on cyber
    /// alert, display on screen and the news ticker.
    /// </summary>
    public static bool ShouldShowMainWindow()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgShowMainWinOnStart, true);
        return retVal;
    }
    public static bool ShouldShowMwOnCalert()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgVisMwCyberAlert, true);
        return retVal;
    }
    public static bool ShouldShowPositionOnCalert()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgVisPosCyberAlert, false);
        return retVal;
    }
    public static bool ShouldShowOnScreen()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgDisplayOnScreen, false);
        return retVal;
    }
    public static bool ShouldShowStatusBar()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgShowStatusBar, true);
        return retVal;
    }
    public static bool ShouldShowNewsTicker()
    {
        bool retVal = NorenStores.settingsStore.GetValue(UFTConstants.AppCfgShowNewsTicker, false);
        return retVal;
    }

    /// <summary>
    /// Saves an object as JSON through a temporary file
    /// </summary>
    public static void TrySave2File<T>(T data, string path)
    {
        // Null data or a blank path writes nothing.
        if (data is null || string.IsNullOrWhiteSpace(path))
        {
            return;
        }

        JsonSerializerOptions? options = null;

        string tmpPath = path + ".tmp";

        try 
        {
            // A temp file left from an earlier failed save is removed first; a failure to remove
            // it is ignored.
            if (File.Exists(tmpPath))
            {
                File.Delete(tmpPath);
            }
        }
        catch (Exception)
        {
        }

        try
        {
            string jsonString = JsonSerializer.Serialize(data, options);
            // The complete JSON goes to the temp file before the target is touched, so a failed
            // write leaves the previous target content in place. File.Replace swaps it over an
            // existing target, File.Move renames it when there is none.
            File.WriteAllText(tmpPath, jsonString);

            if (File.Exists(path))
            {
                File.Replace(tmpPath, path, null);
            }
            else
            {
                File.Move(tmpPath, path);
            }
        }
        catch (Exception ex)
        {
            // On failure the temp file is removed as well.
            ShowDebugMessage(ex);

            try
            {
                if (File.Exists(tmpPath))
                {
                    File.Delete(tmpPath);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Reads a JSON file into an object
    /// </summary>
    public static void TryDeserializeFile<T>(string path, ref T data)
    {
        // An empty path leaves data unchanged; otherwise data is reset to default before reading.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        data = default;
        JsonSerializerOptions? options = null;

        try
        {
            // A missing file, unreadable JSON or a type mismatch leaves data at default; the JSON
            // text null also gives default.
            data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
        }
        catch (Exception ex)
        {
            ShowDebugMessage(ex);
        }
        if (data is null)
        {
            data = default;
        }
    }
    /// <summary>
    /// Serializes an object to a JSON string
    /// </summary>
    public static void TrySerializeString<T>(T data, ref string strData)
    {
        // strData keeps its previous value for null data or a serialization failure.
        if (data is null)
            return;

        JsonSerializerOptions? options = null;
        try {
            strData = JsonSerializer.Serialize(data, options);
        }
        catch {
        }
    }
    /// <summary>
    /// Deserializes a JSON string into an object
    /// </summary>
    public static void TryDeserailizeString<T>(string? str, ref T data)
    {
        // An empty string leaves data as it was; otherwise data is reset to default first, so a
        // parse failure leaves default rather than the old value.
        if (string.IsNullOrEmpty(str)) {
            return;
        }

        data = default;
        JsonSerializerOptions? options = null;

        try
        {
            data = JsonSerializer.Deserialize<T>(str, options);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Gets the view model of the current market watch
    /// </summary>
    public static MarketWatchViewModel GetCurMktWatchVM()
    {
        MarketWatchViewModel retVal;
        // Search order: the selected market watch tab, the first market watch among the layout
        // items, the global market watch view model, then null; any exception also gives null.
        try
        {
            MarketWatch ltmkWch = NorenStores.NorenWindows.mainWindow.pvu.SelectedItem as MarketWatch;
            if (!(ltmkWch is null))
            {
                string str = ltmkWch.Caption.ToString();
                retVal = ltmkWch._mvm;
                return retVal;
            }            
            if (!(NorenStores.NorenWindows.mainWindow.pvu.Items is null))
            {
                foreach (DevExpress.Xpf.Docking.BaseLayoutItem mkWchItem in NorenStores.NorenWindows.mainWindow.pvu.Items)
                {
                    if (!(mkWchItem is MarketWatch))
                        continue;

                    string str = mkWchItem.Caption.ToString();
                    retVal = ((MarketWatch)mkWchItem)._mvm;
                    return retVal;
                }
            }
            if(NorenStores.mktWatchViewModel != null)
            {
                retVal = NorenStores.mktWatchViewModel;
                return retVal;
            }
            retVal = null;
        }
        catch
        {
            retVal = null;
        }
        
        return retVal;
    }

    /// <summary>
    /// GetSelMwItem
    /// </summary>
    public static MarketWatchItem GetSelMwItem(bool showMsg)
    {
        MarketWatchItem retVal = null;

        MarketWatchViewModel mVM = GetCurMktWatchVM();
        if (!(mVM is null))
        {
            // Tree-map mode reads the selected card, the list view the selected row.
            retVal = mVM.IsTreeMapMode ? mVM.SelectedItemCard : mVM.SelectedItem;

            // With showMsg true an empty selection returns null at once; without it the first row
            // is used instead.
            if (showMsg is true && retVal is null)
            {
                return null;
            }

            if (retVal is null && mVM.MrktWatchList.Count > 0) {
                retVal = mVM.MrktWatchList[0];
            }

            // Blank rows are never returned.
            if (retVal is not null && retVal.IsBlankRow) {
                retVal = null;
            }
        }
        return retVal;
    } 
    /// <summary>
    /// ValidateCloseBskItem
    /// </summary>
    public static void ValidateCloseBskItem(BasketOrderParams input, bool buy_close)
    {
        StringBuilder retVal = new StringBuilder();
        if (input is null)
            return;

        // Fields are joined with '*' and the id is preceded by 'Id: ', so the log and the toast
        // can format the same text in different ways.
        if (buy_close)
            retVal.Append("Close Buy : ");
        else
            retVal.Append("Close Sell : ");

        // The lookup may find nothing; quantity and price conversions then receive a null
        // ScripInfo.
        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(input.ExchSeg, input.TradingSymbol);

        retVal.Append("Id: " + input.BasketOrderId.ToString());
        retVal.Append("*" + input.ExchSeg);
        retVal.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            retVal.Append("*BUY");
        else
            retVal.Append("*SELL");
        retVal.Append("*" + input.AcctId);
        retVal.Append("*" + MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill,scrip?.ScripInfo).ToString());
        // Int64.MaxValue and Int64.MinValue are treated as no price and written back into input as
        // 0 before display.
        if (input.PriceToFill == Int64.MaxValue || input.PriceToFill == Int64.MinValue)
            input.PriceToFill = 0;
        retVal.Append("*@" + UFTConstants.CurrencySymbol + MilaBex.PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());

        // Example: a buy close of basket 7 on NSE ABC for account A1 logs 'Close Buy : Close
        // Pending Order : 7 NSE ABC BUY A1' followed by quantity and price.
        ShowMLogMessage(retVal.ToString().Replace("Id: ", "Close Pending Order : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);

        // The toast turns '$' into line breaks and '*' into spaces.
        string tip = retVal.ToString().Replace('$', '\n');
        tip = tip.Replace('*', ' ');

        NotifyManager.NotifyLog(tip, false);
    }

    /// <summary>
    /// Logs and shows a basket line
    /// </summary>
    public static void ValidateCloseBskLineItem(BasketOrderParams input)
    {
        StringBuilder str = new StringBuilder();
        if (input is null)
            return;

        // The id here is basket.line.
        str.Append("Id: " + input.BasketOrderId.ToString() + "." + input.LineOrderId.ToString());
        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(input.ExchSeg, input.TradingSymbol);
        str.Append("*" + input.ExchSeg);
        str.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            str.Append("*BUY");
        else
            str.Append("*SELL");
        str.Append("*" + input.AcctId);
        str.Append("*" + MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill, scrip?.ScripInfo).ToString());
        // Same write-back of the Int64 extremes to 0 as for the basket close.
        if (input.PriceToFill == Int64.MaxValue || input.PriceToFill == Int64.MinValue)
            input.PriceToFill = 0;
        str.Append("*@" + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());

        ShowMLogMessage(str.ToString().Replace("Id: ", "Place Basket Line : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);

        // The toast text ends with a line break.
        string tooltipMsg = str.ToString().Replace("Id: ", "Place Basket Line : ");
        tooltipMsg += Environment.NewLine;
        tooltipMsg = tooltipMsg.Replace('*', ' ');

        NotifyManager.NotifyLog(tooltipMsg, false);
    }

    /// <summary>
    /// Logs and shows a basket sub line
    /// </summary>
    public static void ValidateCloseBskSubItem(BasketOrderParams input)
    {
        StringBuilder retVal = new StringBuilder();
        if (input is null)
            return;

        // The id here is basket.line.subline.
        retVal.Append("Id: " + input.BasketOrderId.ToString() + "." + input.LineOrderId.ToString() + "." + input.SubLineOrderId.ToString());
        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol( input.ExchSeg, input.TradingSymbol );
        retVal.Append("*" + input.ExchSeg);
        retVal.Append("*" + input.TradingSymbol);
        
        if (input.TransType == "B")
            retVal.Append("*BUY");
        else
            retVal.Append("*SELL");
        retVal.Append("*" + input.AcctId);
        retVal.Append("*" + MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill, scrip?.ScripInfo).ToString());
        // The Int64 extremes show as NA here, and input is left unchanged.
        if (!(input.PriceToFill == Int64.MaxValue || input.PriceToFill == Int64.MinValue))
            retVal.Append("*@" + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());
        else
            retVal.Append("*@" + UFTConstants.CurrencySymbol + "NA");

        ShowMLogMessage(retVal.ToString().Replace("Id: ", "Place Basket SubLine : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);

        string tooltipMsg = retVal.ToString().Replace("Id: ", "Place Basket SubLine : ");
        tooltipMsg += Environment.NewLine;
        tooltipMsg = tooltipMsg.Replace('*', ' ');

        NotifyManager.NotifyLog(tooltipMsg, false);
    }

    /// <summary>
    /// ValidateCancelBskItem
    /// </summary>
    public static void ValidateCancelBskItem(BasketOrderParams input, string modifiedMsg)
    {
        StringBuilder str = new StringBuilder();
        if (input is null)
            return;

        str.Append("Cancel " + modifiedMsg + " : ");
        str.Append("Id: " + input.BasketOrderId.ToString());
        str.Append("*" + input.ExchSeg);
        str.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            str.Append("*BUY");
        else
            str.Append("*SELL");
        str.Append("*" + input.AcctId);

        // The scrip comes from the basket's lines in the basket store rather than from the scrip
        // store, and its ScripInfo is taken once more for the conversions below.
        MarketWatchItem scrip = NorenStores.bluStore.GetBluBkLines(input.BasketOrderId.ToString())?.ScripInfo;

        // A full cancel, where the cancelled quantity equals the quantity to fill, reports only
        // the cancelled quantity and returns.
        if (input.CancelledQty > 0 && input.CancelledQty == input.QtyToFill) {
            str.Append("*Cxl Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.CancelledQty,scrip?.ScripInfo).ToString());
            ShowMLogMessage(str.ToString().Replace("Id: ", "Cancel Order : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);
            string tooltipMsg1 = str.ToString().Replace('$', '\n');
            tooltipMsg1 = tooltipMsg1.Replace("*", ", ");

            NotifyManager.NotifyLog(tooltipMsg1, false);
            return;
        }

        // Otherwise quantity and price changes are written as old -> new; a price counts as
        // changed only when the old one is a real non-zero price, and an Int64-extreme new price
        // prints NA. Example: 200 to 150 appends ' Qty: 200 -> 150' after display conversion.
        if (input.OrgQtyToFill != 0 && input.OrgQtyToFill != input.QtyToFill) {
            str.Append(" Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.OrgQtyToFill,scrip?.ScripInfo).ToString() + " -> " +
                MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill,scrip?.ScripInfo).ToString());
        }
        if (input.OrgPriceToFill != 0 && input.OrgPriceToFill != Int64.MaxValue && input.OrgPriceToFill != Int64.MinValue && input.OrgPriceToFill != input.PriceToFill) {
            if (input.PriceToFill != Int64.MaxValue && input.PriceToFill != Int64.MinValue) {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill, scrip?.ScripInfo).ToString()
                + " -> " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());
            }
            else {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill,scrip?.ScripInfo).ToString()
                + " -> " + UFTConstants.CurrencySymbol + "NA");
            }
        }

        ShowMLogMessage(str.ToString().Replace("Id: ", "Cancel Order : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);

        string tooltipMsg = str.ToString().Replace('$', '\n');

        // This toast separates fields with ', ' instead of spaces; the message is logged and shown
        // even when no change was found.
        tooltipMsg = tooltipMsg.Replace("*", ", ");

        NotifyManager.NotifyLog(tooltipMsg, false);
    }

    /// <summary>
    /// ValidateModifyBskItem
    /// </summary>
    public static void ValidateModifyBskItem(BasketOrderParams input, string modifiedMsg)
    {
        StringBuilder str = new StringBuilder();
        string tooltipMsg = string.Empty;
        bool isMdfied = false;
        if (input is null)
            return;

        str.Append("Modify " + modifiedMsg + " : ");
        str.Append("Id: " + input.BasketOrderId.ToString() + "." + input.LineOrderId.ToString());
        str.Append("*" + input.ExchSeg);
        str.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            str.Append("*BUY");
        else
            str.Append("*SELL");
        str.Append("*" + input.AcctId);
        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(input.ExchSeg, input.TradingSymbol);

        // Any cancelled quantity, full or partial, turns the message into a cancel report and ends
        // the method.
        if (input.CancelledQty > 0) {
            str.Append("*Cxl Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.CancelledQty,scrip?.ScripInfo).ToString());
            ShowMLogMessage(str.ToString().Replace("Id: ", "Modify Order : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);
            tooltipMsg = str.ToString().Replace('$', '\n');
            tooltipMsg = tooltipMsg.Replace('*', ' ');

            NotifyManager.NotifyLog(tooltipMsg, false);
            return;
        }

        if (input.OrgQtyToFill != 0 && input.OrgQtyToFill != input.QtyToFill) {
            isMdfied = true;
            str.Append(" Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.OrgQtyToFill, scrip?.ScripInfo).ToString() + " -> " +
                MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill, scrip?.ScripInfo).ToString());
        }
        if (input.OrgPriceToFill != 0 && input.OrgPriceToFill != Int64.MaxValue && input.OrgPriceToFill != Int64.MinValue && input.OrgPriceToFill != input.PriceToFill) {
            isMdfied = true;
            if (input.PriceToFill != Int64.MaxValue && input.PriceToFill != Int64.MinValue) {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill, scrip?.ScripInfo).ToString() +
                    " -> " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());
            }
            else {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill, scrip?.ScripInfo).ToString() + 
                    " -> " + UFTConstants.CurrencySymbol + "NA");
            }
        }

        string logMsg = str.ToString().Replace("Id: ", "Modify Order : ");
        logMsg = logMsg.Replace('*', ' ');

        // Without a quantity or price change nothing is logged or shown.
        if ( isMdfied ) {
            tooltipMsg = str.ToString().Replace('$', '\n');
            tooltipMsg = tooltipMsg.Replace('*', ' ');
            NotifyManager.NotifyLog(tooltipMsg, false);
            ShowMLogMessage(logMsg, "BasketParams", LogMsgType.Sent);
        }
    }

    /// <summary>
    /// ValidateModifyBskSubItem
    /// </summary>
    public static void ValidateModifyBskSubItem(BasketOrderParams input, string modifiedMsg)
    {
        StringBuilder str = new StringBuilder();
        string tooltipMsg = string.Empty;
        bool isMdfied = false;
        if (input is null)
            return;

        str.Append("SubLine " + modifiedMsg + " : ");
        str.Append("Id: " + input.BasketOrderId.ToString() + "." + input.LineOrderId.ToString() + "." + input.SubLineOrderId.ToString());
        str.Append("*" + input.ExchSeg);
        str.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            str.Append("*BUY");
        else
            str.Append("*SELL");
        str.Append("*" + input.AcctId);
        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(input.ExchSeg, input.TradingSymbol);

        // Any cancelled quantity turns the message into a cancel report and ends the method.
        if (input.CancelledQty > 0) {
            str.Append("*Cxl Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.CancelledQty, scrip?.ScripInfo).ToString());
            ShowMLogMessage(str.ToString().Replace("Id: ", "Cancel SubLine : ").Replace('*', ' '), "BasketParams", LogMsgType.Sent);
            tooltipMsg = str.ToString().Replace('$', '\n');
            tooltipMsg = tooltipMsg.Replace('*', ' ');

            NotifyManager.NotifyLog(tooltipMsg, false);
            return;
        }

        if (input.OrgQtyToFill != 0 && input.OrgQtyToFill != input.QtyToFill) {
            isMdfied = true;
            str.Append(" Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.OrgQtyToFill, scrip?.ScripInfo).ToString() + " -> " +
                MilaBex.UFT_Convertor.GetDisplayQty(input.QtyToFill, scrip?.ScripInfo).ToString());
        }
        if (input.OrgPriceToFill != 0 && input.OrgPriceToFill != Int64.MaxValue && input.OrgPriceToFill != Int64.MinValue && input.OrgPriceToFill != input.PriceToFill) {
            isMdfied = true;
            if (input.PriceToFill != Int64.MaxValue && input.PriceToFill != Int64.MinValue) {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill, scrip?.ScripInfo).ToString() +
                    " -> " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.PriceToFill, scrip?.ScripInfo).ToString());
            }
            else {
                str.Append(" Price: " + UFTConstants.CurrencySymbol + PriceConvertor.ConvertPaisaToRupees(input.OrgPriceToFill, scrip?.ScripInfo).ToString() +
                    " -> " + UFTConstants.CurrencySymbol + "NA");
            }
        }

        // The modify text is logged under the 'Cancel SubLine : ' label as well, and only when
        // something changed.
        string logMsg = str.ToString().Replace("Id: ", "Cancel SubLine : ");
        logMsg = logMsg.Replace('*', ' ');
        tooltipMsg = str.ToString().Replace('$', '\n');
        tooltipMsg = tooltipMsg.Replace('*', ' ');

        if (isMdfied) {
            NotifyManager.NotifyLog(tooltipMsg, false);
            ShowMLogMessage(logMsg, "BasketParams", LogMsgType.Sent);
        }
    }

    /// <summary>
    /// ValidateCancelBskSubItem
    /// </summary>
    public static void ValidateCancelBskSubItem(BasketOrderParams input, string modifiedMsg)
    {
        StringBuilder str = new StringBuilder();
        string tooltipMsg = string.Empty;
        if (input is null)
            return;

        MarketWatchItem scrip = ScripsStore.GetByTradingSymbol(input.ExchSeg, input.TradingSymbol);
        str.Append("SubLine " + modifiedMsg + " : ");
        str.Append("Id: " + input.BasketOrderId.ToString() + "." + input.LineOrderId.ToString() + "." + input.SubLineOrderId.ToString());
        str.Append("*" + input.ExchSeg);
        str.Append("*" + input.TradingSymbol);
        if (input.TransType == "B")
            str.Append("*BUY");
        else
            str.Append("*SELL");
        str.Append("*" + input.AcctId);

        // Nothing is logged or shown unless some quantity was cancelled.
        if (input.CancelledQty > 0) {
            str.Append("*Cxl Qty: " + MilaBex.UFT_Convertor.GetDisplayQty(input.CancelledQty,scrip?.ScripInfo).ToString());
            string logMsg = str.ToString().Replace("Id: ", "Cancel SubLine : ");
            logMsg = logMsg.Replace('*', ' ');
            ShowMLogMessage(logMsg, "BasketParams", LogMsgType.Sent);
            tooltipMsg = str.ToString().Replace('$', '\n');
            tooltipMsg = tooltipMsg.Replace('*', ' ');

            NotifyManager.NotifyLog(tooltipMsg, false);
        }
    }

    /// <summary>
    /// Sends a risk square off request for a position
    /// </summary>
    public static void SendRMSSquareOff(bool isPro, bool cancelOrders, bool squareOffAll, bool qtyInLots, bool partialQty, bool useInterop,
        PositionsItem pos, long qty, string mktProt, MarketWatchItem scrip, string price)
    {
        // Accounts that fail the restriction check get no request.
        if (!DataValidator.CheckAccountRestriction(pos.AcctId, out _, true))
            return;

        string exchange = string.Empty;
        if (scrip is not null)
            exchange = scrip.Exchange;
        else if (pos.mwItem is not null)
            exchange = pos.mwItem.Exchange;

        // When an exchange is known, isPro is recomputed from the unsubscribed-client list and the
        // passed value is replaced.
        if (!string.IsNullOrEmpty(exchange))
            isPro = NorenStores.entityStore.GetUnsubscribedClients().Contains(pos.AcctId);

        // mktInd is a bit set: 16 pro, 8 cancel orders, 4 square off all, 2 quantity in lots, 1
        // partial, plus 64 for a unique key and 32 for market protection below. Example: cancel
        // orders, all and lots give 8 + 4 + 2 = 14.
        int mktInd = 0;
        if (isPro)
            mktInd |= 16;
        if (cancelOrders)
            mktInd |= 8;
        if (squareOffAll)
            mktInd |= 4;
        if (qtyInLots)
            mktInd |= 2;
        if (partialQty)
            mktInd |= 1;

        RedSqroff sqrOff = new RedSqroff();
        string logMsg;
        bool isUniqueKey = false;
        bool isMktProt = false;

        // A unique key switches the token and exchange to the interop pair.
        if (!string.IsNullOrEmpty(pos.UniqueKey)) {
            mktInd |= 64;
            isUniqueKey = true;
            sqrOff.Token = pos.UniqueKey;
            sqrOff.ExchSeg = pos.InteropExchSeg;
            logMsg = "Exch : " + pos.InteropExchSeg + " Sym : " + pos.TradingSymbol;
        }
        else {
            sqrOff.Token = pos.Token;
            sqrOff.ExchSeg = pos.ExchSeg;
            logMsg = "Exch : " + pos.ExchSeg + " Sym : " + pos.TradingSymbol;
        }
        sqrOff.AcctId = pos.AcctId;
        sqrOff.Product = ExchProd_Data.ConvertProduct(pos.Product, UFTDataForm.Short);
        logMsg = logMsg + " Acct : " + pos.AcctId + " Prod : " + pos.Product;

        MarketWatchItem item = scrip ?? pos.mwItem;

        // The interop exchange is sent only when interop is requested and the scrip has an interop
        // key.
        if (useInterop && !string.IsNullOrEmpty(item?.ScripInfo?.InteropKey)) {
            sqrOff.InteropExchSeg = item?.Exchange;
            logMsg = logMsg + " Interop : " + item?.Exchange;
        }
        // Bit 32 is set when protection is allowed for the scrip and either interop is used or the
        // scrip has no interop key, whether or not a price was given.
        if ((useInterop || string.IsNullOrEmpty(item?.ScripInfo?.InteropKey)) && DataValidator.IsMktProtectionAllowed(item)) {
            mktInd |= 32;
            isMktProt = true;
        }

        // Lots are converted to actual quantity before sending, and the quantity travels in
        // NavDate; a zero quantity is still sent but not logged.
        if (qtyInLots) {
            sqrOff.NavDate = MilaBex.UFT_Convertor.GetActualQty(qty, item?.ScripInfo);
            if (qty != 0)
                logMsg = logMsg + " Lots : " + qty.ToString();
        }
        else {
            sqrOff.NavDate = qty;
            if (qty != 0)
                logMsg = logMsg + " Qty : " + qty.ToString();
        }
        sqrOff.MktInd = mktInd;

        // An empty price or NA means a market square-off; only then is a positive protection value
        // sent, held at two decimals.
        bool isMarket = string.IsNullOrEmpty(price) || price.Equals("NA");
        if (isMarket && !string.IsNullOrWhiteSpace(mktProt)) {
            double mktProtValue = MilaBex.UFT_Convertor.GetDoubleValue(mktProt);
            if (mktProtValue > 0) {
                sqrOff.MktProtection = MilaBex.UFT_Convertor.GetInPreci(mktProtValue, 2);
                logMsg = logMsg + " MktProt : " + mktProtValue.ToString();
            }
        }
        // A limit price is converted to paisa and sent in NorenOrdNum only when positive.
        if (!isMarket) {
            long pricePaisa = PriceConvertor.ConvertRupeesToPaisa(price, item?.ScripInfo);
            if (pricePaisa > 0) {
                sqrOff.NorenOrdNum = MilaBex.UFT_Convertor.ConvertStringToUlong(pricePaisa.ToString());
                logMsg = logMsg + " Price : " + price;
            }
        }

        // flags starts as null, and += on null yields the appended text alone. The last comma is
        // removed: partial plus all gives 'Partial,All'.
        string flags = null;
        if (partialQty)
            flags = "Partial,";
        if (qtyInLots)
            flags += "Lots,";
        if (squareOffAll)
            flags += "All,";
        if (cancelOrders)
            flags += "CancelOrders,";
        if (isPro)
            flags += "Pro,";
        if (isMarket && isMktProt)
            flags += "MktProt,";
        if (isUniqueKey)
            flags += "Interop,";
        if (!string.IsNullOrEmpty(flags))
            logMsg = logMsg + " Flags : " + flags.Remove(flags.Length - 1, 1);

        PlaceRMSSqrOffOrder(sqrOff, "RMS SquareOff : " + logMsg);
    }

    /// <summary>
    /// Places the order for a position, split into freeze quantity chunks
    /// </summary>
    public static void CreateAndPlacePooledOrders(PositionsItem obj, string transType, long qty, string txtRemarks, string mktProt, MarketWatchItem scripInfo, string priceToFill )
    {
        // A price other than empty or NA makes a limit order; otherwise a market order.
        bool isPriceFill = String.IsNullOrEmpty(priceToFill) || priceToFill.Equals("NA") ? false : true;

        if (!DataValidator.CheckAccountRestriction(obj.AcctId, out var cltErr, true))
            return;

        PlaceOrderParams tmpPlcOrd = new PlaceOrderParams();

        // Symbol and exchange come from the passed scrip, else from the position's own item.
        if (scripInfo is null)
        {
            tmpPlcOrd.TradingSymbol = obj?.mwItem?.Trading_Symbol;
            tmpPlcOrd.ExchSeg = obj?.mwItem?.Exchange;
        }
        else
        {
            tmpPlcOrd.TradingSymbol = scripInfo.Trading_Symbol;
            tmpPlcOrd.ExchSeg = scripInfo.Exchange;
        }
        bool isExchTrading = false;
        isExchTrading = NorenStores.entityStore.GetUnsubscribedClients().Contains(obj.AcctId);
        // Accounts in the unsubscribed list are sent as P, others as C.
        tmpPlcOrd.CustFirm = isExchTrading ? "P" : "C";
        tmpPlcOrd.AcctId = obj.AcctId;
        tmpPlcOrd.Product = ExchProd_Data.ConvertProduct(obj.Product, UFTDataForm.Short);
        tmpPlcOrd.OrdRemarks = txtRemarks;
        tmpPlcOrd.PriceToFill = 0;
        tmpPlcOrd.TransType = transType;
        tmpPlcOrd.OrdDuration = "DAY";
        tmpPlcOrd.OrdSrc = "UFT";
        tmpPlcOrd.UserId = NorenStores.userData.LoggedInUser;

        tmpPlcOrd.PriceType = isPriceFill == true ? "LMT" : "MKT";

        // An algo name is appended to the remarks after '_' and also sent on its own.
        if (!string.IsNullOrWhiteSpace(obj.AlgoName)) {
            tmpPlcOrd.OrdRemarks = txtRemarks + "_" + obj.AlgoName;
            tmpPlcOrd.AlgoName = obj.AlgoName;
        }

        string toolTipTitle = $"Close Grouped : {tmpPlcOrd.ExchSeg} : {tmpPlcOrd.TradingSymbol} - {tmpPlcOrd.AcctId} Remarks : {txtRemarks}";

        // Market protection is applied only to market orders with a positive value.
        if (!isPriceFill && !string.IsNullOrWhiteSpace(mktProt))
        {
            double mktProtValue = MilaBex.UFT_Convertor.GetDoubleValue(mktProt);
            if (mktProtValue > 0)
            {
                DataValidator.ApplyMarketProtection(ref tmpPlcOrd, obj?.mwItem, mktProtValue);
            }
        }
        if (isPriceFill)
        {
            long priceToFillLong = PriceConvertor.ConvertRupeesToPaisa(priceToFill, (scripInfo ?? obj.mwItem)?.ScripInfo);

            if (priceToFillLong > 0)
            {
                tmpPlcOrd.PriceToFill = MilaBex.UFT_Convertor.ConvertStringToLong(priceToFillLong.ToString());
            }
        }

        // Nothing is placed when the position has no market watch item.
        if (obj.mwItem is not null)
        {
            long freezQty = obj.mwItem.FreezQty;
            // The freeze quantity is rounded down to whole lots: 1000 with lot size 75 becomes
            // 975.
            if (freezQty % obj.mwItem.ScripInfo.LotSize != 0)
                freezQty = freezQty - (freezQty % obj.mwItem.ScripInfo.LotSize);

            freezQty = MilaBex.UFT_Convertor.GetDisplayQty(freezQty, obj.mwItem.ScripInfo);

            long displayOrderQty = MilaBex.UFT_Convertor.GetDisplayQty(qty, obj.mwItem.ScripInfo);

            ShowMLogMessage(toolTipTitle, string.Empty, LogMsgType.NoLog);

            // A freeze quantity of zero, or an order within it, goes out as one order.
            if (freezQty == 0 || displayOrderQty <= freezQty)
            {
                tmpPlcOrd.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(displayOrderQty, obj.mwItem.ScripInfo);

                NorenStores.norenBroker.PlaceNewOrder(tmpPlcOrd, 12, string.Empty, obj.mwItem.ScripInfo.InstrumentName);
            }
            else
            {
                // Larger orders go out as full freeze-sized chunks plus one remainder order:
                // display quantity 50 with freeze 24 gives 24, 24 and 2. The same params object is
                // reused, with only QtyToFill set again before each call.
                long quotient = displayOrderQty / freezQty;
                long remainder = displayOrderQty % freezQty;

                ShowMLogMessage($"Total qty {displayOrderQty} is split by freeze qty {freezQty}", string.Empty, LogMsgType.NoLog);

                for (int i = 0; i < quotient; i++)
                {
                    tmpPlcOrd.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(freezQty, obj.mwItem.ScripInfo);

                    NorenStores.norenBroker.PlaceNewOrder(tmpPlcOrd, 12, string.Empty, obj.mwItem.ScripInfo.InstrumentName);
                }

                if (remainder != 0)
                {
                    tmpPlcOrd.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(remainder, obj.mwItem.ScripInfo);

                    NorenStores.norenBroker.PlaceNewOrder(tmpPlcOrd, 12, string.Empty, obj.mwItem.ScripInfo.InstrumentName);
                }
            }
        }

    }
    public static ImageSource GetImageSource(this System.Drawing.Icon icon)
    {
        try
        {
            // A null icon or a conversion failure gives null.
            if (icon is null)
            {
                return null;
            }

            return System.Windows.Interop.Imaging
              .CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
        catch
        {
            return null;
        }
    }
    public static ImageSource GetImageSource(string path)
    {
        try
        {
            // ExtractAssociatedIcon gives the icon Windows associates with the file at path; a
            // missing file or any failure returns null.
            Icon ico = Icon.ExtractAssociatedIcon(path);
            if (ico is null)
            {
                return null;
            }

            return System.Windows.Interop.Imaging
              .CreateBitmapSourceFromHIcon(
                ico.Handle,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
        catch
        {
            return null;
        }
    }
}
