using System;
using System.Net;
using System.Text;

namespace MilaBex
{
    /// <summary>
    /// Helpers of the API layer: logging and message boxes through callbacks the application
    /// sets, the state of the four broker links, and the reading of the status trailer that ends
    /// every reply.
    ///
    /// The trailer is the payload of the end-of-response frame, ASCII: a status code, then the
    /// server's text in double quotes, e.g. <c>0 "Ok"</c> or <c>1 "Invalid password"</c>. Code 0
    /// (or no trailer at all) is success, any other code an error.
    /// </summary>
    public static class NorenUtils
    {
        public delegate void PutLogCallBack(string msg, string src, NorenConstants.LogMsgType type);
        public delegate void PopMsgBoxCallBack(string title, string msg, NorenConstants.IconType icon);
        public delegate bool PopMsgDlgCallBack(string title, string msg, NorenConstants.MsgBoxButtons buttons, NorenConstants.IconType icon);
        public delegate void ShowNotifyCallBack(string msg, NorenConstants.NotifyType type);
        public delegate bool IsActionAlwdOnAccIdCallBack(string accId, string action);
        public delegate string GetConfigDataCallBack(string key);

        static PutLogCallBack m_putLog;
        static PopMsgBoxCallBack m_popMsgBox;
        static PopMsgDlgCallBack m_popMsgDlg;
        static ShowNotifyCallBack m_showNotify;
        static IsActionAlwdOnAccIdCallBack m_isActionAlwdOnAccId;
        static GetConfigDataCallBack m_getConfigData;
        static Action m_closeApp;

        /// <summary>Set when the application is closing; pushed messages are then dropped.</summary>
        public static bool bIsAppClosed;

        /// <summary>Logs debug lines too (NorenApiMain's debug flag, or the debug console).</summary>
        public static bool bDebugMode;

        public static void _putLogCallBack(PutLogCallBack callBack) { m_putLog = callBack; }
        public static void _popMsgBoxCallBack(PopMsgBoxCallBack callBack) { m_popMsgBox = callBack; }
        public static void _popMsgDlgDlgCallBack(PopMsgDlgCallBack callBack) { m_popMsgDlg = callBack; }
        public static void _showNotifyCallBack(ShowNotifyCallBack callBack) { m_showNotify = callBack; }
        public static void _set_IsActionAlwdOnAccId(IsActionAlwdOnAccIdCallBack callBack) { m_isActionAlwdOnAccId = callBack; }
        public static void _set_GetConfigData(GetConfigDataCallBack callBack) { m_getConfigData = callBack; }
        public static void _closeAppCallBack(Action callBack) { m_closeApp = callBack; }

        /// <summary>Hands the line to the application's log; without one it goes to Trace.</summary>
        public static void AddToLog(string msg, string src, NorenConstants.LogMsgType type = NorenConstants.LogMsgType.Normal)
        {
            if (type == NorenConstants.LogMsgType.Debug && !bDebugMode)
                return;

            PutLogCallBack putLog = m_putLog;
            if (putLog != null)
                putLog(msg, src, type);
            else
                System.Diagnostics.Trace.WriteLine("MilaBex " + type + ": " + (string.IsNullOrEmpty(src) ? string.Empty : src + ": ") + msg);
        }

        /// <summary>A value of the application's config, or null when there is no such key (or no config).</summary>
        internal static string GetConfigValue(string key)
        {
            GetConfigDataCallBack getConfig = m_getConfigData;
            if (getConfig == null)
                return null;
            try
            {
                return getConfig(key);
            }
            catch (Exception ex)
            {
                AddToLog("Config read failed for " + key + ": " + ex.Message, string.Empty, NorenConstants.LogMsgType.Error);
                return null;
            }
        }

        /// <summary>
        /// Asks the application whether the action may be done on the account; true when it has
        /// not said how to tell.
        /// </summary>
        internal static bool IsActionAllowed(string accId, string action)
        {
            IsActionAlwdOnAccIdCallBack isAllowed = m_isActionAlwdOnAccId;
            return isAllowed == null || isAllowed(accId, action);
        }

        #region Reply trailer

        /// <summary>True when the trailer reports success (code 0, or no trailer).</summary>
        public static bool IsSuccesCode(byte[] trailer)
        {
            return GetStatusCode(trailer) == NorenConstants.STATUS_CODE_OK;
        }

        /// <summary>
        /// Checks the trailer of a reply: true when it reports success; otherwise the server's
        /// text is shown under the given title (and logged) and false is returned.
        /// </summary>
        public static bool CheckForErrCode(byte[] trailer, string title)
        {
            if (IsSuccesCode(trailer))
                return true;

            string msg = GetErrorMsg(trailer);
            AddToLog(msg, title, NorenConstants.LogMsgType.Error);
            PopMsgBoxCallBack popMsgBox = m_popMsgBox;
            popMsgBox?.Invoke(title, msg, NorenConstants.IconType.Error);
            return false;
        }

        /// <summary>The server's text of a trailer (between double quotes).</summary>
        public static string GetErrorMsg(byte[] trailer)
        {
            return GetErrorMsg(trailer, '"', '"');
        }

        /// <summary>
        /// The text between the first open and the next close character; the whole text after the
        /// code when the trailer has no such pair.
        /// </summary>
        public static string GetErrorMsg(byte[] trailer, char open, char close)
        {
            if (trailer == null || trailer.Length == 0)
                return string.Empty;

            string text = Encoding.ASCII.GetString(trailer).Trim();
            int start = text.IndexOf(open);
            if (start >= 0)
            {
                int end = text.IndexOf(close, start + 1);
                if (end > start)
                    return text.Substring(start + 1, end - start - 1);
            }

            int space = text.IndexOf(' ');
            return space > 0 ? text.Substring(space + 1).Trim() : text;
        }

        /// <summary>The status code at the head of a trailer; "0" when there is none.</summary>
        static string GetStatusCode(byte[] trailer)
        {
            if (trailer == null || trailer.Length == 0)
                return NorenConstants.STATUS_CODE_OK;

            string text = Encoding.ASCII.GetString(trailer).Trim();
            if (text.Length == 0)
                return NorenConstants.STATUS_CODE_OK;

            int end = 0;
            while (end < text.Length && !char.IsWhiteSpace(text[end]) && text[end] != '"')
                end++;
            return text.Substring(0, end);
        }

        /// <summary>A trailer as the server stand-in and the tests write it.</summary>
        public static byte[] MakeTrailer(int code, string msg)
        {
            return Encoding.ASCII.GetBytes(code + " \"" + (msg ?? string.Empty) + "\"");
        }

        #endregion

        #region Broker links

        public static bool GetReqBrokerStatus()
        {
            return IsConnected(NorenStore.m_NorenApiMain?._req_endpoint);
        }

        public static bool GetOrdBrokerStatus()
        {
            return IsConnected(NorenStore.m_NorenApiMain?._order_endpoint);
        }

        public static bool GetFeedBrokerStatus()
        {
            return IsConnected(NorenStore.m_NorenApiMain?._feed_endpoint);
        }

        public static bool GetTchLineBrokerStatus()
        {
            return IsConnected(NorenStore.m_NorenApiMain?._touchline_endpoint);
        }

        static bool IsConnected(string endpoint)
        {
            NorenApiMain api = NorenStore.m_NorenApiMain;
            if (api == null || string.IsNullOrEmpty(endpoint))
                return false;
            return api.m_theCozyApp.getDevice(endpoint)?.isConnected() ?? false;
        }

        /// <summary>Closes every link of the API; pushed messages are dropped from then on.</summary>
        public static void CloseNorenApi()
        {
            bIsAppClosed = true;
            NorenStore.m_NorenApiMain?.CloseConnection();
        }

        #endregion

        public static string GetBase64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        public static string GetUrlEncode(string text)
        {
            return WebUtility.UrlEncode(text ?? string.Empty);
        }
    }
}
