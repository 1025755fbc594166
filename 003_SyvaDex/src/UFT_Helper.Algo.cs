using System.Configuration;

namespace SyvaDex;

// Members of UFT_Helper the algo order entries and the BLU windows use and no other part declares.
public static partial class UFT_Helper
{
    /// <summary>
    /// A yes/no entry of the application settings (app.config's appSettings, as ApiChartDayURL is
    /// read); false when it is missing or not a yes.
    /// </summary>
    public static bool FindBoolAppSetting(string key)
    {
        string value = ConfigurationManager.AppSettings[key];
        return !string.IsNullOrWhiteSpace(value) && GeneralConvertor.GetBoolValue(value.Trim());
    }

    /// <summary>A message box (ShowMessageBox) of another build's name; the result as ShowMessageBox gives it.</summary>
    public static int CommonMsgBoxDisplay(System.Windows.Window owner, string title, string body, MilaBex.NorenConstants.IconType iconType)
    {
        return ShowMessageBox(owner, title, body, iconType);
    }

    /// <summary>The same with buttons (1: the first, OK); a rich box is shown centred, as ShowMessageBox's isCenter.</summary>
    public static int CommonMsgBoxDisplay(System.Windows.Window owner, string title, string body, MilaBex.NorenConstants.MsgBoxButtons buttons,
        MilaBex.NorenConstants.IconType iconType, bool isRichBox)
    {
        return ShowMessageBox(owner, title, body, buttons, iconType, isRichBox);
    }

    /// <summary>A line for the log (the log window and file).</summary>
    public static void SaveLogFileMessage(string message)
    {
        ShowLogMessage(message, string.Empty, MilaBex.NorenConstants.LogMsgType.Log);
    }

    /// <summary>
    /// Whether the BLU store holds more than one line row (a line and its under-lines): the
    /// delegate-to-algo dialog then takes selected parent lines together with their under-lines.
    /// </summary>
    public static bool IsMoreThanOneRecord()
    {
        return NorenStores.bluStore?.NotMultiLU_Line?.Count > 1;
    }
}

