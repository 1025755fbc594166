using CozyMQFramework;

namespace MilaBex
{
    /// <summary>
    /// Base of the reply handlers of requests sent to the request endpoint (NorenHandlers.cs maps
    /// them by request key). The device sets IsResponse / IsEndofResponse, PayLoad and EchoBack
    /// for each frame and then calls OnMsgNotify.
    /// </summary>
    public class ReqBrokerCallback : CozyServiceCallback
    {
    }

    /// <summary>
    /// Base of the reply handlers of requests sent to the order endpoint.
    /// </summary>
    public class OrdBrokerCallback : CozyServiceCallback
    {
    }
}
