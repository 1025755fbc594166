/*
 * Shows short-lived notification windows in up to icount fixed screen slots and closes them one at
 * a time on a timer. Notify picks the lowest slot whose window name (mw0, mw1, …) is not open,
 * shows a Notification there and enqueues it. Each timer tick closes the oldest queued window,
 * stops the timer once none remain, and then shows the next waiting message from notficationQueue.
 * All state is static, and Notify enumerates Application.Current.Windows and creates windows, so
 * it needs the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace SyvaDex.UFT_Windows
{
    public sealed partial class NotifyManager
    {

        #region " Misc vars and notification def"
        /// <summary>
        /// Number of slots, so the names mw0 to mw6 are tried in order.
        /// </summary>
        static int icount = 7;
        static DispatcherTimer notifyTimer = null;
        public static System.Windows.Media.SolidColorBrush logsuccessclr = System.Windows.Media.Brushes.SeaGreen;
        public static System.Windows.Media.SolidColorBrush logerrorclr = System.Windows.Media.Brushes.DarkRed;
        public static System.Windows.Media.SolidColorBrush loginfoclr = System.Windows.Media.Brushes.RoyalBlue;
        public static System.Windows.Media.SolidColorBrush logwarnclr = System.Windows.Media.Brushes.OrangeRed;

        /// <summary>
        /// Shown windows in opening order; the timer closes them from the front.
        /// </summary>
        static Queue<Notification> Notifications = new Queue<Notification>();
        static Queue<Tuple<string, MilaBex.NorenConstants.NotifyType>> notficationQueue = new Queue<Tuple<string, MilaBex.NorenConstants.NotifyType>>();

        /// <summary>
        /// Rebuilds the queue without the window that raised the event, so the timer does not later
        /// dequeue and close that window again.
        /// </summary>
        internal static void App_Exit(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Notifications = new Queue<Notification>(Notifications.Where(n => (object)n != sender));
        }
        #endregion

        /// <summary>
        /// Seconds between closes. A value of 0 means not read yet, and Notify then loads it from
        /// the setting UFTConstants.aaxr with a default of 3.
        /// </summary>
        public static int fadeTime = 0;
        public NotifyManager()
        { }

        /// <summary>
        /// 4 methods below call generic notifier
        /// </summary>
        /// <param name="message"></param>
        public static void NotifyLog(string message, bool popUp)
        {
            Notify(message, MilaBex.NorenConstants.NotifyType.Log);
            if (popUp)
            {
                UFT_Helper.ShowPopUpMessage(message, "", MilaBex.NorenConstants.LogMsgType.Log);
            }
        }

        public static void NotifyFailedLog(string message, bool popUp)
        {
            Notify(message, MilaBex.NorenConstants.NotifyType.FailedLog);
            if (popUp)
            {
                UFT_Helper.ShowPopUpMessage(message, "", MilaBex.NorenConstants.LogMsgType.Log);
            }
        }
        public static void NotifyWarning(string message, bool popUp)
        {
            Notify(message, MilaBex.NorenConstants.NotifyType.Warning);
            if (popUp)
            {
                UFT_Helper.ShowPopUpMessage(message, "", MilaBex.NorenConstants.LogMsgType.Log);
            }
        }

        public static void NotifyError(string message, bool popUp)
        {
            Notify(message, MilaBex.NorenConstants.NotifyType.Error);
            if (popUp)
            {
                UFT_Helper.ShowPopUpMessage(message, "", MilaBex.NorenConstants.LogMsgType.Log);
            }
        }
        /// <summary>
        /// type maps 0 to Log, 1 to Warning, 2 to Error and 3 to FailedLog; any other value shows
        /// no notification, though popUp still raises the popup.
        /// </summary>
        public static void NotifyLog(string message, int type, bool popUp)
        {
            if (type == 0)
            {
                Notify(message, MilaBex.NorenConstants.NotifyType.Log);
            }
            else if (type == 1)
            {
                Notify(message, MilaBex.NorenConstants.NotifyType.Warning);
            }
            else if (type == 2)
            {
                Notify(message, MilaBex.NorenConstants.NotifyType.Error);
            }
            else if (type == 3)
            {
                Notify(message, MilaBex.NorenConstants.NotifyType.FailedLog);
            }
            if (popUp)
            {
                UFT_Helper.ShowPopUpMessage(message, "", MilaBex.NorenConstants.LogMsgType.Log);
            }
        }
        /// <summary>
        /// Never raises a popup, and an enum value outside the four cases does nothing.
        /// </summary>
        public static void NotifyLog(string message, MilaBex.NorenConstants.NotifyType notifyLogType)
        {
            switch (notifyLogType)
            {
                case MilaBex.NorenConstants.NotifyType.Log:
                    NotifyLog(message, false);
                    break;
                case MilaBex.NorenConstants.NotifyType.Warning:
                    NotifyWarning(message, false);
                    break;
                case MilaBex.NorenConstants.NotifyType.Error:
                    NotifyError(message, false);
                    break;
                case MilaBex.NorenConstants.NotifyType.FailedLog:
                    NotifyFailedLog(message, false);
                    break;
            }
        }
        private static void queNotifiQue(string message, MilaBex.NorenConstants.NotifyType logsType)
        {
            notficationQueue.Enqueue(new Tuple<string, MilaBex.NorenConstants.NotifyType>(message, logsType));
        }

        /// <summary>
        /// Shows at most one waiting message per call, so queued messages come out one per timer
        /// tick.
        /// </summary>
        private static void NotifyLog()
        {
            if (notficationQueue.Count == 0)
            {
                return;
            }

            Tuple<string, MilaBex.NorenConstants.NotifyType> tm = notficationQueue.Dequeue();
            Notify(tm.Item1, tm.Item2);
        }

        private static void Notify(string message, MilaBex.NorenConstants.NotifyType logType)
        {
            // Example: with mw0 and mw2 open, i stops at 1 and the new window takes slot 1.
            int i = 0;
            for (; i < icount; i++)
            {
                var mwName = "mw" + i.ToString();
                if (Application.Current.Windows.OfType<Notification>().Where(wn => wn.Name == mwName).FirstOrDefault() == null)
                {
                    var mw = new Notification(message, logType);
                    mw.setPosition(i, mwName);
                    mw.Show();
                    Notifications.Enqueue(mw);
                    break;
                }
            }

            // All slots are taken, so the message is neither shown nor queued, and the timer is
            // left as it is.
            if (i == icount)
            {
                return;
            }

            if (fadeTime == 0)
            {
                fadeTime = NorenStores.settingsStore.GetValue(UFTConstants.aaxr, 3);
            }
            if (notifyTimer == null)
            {
                notifyTimer = new DispatcherTimer();
                notifyTimer.Tick += notifyTimer_Tick;
            }
            // The interval is set again on every shown notification; the start call is made only
            // when the timer is stopped, so a running countdown is not restarted.
            notifyTimer.Interval = new TimeSpan(0, 0, fadeTime);

            if (!notifyTimer.IsEnabled)
            {
                notifyTimer.Start();
            }
        }

        private static void notifyTimer_Tick(object sender, EventArgs e)
        {
            // Closing goes through the window's own close handler, called with null arguments.
            if (Notifications.Count > 0)
            {
                Notifications.Dequeue().close_Click(null, null);
            }
            else
            {
                notifyTimer.Stop();
            }

            // Runs on every tick, including the one that stops the timer, so a waiting message is
            // still shown; that Notify call restarts the timer if a slot is free.
            NotifyLog();
        }

    }
}
