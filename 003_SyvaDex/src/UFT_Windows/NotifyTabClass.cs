/*
 * Bindable notification-setting row holding a name, sound, toast and popup flags and an alert
 * type, each raising PropertyChanged only on change. The full constructor also registers the
 * instance in the static UFT_SettingStore.Notifications under its name.
 */
namespace SyvaDex.UFT_Windows
{
    using System;


    using Microsoft.Win32;
    using System.ComponentModel.DataAnnotations;

    using MilaBex;
    using SyvaDex.UFT_Stores;

    public sealed class NotifyTabClass : ObservableObject
    {
        string _Notification;
        bool _Sound;
        bool _Toast;
        bool _Popup;

        string _AlertType;
        public NotifyTabClass()
        {
        }
        public NotifyTabClass(string notificationName, bool soundAlert = false, bool toast = false, string alertType = "", bool popup = false)
        {
            this.Notification = notificationName;
            this.Sound = soundAlert;
            this.Toast = toast;
            this.Popup = popup;
            this.AlertType = alertType;
            // The first instance for a name wins, and later ones with the same name are not
            // registered; the parameterless constructor registers nothing.
            if (!UFT_SettingStore.Notifications.ContainsKey(notificationName)) { UFT_SettingStore.Notifications.Add(notificationName, this); }

        }
        public string Notification { get { return _Notification; } set { if (string.Equals(_Notification, value, StringComparison.Ordinal)) { return; } _Notification = value; OnPropertyChanged(); } }
        public bool Sound { get { return _Sound; } set { if (_Sound == value) { return;} _Sound = value; OnPropertyChanged(); } }
        public bool Toast { get { return _Toast; } set { if (_Toast == value) { return; } _Toast = value; OnPropertyChanged(); } }
        public bool Popup { get { return _Popup; } set { if (_Popup == value) { return; } _Popup = value; OnPropertyChanged(); } }

        public string AlertType { get { return _AlertType; } set { if (Equals(_AlertType, value)) { return; } _AlertType = value; OnPropertyChanged();} }

    }
}
