/*
 * Reports an order-status update or a rejection on the UI thread. A rejection report passes its
 * raw bytes to the error-code check. An OiStatus item becomes a log message built from its status,
 * with its id appended when present.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;  //regular expression


using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Concurrent;

namespace SyvaDex.UFT_Stores
{
    public static partial class ScripAlertUtil
    {
        private static void RedditAlerts(ProtoBuf.IExtensible item, bool isRejectionReport, byte[] IfAnyRejectionReason, byte[] InArray)
        {
            // code to be processed in UI thread
            Action executeProcess = delegate
            {
                if (isRejectionReport)
                {
                    MilaBex.NorenUtils.CheckForErrCode(InArray, n.cor(-184315367));
                    return;
                }

                OmsProtos.OiStatus oi_item = item as OmsProtos.OiStatus;
                // Items of any other type are ignored silently.
                if (oi_item == null) return;

                string oi_item_description = n.cor(-184521492) + oi_item.OI_STATUS;
                if (!String.IsNullOrEmpty(oi_item.OiId))
                {
                    oi_item_description += n.cor(-184318696) + oi_item.OiId;
                }

                UFT_Helper.ShowLogMessage(oi_item_description, n.cor(-184315367));
            };

            // Invoke blocks the calling thread until the delegate has finished on the dispatcher
            // thread.
            Application.Current.Dispatcher.Invoke(executeProcess);  // this forces the code to run in UI thread
        }

    }
}
