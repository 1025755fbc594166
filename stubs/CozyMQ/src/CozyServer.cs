// Stand-in for the CozyMQ messaging library: the serving side of the same framing (see Wire.cs),
// for the trading-server stand-in and for tests. Own code.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using CozyMQ.LoadBalancing.Request;
using CozyMQSpace.Core.Utils;

namespace CozyMQFramework
{
    /// <summary>
    /// Listens on host:port (127.0.0.1 by default; port 0 takes a free port, see Port). Each
    /// client gets a background thread; the handlers below run on it, so they see one client's
    /// messages in order. Set the handlers before Start. Sending (replies, pushes, requests) is
    /// thread-safe and may happen later, from any thread.
    /// </summary>
    public class CozyServer : IDisposable
    {
        readonly ConcurrentDictionary<int, CozyServerClient> _clients = new ConcurrentDictionary<int, CozyServerClient>();
        TcpListener _listener;
        Thread _acceptThread;
        int _nextId;
        volatile bool _stopping;

        public string Host { get; }

        /// <summary>The port listened on (the one taken when 0 was given), after Start.</summary>
        public int Port { get; private set; }

        public string EndPoint => Host + ":" + Port;

        /// <summary>Answers of the address-book query "G &lt;device&gt;": device name to its "host:port".</summary>
        public ConcurrentDictionary<string, string> AddressBook { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>A request "R &lt;name&gt;": answer with req.Respond (zero or more) and then req.End.
        /// Without a handler every request gets an empty end of response.</summary>
        public Action<CozyServerRequest> OnRequest;

        public Action<CozyServerClient, string[]> OnSubscribe;
        public Action<CozyServerClient, string, short> OnRegister;

        /// <summary>A client's answer to a request sent with SendRequest.</summary>
        public Action<CozyClientAnswer> OnAnswer;

        public Action<CozyServerClient> OnClientConnected;
        public Action<CozyServerClient> OnClientDisconnected;

        public CozyServer(int port, string host = "127.0.0.1")
        {
            Host = host;
            Port = port;
        }

        public IReadOnlyList<CozyServerClient> Clients => _clients.Values.ToList();

        public void Start()
        {
            _stopping = false;
            _listener = new TcpListener(IPAddress.Parse(Host), Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "CozyServer " + Port };
            _acceptThread.Start();
        }

        public void Stop()
        {
            _stopping = true;
            try
            {
                _listener?.Stop();
            }
            catch (SocketException)
            {
            }
            foreach (var client in _clients.Values)
                client.Close();
            _acceptThread?.Join(2000);
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Pushes payload under key to every client with a subscription that begins key; returns how many got it.</summary>
        public int Publish(string[] key, byte[] payload)
        {
            int sent = 0;
            foreach (var client in _clients.Values)
                if (client.IsSubscribed(key) && client.Publish(key, payload))
                    sent++;
            return sent;
        }

        /// <summary>Sends a request to every client registered under regName; returns how many got it.</summary>
        public int SendRequest(string regName, byte[] payload, byte[] echoBack)
        {
            int sent = 0;
            foreach (var client in _clients.Values)
                if (client.IsRegistered(regName) && client.SendRequest(regName, payload, echoBack) != 0)
                    sent++;
            return sent;
        }

        void AcceptLoop()
        {
            while (!_stopping)
            {
                TcpClient tcp;
                try
                {
                    tcp = _listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    if (!_stopping)
                        cozyMain.Log(cozyMain.LogLevel.Error, "CozyServer: accept failed: " + ex.Message);
                    return;
                }
                tcp.NoDelay = true;
                var client = new CozyServerClient(Interlocked.Increment(ref _nextId), tcp);
                _clients[client.Id] = client;
                new Thread(() => Serve(client)) { IsBackground = true, Name = "CozyServer client " + client.Id }.Start();
            }
        }

        void Serve(CozyServerClient client)
        {
            Safe(() => OnClientConnected?.Invoke(client), "OnClientConnected");
            try
            {
                while (true)
                {
                    var frames = Wire.Read(client.Stream);
                    if (frames == null)
                        break;
                    Handle(client, frames);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidDataException || ex is SocketException
                || (ex is InvalidOperationException && !client.Stream.CanRead))
            {
                if (!_stopping)
                    cozyMain.Log(cozyMain.LogLevel.Info, "CozyServer: client " + client.Id + " lost: " + ex.Message);
            }
            _clients.TryRemove(client.Id, out _);
            client.Close();
            Safe(() => OnClientDisconnected?.Invoke(client), "OnClientDisconnected");
        }

        void Handle(CozyServerClient client, List<Msg> frames)
        {
            if (frames.Count == 0)
                return;
            if (!Wire.ParseCommand(frames[0], out char letter, out string name))
                letter = '\0';
            switch (letter)
            {
                case Wire.Request:
                {
                    var req = new CozyServerRequest(client, name, frames);
                    if (OnRequest == null)
                        req.End();
                    else
                        Safe(() => OnRequest(req), "request " + name);
                    break;
                }
                case Wire.Subscribe:
                {
                    string[] key = Key(frames);
                    client.Subscriptions[key] = 0;
                    Safe(() => OnSubscribe?.Invoke(client, key), "OnSubscribe");
                    break;
                }
                case Wire.Unsubscribe:
                {
                    string[] key = Key(frames);
                    client.Subscriptions.TryRemove(key, out _);
                    break;
                }
                case Wire.Register:
                {
                    short.TryParse(frames.Count > 1 ? Wire.Text(frames[1]) : "0", out short ctx);
                    client.Registrations[name] = ctx;
                    Safe(() => OnRegister?.Invoke(client, name, ctx), "OnRegister");
                    break;
                }
                case Wire.Unregister:
                    client.Registrations.TryRemove(name, out _);
                    break;
                case Wire.Answer:
                {
                    var answer = new CozyClientAnswer(client, name, frames);
                    Safe(() => OnAnswer?.Invoke(answer), "OnAnswer");
                    break;
                }
                case Wire.AddressBook when frames.Count == 1:
                    AddressBook.TryGetValue(name, out string address);
                    client.SendFrames(new List<byte[]> { Wire.Text(address ?? string.Empty) });
                    break;
                default:
                    cozyMain.Log(cozyMain.LogLevel.Debug, "CozyServer: client " + client.Id + " sent an unknown message");
                    break;
            }
        }

        static string[] Key(List<Msg> frames)
        {
            return frames.Skip(1).Select(Wire.Text).ToArray();
        }

        static void Safe(Action action, string what)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                cozyMain.Log(cozyMain.LogLevel.Error, "CozyServer: " + what + " failed: " + ex);
            }
        }
    }

    /// <summary>One connected client, as the server sees it.</summary>
    public class CozyServerClient
    {
        readonly object _writeLock = new object();
        readonly TcpClient _tcp;
        long _nextRequestId;

        internal CozyServerClient(int id, TcpClient tcp)
        {
            Id = id;
            _tcp = tcp;
            Stream = tcp.GetStream();
        }

        internal NetworkStream Stream { get; }

        internal ConcurrentDictionary<string[], byte> Subscriptions { get; } = new ConcurrentDictionary<string[], byte>(KeyComparer.Instance);

        internal ConcurrentDictionary<string, short> Registrations { get; } = new ConcurrentDictionary<string, short>();

        public int Id { get; }

        /// <summary>Free for the server's own state of this client (e.g. the logged-in user).</summary>
        public object Tag { get; set; }

        public IReadOnlyList<string[]> SubscriptionKeys => Subscriptions.Keys.ToList();

        /// <summary>True when one of the client's subscriptions begins key.</summary>
        public bool IsSubscribed(string[] key)
        {
            return Subscriptions.Keys.Any(sub => KeyComparer.IsPrefix(sub, key));
        }

        public bool IsRegistered(string regName)
        {
            return regName != null && Registrations.ContainsKey(regName);
        }

        /// <summary>A reply frame to request reqName ("P").</summary>
        public bool SendResponse(string reqName, byte[] payload, byte[] echoBack)
        {
            return SendFrames(new List<byte[]> { Wire.Command(Wire.Response, reqName), payload, echoBack });
        }

        /// <summary>The end-of-response frame of request reqName ("E"); payload may be null.</summary>
        public bool SendEndOfResponse(string reqName, byte[] payload, byte[] echoBack)
        {
            return SendFrames(new List<byte[]> { Wire.Command(Wire.EndOfResponse, reqName), payload, echoBack });
        }

        /// <summary>Pushes payload under key to this client, subscribed or not ("B").</summary>
        public bool Publish(string[] key, byte[] payload)
        {
            var frames = new List<byte[]> { Wire.Command(Wire.Push, string.Empty), payload };
            frames.AddRange(key.Select(Wire.Text));
            return SendFrames(frames);
        }

        /// <summary>Sends a request under regName ("Q"); returns its id (0 when not sent), which the answer carries.</summary>
        public long SendRequest(string regName, byte[] payload, byte[] echoBack)
        {
            long id = Interlocked.Increment(ref _nextRequestId);
            bool sent = SendFrames(new List<byte[]> { Wire.Command(Wire.ServerRequest, regName), payload, echoBack, BitConverter.GetBytes(id) });
            return sent ? id : 0;
        }

        internal bool SendFrames(IList<byte[]> frames)
        {
            byte[] buf = Wire.Encode(frames);
            lock (_writeLock)
            {
                try
                {
                    Stream.Write(buf, 0, buf.Length);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException
                    || (ex is InvalidOperationException && !Stream.CanWrite))
                {
                    return false;
                }
            }
        }

        public void Close()
        {
            _tcp.Dispose();
        }
    }

    /// <summary>A client's answer ("A") to a request the server sent under a registration.</summary>
    public class CozyClientAnswer
    {
        internal CozyClientAnswer(CozyServerClient client, string name, List<Msg> frames)
        {
            Client = client;
            Name = name;
            Payload = frames.Count > 1 ? frames[1].ToArray() : Array.Empty<byte>();
            EchoBack = frames.Count > 2 ? frames[2].ToArray() : Array.Empty<byte>();
            RequestId = frames.Count > 3 && frames[3].Size == 8 ? BitConverter.ToInt64(frames[3].Data, frames[3].Offset) : 0;
        }

        public CozyServerClient Client { get; }
        public string Name { get; }
        public byte[] Payload { get; }
        public byte[] EchoBack { get; }
        public long RequestId { get; }
    }
}

namespace CozyMQ.LoadBalancing.Request
{
    /// <summary>
    /// A request a client sent: its name, payload and echo bytes. Respond sends one reply frame,
    /// End the end of the response; both carry the echo bytes back.
    /// </summary>
    public class CozyServerRequest
    {
        internal CozyServerRequest(CozyMQFramework.CozyServerClient client, string name, List<Msg> frames)
        {
            Client = client;
            Name = name;
            Payload = frames.Count > 1 ? frames[1].ToArray() : Array.Empty<byte>();
            EchoBack = frames.Count > 2 ? frames[2].ToArray() : Array.Empty<byte>();
        }

        public CozyMQFramework.CozyServerClient Client { get; }
        public string Name { get; }
        public byte[] Payload { get; }
        public byte[] EchoBack { get; }

        public bool Respond(byte[] payload)
        {
            return Client.SendResponse(Name, payload, EchoBack);
        }

        public bool End(byte[] payload = null)
        {
            return Client.SendEndOfResponse(Name, payload, EchoBack);
        }
    }
}
