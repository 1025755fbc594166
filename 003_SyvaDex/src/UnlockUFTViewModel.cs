/*
 * Drives the lock window through commands to unlock, log out and minimize, plus read-only display
 * values taken from shared stores. Unlock reads the password from the window's password box and
 * rejects an empty one with a warning. Otherwise it sends the password with the logged-in user id
 * to the request broker, whose reply goes to the shared OnValidatePassword handler. The window
 * reads bUnlocked to decide whether it may close. A converter at the end maps an up/down indicator
 * to an icon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace SyvaDex;

public sealed class UnlockUFTViewModel : BaseWinViewModel
{
    UnlockUFT oUnlockWin;

    /// <summary>
    /// Starts false, and while it is false the window cancels every close attempt.
    /// </summary>
    public bool bUnlocked;

    /// <summary>
    /// Unlock UFT View model
    /// </summary>
    /// <param name="oUnlock"></param>
    public UnlockUFTViewModel(UnlockUFT oUnlock)
    {
        this.oUnlockWin = oUnlock;
        bUnlocked = false;

        //initialize commands
        cmdUnlock = new RelayCommand(Unlock);
        cmdLogout = new RelayCommand(OnLogout);
        cmdMinimizeApp = new RelayCommand(OnMinimize);

    }
    #region Command Section

    private RelayCommand _cmdUnlock;
    public RelayCommand cmdUnlock
    {
        get { return _cmdUnlock; }
        // Raises a change notification only when a different command is assigned; the other two
        // commands follow the same pattern.
        set
        {
            if (Equals(_cmdUnlock, value))
                return;
            _cmdUnlock = value;
            NotifyPropertyChanged(nameof(cmdUnlock));
        }
    }

    private RelayCommand _cmdLogout;
    public RelayCommand cmdLogout
    {
        get { return _cmdLogout; }
        set
        {
            if (Equals(_cmdLogout, value))
                return;
            _cmdLogout = value;
            NotifyPropertyChanged(nameof(cmdLogout));
        }
    }

    private RelayCommand _cmdMinimizeApp;
    public RelayCommand cmdMinimizeApp
    {
        get { return _cmdMinimizeApp; }
        set
        {
            if (Equals(_cmdMinimizeApp, value))
                return;
            _cmdMinimizeApp = value;
            NotifyPropertyChanged(nameof(cmdMinimizeApp));
        }
    }
    #endregion

    #region Props
    public String AppPrefix
    {
        get
        {
            // These getters forward to the login window's view model on every read. This class
            // raises no change notification for them, so bound views show the values as they were
            // when the binding evaluated.
            return NorenStores.loginWindowViewModel.AppPrefix;
        }
    }
    public String AppSufix
    {
        get
        {
            return NorenStores.loginWindowViewModel.AppSufix;
        }
    }
    public Boolean bShowAppName
    {
        get
        {
            return NorenStores.loginWindowViewModel.bShowAppName;
        }
    }
    public Boolean bShowClrAppName
    {
        get
        {
            return NorenStores.loginWindowViewModel.bShowClrAppName;
        }
    }
    public string UserId
    {
        get
        {
            return NorenStores.userData.LoggedInUser;
        }
    }

    public ImageSource appIcon
    {
        get
        {
            return NorenStores.GetAppIcon();
        }
    }

    private bool _bEnable = true;
    /// <summary>
    /// Bound to enable input. It is cleared while the validation request is sent and set again as
    /// soon as the send call returns.
    /// </summary>
    public bool bEnable
    {
        get
        {
            return _bEnable;
        }
        set
        {
            if (_bEnable == value)
                return;
            _bEnable = value;
            NotifyPropertyChanged(nameof(bEnable));
        }
    }
    #endregion



    /// <summary>
    /// Method to minimize the application
    /// </summary>
    void MinimizeApp()
    {
        // Both the lock window and the main window are minimized, so neither is left on screen.
        oUnlockWin.WindowState = WindowState.Minimized;
        ((Window)NorenStores.NorenWindows.mainWindow).WindowState = WindowState.Minimized;
    }

    void Logout()
    {
        // Passes the GOTOLOGIN exit type and an empty message to the shared exit routine.
        UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.GOTOLOGIN, string.Empty);
    }

    void Unlock()
    {
        string sPassword = oUnlockWin.itPassword.Password();
        // A null or empty password gets a warning box, and no request is sent.
        if (string.IsNullOrEmpty(sPassword))
        {
            UFT_Helper.ShowMessageBox(null, string.Empty, string.Empty, MilaBex.NorenConstants.IconType.Warning);
            return;
        }
        bEnable = false;
        // No result comes back here; the broker delivers the response to
        // NorenUFT_Handler.OnValidatePassword.
        MilaBex.ReqBroker.SendValidatePassword(new SyreVex.OnResponse(NorenStores.NorenUFT_Handler.OnValidatePassword), NorenStores.userData.LoggedInUser, sPassword);
        bEnable = true;
    }

    void OnLogout()
    {
        Logout();
    }

    void OnMinimize()
    {
        MinimizeApp();
    }
}

/// <summary>
/// Converts an up/down indicator value to its icon.
/// </summary>
public sealed class UpDownIconChooser : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only boxed int values are mapped: 0 gives no icon, 1 gives the up arrow, and any other
        // int, such as -1 or 2, gives the down arrow. Any other type gives null.
        if (value is int)
        {
            var v = (int)value;
            switch (v)
            {
                case 0:
                    return null;
                case 1:
                    return UFTConstants.UpArrowIcon;
                default:
                    return UFTConstants.DownArrowIcon;
            }
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Conversion works one way only, so this converter fits only bindings that never write
        // back.
        throw new NotSupportedException();
    }
}
