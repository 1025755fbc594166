using MilaBex;
using OmsProtos;
using OmsServer;
using SyreVex;

namespace FrontEnd.Tests
{
    /// <summary>
    /// A user logged in to the trading-server stand-in (its own, prices still) through NorenApiMain, the host
    /// INorenApi the plug-ins get, for the plug-in tests. NorenApiMain is process-wide (NorenStore): the tests
    /// that use this share the MilaBex collection.
    /// </summary>
    sealed class PluginSession : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        public readonly TradingServer Server = new TradingServer { TickIntervalMs = 0 };
        public readonly NorenApiMain Api;
        readonly Notify notify = new Notify();

        sealed class Notify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }
        }

        public PluginSession(string user, string password, string broker)
        {
            Server.Start(0);
            string port = Server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            Api = new NorenApiMain("PluginTest", notify, user, false);
            Assert.True(Api.CreateConnection());
            Assert.True(ReqBroker.SendLogin(user, password, string.Empty));
            Assert.True(notify.Login.Task.Wait(Timeout), "no login reply");
            Assert.Equal(NorenConstants.STATUS_OK, notify.Login.Task.Result.ReqStatus);
            Api.SetUserIdAndBrokerId(user, broker, string.Empty);
        }

        public void Dispose()
        {
            Api.CloseConnection();
            Server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        /// <summary>A market order of the account, placed as the terminal places it; returns once it filled.</summary>
        public void Fill(string account, string exchange, string symbol, string transType, long qty, string product)
        {
            int fills = Server.Orders.FillsOf(exchange, Server.Catalog.FindScrip(exchange, symbol).Token).Count;
            Assert.True(new OrderBroker().PlaceNewOrder(new PlaceOrderParams { AcctId = account, ExchSeg = exchange, TradingSymbol = symbol, TransType = transType, PriceType = "MKT", QtyToFill = qty, Product = product, OrdDuration = "DAY" }));
            Assert.True(SpinWait.SpinUntil(() => Server.Orders.FillsOf(exchange, Server.Catalog.FindScrip(exchange, symbol).Token).Count > fills, Timeout), "no fill");
        }

        /// <summary>Sends with an OnResponse that collects the replies; gives them and the end's payload (the status trailer).</summary>
        public static (List<T> Rows, byte[] End) Collect<T>(Func<OnResponse, bool> send)
        {
            var rows = new List<T>();
            var end = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Assert.True(send((reply, isEnd, echo, payload) =>
            {
                if (isEnd)
                    end.TrySetResult(payload);
                else
                    rows.Add((T)(object)reply);
            }));
            Assert.True(end.Task.Wait(Timeout), "no end of the reply");
            return (rows, end.Task.Result);
        }
    }
}
