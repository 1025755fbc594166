using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace SyvaDex.UTF_Helper
{
    /// <summary>
    /// Keeps a window drawn without the system frame inside the work area of its monitor when it
    /// is maximized, so it does not cover the taskbar or spill onto the next screen. The windows
    /// create one right after InitializeComponent and drop the instance; the hook lives as long as
    /// the window.
    /// </summary>
    public sealed class WindowResizer
    {
        private const int WM_GETMINMAXINFO = 0x0024;

        private readonly Window window;

        /// <summary>
        /// layoutRoot is the window's outer layout element as the callers pass it (it may be
        /// null); fitting the maximized window needs only the window itself.
        /// </summary>
        public WindowResizer(Window window, FrameworkElement layoutRoot)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));

            // The window handle exists only from SourceInitialized on; a window whose handle is
            // already there is hooked at once.
            if (new WindowInteropHelper(window).Handle != IntPtr.Zero)
                Hook();
            else
                window.SourceInitialized += (_, _) => Hook();
        }

        private void Hook()
        {
            var handle = new WindowInteropHelper(window).Handle;
            HwndSource.FromHwnd(handle)?.AddHook(WndProc);
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_GETMINMAXINFO)
            {
                // Not marked handled: the window goes on with the adjusted values.
                FitToWorkArea(hwnd, lParam);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Sets the maximized position and size (device pixels, relative to the monitor) to the
        /// monitor's work area. A window with no monitor keeps the system values.
        /// </summary>
        private static void FitToWorkArea(IntPtr hwnd, IntPtr lParam)
        {
            IntPtr monitor = MonitorFromWindow(hwnd, (uint)MonitorOptions.MONITOR_DEFAULTTONEAREST);
            if (monitor == IntPtr.Zero)
                return;

            var info = new MonitorInfo { cbSize = Marshal.SizeOf<MonitorInfo>() };
            if (!GetMonitorInfo(monitor, ref info))
                return;

            var mmi = Marshal.PtrToStructure<MINMAXINFO>(lParam);
            mmi.ptMaxPosition.X = info.rcWork.Left - info.rcMonitor.Left;
            mmi.ptMaxPosition.Y = info.rcWork.Top - info.rcMonitor.Top;
            mmi.ptMaxSize.X = info.rcWork.Right - info.rcWork.Left;
            mmi.ptMaxSize.Y = info.rcWork.Bottom - info.rcWork.Top;
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MonitorInfo
        {
            public int cbSize;
            public Rectangle rcMonitor;
            public Rectangle rcWork;
            public int dwFlags;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint flags);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(IntPtr monitor, ref MonitorInfo info);
    }
}
