/*
 * Forwards net position replies to OnGetDlrNetPositionResponse. Each response that decodes as a
 * non-null GetPositions is sent with the flag false. The end of the response is sent as a null
 * object with the flag true.
 */
using MilaBex;

namespace MilaBex
{
    class NorenGetDlrNetPositions : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetDlrNetPositionResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.GetPositions>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetDlrNetPositionResponse(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }
}
