using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Layout.Core;

namespace SyreVex
{
    /// <summary>
    /// Base of the dockable panels of the terminal and the plug-ins. The host docks one and calls
    /// BeforeInvokeDockWindow / OnInvokeDockWindow with the caller's arguments; OnDockWindowClose
    /// runs when the panel closes. OnMainWinLoadedComplete and OnLayoutRestored tell every open
    /// panel that the main window finished loading and that the saved workspace was put back.
    /// </summary>
    public class UFT_DockWindow : LayoutPanel
    {
        public static class Constants
        {
            public const string MasterPositionsLbl = "Master Positions";
        }

        private static readonly List<UFT_DockWindow> openPanels = new List<UFT_DockWindow>();
        private static readonly List<UFT_DockWindow> hiddenPanels = new List<UFT_DockWindow>();
        private static Func<UFT_DockWindow, bool> onDestroy;

        public UFT_DockWindow()
        {
            openPanels.Add(this);
            PreviewKeyDown += UFT_DockWindow_PreviewKeyDown;
        }

        /// <summary>
        /// The caption the host shows for the panel and keys it by in the workspace.
        /// </summary>
        public string WinCaption { get; set; }

        /// <summary>
        /// The name the host saves the panel's settings under.
        /// </summary>
        public string InstanceName { get; set; }

        /// <summary>
        /// Where the host docks the panel when it first opens.
        /// </summary>
        public DockType DefaultDockType { get; set; } = DockType.Fill;

        public double TabCaptionWidth { get; set; }

        /// <summary>
        /// What the workspace saves with the panel to open it again the same way.
        /// </summary>
        public string ModeInfo { get; set; }

        /// <summary>
        /// The panel may be open more than once (each with its own ModeInfo).
        /// </summary>
        public bool IsMultiInstance { get; set; }

        /// <summary>
        /// The panel's height when docked at the top or bottom.
        /// </summary>
        public GridLength ItemHeight { get; set; } = GridLength.Auto;

        /// <summary>
        /// True when the panel was placed in the workspace's docked mode (false: floating).
        /// </summary>
        public bool bDockType;

        /// <summary>
        /// A panel the saved workspace layout must not bring back.
        /// </summary>
        public bool bDontRestore;

        /// <summary>
        /// Escape closes the panel.
        /// </summary>
        public bool CloseOnEsc { get; set; }

        /// <summary>
        /// The host's way to remove a closed panel from its workspace.
        /// </summary>
        public static void SetOnDestroyCallBack(Func<UFT_DockWindow, bool> callback)
        {
            onDestroy = callback;
        }

        /// <summary>
        /// Tells every open panel that the main window has finished loading.
        /// </summary>
        public static void NotifyMainWinRestored()
        {
            foreach (UFT_DockWindow panel in openPanels.ToList())
                panel.OnMainWinLoadedComplete();
        }

        /// <summary>
        /// hide true hides the floating panels (while the terminal is locked or hidden); false
        /// shows those again.
        /// </summary>
        public static void ShowHideWindows(bool hide)
        {
            if (hide)
            {
                foreach (UFT_DockWindow panel in openPanels.Where(p => p.IsFloating && p.Visibility == Visibility.Visible).ToList())
                {
                    hiddenPanels.Add(panel);
                    panel.Visibility = Visibility.Collapsed;
                }
                return;
            }
            foreach (UFT_DockWindow panel in hiddenPanels)
                panel.Visibility = Visibility.Visible;
            hiddenPanels.Clear();
        }

        /// <summary>
        /// False keeps the panel from opening.
        /// </summary>
        public virtual bool BeforeInvokeDockWindow(object[] args)
        {
            return true;
        }

        public virtual void OnInvokeDockWindow(object[] args)
        {
        }

        public virtual void OnDockWindowClose()
        {
        }

        public virtual void OnMainWinLoadedComplete()
        {
        }

        public virtual void OnLayoutRestored()
        {
        }

        /// <summary>
        /// The icon of the plug-in that shows this panel, or null when it has none.
        /// </summary>
        public virtual BitmapImage GetPluginIcon()
        {
            return null;
        }

        /// <summary>
        /// Closes the panel: the host removes it from its workspace (which closes it), or, with no
        /// host, it is closed here.
        /// </summary>
        private void CloseDockWindow()
        {
            if (onDestroy != null && onDestroy(this))
            {
                openPanels.Remove(this);
                return;
            }
            CancelEventArgs e = new CancelEventArgs();
            OnClosing(e);
            if (!e.Cancel)
                DockItemState = DevExpress.Xpf.Docking.DockItemState.Closed;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
                OnDockWindowClose();
        }

        private void UFT_DockWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (CloseOnEsc && e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseDockWindow();
            }
        }
    }
}
