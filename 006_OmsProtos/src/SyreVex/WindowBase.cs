using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace SyreVex
{
    /// <summary>
    /// Base of the terminal's and the plug-ins' pop-up windows. The host opens one through
    /// IUFTActions.InvokeWindow: BeforeInvokeWindow decides whether it opens, OnShowWindow gets
    /// the caller's arguments, WindowClosing runs when it is closed. The grids a window registers
    /// with LayoutManager get their saved layout back when it loads and are saved when it closes;
    /// its position is saved with the others by SaveOpenWindowLocData and put back when it opens
    /// again. Closing a window hides it for the next open.
    /// </summary>
    public class WindowBase : Window
    {
        /// <summary>
        /// Windows the host holds back to show later (undocked layout mode).
        /// </summary>
        public static List<WindowBase> activeWin = new List<WindowBase>();

        /// <summary>
        /// The windows open now.
        /// </summary>
        private static readonly List<WindowBase> openWindows = new List<WindowBase>();

        /// <summary>
        /// The windows ShowHideWindows(true) hid, to show again on ShowHideWindows(false).
        /// </summary>
        private static readonly List<WindowBase> hiddenWindows = new List<WindowBase>();

        private const string LocationKeyPrefix = "WINLOC_";

        private PopupWinGridLayoutManager layoutManager;

        /// <summary>
        /// Set while a backup layout file is to be restored instead of the saved layout.
        /// </summary>
        protected bool bSkipRestore;

        public WindowBase()
        {
            Loaded += WindowBase_Loaded;
            Closing += WindowBase_Closing;
            Closed += WindowBase_Closed;
        }

        /// <summary>
        /// The window's grids, saved under the window's type name.
        /// </summary>
        protected PopupWinGridLayoutManager LayoutManager
            => layoutManager ??= new PopupWinGridLayoutManager(GetType().Name);

        /// <summary>
        /// False keeps the window from opening.
        /// </summary>
        public virtual bool BeforeInvokeWindow(object[] args)
        {
            return true;
        }

        public virtual void OnShowWindow(object[] args)
        {
        }

        public virtual void WindowClosing()
        {
        }

        /// <summary>
        /// Saves a window position under key in the host's settings.
        /// </summary>
        public static void SaveWindowPoints(string key, double top, double left)
        {
            if (string.IsNullOrEmpty(key) || double.IsNaN(top) || double.IsNaN(left))
                return;
            string value = top.ToString(CultureInfo.InvariantCulture) + "|" + left.ToString(CultureInfo.InvariantCulture);
            NorenControlsStore.UFT_Actions?.NPlug_SaveSettings(key, value, string.Empty);
        }

        /// <summary>
        /// Moves the window to the position saved under key; with none saved, or one that lies off
        /// every screen, the window stays where it is.
        /// </summary>
        public static void RestoreWindowLocation(Window window, string key)
        {
            if (window == null || string.IsNullOrEmpty(key) || NorenControlsStore.UFT_Actions == null)
                return;
            string value = NorenControlsStore.UFT_Actions.NPlug_GetSettings(key, string.Empty);
            string[] parts = value?.Split('|');
            if (parts == null || parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double top)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double left))
                return;
            if (left < SystemParameters.VirtualScreenLeft || top < SystemParameters.VirtualScreenTop
                || left > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - 20
                || top > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - 20)
                return;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Top = top;
            window.Left = left;
        }

        /// <summary>
        /// Saves the position of every open window (each under its type name).
        /// </summary>
        public static void SaveOpenWindowLocData()
        {
            foreach (WindowBase window in openWindows.ToList())
            {
                if (window.IsVisible && window.WindowState == WindowState.Normal)
                    SaveWindowPoints(LocationKeyPrefix + window.GetType().Name, window.Top, window.Left);
            }
        }

        /// <summary>
        /// hide true hides every visible window (while the terminal is locked or hidden); false
        /// shows those again.
        /// </summary>
        public static void ShowHideWindows(bool hide)
        {
            if (hide)
            {
                foreach (WindowBase window in openWindows.Where(w => w.IsVisible).ToList())
                {
                    hiddenWindows.Add(window);
                    window.Hide();
                }
                return;
            }
            foreach (WindowBase window in hiddenWindows.ToList())
            {
                if (openWindows.Contains(window))
                    window.Show();
            }
            hiddenWindows.Clear();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (!openWindows.Contains(this))
                openWindows.Add(this);
            RestoreWindowLocation(this, LocationKeyPrefix + GetType().Name);
        }

        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (layoutManager != null && layoutManager.bWinLayoutRestore && !bSkipRestore)
                layoutManager.RestoreLayout();
        }

        /// <summary>
        /// The host keeps its windows and opens them again, so closing one only hides it, unless
        /// the main window is gone (the terminal is closing).
        /// </summary>
        private void WindowBase_Closing(object sender, CancelEventArgs e)
        {
            if (e.Cancel)
                return;
            if (layoutManager != null && layoutManager.bWinLayoutRestore)
                layoutManager.SaveLayoutOnClose();
            SaveWindowPoints(LocationKeyPrefix + GetType().Name, Top, Left);
            WindowClosing();
            Window main = Application.Current?.MainWindow;
            if (main != null && main != this && main.IsLoaded)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void WindowBase_Closed(object sender, EventArgs e)
        {
            openWindows.Remove(this);
            hiddenWindows.Remove(this);
            activeWin.Remove(this);
        }
    }
}
