using System;
using System.Security.Cryptography;
using System.Text;
using static MilaBex.NorenConstants;
using SyreVex;

namespace SyvaDex;

public static partial class UFT_Helper
{
    /// <summary>
    /// Writes the exception to the log window and, in debug mode, shows it.
    /// </summary>
    public static void LogException(Exception ex)
    {
        if (ex is null)
        {
            return;
        }
        ShowLogMessage(ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace, string.Empty, LogMsgType.Exception);
        ShowDebugMessage(ex);
    }

    /// <summary>
    /// A short id of the text that stays the same from run to run (the first 16 hex digits of its
    /// SHA-256), e.g. to name per-installation handles from the executable's path.
    /// </summary>
    public static string GetID(string text)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
        return Convert.ToHexString(hash, 0, 8);
    }

    /// <summary>
    /// The API layer's log lines (NorenUtils log callback).
    /// </summary>
    public static void PutLog(string msg, string src, LogMsgType type)
    {
        ShowLogMessage(msg, src, type);
    }

    /// <summary>
    /// The API layer's message boxes (NorenUtils callback).
    /// </summary>
    public static void PopMsgBox(string title, string msg, IconType icon)
    {
        ShowMessageBox(null, title, msg, MsgBoxButtons.OK, icon, true);
    }

    /// <summary>
    /// The API layer's questions (NorenUtils callback): true when the user confirms.
    /// </summary>
    public static bool PopMsgDlg(string title, string msg, MsgBoxButtons buttons, IconType icon)
    {
        return ShowMessageBox(null, title, msg, buttons, icon, true) == 1;
    }

    /// <summary>
    /// The API layer's notifications (NorenUtils callback).
    /// </summary>
    public static void ShowNotify(string msg, NotifyType type)
    {
        ShowNotifyWindow(msg, type);
    }

    /// <summary>
    /// Whether an action may be done on the account (NorenUtils callback): not on the accounts
    /// that the user's restrictions name.
    /// </summary>
    public static bool IsActionAlwdOnAccId(string accId, string action)
    {
        return string.IsNullOrEmpty(accId) || !NorenStores.userData.RestrictedItems.Contains(accId);
    }

    /// <summary>
    /// Now, as Unix seconds.
    /// </summary>
    public static ulong NowAsULong()
    {
        return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// The caption of the program's message boxes: the application's name.
    /// </summary>
    public static string MessageCaption => UFTConstants.APP_NAME;

    /// <summary>
    /// A message box with an OK button, centred on its owner.
    /// </summary>
    public static int ShowMessageBox(System.Windows.Window owner, string title, string body, IconType iconType)
    {
        return ShowMessageBox(owner, title, body, MsgBoxButtons.OK, iconType, true);
    }

    /// <summary>
    /// A frozen brush from a colour name or #hex value; null for an id that is neither.
    /// </summary>
    public static System.Windows.Media.Brush GetBrushFromID(string id)
    {
        try
        {
            var brush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromInvariantString(id);
            brush?.Freeze();
            return brush;
        }
        catch (FormatException)
        {
            return null;
        }
    }

    /// <summary>
    /// The image in the file of that name beside the executable; null when the file is missing or is
    /// not in a format WPF can decode.
    /// </summary>
    public static System.Windows.Media.ImageSource GetImageSourceFormSVG(string fileName)
    {
        try
        {
            string path = System.IO.Path.Combine(UFTConstants.APP_BASEPATH, fileName ?? string.Empty);
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(path, UriKind.Absolute));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Whether the logged-in user's role holds this item (a feature, module, plug-in role or
    /// segment), as the role-info reply after login gave them.
    /// </summary>
    public static bool IsRoleEnabled(string roleKey)
    {
        return !string.IsNullOrEmpty(roleKey) && NorenStores.userData.EnabledSegSet != null && NorenStores.userData.EnabledSegSet.Contains(roleKey);
    }

    /// <summary>
    /// Hides the popup and docked windows before a restart; the main window is hidden by the
    /// caller. Their places were already saved with the settings.
    /// </summary>
    public static void ResetWindowStates()
    {
        WindowBase.ShowHideWindows(true);
        UFT_DockWindow.ShowHideWindows(true);
    }
}
