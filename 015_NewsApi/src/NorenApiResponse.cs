/*
 * Relays responses to a delegate: the end-of-response marker comes with a null object and a true
 * flag, while other responses are deserialized into T and sent with false.
 */
using CozyMQFramework;
using MilaBex;
using ProtoBuf;

namespace NewsApi
{
    class NorenApiResponse<T> : CozyServiceCallback where T : IExtensible, new()
    {
        private OnResponse onResponse;
        
        public NorenApiResponse(OnResponse Response)
        {
            this.onResponse = Response;
        }

        public override void OnMsgNotify()
        {
            // Checked first, so an end marker never reaches deserialization.
            if (IsEndofResponse())
            {
                this.onResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                T response = UFT_Convertor.ProtoDeSerializer<T>(PayLoad, true);
                if (response != null)
                {
                    this.onResponse?.Invoke(response, false, EchoBack, PayLoad);
                }                
            }
            base.OnMsgNotify();
        }
    }
}
