/*
 * Lets a plug-in reach the host's dialogs, toasts, log and component loader through
 * IExtPluginUtil. Plug-ins pass plain ints, which are cast to MilaBex enum types, and each call is
 * forwarded to UFT_Helper, UFT_Invoker or NotifyManager.
 */
using CozyMQ;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.PropertyGrid;
using FontAwesome.Sharp;
using NewsApi;
using MilaBex;
using SyreVex;
using NorenRTD;
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SyvaDex.CalsaVo
{
    public sealed class UFTUtilExt : IExtPluginUtil
    {
        public UFTUtilExt()
        {

        }

        public void InvokeComponent(IExtPluginCompo xO)
        {
            // A null component is ignored silently, so UFT_Invoker is never handed null.
            if (xO == null)
            {
                return;
            }

            UFT_Invoker.InvokePluginComponent(xO);
        }

        public void ShowMessageBox(string message, string caption, int type)
        {
            // The int is cast without a range check, so a value with no named member reaches the
            // helper as an unnamed enum value.
            MilaBex.NorenConstants.IconType t = (MilaBex.NorenConstants.IconType)type;

            if (message == "User info file not found")
            {
                UFT_Helper.ShowMessageBox(null, message, caption, t);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, message, caption, t);
            }
            return;
        }

        public int ShowMessageBoxDailog(string message, string caption, int buttontype)
        {
            MilaBex.NorenConstants.MsgBoxButtons btn = (MilaBex.NorenConstants.MsgBoxButtons)buttontype;
            // The dialog always uses the information icon, and the helper's result goes straight
            // back to the plug-in.
            return UFT_Helper.ShowMessageBox(null, message, caption, btn,
                MilaBex.NorenConstants.IconType.INFORMATION, true, string.Empty);

        }

        public void ShowToastMessage(string message, int ntype)
        {
            NotifyManager.NotifyLog(message, ntype, false);
        }

        public void AddLog(string message)
        {
            // Every plug-in log line is written as an AUTHLOG entry with an empty second argument.
            UFT_Helper.ShowLogMessage(message, string.Empty, MilaBex.NorenConstants.LogMsgType.AUTHLOG);
        }
    }
}
