using System.Windows;

namespace SyvaDex;

public sealed partial class HolderWindow
{
    /// <summary>
    /// Keeps the floating host above other windows, also while it is not active.
    /// </summary>
    public bool bIsAlwaysTopMost
    {
        get => Topmost;
        set => Topmost = value;
    }

    /// <summary>
    /// Makes the host a tool window of the main window: owned by it (minimized and closed with it)
    /// and kept out of the task bar. One built at start-up (the spot rates', with the view models)
    /// has no owner: the main window is not shown yet, and WPF refuses an owner that never was.
    /// </summary>
    public void SetupWindow()
    {
        if (Owner == null && NorenStores.NorenWindows.mainWindow?.IsLoaded == true)
            Owner = NorenStores.NorenWindows.mainWindow;
        ShowInTaskbar = false;
    }
}
