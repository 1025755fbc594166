// Stand-in for the CozyMQ messaging library (CozyMQ.Messages): client settings names.
// Own code, written from its callers.
namespace CozyMQ.Messages
{
    public static class MQClientSettings
    {
        /// <summary>The config value that selects error-only logging.</summary>
        public const string LogLevelError = "ERROR";
    }
}
