/*
 * Passes replies to an activation request to OnActivateAccount. The end of the response is sent as
 * a null object with the flag true. Each response that decodes as a non-null ActivateEntResp is
 * sent with the flag false.
 */
using MilaBex;

namespace MilaBex
{
    class NorenActivateAccount : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnActivateAccount(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.ActivateEntResp>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnActivateAccount(obj, false, EchoBack, PayLoad);
                }

            }

            base.OnMsgNotify();
        }

    }
}
