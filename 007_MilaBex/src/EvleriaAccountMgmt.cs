/*
 * Routes broker replies for account and investor add, modify and delete requests, and for user and
 * account detail lookups, to the matching handler on EvleriaStore.Notifier. Each class overrides
 * OnMsgNotify the same way. An end-of-response message is reported with a null object and the end
 * flag true. A response message is deserialized from PayLoad into a protobuf type and, when that
 * gives an object, reported with the flag false. EchoBack and PayLoad are passed on unchanged, and
 * base.OnMsgNotify runs after either branch and also when a message is neither.
 */
using MilaBex;

namespace MilaBex
{
    class NorenAddAccount : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            // The end-of-response test comes first, so a message that also counts as a response is
            // reported only as the end, and no object is decoded for it.
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnAddAccount(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // If deserialization returns null, the notifier is not called for this message, so
                // the handler gets nothing rather than a null object with the flag false.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.ClientDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnAddAccount(obj, false, EchoBack, PayLoad);
                }
            }

            // Runs on every path, after any notifier call, so the handler sees the message before
            // the base class handles it.
            base.OnMsgNotify();
        }

    }

    /// <summary>
    /// Same flow as NorenAddAccount, decoding ClientDetails but reporting to OnModifyAccount.
    /// </summary>
    class NorenModifyAccount : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnModifyAccount(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.ClientDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnModifyAccount(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    class NorenDeleteAccount : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnDeleteAccount(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Delete replies decode KeyFields rather than the ClientDetails that add and
                // modify replies decode.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.KeyFields>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnDeleteAccount(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    /// <summary>
    /// Investor add and modify replies decode InvestorDetails, while the delete reply in
    /// NorenDeleteInvestor decodes KeyFields, as with accounts.
    /// </summary>
    class NorenAddInvestor : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnAddInvestor(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.InvestorDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnAddInvestor(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    class NorenModifyInvestor : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnModifyInvestor(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.InvestorDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnModifyInvestor(obj, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }

    }

    class NorenDeleteInvestor : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnDeleteInvestor(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.KeyFields>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnDeleteInvestor(obj, false, EchoBack, PayLoad);
                }

            }

            base.OnMsgNotify();
        }

    }

    class NorenGetUserDetails : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetUserDetails(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // User lookups decode UserDetails, the same type that NorenAddUser and
                // NorenModifyUser use.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.UserDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetUserDetails(obj, false, EchoBack, PayLoad);
                }

            }

            base.OnMsgNotify();
        }

    }

    class NorenGetAccountDetails : ReqBrokerCallback
    {

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                EvleriaStore.Notifier.OnGetAccountDetails(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Account detail lookups reuse ClientDetails, the type that the add and modify
                // account replies decode.
                var obj = PayLoad.ProtoDeSerializer<OmsProtos.ClientDetails>(true);
                if (obj != null)
                {
                    EvleriaStore.Notifier.OnGetAccountDetails(obj, false, EchoBack, PayLoad);
                }

            }

            base.OnMsgNotify();
        }

    }
}
