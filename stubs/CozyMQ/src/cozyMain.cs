// Stand-in for the CozyMQ messaging library: the application object that holds the devices by
// name, plus the library-wide settings (address-book endpoint, log level). Own code, written from
// its callers (CozyApi NorenConnection, MilaBex m_theCozyApp, SyvaDex debug console).
using System.Collections.Concurrent;

namespace CozyMQFramework
{
    public class cozyMain : IDisposable
    {
        public enum LogLevel
        {
            Debug = 0,
            Info = 1,
            Error = 2,
        }

        /// <summary>Endpoint of the address-book service ("G &lt;device&gt;" gives the device's address).</summary>
        public static string _sAddressBookPort = "127.0.0.1:5990";

        /// <summary>Messages below this level are not logged.</summary>
        public static LogLevel Level { get; private set; } = LogLevel.Error;

        public static void SetLogLevel(LogLevel level)
        {
            Level = level;
        }

        internal static void Log(LogLevel level, string text)
        {
            if (level < Level)
                return;
            System.Diagnostics.Trace.WriteLine("CozyMQ " + level + ": " + text);
        }

        readonly ConcurrentDictionary<string, CozyDevice> _devices = new ConcurrentDictionary<string, CozyDevice>();

        /// <summary>
        /// Makes (or replaces, closing the old one) the device called name for the endpoint
        /// "host:port"; it connects with Connect or ConnectDevice.
        /// </summary>
        public CozyDevice CreateDevice(string name, string endpoint, CozyDeviceCallback callback)
        {
            var device = new CozyDevice(name, callback) { EndPoint = endpoint };
            if (_devices.TryGetValue(name, out var old))
                old.Dispose();
            _devices[name] = device;
            return device;
        }

        /// <summary>The device called name, or null.</summary>
        public CozyDevice getDevice(string name)
        {
            return name != null && _devices.TryGetValue(name, out var device) ? device : null;
        }

        /// <summary>Closes and forgets the device called name.</summary>
        public bool RemoveDevice(string name)
        {
            if (name == null || !_devices.TryRemove(name, out var device))
                return false;
            device.Dispose();
            return true;
        }

        public bool AddSubscription(string deviceName, string[] key)
        {
            return getDevice(deviceName)?.AddSubscription(key) ?? false;
        }

        public bool RemoveSubscription(string deviceName, string[] key)
        {
            return getDevice(deviceName)?.RemoveSubscription(key) ?? false;
        }

        public bool AddRegistration(string deviceName, string regName, short ctxType)
        {
            return getDevice(deviceName)?.AddRegistration(regName, ctxType) ?? false;
        }

        public bool RemoveRegistration(string deviceName, string regName)
        {
            return getDevice(deviceName)?.RemoveRegistration(regName) ?? false;
        }

        /// <summary>Closes every device.</summary>
        public void Dispose()
        {
            foreach (var name in _devices.Keys.ToList())
                RemoveDevice(name);
        }
    }
}
