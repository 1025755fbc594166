/*
 * Holds the status bar's bindable state: message text and brush, color customization, the index of
 * the log entry currently shown, and connection indicator values. Property setters raise
 * PropertyChanged only when the value changes. SetIndicator writes the connection fields directly,
 * without notification. The show-only-orders flag is copied to LogsViewModel's static flag
 * whenever it changes, and the command saves it to the settings store.
 */
using NorenBluApi;
using SyreVex;
using System;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex.UFT_Windows
{
    public sealed class StatusBarViewModel : BaseViewModel
    {
        string _statusText = string.Empty;
        /// <summary>
        /// Auto-generated public property for 'statusText'.
        /// </summary>
        public string statusText
        {
            get
            {
                return _statusText;
            }

            set
            {
                if (String.Equals(_statusText, value, StringComparison.Ordinal))
                    return;
                _statusText = value;
                OnPropertyChanged("statusText");
            }
        }

        Brush _statusColor;
        /// <summary>
        /// Auto-generated public property for 'statusColor'.
        /// </summary>
        public Brush statusColor
        {
            get
            {
                return _statusColor;
            }

            set
            {
                if (object.Equals(_statusColor, value))
                    return;
                _statusColor = value;
                OnPropertyChanged("statusColor");
            }
        }
        private ColorCustomize _colorCustomize;
        /// <summary>
        /// Auto-generated public property for 'colorCustomize'.
        /// </summary>
        public ColorCustomize colorCustomize
        {
            get
            {
                return _colorCustomize;
            }

            set
            {
                if (_colorCustomize == value)
                    return;
                _colorCustomize = value;
                OnPropertyChanged("colorCustomize");
            }
        }
        /// <summary>
        /// Index of the log entry the bar shows (LogItem.Index); the bar copies a newer entry
        /// only when the latest index differs.
        /// </summary>
        public long CurrentLogIndex = -1;

        /// <summary>
        /// These are plain fields, not properties, so writing them raises no change notification.
        /// </summary>
        public long lastPingMiliseconds = 0;
        public long lastPongMilliseconds = 0;
        public string badConnectionStatus;
        public Brush badConnectionStatusForeground;

        public bool _IsShowOnlyOrderChecked;
        /// <summary>
        /// Auto-generated public property for 'IsShowOnlyOrderChecked'.
        /// </summary>
        public bool IsShowOnlyOrderChecked
        {
            get
            {
                return _IsShowOnlyOrderChecked;
            }

            set
            {
                if (_IsShowOnlyOrderChecked == value)
                    return;
                _IsShowOnlyOrderChecked = value;
                OnPropertyChanged("IsShowOnlyOrderChecked");
                // The new value is copied to the static LogsViewModel flag only when it actually
                // changes, after notification, so the logs side reads the same setting as the
                // status bar.
                LogsViewModel.IsShowOnlyOrderChecked = _IsShowOnlyOrderChecked;
                
            }
        }


        RelayCommand _cmdShowOnlyOrderInStatusBar;
        /// <summary>
        /// Auto-generated public property for 'cmdShowOnlyOrderInStatusBar'.
        /// </summary>
        public RelayCommand cmdShowOnlyOrderInStatusBar
        {
            get
            {
                return _cmdShowOnlyOrderInStatusBar;
            }

            set
            {
                if (object.Equals(_cmdShowOnlyOrderInStatusBar, value))
                    return;
                _cmdShowOnlyOrderInStatusBar = value;
                OnPropertyChanged("cmdShowOnlyOrderInStatusBar");
            }
        }

        /// <summary>
        /// SetIndicator stores OutNetwork as the last pong time, along with the status text and its
        /// brush. No PropertyChanged is raised, so readers must pull these fields themselves.
        /// </summary>
        public void SetIndicator(long OutNetwork, string ConnectionStatus, Brush ConStauusClr)
        {
            this.lastPongMilliseconds = OutNetwork;
            this.badConnectionStatus = ConnectionStatus;
            this.badConnectionStatusForeground = ConStauusClr;
        }

        public StatusBarViewModel()
        {
            // The command is created in the constructor, so it exists before any view binds to
            // cmdShowOnlyOrderInStatusBar.
            cmdShowOnlyOrderInStatusBar = new RelayCommand(cmdShowOnlyOrderInStatusBar_Executed);
        }

        void cmdShowOnlyOrderInStatusBar_Executed()
        {
            // Saving reads IsShowOnlyOrderChecked at the moment the command runs, so the property
            // must already hold the new checkbox state for the stored value to match it.
            SaveUserSetting();
        }


        public void SaveUserSetting()
        {
            // The flag is stored under the ShowOnlyOrderInStatusBar key in the settings store.
            NorenStores.settingsStore.SetValue(UFTConstants.ShowOnlyOrderInStatusBar, this.IsShowOnlyOrderChecked, false);
        }
    }

}
