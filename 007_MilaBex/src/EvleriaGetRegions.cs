/*
 * Forwards region replies to OnGetRegions. Each response is decoded as KeyFields, the same type
 * the delete replies use. The end of the response is marked with a null object and the flag true.
 */
using MilaBex;

namespace MilaBex
{
    class NorenGetRegions : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetRegions(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.KeyFields>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetRegions(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }
    }
}
