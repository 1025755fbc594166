/*
 * Declares the enums and sequentially laid-out structs used to pass a window accent setting to
 * native code. An AccentPolicy holds the accent state, flags, colour and animation id.
 * WindowCompositionAttributeData names the attribute and carries a pointer to that data along with
 * its size.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    /// <summary>
    /// Numeric values are passed straight to native code, so they must not be renumbered; note
    /// ACCENT_DISABLED is 0.
    /// </summary>
    internal enum AccentState
    {
        ACCENT_DISABLED = 0,
        ACCENT_ENABLE_GRADIENT = 1,
        ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
        ACCENT_ENABLE_BLURBEHIND = 3,
        ACCENT_INVALID_STATE = 4
    }

    enum WindowCompositionAttribute
    {
        WCA_ACCENT_POLICY = 19
    }

    /// <summary>
    /// Sequential layout keeps the declared field order, so native code finds Attribute, Data and
    /// SizeOfData at the offsets it expects; SizeOfData must match the byte size of the buffer Data
    /// points to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WindowCompositionAttributeData
    {
        public WindowCompositionAttribute Attribute;
        public IntPtr Data;
        public int SizeOfData;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct AccentPolicy
    {
        public AccentState AccentState;
        public int AccentFlags;
        public int GradientColor;
        public int AnimationId;
    }
}
