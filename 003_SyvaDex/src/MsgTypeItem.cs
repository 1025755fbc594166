namespace SyvaDex
{
    /// <summary>
    /// One row of the message window: a UI message from the server with its time, type and the
    /// text shown; the message itself is kept so an order can be placed from it.
    /// </summary>
    public sealed class MsgTypeItem
    {
        private OmsProtos.UiMsgData uiMsg;

        public int Index { get; set; }

        public string LogTime { get; set; }

        public string MsgType { get; set; }

        public UIMsgType EnumMsgType { get; set; }

        public string LogMsg { get; set; }

        public void InitializeObject(OmsProtos.UiMsgData data)
        {
            uiMsg = data;
        }

        public OmsProtos.UiMsgData GetUIMessageProto()
        {
            return uiMsg;
        }
    }
}
