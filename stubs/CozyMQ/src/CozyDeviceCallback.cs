// Stand-in for the CozyMQ messaging library: the per-device callback that hears about the link
// and about pushed messages, and holds the service callbacks by name. Own code, written from its
// callers (MilaBex NorenDeviceCb).
using System.Collections.Concurrent;
using CozyMQSpace.Core.Utils;

namespace CozyMQFramework
{
    /// <summary>
    /// All On* calls come on the device's receive thread (OnConnected: on the thread that
    /// connected). The maps are safe to read and change from any thread.
    /// </summary>
    public class CozyDeviceCallback
    {
        /// <summary>Subscriptions of the device by key (compared element by element), each with an optional callback.</summary>
        public ConcurrentDictionary<string[], CozyServiceCallback> _Subscriptions =
            new ConcurrentDictionary<string[], CozyServiceCallback>(KeyComparer.Instance);

        /// <summary>Callbacks for requests the server sends, by registration name.</summary>
        public ConcurrentDictionary<string, CozyServiceCallback> _ReqServiceCBMap = new ConcurrentDictionary<string, CozyServiceCallback>();

        /// <summary>Callbacks for the replies to this side's requests, by request name.</summary>
        public ConcurrentDictionary<string, CozyServiceCallback> _RespServiceCBMap = new ConcurrentDictionary<string, CozyServiceCallback>();

        /// <summary>Sets (or replaces) the callback for the replies to requests named reqName.</summary>
        public void AddRespSCBmap(string reqName, CozyServiceCallback callback)
        {
            if (reqName == null || callback == null)
                return;
            _RespServiceCBMap[reqName] = callback;
        }

        /// <summary>Sets (or replaces) the callback for requests the server sends under regName.</summary>
        public void AddReqSCBmap(string regName, CozyServiceCallback callback)
        {
            if (regName == null || callback == null)
                return;
            _ReqServiceCBMap[regName] = callback;
        }

        public virtual void OnConnected()
        {
        }

        public virtual void OnDisconnected()
        {
        }

        /// <summary>A reconnect attempt follows after delay milliseconds.</summary>
        public virtual void OnBeginReconnect(int delay)
        {
        }

        public virtual void OnReconnected()
        {
        }

        /// <summary>
        /// A pushed message under sSubScriptionKey. The base hands it to the callback of every
        /// subscription whose key begins the message's key (as a request, with PayLoad set).
        /// </summary>
        public virtual void OnElseMsgNotify(string[] sSubScriptionKey, Msg Payload)
        {
            if (sSubScriptionKey == null)
                return;
            foreach (var sub in _Subscriptions)
            {
                if (sub.Value != null && KeyComparer.IsPrefix(sub.Key, sSubScriptionKey))
                {
                    var frames = new List<Msg> { new Msg(Wire.Text(string.Join(" ", sSubScriptionKey))), Payload };
                    sub.Value.Deliver(CozyServiceCallback.Kind.Request, frames);
                }
            }
        }
    }

    /// <summary>Compares subscription keys element by element.</summary>
    internal sealed class KeyComparer : IEqualityComparer<string[]>
    {
        internal static readonly KeyComparer Instance = new KeyComparer();

        public bool Equals(string[] x, string[] y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.Length != y.Length)
                return false;
            for (int i = 0; i < x.Length; i++)
                if (!string.Equals(x[i], y[i], StringComparison.Ordinal))
                    return false;
            return true;
        }

        public int GetHashCode(string[] key)
        {
            var h = new HashCode();
            if (key != null)
                foreach (var s in key)
                    h.Add(s, StringComparer.Ordinal);
            return h.ToHashCode();
        }

        /// <summary>True when every element of sub equals the element at the same place in key.</summary>
        internal static bool IsPrefix(string[] sub, string[] key)
        {
            if (sub == null || key == null || sub.Length > key.Length)
                return false;
            for (int i = 0; i < sub.Length; i++)
                if (!string.Equals(sub[i], key[i], StringComparison.Ordinal))
                    return false;
            return true;
        }
    }
}
