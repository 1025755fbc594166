/*
 * Handles replies to four entity searches, by user name, user id, account name and account id, and
 * sends each to its own notifier method. All four decode the same EntityList type, so the searches
 * differ only in which handler receives the result. An end-of-response message is reported with a
 * null list and the flag true, and a decoded list with the flag false.
 */
using MilaBex;

namespace MilaBex
{
    class NorenEntitySearchUserName : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnEntitySearchUserName(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // When the decode returns null, nothing is sent to the handler for that message.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.EntityList>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnEntitySearchUserName(obj, false, EchoBack, PayLoad);
                }
            }

            // Called after the notifier, so the handler sees the message before the base class
            // processes it.
            base.OnMsgNotify();
        }
    }

    class NorenEntitySearchUserId : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnEntitySearchUserId(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.EntityList>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnEntitySearchUserId(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }
    }

    class NorenEntitySearchAccountName : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnEntitySearchAccountName(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.EntityList>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnEntitySearchAccountName(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Like the other searches, it passes EchoBack and PayLoad along, so the handler receives the
    /// payload as well as the decoded list.
    /// </summary>
    class NorenEntitySearchAccountId : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnEntitySearchAccountId(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.EntityList>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnEntitySearchAccountId(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }
    }

}
