/*
 * Deserializes each incoming request payload into T and passes it, with its echo-back value and
 * message, to the delegate supplied at construction.
 */
using CozyMQFramework;
using MilaBex;
using ProtoBuf;

namespace NewsApi
{
    public class NorenApiRegister<T>:CozyServiceCallback where T : IExtensible
    {
        private OnRequest RequestInst;

        public NorenApiRegister(OnRequest Request)
        {                      
            this.RequestInst = Request;
        }

        public override void OnMsgNotify()
        {
            if (this.IsRequest())
            {
                T request = UFT_Convertor.ProtoDeSerializer<T>(PayLoad, true);
                if (request != null)
                {
                    this.RequestInst?.Invoke(request, EchoBack, lMsg);
                }
            }
            // Runs for every message, including non-requests and payloads that fail to
            // deserialize.
            base.OnMsgNotify();
        }
    }
}
