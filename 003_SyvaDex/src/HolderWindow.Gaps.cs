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
    /// and kept out of the task bar.
    /// </summary>
    public void SetupWindow()
    {
        if (Owner == null && Application.Current?.MainWindow != null && Application.Current.MainWindow != this)
            Owner = Application.Current.MainWindow;
        ShowInTaskbar = false;
    }
}
