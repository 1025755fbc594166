// Stand-in for the trading servers (stubs/OmsServer): one CozyMQ stand-in server on 127.0.0.1
// that serves the request, order, feed and touchline endpoints of the API layer on one port.
// It answers from its data files and from what it was sent; nothing is canned. Own code.
using System.Collections.Concurrent;
using System.Text;
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;

namespace OmsServer
{
    /// <summary>
    /// Start(port) listens (0 takes a free port, see Port); Stop closes every connection. Each
    /// request is answered with zero or more reply frames and then the end of the response, whose
    /// payload is the status trailer: a code and the server's text in double quotes, 0 "Ok" when
    /// it was served, 1 "why" when it was refused or is not served here (see Refuse).
    /// </summary>
    public partial class TradingServer : IDisposable
    {
        /// <summary>The licence check of the CozyApi layer: a stand-in never grants a licence.</summary>
        public const string LicenseCheck = "CMD_LICENSE_CHECK";

        /// <summary>Status code of the trailer of a served request, and of a refused one.</summary>
        public const int CodeOk = 0;
        public const int CodeError = 1;

        readonly Dictionary<string, Action<CozyServerRequest>> _handlers = new Dictionary<string, Action<CozyServerRequest>>();
        readonly ConcurrentDictionary<string, UserEntry> _loggedIn = new ConcurrentDictionary<string, UserEntry>(StringComparer.OrdinalIgnoreCase);
        CozyServer _server;

        public string DataDir { get; }
        public string Host { get; }
        public Catalog Catalog { get; private set; }
        public OrderStore Orders { get; } = new OrderStore();

        /// <summary>Where the server logs what it does (null: nowhere).</summary>
        public Action<string> Log;

        public int Port => _server?.Port ?? 0;
        public string EndPoint => Host + ":" + Port;

        /// <summary>data/ beside the assembly, where the build copies the data files.</summary>
        public static string DefaultDataDir => Path.Combine(Path.GetDirectoryName(typeof(TradingServer).Assembly.Location) ?? ".", "data");

        public TradingServer(string dataDir = null, string host = "127.0.0.1")
        {
            DataDir = dataDir ?? DefaultDataDir;
            Host = host;
            AddSessionHandlers();
            AddOrderHandlers();
            AddBluHandlers();
            AddUiMsgHandlers();
            AddHoldingHandlers();
            AddNewsHandlers();
            AddAlgoHandlers();
            AddAlgoOrderHandlers();
            AddMarketHandlers();
            AddMarketDataHandlers();
            AddOrderBookHandlers();
            AddEntityHandlers();
            AddHoldingDeskHandlers();
            AddPositionRiskHandlers();
            AddLimitsHandlers();
            AddReportsHandlers();
            AddAnalyticsHandlers();
            AddPluginHandlers();
            AddIpoHandlers();
            AddMutualFundHandlers();
            AddBluAssignHandlers();
            AddBluManualFillHandlers();
            AddBluLineHandlers();
            AddTriggerOrderHandlers();
            AddRiskBlockHandlers();
            AddBluAlertHandlers();
            AddBluOrderHandlers();
            AddBrokerFundsHandlers();
            AddSpanHandlers();
            AddOnlineSessionHandlers();
            AddRoleManagerHandlers();
            AddTradeReportHandlers();
            AddNoeTargetHandlers();
        }

        public void Start(int port)
        {
            Catalog = Catalog.Load(DataDir);
            _scripTime = OrderStore.Now();
            _server = new CozyServer(port, Host)
            {
                OnRequest = Dispatch,
                OnSubscribe = OnSubscribe,
                OnAnswer = OnBluAnswer,
                OnClientDisconnected = client => Write("client " + client.Id + " gone"),
            };
            _server.Start();
            StartFeed();
            Write("listening on " + EndPoint + " with " + Catalog.Users.Count + " users and " + Catalog.Scrips.Count + " scrips");
        }

        public void Stop()
        {
            StopFeed();
            _server?.Stop();
            _server = null;
            _loggedIn.Clear();
        }

        public void Dispose()
        {
            Stop();
        }

        void Dispatch(CozyServerRequest req)
        {
            Write("request " + req.Name + " from client " + req.Client.Id);
            if (req.Name == LicenseCheck)
            {
                Refuse(req, "no licence: the trading-server stand-in grants none");
                return;
            }
            if (!_handlers.TryGetValue(req.Name, out var handler))
                handler = _prefixHandlers.FirstOrDefault(p => req.Name.StartsWith(p.Key, StringComparison.Ordinal)).Value;
            if (handler == null)
            {
                Refuse(req, "request " + req.Name + " is not served by the trading-server stand-in");
                return;
            }
            try
            {
                handler(req);
            }
            catch (Exception ex) when (ex is ProtoBuf.ProtoException || ex is InvalidOperationException || ex is EndOfStreamException || ex is ArgumentException)
            {
                Refuse(req, "request " + req.Name + " could not be read: " + ex.Message);
            }
        }

        /// <summary>Ends the request with the trailer 1 "text".</summary>
        internal void Refuse(CozyServerRequest req, string text)
        {
            Write("refused " + req.Name + ": " + text);
            req.End(Trailer(CodeError, text));
        }

        /// <summary>The status trailer: code, a space and the text in double quotes, ASCII.</summary>
        internal static byte[] Trailer(int code, string text)
        {
            return Encoding.ASCII.GetBytes(code + " \"" + (text ?? string.Empty).Replace('"', '\'') + "\"");
        }

        internal static T Read<T>(CozyServerRequest req)
        {
            return ProtoBuf.Serializer.Deserialize<T>(new ReadOnlyMemory<byte>(req.Payload));
        }

        internal static byte[] Bytes<T>(T message)
        {
            using var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, message);
            return stream.ToArray();
        }

        /// <summary>One reply frame per message, then the end of the response with 0 "Ok".</summary>
        internal static void Answer<T>(CozyServerRequest req, IEnumerable<T> messages)
        {
            foreach (var message in messages)
                req.Respond(Bytes(message));
            req.End(Trailer(CodeOk, StatusOk));
        }

        /// <summary>The user logged in on this connection, or null.</summary>
        internal UserEntry SessionUser(CozyServerRequest req)
        {
            return req.Client.Tag as UserEntry;
        }

        /// <summary>The logged-in user of that id (any connection), or null.</summary>
        internal UserEntry LoggedInUser(string userId)
        {
            return userId != null && _loggedIn.TryGetValue(userId, out var user) ? user : null;
        }

        internal void Write(string text)
        {
            Log?.Invoke("OmsServer: " + text);
        }
    }
}
