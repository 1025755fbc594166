using System;
using System.Globalization;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex;

/// <summary>
/// The members of UFT_Helper that the callers use and no other part declares.
/// </summary>
public static partial class UFT_Helper
{
    // Captions and texts of the message boxes and log lines below. The code does not give their
    // wording: the member's name stands in for it, as the hidden-string stand-in does for an id.
    public const string Cancel_Algo_Title = nameof(Cancel_Algo_Title);
    public const string Cancel_BLU_Title = nameof(Cancel_BLU_Title);
    public const string CheckForSelection = nameof(CheckForSelection);
    public const string AskingUserToSelectClientMsg = nameof(AskingUserToSelectClientMsg);
    public const string ERRORSTR_CLIENTNOTCONNECTED = nameof(ERRORSTR_CLIENTNOTCONNECTED);
    public const string ERRORSTR_EXCEPTIONGETTINGCONNECTIONINFO = nameof(ERRORSTR_EXCEPTIONGETTINGCONNECTIONINFO);
    public const string ERRORSTR_SCRIPNOTAVAILABLE = nameof(ERRORSTR_SCRIPNOTAVAILABLE);
    public const string ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE = nameof(ERRORSTR_SCRIPNOTAVAILABLENOEXCHANGE);
    public const string STR_MSG_NEWS_ENDED = nameof(STR_MSG_NEWS_ENDED);
    public const string STR_MSG_NEWSNOTIFIY_ENDED = nameof(STR_MSG_NEWSNOTIFIY_ENDED);
    public const string STR_MSG_NEWSNOTIFIY_FAILED = nameof(STR_MSG_NEWSNOTIFIY_FAILED);
    public const string STR_MSG_REFRESHNEWSSTATUS_ENDED = nameof(STR_MSG_REFRESHNEWSSTATUS_ENDED);

    /// <summary>
    /// The name of the property a plug-in's class gives its role key under (read by reflection).
    /// </summary>
    public const string UFT_RoleId = nameof(UFT_RoleId);

    /// <summary>
    /// Whether order confirmations are shown (the user's setting, loaded with the user's data).
    /// </summary>
    public static bool ShowOrderConfirmation;

    /// <summary>
    /// Characters that a pasted client code may not hold: all but letters and digits, as
    /// ValidateClientCode accepts them.
    /// </summary>
    public const string InvalidCharsPattern = @"[^a-zA-Z0-9]";

    /// <summary>Captions of the algo book (names of the obfuscated build).</summary>
    public static class anqy
    {
        public const string afal = nameof(afal);
        public const string akim = nameof(akim);
        public const string anaj = nameof(anaj);
        public const string anan = nameof(anan);
    }

    /// <summary>Texts of the algo book's prompts and log lines (names of the obfuscated build).</summary>
    public static class antv
    {
        public const string akii = nameof(akii);
        public const string akij = nameof(akij);
        public const string akio = nameof(akio);
        public const string akkl = nameof(akkl);
        public const string akkm = nameof(akkm);
        public const string akkr = nameof(akkr);
        public const string akkt = nameof(akkt);
        public const string akku = nameof(akku);
        public const string akle = nameof(akle);
        public const string aklf = nameof(aklf);
        public const string akli = nameof(akli);
        public const string aklk = nameof(aklk);
        public const string akll = nameof(akll);
        public const string akln = nameof(akln);
        public const string akmc = nameof(akmc);
        public const string akmf = nameof(akmf);
        public const string akmh = nameof(akmh);
        public const string akre = nameof(akre);
        public const string akri = nameof(akri);
    }

    /// <summary>Algo names the algo book tells apart (names of the obfuscated build).</summary>
    public static class aojz
    {
        public const string akqp = nameof(akqp);
    }

    /// <summary>
    /// A message box with an OK button and no icon, centred on its owner.
    /// </summary>
    public static int ShowMessageBox(Window owner, string title, string body)
    {
        return ShowMessageBox(owner, title, body, MsgBoxButtons.OK, IconType.None, true);
    }

    /// <summary>
    /// A message box with the application's caption, an OK button and no icon.
    /// </summary>
    public static int ShowMessageBox(string body)
    {
        return ShowMessageBox(null, MessageCaption, body, MsgBoxButtons.OK, IconType.None, true);
    }

    /// <summary>
    /// Asks the user a yes/no question in a message box with the application's caption; true on yes.
    /// </summary>
    public static bool UserConfirmation(string question)
    {
        return ShowMessageBox(null, MessageCaption, question, MsgBoxButtons.YesNo, IconType.Question, true) == 1;
    }

    /// <summary>
    /// A message box with the given buttons, centred on its owner; the result as ShowMessageBox
    /// gives it (1 when the user confirms).
    /// </summary>
    public static int ShowMessageBox(Window owner, string title, string body, MsgBoxButtons buttons, IconType iconType)
    {
        return ShowMessageBox(owner, title, body, buttons, iconType, true);
    }

    /// <summary>
    /// Whether the item (an action or an account) is among the logged-in user's restrictions.
    /// </summary>
    public static bool IsRestricted(string item)
    {
        return !string.IsNullOrEmpty(item) && NorenStores.userData.RestrictedItems != null && NorenStores.userData.RestrictedItems.Contains(item);
    }

    /// <summary>
    /// Shows the title in the window's title text.
    /// </summary>
    public static void SetTitle(string title, System.Windows.Controls.TextBlock target)
    {
        if (target is not null)
        {
            target.Text = title ?? string.Empty;
        }
    }

    /// <summary>
    /// Hides the login window's progress indicator again (a failed login).
    /// </summary>
    public static void UFT_ResetLoginProgress()
    {
        NorenStores.loginWindowViewModel.ShowLoaderCtrl = Visibility.Hidden;
        NorenStores.loginWindowViewModel.loadText = string.Empty;
    }

    /// <summary>
    /// Closes the change-password window once the server has accepted the new password.
    /// </summary>
    public static void UFT_CloseChangePwdPopup()
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            NorenStores.NorenWindows.changePasswordWin?.Close();
            NorenStores.NorenWindows.changePasswordWin = null;
        });
    }

    /// <summary>
    /// The User-Agent the program's HTTP requests carry: its name and version.
    /// </summary>
    public static string GetUserAgent()
    {
        Version version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version
                          ?? typeof(UFT_Helper).Assembly.GetName().Version;
        return UFTConstants.APP_NAME + "/" + (version?.ToString() ?? "0.0");
    }

    /// <summary>
    /// A log line shown as a pop-up in the log messages' pop-up category (the notifications ask for it).
    /// </summary>
    public static void ShowPopUpMessage(string body, string title, LogMsgType msgType)
    {
        IconType iconType = msgType switch
        {
            LogMsgType.Error or LogMsgType.ERROR or LogMsgType.error => IconType.Error,
            LogMsgType.Warning or LogMsgType.WARNING => IconType.Warning,
            _ => IconType.Information
        };
        ShowPopUpMessage(null, MultiPopUpCategory.Logs, string.IsNullOrEmpty(title) ? body : title + " : " + body, iconType);
    }

    /// <summary>
    /// A message box given with WPF's button and image kinds, shown as the program's own message
    /// box (Information, Warning, Error and Question map to the icons of the same name).
    /// </summary>
    public static int ShowMessageBox(Window owner, string title, string body, MessageBoxButton buttons, MessageBoxImage image)
    {
        MsgBoxButtons msgBoxButtons = buttons switch
        {
            MessageBoxButton.OKCancel => MsgBoxButtons.OKCancel,
            MessageBoxButton.YesNo => MsgBoxButtons.YesNo,
            MessageBoxButton.YesNoCancel => MsgBoxButtons.YesNoCancel,
            _ => MsgBoxButtons.OK
        };
        IconType iconType = image switch
        {
            MessageBoxImage.Information => IconType.Information,
            MessageBoxImage.Warning => IconType.Warning,
            MessageBoxImage.Error => IconType.Error,
            MessageBoxImage.Question => IconType.Question,
            _ => IconType.None
        };
        return ShowMessageBox(owner, title, body, msgBoxButtons, iconType, true);
    }

    /// <summary>
    /// The application resource of that key (brushes, styles ...); null when there is none.
    /// </summary>
    public static object StaticResourceFind(string key)
    {
        return Application.Current?.TryFindResource(key);
    }

    /// <summary>
    /// Whether a yes/no entry of the configuration file is set (read as UFTConfig reads its own flags).
    /// </summary>
    public static bool ConfigBoolValue(string key)
    {
        string value = UFTConfig.GetConfigValue(key);
        return !string.IsNullOrWhiteSpace(value) && GeneralConvertor.GetBoolValue(value.Trim());
    }

    /// <summary>
    /// A yes/no setting of the user's settings store; false when it was never set.
    /// </summary>
    public static bool GetSettingValue(string key)
    {
        return NorenStores.settingsStore.GetValue(key, false);
    }

    /// <summary>
    /// A price rounded to the scrip's number of decimals (PreciPoints), as the order forms show
    /// bid and ask.
    /// </summary>
    public static double GetPriceAsDouble(double price, int precision)
    {
        return Math.Round(price, Math.Clamp(precision, 0, 15), MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// The same for a price held as an object (a number or its text); 0 when it is neither.
    /// </summary>
    public static double GetPriceAsDouble(object price, int precision)
    {
        double value;
        switch (price)
        {
            case null:
                return 0;
            case IConvertible convertible when price is not string:
                value = convertible.ToDouble(CultureInfo.InvariantCulture);
                break;
            default:
                if (!double.TryParse(price.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return 0;
                break;
        }
        return GetPriceAsDouble(value, precision);
    }

    /// <summary>
    /// Tells the user that an order was sent from an order window: a log line, and a toast unless
    /// silent or toasts are off. Always true.
    /// </summary>
    public static bool ShowOrderMessage(string transType, string symbol, string qty, string price, bool isSilent = false)
    {
        // Only "B" and "BUY" are buys; any other code is shown as SELL.
        string side = transType == TransType.Buy.GetDescription() || transType == UFTConstants.TBUY ? UFTConstants.TBUY : UFTConstants.TSELL;
        string text = "Order : " + side + " " + symbol + " " + qty + "*@" + price;
        ShowLogMessage(text, string.Empty, LogMsgType.Info);
        if (!isSilent && OrdersStore.ShowToasts) {
            NotifyManager.NotifyLog(text, false);
        }
        return true;
    }

    /// <summary>
    /// Logs a basket line or sub-line that the BLU server sent, with what happened to it
    /// (obfuscated build's name; the readable book rows go through LogBasketUpdate).
    /// </summary>
    public static void acmb(OmsProtos.BasketOrderParams item, string action)
    {
        if (item is null)
            return;

        if (NorenStores.AppStatus == AppStatus.LoggedOut || NorenStores.AppStatus == AppStatus.Init)
            return;

        _logBuilder.Clear();
        if (!string.IsNullOrEmpty(action))
        {
            _logBuilder.Append(action).Append(" - ");
        }
        _logBuilder.Append("Basket").Append(": ").Append(item.BasketOrderId)
            .Append(", Line: ").Append(item.LineOrderId)
            .Append(", SubLine: ").Append(item.SubLineOrderId).Append(", ")
            .Append(item.ExchSeg).Append(", ")
            .Append("Txn : ").Append(item.TransType).Append(", ").Append(item.TradingSymbol).Append(", ")
            .Append(item.QtyToFill).Append('@').Append(item.PriceToFill)
            .Append(", Status : ").Append(item.BasketStatus);
        bool isBuy = item.TransType == TransType.Buy.GetDescription() || item.TransType == UFTConstants.TBUY;
        ShowMLogMessage(_logBuilder.ToString(), "BluBook", isBuy ? LogMsgType.BasketBuy : LogMsgType.BasketSell);
    }

    /// <summary>
    /// Logs a basket line or sub-line that the BLU server sent.
    /// </summary>
    public static void acmb(OmsProtos.BasketOrderParams item)
    {
        acmb(item, string.Empty);
    }
}
