/*
 * Routes replies for user add, modify and delete requests to the matching EvleriaStore.Notifier
 * handlers. It checks for the end of the response first and for a response second, as the account
 * handlers do. Add and modify decode UserDetails, while delete decodes KeyFields. Each non-null
 * decoded object is sent with the flag false, and the end of the response is sent with a null
 * object and the flag true.
 */
using MilaBex;

namespace MilaBex
{
    class NorenAddUser : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnAddUser(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.UserDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnAddUser(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    class NorenModifyUser : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnModifyUser(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.UserDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnModifyUser(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    class NorenDeleteUser : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnDeleteUser(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Delete replies decode KeyFields rather than UserDetails, so OnDeleteUser
                // receives a different object type from the add and modify handlers.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.KeyFields>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnDeleteUser(obj, false, EchoBack, PayLoad);
                }
            }

            // Called after the notifier on every path, as in the other handlers.
            base.OnMsgNotify();
        }

    }

}
