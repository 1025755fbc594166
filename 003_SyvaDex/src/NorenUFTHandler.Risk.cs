using ProtoBuf;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class NorenUFTHandler
    {
        /// <summary>
        /// The reply of an OMS request whose answer is its status alone (the holding conversion,
        /// NorenStores.PluginBroker.OmsResponse): a refusal shows the server's text, a success is
        /// logged.
        /// </summary>
        public void OmsResponse(IExtensible proto, bool isEnd, byte[] reqID = null, byte[] subRespon = null)
        {
            if (!isEnd)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (MilaBex.NorenUtils.CheckForErrCode(subRespon, ResourceConstants.Alert))
                    UFT_Helper.ShowLogMessage(MilaBex.NorenUtils.GetErrorMsg(subRespon), string.Empty, LogMsgType.Info);
            });
        }
    }
}
