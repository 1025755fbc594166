/*
 * Keeps per-category notification counters for the notification window. Each category is a
 * NotifyItem held twice: in notifyObjDict by key for lookup and in notificationSrc for binding,
 * and AddNorify adds to both together so they stay in step. The AddNorifyMessageHold overloads
 * raise a category's count and show a popup, and clicking a category opens its window and resets
 * the count. notifyPending counts categories with a nonzero count, not messages, and mirrors
 * whether it is above zero into the main window's bNewNotify flag.
 */
namespace SyvaDex.UFT_Windows
{
    using System;
    using System.Collections.Generic;

    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using MilaBex;
    using SyvaDex.UFT_Stores;
    /// <summary>
    /// One bindable category row; the header, description and count raise PropertyChanged only when
    /// the value actually changes, with strings compared ordinally.
    /// </summary>
    public sealed class NotifyItem : ObservableObject
    {
        string notifHeader_ = "";
        string aboutNotificaiton_ = "";
        int notifyCount_ = 0;

        RelayCommand aboutClickCmd;

        /// <summary>
        /// itemClick is wrapped in a RelayCommand so the row's click can be bound as a command.
        /// </summary>
        public NotifyItem(string header, string about, Action itemClick)
        {
            this.notifyHeader = header;
            this.notifyAbout = about;
            this.clkCallBack = new RelayCommand(itemClick);
        }
        public string notifyHeader { get { return notifHeader_; } set { if (string.Equals(notifHeader_, value, StringComparison.Ordinal)) { return; } notifHeader_ = value; OnPropertyChanged(); } }
        public string notifyAbout { get { return aboutNotificaiton_; } set { if (string.Equals(aboutNotificaiton_, value, StringComparison.Ordinal)) { return; } aboutNotificaiton_ = value; OnPropertyChanged(); } }
        public int notifyCount { get { return notifyCount_; } set { if (notifyCount_ == value) { return; } notifyCount_ = value; OnPropertyChanged(); } }

        public RelayCommand clkCallBack { get { return aboutClickCmd; } set { if (Equals(aboutClickCmd, value)) { return; } aboutClickCmd = value; OnPropertyChanged(); } }
    }
    public sealed class NotificationWinViewModel : BaseWinViewModel
    {
        int notifyPending_;
        ObservableCollection<NotifyItem> notificationSource_;
        Dictionary<string, NotifyItem> notifyObjDict;

        public NotificationWinViewModel()
        {
            notifyObjDict = new Dictionary<string, NotifyItem>();
            notificationSrc = new ObservableCollection<NotifyItem>();
        }

        /// <summary>
        /// Example: messages on two categories give 2, and a third message on either category
        /// leaves it at 2. bNewNotify is updated only once the main window view model exists.
        /// </summary>
        public int notifyPending { get { return notifyPending_; } set { if (notifyPending_ == value) { return; } notifyPending_ = value; OnPropertyChanged(); if (NorenStores.mainWindowViewModel != null) { NorenStores.mainWindowViewModel.bNewNotify = notifyPending_ > 0; } } }
        public ObservableCollection<NotifyItem> notificationSrc { get { return notificationSource_; } set { if (Equals(notificationSource_, value)) { return; } notificationSource_ = value; OnPropertyChanged(); } }

        /// <summary>
        /// Registration is keyed, so calling this again adds nothing. The first argument becomes
        /// both the key and the row's header, and the second becomes its description.
        /// </summary>
        public void LoadNotificationDefault()
        {
            AddNorify(MS.constOrderStatusForNot, MS.constOrderBook, new Action(OrderHisNotClick));
            AddNorify(MS.constApiHis, MS.constLogs, new Action(ApiHisNotClick));

            
            AddNorify(MS.constNotifications, MS.constErrors, new Action(NotificationsClick));
        }

        public void AddNorify(string notifyKey, string notifyHeader, System.Action clkAction)
        {
            NotifyItem notifyItem = new NotifyItem(notifyKey, notifyHeader, clkAction);
            // A repeated key is ignored: the first item and its click action stay, and the newly
            // built NotifyItem is dropped.
            if (!notifyObjDict.ContainsKey(notifyKey))
            {
                notifyObjDict.Add(notifyKey, notifyItem);
                notificationSrc.Add(notifyItem);
            }
        }
        public void AddNorifyMessageHold(string notifyKey, string message)
        {
            // An unregistered key does nothing, not even the popup.
            if (notifyObjDict.ContainsKey(notifyKey))
            {
                // Only the first message on an idle category adds to notifyPending; a count going
                // from 0 to 1 raises it, while 1 to 2 does not.
                if (notifyObjDict[notifyKey].notifyCount == 0)
                {
                    notifyPending++;
                }

                notifyObjDict[notifyKey].notifyCount++;
                NorenStores.mainWindowViewModel.ShowPopupAlert(message);
            }
        }
        public void AddNorifyMessageHold(string notifyKey, string message, string messageToPop)
        {
            // messageToPop only decides whether anything happens; the popup itself shows message.
            if (string.IsNullOrEmpty(messageToPop))
            {
                return;
            }
            if (notifyObjDict.ContainsKey(notifyKey))
            {
                if (notifyObjDict[notifyKey].notifyCount == 0)
                {
                    notifyPending++;
                }
                notifyObjDict[notifyKey].notifyCount++;
                UFT_Helper.ShowPopUpMessage((System.Windows.Window)null, MilaBex.NorenConstants.MultiPopUpCategory.Logs, message, MilaBex.NorenConstants.IconType.Info);

                // Flashing is an extra step governed by the setting UFTConstants.aazu, which
                // defaults to false.
                if (NorenStores.settingsStore.GetValue(UFTConstants.aazu, false))
                {
                    UFT_Helper.FlashPopUps();
                }
            }
        }
        public void AddNorifyMessageHold(string notifyKey, string listingMessage, string popUpMsg, OmsProtos.UiMsgData LogMessage, MilaBex.NorenConstants.MultiPopUpCategory msgCategory)
        {
            // popUpMsg is only the gate here; the popup receives listingMessage and LogMessage
            // under msgCategory.
            if (string.IsNullOrEmpty(popUpMsg))
            {
                return;
            }
            if (notifyObjDict.ContainsKey(notifyKey))
            {
                if (notifyObjDict[notifyKey].notifyCount == 0)
                {
                    notifyPending++;
                }

                notifyObjDict[notifyKey].notifyCount++;
                UFT_Helper.ShowPopUpMessage((System.Windows.Window)null, msgCategory, listingMessage, LogMessage, MilaBex.NorenConstants.IconType.Info);
            }
        }
        /// <summary>
        /// Clears one category after its window has been opened. notifyPending is floored at zero,
        /// and only clearing a category that had pending messages lowers the total.
        /// </summary>
        void AddNorify(string notifyKey)
        {
            // For an unknown key wasPending stays false, so the total is left untouched.
            bool wasPending = false;
            if (notifyObjDict.ContainsKey(notifyKey))
            {
                wasPending = notifyObjDict[notifyKey].notifyCount > 0;
                notifyObjDict[notifyKey].notifyCount = 0;
            }

            if (wasPending && notifyPending > 0)
            {
                notifyPending--;
            }

        }
        /// <summary>
        /// Each click handler opens its window first and then clears its own category key.
        /// </summary>
        void OrderHisNotClick()
        {
            NorenStores.uft_GCommands.ShowWindow(MS.constOrderBook);
            NorenWindowObjects.logger?.LogN(MS.constOrderbookShowing);
            AddNorify(MS.constOrderStatusForNot);
        }
        void ApiHisNotClick()
        {
            NorenStores.uft_GCommands.ShowWindow(MS.constOrderHistory);
            AddNorify(MS.constApiHis);
        }
        void NotificationsClick()
        {
            NorenStores.uft_GCommands.ShowWindow(MS.constNotifications);
            AddNorify(MS.constNotifications);
        }


    }


}
