// Stand-in for the CozyMQ messaging library: the callback that receives the replies to one named
// request, or the requests the server sends under one registration. Own code, written from its
// callers (MilaBex response classes, NewsApi, NorenBluApi).
using CozyMQSpace.Core.Utils;

namespace CozyMQFramework
{
    /// <summary>
    /// The device sets the current message (kind, PayLoad, EchoBack, lMsg) and then calls
    /// OnMsgNotify on its receive thread. One instance may serve several names or devices: a
    /// message is delivered while the instance is locked, so the fields stay those of the message
    /// being handled.
    /// </summary>
    public class CozyServiceCallback
    {
        internal enum Kind { None, Response, EndOfResponse, Request }

        Kind _kind;

        /// <summary>Payload of the current message (a copy that starts at index 0; empty, never null).</summary>
        public byte[] PayLoad { get; private set; } = System.Array.Empty<byte>();

        /// <summary>The echo bytes sent with the request; the server returns them with every reply.</summary>
        public byte[] EchoBack { get; private set; } = System.Array.Empty<byte>();

        /// <summary>
        /// All frames of the current message. For a request from the server, hand this list to
        /// SendResponse to answer it.
        /// </summary>
        public List<Msg> lMsg { get; private set; }

        public bool IsResponse() => _kind == Kind.Response;

        public bool IsEndofResponse() => _kind == Kind.EndOfResponse;

        public bool IsRequest() => _kind == Kind.Request;

        /// <summary>Called once per message; the base does nothing.</summary>
        public virtual void OnMsgNotify()
        {
        }

        internal void Deliver(Kind kind, List<Msg> frames)
        {
            lock (this)
            {
                _kind = kind;
                PayLoad = frames.Count > 1 ? frames[1].ToArray() : System.Array.Empty<byte>();
                EchoBack = frames.Count > 2 ? frames[2].ToArray() : System.Array.Empty<byte>();
                lMsg = frames;
                OnMsgNotify();
            }
        }
    }

    /// <summary>
    /// A callback for requests from the server: the payload is decoded as the protobuf contract T
    /// and handed to the given handler as (T request, byte[] echoBack, object lMsg). The handler
    /// is any delegate of that shape (e.g. OnRequest); a null handler drops the request, as does
    /// a payload that does not decode.
    /// </summary>
    public class CozyServiceCallback<T> : CozyServiceCallback where T : class
    {
        readonly Delegate _onRequest;

        public CozyServiceCallback(Delegate onRequest)
        {
            _onRequest = onRequest;
        }

        public override void OnMsgNotify()
        {
            if (IsRequest() && _onRequest != null)
            {
                T request = null;
                try
                {
                    request = ProtoBuf.Serializer.Deserialize<T>(new ReadOnlyMemory<byte>(PayLoad));
                }
                catch (Exception ex)
                {
                    cozyMain.Log(cozyMain.LogLevel.Error, "CozyServiceCallback: cannot decode " + typeof(T).Name + ": " + ex.Message);
                }
                if (request != null)
                    _onRequest.DynamicInvoke(request, EchoBack, lMsg);
            }
            base.OnMsgNotify();
        }
    }
}
