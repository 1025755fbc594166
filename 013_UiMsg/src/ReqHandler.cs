using System.IO;
using System.Text;
using OmsProtos;
using ProtoBuf;
using SyreVex;

namespace UiMsg
{
    public static class ReqHandler
    {
        /// <summary>
        /// Sends the message under "crPubUiMsg" on the request end point; the server pushes it to
        /// the UI_MSG subscribers that subkeys name. The subkeys go as ASCII text joined by '|' in
        /// the extra field (e.g. "UI_MSG|6|CLI1"). The message is serialized here, so a caller may
        /// change and publish the same instance again.
        /// </summary>
        public static bool PublishUiMessage(UiMsgData uimsgdata, string[] subkeys)
        {
            UiMsgPlugnStores.NorenApi.NorenApi_RegisterRequest(UiMsgConstants.NORENUI_PUBLISH_UI_MSG, new NorenApiResponse<UiMsgData>(OnPublishUiMessageResponse), UiMsgPlugnStores.NorenApi.GetRequestEndPoint());
            // Let us send request
            byte[] bRequestBuf = ProtoSerialize(uimsgdata);
            string strSubKeys = string.Join("|", subkeys);
            var subKeyBytes = Encoding.ASCII.GetBytes(strSubKeys);
            return UiMsgPlugnStores.NorenApi.NorenApi_SendRequest("Publish UI Message :" + strSubKeys, UiMsgPlugnStores.NorenApi.GetRequestEndPoint(), UiMsgConstants.NORENUI_PUBLISH_UI_MSG, bRequestBuf, subKeyBytes);
        }

        /// <summary>
        /// The reply is the end marker only; its trailer starts with the status code, 0 when the
        /// message went out. A refusal is logged with the server's text.
        /// </summary>
        public static void OnPublishUiMessageResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            if (IsEndofResp && Payload != null && Payload.Length > 0 && Payload[0] != (byte)'0')
            {
                UiMsgPlugnStores.uftactions?.AddLog("UI Message not sent: " + Encoding.ASCII.GetString(Payload), "REQUEST", ApiConstants.LogMsgType.ERROR);
            }
        }

        private static byte[] ProtoSerialize<T>(T record)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, record);
                return stream.ToArray();
            }
        }
    }
}
