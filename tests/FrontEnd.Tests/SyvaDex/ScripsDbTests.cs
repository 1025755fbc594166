using System.Collections.Frozen;
using System.Reflection;
using MilaBex;
using OmsProtos;
using OmsServer;
using SyreVex;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The scrip db as the program fills it at start-up: LoginHelper asks the server (here the
    /// stand-in) for each exchange's scrips, ScripsStore keeps a ScripData per record, and
    /// BuildScripIndexes indexes a MarketWatchItem of each by "exchange|token" and inserts it into
    /// ScripsDb, whose searches read the rows back through that index. The store's own steps run on
    /// the WPF dispatcher and touch WPF types (LoginPrefPage's counters, UFT_Helper, NorenStores'
    /// type initializer), so the test takes those steps itself; ScripsDb and its SQL run as in the
    /// program.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class ScripsDbTests : IDisposable
    {
        readonly TradingServer server = new TradingServer { TickIntervalMs = 0 };
        readonly LoginNotify notify = new LoginNotify();
        readonly NorenApiMain api;
        readonly ScripsDb db = new ScripsDb(string.Empty);

        public ScripsDbTests()
        {
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("Test", notify, string.Empty, false);
            Assert.True(api.CreateConnection());
            Assert.True(ReqBroker.SendLogin("ADMIN1", "Admin@123", string.Empty));
            Assert.True(notify.LoggedIn.Wait(TimeSpan.FromSeconds(10)));

            var byToken = new Dictionary<string, MarketWatchItem>();
            foreach (Scripdetails scrip in new[] { "NSE", "BSE", "NFO" }.SelectMany(Download))
            {
                var item = new MarketWatchItem(new ScripData(scrip.Scripupdate, scrip.ExchSeg, scrip.Token));
                byToken.Add(scrip.ExchSeg + "|" + scrip.Token, item);
                db.InsertScrip(item);
            }
            typeof(ScripsStore).GetField("ScripsByToken", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, byToken.ToFrozenDictionary());
        }

        public void Dispose()
        {
            db.CloseConnection();
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        sealed class LoginNotify : NorenApiNotify
        {
            public readonly ManualResetEventSlim LoggedIn = new ManualResetEventSlim();

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (isEndOfResponse) LoggedIn.Set();
            }
        }

        static List<Scripdetails> Download(string exchange)
        {
            var scrips = new List<Scripdetails>();
            using var done = new ManualResetEventSlim();
            Assert.True(ReqBroker.Send_GetScripsRequest((reply, isEnd, echo, payload) =>
            {
                if (isEnd) done.Set();
                else scrips.Add((Scripdetails)reply);
            }, exchange, 0));
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)), exchange + " scrips never closed");
            return scrips;
        }

        static string[] Keys(List<object> items) => items.Cast<MarketWatchItem>().Select(i => i.Exchange + "|" + i.Token).ToArray();

        /// <summary>
        /// As the search boxes ask (ScripSearchBox and UFTDb need WPF): by symbol (the shorter token first), by token
        /// in a segment, a number in every segment as a strike, unknown text nothing; the search box's symbol-name
        /// mode, then its lookups without autocomplete (by rank).
        /// </summary>
        [Fact]
        public void Scrips_AreFound_BySymbol_ByTokenInSegment_AndByStrike()
        {
            Assert.Equal(new[] { "NSE|2885", "BSE|500325" }, Keys(db.GetScrips("RELIANCE", ExchangePref.AllExchs, true, string.Empty, false, false)));
            Assert.Equal(new[] { "NSE|2885" }, Keys(db.GetScrips("2885", "[ExchangeSearch] = 'NSE&'", true, true, string.Empty, false, "Token")));
            // Symbol within a segment, the filter UFTDb makes of a plug-in's "NSE".
            Assert.Equal(new[] { "NSE|2885" }, Keys(db.GetScrips("RELIANCE", "[ExchangeSearch] = 'NSE&'", true, string.Empty, false, false)));
            // A contract's rank counts down the seconds to its expiry as it is inserted, so the two legs' order is the clock's.
            Assert.Equal(new[] { "NFO|35002", "NFO|35003" }, Keys(db.GetScrips("24000", ExchangePref.AllExchs, true, string.Empty, false, false)).Order());
            Assert.Equal(new[] { "24000.00" }, db.GetStrikePrices("NFO", "NIFTY", "26-DEC-2030"));
            Assert.Empty(db.GetScrips("NOSUCH", ExchangePref.AllExchs, true, string.Empty, false, false));
            Assert.Equal(new[] { "NSE|1594" }, Keys(db.GetScrips("INFY", "[ExchangeSearch] = 'NSE&'", true, false, string.Empty, false, null)));
            Assert.Equal(new[] { "NFO|35201", "NSE|1594" }, Keys(db.GetScripsByToken("INFY", false)));
            Assert.Equal(new[] { "NSE|2885" }, Keys(db.GetScripsByTokenMatch("2885", false)));
        }

        /// <summary>
        /// A contract by its parts (GetTokenSeg), as ScripsStore.GetDerivative asks for an option (it reaches
        /// NorenStores, which needs WPF): the strike as double.ToString() or the strike list gives it; then as
        /// AddScripControl's instrument row asks for a future (it needs WPF): the expiries, the expiry's option types,
        /// their strikes, then the contract; the spread of the same expiry is no second match.
        /// </summary>
        [Fact]
        public void Contracts_AreFound_ByTheirParts()
        {
            Assert.Equal("NFO|35002", db.GetTokenSeg("NFO", null, "NIFTY", "OPTIDX", "CE", null, "24000", "26-DEC-2030"));
            Assert.Equal("NFO|35003", db.GetTokenSeg("NFO", null, "NIFTY", "OPTIDX", "PE", null, "24000.00", "26-DEC-2030"));
            Assert.Equal(string.Empty, db.GetTokenSeg("NFO", null, "NIFTY", "OPTIDX", "CE", null, "24100", "26-DEC-2030"));
            Assert.Equal(string.Empty, db.GetTokenSeg("NFO", null, "NIFTY", "OPTIDX", "CE", null, "24000", "25-DEC-2031"));
            Assert.Equal(new[] { "26-DEC-2030", "30-JAN-2031" }, db.GetExpiryDates("NFO", "NIFTY", "FUTIDX", string.Empty));
            Assert.Equal(new[] { "XX" }, db.GetOptionTypes("NFO", "NIFTY", "FUTIDX", "26-DEC-2030"));
            Assert.Equal(new[] { "0.00" }, db.GetStrikePrices("NFO", "NIFTY", "FUTIDX", "26-DEC-2030", "XX"));
            Assert.Equal("NFO|35001", db.GetTokenSeg("NFO", null, "NIFTY", "FUTIDX", "XX", null, "0.00", "26-DEC-2030"));
        }
    }
}
