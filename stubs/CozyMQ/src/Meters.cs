// Stand-in for the CozyMQ messaging library: the counters a device and its socket keep.
// Own code, written from its callers (the diagnostics window and the backup-server prompt).
namespace CozyMQFramework
{
    /// <summary>
    /// Counters of one device. ReconAttempts counts the attempts of the current outage and is
    /// reset when the link is back; ReconCount counts the reconnects that succeeded.
    /// </summary>
    public class CozyDeviceMeters
    {
        public long ReconCount;
        public long ReconAttempts;
        public long ReqSentCount;
        public long SubAddedCount;
        /// <summary>Messages sent that are neither requests nor subscriptions (registrations, responses, removals).</summary>
        public long ElseSentCount;
        public long RespCount;
        public long EndRespCount;
        /// <summary>Pushed (subscription) messages and any other message that is no reply.</summary>
        public long ElseMsgCount;
        public string ConnectedTime = string.Empty;
        public bool bIsConnected;
    }
}

namespace CozyMQSpace.Core
{
    /// <summary>
    /// Counters of the socket under a device. The buffer lengths are in bytes: the largest and the
    /// last message written or read, and the bytes of a message still being read.
    /// </summary>
    public class CozySocketMeters
    {
        public long WriteBufferMaxLen;
        public long WriteBufferCurLen;
        public long ReadBufferMaxLen;
        public long ReadBufferCurLen;
        public long PartialMessageLen;
        public long WriteCount;
        public long ReadCount;
    }
}
