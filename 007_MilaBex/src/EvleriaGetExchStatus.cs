/*
 * Forwards status replies to OnGetExchStatusResponse. Each response is decoded as MarketStatusMsg
 * and reported with the flag false when non-null. The end of the response is reported as a null
 * object with the flag true.
 */
using MilaBex;

namespace MilaBex
{
    class NorenGetExchStatus : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetExchStatusResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.MarketStatusMsg>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetExchStatusResponse(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }
}
