// Stand-in for the CozyMQ messaging library: a device is one client connection to one endpoint
// ("host:port" or "tcp://host:port"). Own code, written from its callers (CozyApi NorenConnection,
// MilaBex NorenDeviceCb) on plain TCP with length-prefixed frames (see Wire.cs).
using System.Net.Sockets;
using System.Text;
using CozyMQSpace.Core;
using CozyMQSpace.Core.Utils;

namespace CozyMQFramework
{
    /// <summary>
    /// Two ways of use:
    /// - with a CozyDeviceCallback: ConnectDevice starts a background receive thread; replies go
    ///   to the service callbacks by request name, pushed messages to OnElseMsgNotify, and a lost
    ///   link is reconnected (OnDisconnected, OnBeginReconnect, ..., OnReconnected);
    /// - without one (null): synchronous, WriteToDevice/Send, then ReadMsgFromDevice fills
    ///   CurrentMsg and CurrentMsgFrames.
    /// All sending methods are thread-safe and return false when there is no connection.
    /// </summary>
    public class CozyDevice : IDisposable
    {
        readonly object _writeLock = new object();
        readonly object _stateLock = new object();
        readonly List<byte[]> _pendingFrames = new List<byte[]>();
        readonly ManualResetEventSlim _closing = new ManualResetEventSlim(false);

        TcpClient _client;
        volatile NetworkStream _stream;
        Thread _receiver;
        // Each connect starts a new generation; a receive thread of an older one stops.
        volatile int _generation;

        public string Name { get; }

        /// <summary>The endpoint last connected to (or given to cozyMain.CreateDevice).</summary>
        public string EndPoint { get; set; }

        public CozyDeviceCallback Callback { get; }

        public CozyDeviceMeters Meters { get; } = new CozyDeviceMeters();

        public CozySocketMeters SockMeters { get; } = new CozySocketMeters();

        /// <summary>Reconnect after a lost link (only with a callback).</summary>
        public bool AutoReconnect { get; set; } = true;

        /// <summary>First wait before a reconnect attempt; it doubles per failed attempt up to MaxReconnectDelayMs.</summary>
        public int ReconnectDelayMs { get; set; } = 1000;

        public int MaxReconnectDelayMs { get; set; } = 8000;

        public int ConnectTimeoutMs { get; set; } = 5000;

        /// <summary>Frames of the last message read by ReadMsgFromDevice (synchronous use).</summary>
        public List<Msg> CurrentMsg { get; private set; } = new List<Msg>();

        public int CurrentMsgFrames { get; private set; }

        public CozyDevice(string name, CozyDeviceCallback callback)
        {
            Name = name;
            Callback = callback;
        }

        public bool isConnected()
        {
            return _stream != null;
        }

        /// <summary>Connects to EndPoint; see ConnectDevice.</summary>
        public bool Connect()
        {
            return ConnectDevice(EndPoint) == 0;
        }

        /// <summary>Connects (synchronous use); true when connected.</summary>
        public bool ConnectSocket(string endpoint)
        {
            return ConnectDevice(endpoint) == 0;
        }

        /// <summary>
        /// Connects to the endpoint: 0 when connected, -1 when not. An open connection is closed
        /// first. With a callback, OnConnected runs on this thread, then the receive thread starts.
        /// </summary>
        public int ConnectDevice(string endpoint)
        {
            Dispose();
            int generation;
            lock (_stateLock)
            {
                generation = ++_generation;
                _closing.Reset();
                EndPoint = endpoint;
                TcpClient client = Open(endpoint);
                if (client == null)
                    return -1;
                SetConnection(client);
            }

            if (Callback != null)
            {
                Safe(() => Callback.OnConnected(), "OnConnected");
                _receiver = new Thread(() => ReceiveLoop(generation)) { IsBackground = true, Name = "CozyDevice " + Name };
                _receiver.Start();
            }
            return 0;
        }

        /// <summary>Closes the connection and stops reconnecting; the device may connect again later.</summary>
        public void Dispose()
        {
            Thread receiver;
            lock (_stateLock)
            {
                _generation++;
                _closing.Set();
                CloseConnection();
                receiver = _receiver;
                _receiver = null;
            }
            if (receiver != null && receiver != Thread.CurrentThread)
                receiver.Join(2000);
        }

        /// <summary>Sends request reqName with its payload and echo bytes; the replies go to the callback set by AddRespSCBmap.</summary>
        public bool SendRequest(string reqName, byte[] payload, byte[] echoBack)
        {
            bool sent = Send(Wire.Request + " " + reqName, payload, echoBack);
            if (sent)
                Interlocked.Increment(ref Meters.ReqSentCount);
            return sent;
        }

        /// <summary>Sends one message of three frames: the command text, the payload and the echo bytes (empty when null).</summary>
        public bool Send(string command, byte[] payload, byte[] echoBack)
        {
            return WriteFrames(new List<byte[]> { Wire.Text(command), payload, echoBack });
        }

        /// <summary>
        /// Answers a request the server sent under registration regName; request is the lMsg the
        /// callback got with it, whose echo bytes and request id go back with the answer.
        /// </summary>
        public bool SendResponse(string regName, byte[] payload, List<Msg> request)
        {
            byte[] echo = request != null && request.Count > 2 ? request[2].ToArray() : null;
            byte[] id = request != null && request.Count > 3 ? request[3].ToArray() : null;
            return SendElse(new List<byte[]> { Wire.Command(Wire.Answer, regName), payload, echo, id });
        }

        /// <summary>
        /// Subscribes to what the server pushes under key (a push whose key begins with this key
        /// is received). The key is kept in the callback's _Subscriptions, with cb if given.
        /// </summary>
        public bool AddSubscription(string[] key, CozyServiceCallback cb = null)
        {
            if (key == null || key.Length == 0)
                return false;
            if (Callback != null)
                Callback._Subscriptions[key] = cb;
            var frames = new List<byte[]> { Wire.Command(Wire.Subscribe, string.Empty) };
            frames.AddRange(key.Select(Wire.Text));
            bool sent = WriteFrames(frames);
            if (sent)
                Interlocked.Increment(ref Meters.SubAddedCount);
            return sent;
        }

        public bool RemoveSubscription(string[] key)
        {
            if (key == null || key.Length == 0)
                return false;
            Callback?._Subscriptions.TryRemove(key, out _);
            var frames = new List<byte[]> { Wire.Command(Wire.Unsubscribe, string.Empty) };
            frames.AddRange(key.Select(Wire.Text));
            return SendElse(frames);
        }

        /// <summary>
        /// Asks the server to send this device the requests made under regName; they go to the
        /// callback set by AddReqSCBmap(regName, ...).
        /// </summary>
        public bool AddRegistration(string regName, short ctxType)
        {
            return SendElse(new List<byte[]> { Wire.Command(Wire.Register, regName), Wire.Text(ctxType.ToString()) });
        }

        public bool RemoveRegistration(string regName)
        {
            return SendElse(new List<byte[]> { Wire.Command(Wire.Unregister, regName) });
        }

        /// <summary>Adds one frame to the message being built; the message is sent when more is false.</summary>
        public bool WriteToDevice(byte[] data, bool more)
        {
            lock (_pendingFrames)
            {
                _pendingFrames.Add(data);
                if (more)
                    return true;
                var frames = new List<byte[]>(_pendingFrames);
                _pendingFrames.Clear();
                return WriteFrames(frames);
            }
        }

        /// <summary>
        /// Synchronous use: waits for the next message and puts its frames into CurrentMsg and
        /// CurrentMsgFrames (empty and 0 when nothing could be read).
        /// </summary>
        public bool ReadMsgFromDevice()
        {
            CurrentMsg = new List<Msg>();
            CurrentMsgFrames = 0;
            var stream = _stream;
            if (stream == null || Callback != null)
                return false;
            try
            {
                var frames = Wire.Read(stream, PartialRead);
                if (frames == null)
                    return false;
                CountRead(frames);
                CurrentMsg = frames;
                CurrentMsgFrames = frames.Count;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidDataException || ex is SocketException
                || (ex is InvalidOperationException && !stream.CanRead))
            {
                cozyMain.Log(cozyMain.LogLevel.Error, "CozyDevice " + Name + ": read failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Synchronous use: sends the first length bytes of data as one frame and returns the
        /// first frame of the reply as ASCII text, or null when nothing came back. timeoutMs 0
        /// waits without limit.
        /// </summary>
        public string SendReceive(byte[] data, int length, int timeoutMs)
        {
            byte[] frame = new byte[length];
            System.Buffer.BlockCopy(data, 0, frame, 0, length);
            if (!WriteFrames(new List<byte[]> { frame }))
                return null;
            var client = _client;
            if (client != null)
                client.ReceiveTimeout = timeoutMs;
            if (!ReadMsgFromDevice() || CurrentMsgFrames == 0)
                return null;
            return Encoding.ASCII.GetString(CurrentMsg[0].Data, CurrentMsg[0].Offset, CurrentMsg[0].Size);
        }

        bool SendElse(List<byte[]> frames)
        {
            bool sent = WriteFrames(frames);
            if (sent)
                Interlocked.Increment(ref Meters.ElseSentCount);
            return sent;
        }

        bool WriteFrames(List<byte[]> frames)
        {
            byte[] buf = Wire.Encode(frames);
            lock (_writeLock)
            {
                var stream = _stream;
                if (stream == null)
                    return false;
                try
                {
                    stream.Write(buf, 0, buf.Length);
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException
                    || (ex is InvalidOperationException && !stream.CanWrite))
                {
                    cozyMain.Log(cozyMain.LogLevel.Error, "CozyDevice " + Name + ": write failed: " + ex.Message);
                    return false;
                }
                SockMeters.WriteCount++;
                SockMeters.WriteBufferCurLen = buf.Length;
                if (buf.Length > SockMeters.WriteBufferMaxLen)
                    SockMeters.WriteBufferMaxLen = buf.Length;
            }
            return true;
        }

        TcpClient Open(string endpoint)
        {
            if (!ParseEndPoint(endpoint, out string host, out int port))
            {
                cozyMain.Log(cozyMain.LogLevel.Error, "CozyDevice " + Name + ": bad endpoint '" + endpoint + "'");
                return null;
            }
            var client = new TcpClient { NoDelay = true };
            try
            {
                if (client.ConnectAsync(host, port).Wait(ConnectTimeoutMs) && client.Connected)
                    return client;
            }
            catch (Exception ex)
            {
                cozyMain.Log(cozyMain.LogLevel.Info, "CozyDevice " + Name + ": cannot connect to " + endpoint + ": " + (ex.InnerException ?? ex).Message);
            }
            client.Dispose();
            return null;
        }

        /// <summary>Reads "host:port", "tcp://host:port" or "[::1]:port".</summary>
        internal static bool ParseEndPoint(string endpoint, out string host, out int port)
        {
            host = null;
            port = 0;
            if (string.IsNullOrWhiteSpace(endpoint))
                return false;
            string s = endpoint.Trim();
            int scheme = s.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
                s = s.Substring(scheme + 3);
            int colon = s.LastIndexOf(':');
            if (colon <= 0 || !int.TryParse(s.Substring(colon + 1), out port) || port <= 0 || port > 65535)
                return false;
            host = s.Substring(0, colon).Trim('[', ']');
            return host.Length > 0;
        }

        void SetConnection(TcpClient client)
        {
            lock (_writeLock)
            {
                _client = client;
                _stream = client.GetStream();
            }
            Meters.bIsConnected = true;
            Meters.ConnectedTime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");
        }

        void CloseConnection()
        {
            lock (_writeLock)
            {
                _stream = null;
                _client?.Dispose();
                _client = null;
            }
            Meters.bIsConnected = false;
            lock (_pendingFrames)
                _pendingFrames.Clear();
        }

        void ReceiveLoop(int generation)
        {
            while (true)
            {
                var stream = _stream;
                if (stream != null)
                {
                    try
                    {
                        while (true)
                        {
                            var frames = Wire.Read(stream, PartialRead);
                            if (frames == null)
                                break;
                            CountRead(frames);
                            Dispatch(frames);
                        }
                    }
                    catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidDataException || ex is SocketException
                        || (ex is InvalidOperationException && !stream.CanRead))
                    {
                        if (!_closing.IsSet)
                            cozyMain.Log(cozyMain.LogLevel.Info, "CozyDevice " + Name + ": link lost: " + ex.Message);
                    }
                }

                lock (_stateLock)
                {
                    if (generation == _generation && _stream == stream)
                        CloseConnection();
                }
                Safe(() => Callback.OnDisconnected(), "OnDisconnected");
                if (_closing.IsSet || generation != _generation || !AutoReconnect || !Reconnect(generation))
                    return;
                Safe(() => Callback.OnReconnected(), "OnReconnected");
            }
        }

        /// <summary>Tries until connected (true) or closed (false).</summary>
        bool Reconnect(int generation)
        {
            int delay = Math.Max(1, ReconnectDelayMs);
            while (true)
            {
                Interlocked.Increment(ref Meters.ReconAttempts);
                int wait = delay;
                Safe(() => Callback.OnBeginReconnect(wait), "OnBeginReconnect");
                if (_closing.Wait(wait))
                    return false;
                TcpClient client = Open(EndPoint);
                lock (_stateLock)
                {
                    if (_closing.IsSet || generation != _generation)
                    {
                        client?.Dispose();
                        return false;
                    }
                    if (client != null)
                    {
                        SetConnection(client);
                        Interlocked.Increment(ref Meters.ReconCount);
                        Interlocked.Exchange(ref Meters.ReconAttempts, 0);
                        return true;
                    }
                }
                delay = Math.Min(delay * 2, Math.Max(delay, MaxReconnectDelayMs));
            }
        }

        void Dispatch(List<Msg> frames)
        {
            if (frames.Count == 0)
                return;
            if (!Wire.ParseCommand(frames[0], out char letter, out string name))
                letter = '\0';
            CozyServiceCallback cb;
            switch (letter)
            {
                case Wire.Response:
                    Interlocked.Increment(ref Meters.RespCount);
                    if (Callback._RespServiceCBMap.TryGetValue(name, out cb) && cb != null)
                        Safe(() => cb.Deliver(CozyServiceCallback.Kind.Response, frames), name);
                    else
                        cozyMain.Log(cozyMain.LogLevel.Debug, "CozyDevice " + Name + ": no callback for reply " + name);
                    break;
                case Wire.EndOfResponse:
                    Interlocked.Increment(ref Meters.EndRespCount);
                    if (Callback._RespServiceCBMap.TryGetValue(name, out cb) && cb != null)
                        Safe(() => cb.Deliver(CozyServiceCallback.Kind.EndOfResponse, frames), name);
                    else
                        cozyMain.Log(cozyMain.LogLevel.Debug, "CozyDevice " + Name + ": no callback for end of reply " + name);
                    break;
                case Wire.ServerRequest:
                    Interlocked.Increment(ref Meters.ElseMsgCount);
                    if (Callback._ReqServiceCBMap.TryGetValue(name, out cb) && cb != null)
                        Safe(() => cb.Deliver(CozyServiceCallback.Kind.Request, frames), name);
                    else
                        cozyMain.Log(cozyMain.LogLevel.Debug, "CozyDevice " + Name + ": no callback for request " + name);
                    break;
                case Wire.Push:
                {
                    Interlocked.Increment(ref Meters.ElseMsgCount);
                    string[] key = new string[Math.Max(0, frames.Count - 2)];
                    for (int i = 0; i < key.Length; i++)
                        key[i] = Wire.Text(frames[i + 2]);
                    Msg payload = frames.Count > 1 ? frames[1] : new Msg(Array.Empty<byte>());
                    Safe(() => Callback.OnElseMsgNotify(key, payload), "OnElseMsgNotify");
                    break;
                }
                default:
                {
                    Interlocked.Increment(ref Meters.ElseMsgCount);
                    Msg payload = frames.Count > 1 ? frames[1] : new Msg(Array.Empty<byte>());
                    Safe(() => Callback.OnElseMsgNotify(new[] { Wire.Text(frames[0]) }, payload), "OnElseMsgNotify");
                    break;
                }
            }
        }

        void PartialRead(long left)
        {
            SockMeters.PartialMessageLen = left;
        }

        void CountRead(List<Msg> frames)
        {
            long len = frames.Count > 0 && frames[0].Data != null ? frames[0].Data.Length + 4 : 8;
            SockMeters.ReadCount++;
            SockMeters.ReadBufferCurLen = len;
            if (len > SockMeters.ReadBufferMaxLen)
                SockMeters.ReadBufferMaxLen = len;
        }

        void Safe(Action action, string what)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                cozyMain.Log(cozyMain.LogLevel.Error, "CozyDevice " + Name + ": " + what + " failed: " + ex);
            }
        }
    }
}
