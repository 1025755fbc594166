using MilaBex;
using OmsProtos;

namespace SyvaDex.UFT_Windows
{
    /// <summary>
    /// The pop-up notices the API notifier raises (account activated, alerts, UI messages): each
    /// is logged as a notification and shown as a pop-up; a UI message with its category goes to
    /// the notification window's category and the pop-up of that category.
    /// </summary>
    internal sealed partial class NotificationPopup
    {
        public void ShowNotification(string title, string message)
        {
            NotifyManager.NotifyLog(message, NorenConstants.NotifyType.Log);
            UFT_Helper.ShowPopUpMessage(message, title, NorenConstants.LogMsgType.Log);
        }

        /// <summary>
        /// notifyKey names the notification window's category the notice counts under.
        /// </summary>
        public void ShowNotification(string title, string message, string notifyKey)
        {
            NorenStores.notificationWinViewModel?.AddNorifyMessageHold(notifyKey, message);
            ShowNotification(title, message);
        }

        public void ShowNotification(string title, string message, string notifyKey, UiMsgData uiMsgData, NorenConstants.MultiPopUpCategory category)
        {
            NotifyManager.NotifyLog(message, NorenConstants.NotifyType.Log);
            if (NorenStores.notificationWinViewModel != null)
            {
                NorenStores.notificationWinViewModel.AddNorifyMessageHold(notifyKey, message, message, uiMsgData, category);
                return;
            }
            UFT_Helper.ShowPopUpMessage(null, category, message, uiMsgData, NorenConstants.IconType.Info);
        }
    }
}
