/*
 * Declares native-layout structs and enums for window geometry: a point, a rectangle given by its
 * four edges, MINMAXINFO built from five points, monitor lookup options and dock positions.
 */
using System;
using System.Windows.Interop;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SyvaDex.UTF_Helper
{
    #region Typedef structs

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            this.X = x;

            this.Y = y;
        }
    }

    /// <summary>
    /// Field order must stay as declared, since sequential layout maps each POINT to its native
    /// position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    /// <summary>
    /// MONITOR_DEFAULTTONULL is 0, so HasFlag always reports it present; compare these values for
    /// equality instead.
    /// </summary>
    [Flags]
    internal enum MonitorOptions : uint
    {
        MONITOR_DEFAULTTONULL = 0x00000000,
        MONITOR_DEFAULTTOPRIMARY = 0x00000001,
        MONITOR_DEFAULTTONEAREST = 0x00000002
    }
    #endregion

    public enum WindowDockPosition
    {
        Undocked = 0,
        Left = 1,
        Right = 2,
    }

    /// <summary>
    /// Holds edges rather than size; the width is Right minus Left, so 100 and 300 give 200.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rectangle
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rectangle(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
