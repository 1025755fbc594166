using System;
using CozyMQFramework;
using CozyMQSpace.Core.Utils;
using ProtoBuf;

namespace SyreVex
{
    /// <summary>
    /// Reply handler of a named request (INorenApi.NorenApi_RegisterRequest): each reply is
    /// decoded as T and passed on with IsEndofResp false; the end marker is passed on as a null
    /// message with IsEndofResp true and the raw payload.
    /// </summary>
    public class NorenApiResponse<T> : CozyServiceCallback where T : IExtensible, new()
    {
        private readonly OnResponse onResponse;

        public NorenApiResponse(OnResponse Response)
        {
            onResponse = Response;
        }

        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                onResponse?.Invoke(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A payload that does not decode reaches no handler and gives no end signal.
                T response = NorenApiProto.Deserialize<T>(PayLoad);
                if (response != null)
                {
                    onResponse?.Invoke(response, false, EchoBack, PayLoad);
                }
            }
            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Handler of a subscription (INorenApi.NorenApi_AddSubscription): each message pushed under
    /// it is decoded as T and passed on with the key it came under; one that does not decode is
    /// dropped.
    /// </summary>
    public class NorenApiSubscription<T> : CozyDeviceCallback where T : IExtensible, new()
    {
        private readonly OnElseMessage onElseMessage;

        public NorenApiSubscription(OnElseMessage ElseMessage)
        {
            onElseMessage = ElseMessage;
        }

        public override void OnElseMsgNotify(string[] sSubScriptionKey, Msg Payload)
        {
            T message = NorenApiProto.Deserialize<T>(Payload.ToArray());
            if (message != null)
            {
                onElseMessage?.Invoke(message, sSubScriptionKey);
            }
            base.OnElseMsgNotify(sSubScriptionKey, Payload);
        }
    }

    internal static class NorenApiProto
    {
        /// <summary>
        /// The decoded message, or null for a null or undecodable payload.
        /// </summary>
        internal static T Deserialize<T>(byte[] payload) where T : IExtensible, new()
        {
            if (payload == null)
                return default(T);
            try
            {
                return Serializer.Deserialize<T>(new ReadOnlyMemory<byte>(payload));
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
