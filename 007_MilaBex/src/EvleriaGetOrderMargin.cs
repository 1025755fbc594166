/*
 * Forwards order margin replies to OnGetOrderMargin. A response that decodes to an OrderMarginAck
 * is passed with the flag false. The end of the response is passed as a null object with the flag
 * true.
 */
using MilaBex;

namespace MilaBex
{
    class NorenGetOrderMargin : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetOrderMargin(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.OrderMarginAck>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetOrderMargin(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }


}
