/*
 * Code-behind for a lock window that keeps the app blocked until a password is accepted. It builds
 * its view model, binds it, and prepares the password box and title. Once loaded, it turns on
 * blur-behind through a native call, and it refuses to close until the view model's unlock flag is
 * set.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using SyvaDex.UTF_Helper;

namespace SyvaDex;

public sealed partial class UnlockUFT : Window
{
    public UnlockUFTViewModel oViewModel;

    /// <summary>
    /// Unlock UFT Window
    /// </summary>
    public UnlockUFT()
    {
        InitializeComponent();

        // The view model keeps this window so it can read the password box and minimize it, so it
        // is created after InitializeComponent has built the controls.
        oViewModel = new UnlockUFTViewModel(this);
        _ = new WindowResizer(this, null);

        DataContext = oViewModel;

        itPassword.SetWaterMark(string.Empty, string.Empty, 20);
        UFT_Helper.SetTitle(UFTConfig.AppTitle, txtTitle);
    }
    #region Fonts blur
    [DllImport("user32.dll")]
    internal static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

    /// <summary>
    /// Copies the accent struct into unmanaged memory and passes its pointer inside the attribute
    /// data; the memory is freed right after the call returns.
    /// </summary>
    internal void EnableBlur()
    {
        var windowHelper = new WindowInteropHelper(this);
        var accent = new AccentPolicy
        {
            AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND,
        };

        var accentStructSize = Marshal.SizeOf(accent);
        var accentPtr = Marshal.AllocHGlobal(accentStructSize);
        Marshal.StructureToPtr(accent, accentPtr, false);

        var data = new WindowCompositionAttributeData
        {
            Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY,
            SizeOfData = accentStructSize,
            Data = accentPtr,
        };

        SetWindowCompositionAttribute(windowHelper.Handle, ref data);
        Marshal.FreeHGlobal(accentPtr);
    }
    #endregion

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // The window handle exists only once the native window has been created, which is why blur
        // is turned on from Loaded rather than from the constructor.
        EnableBlur();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (!oViewModel.bUnlocked)
        {
            // Cancelling keeps the lock screen open, so the window can close only after bUnlocked
            // becomes true.
            e.Cancel = true;
        }
    }
    internal void ResetPassword()
    {
        itPassword.Clear();
        itPassword.InputFocus();
    }
}
