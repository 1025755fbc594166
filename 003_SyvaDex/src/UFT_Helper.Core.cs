using System;
using System.Security.Cryptography;
using System.Text;
using static MilaBex.NorenConstants;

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
}
