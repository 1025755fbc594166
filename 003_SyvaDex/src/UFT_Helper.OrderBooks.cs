using System.Windows;

namespace SyvaDex;

public static partial class UFT_Helper
{
    /// <summary>Gives the focus back to the main window after a book's action (its cancel, ...).</summary>
    public static void RestoreFocus()
    {
        App.MainWindow?.Activate();
    }

    /// <summary>
    /// After a book's cancel requests went out: the "cancel request sent" notice, when order
    /// notifications are shown (as the leg order book tells it).
    /// </summary>
    public static void CancelToastMsg()
    {
        if (SyvaDex.UFT_Stores.OrdersStore.ShowToasts)
            NotifyManager.NotifyLog("Order Cancel request sent..", false);
    }

    /// <summary>Shows a message in the main window's status bar (the window and source are not used).</summary>
    public static void UpdateStatus(Window owner, string source, string message, MilaBex.NorenConstants.IconType iconType)
    {
        NorenStores.statusBarViewModel.statusText = message;
    }

    /// <summary>
    /// True when the window opened under the keyword (UFT_GCommands.OpenWindow) is open and shown (the
    /// slice order window asks it of the chart).
    /// </summary>
    public static bool IsBasketWindowOpen(string winKeyWord)
    {
        return !string.IsNullOrEmpty(winKeyWord)
            && NorenStores.NorenWindows.windowObjects.TryGetValue(winKeyWord, out object window)
            && window is Window shown && shown.IsVisible;
    }
}
