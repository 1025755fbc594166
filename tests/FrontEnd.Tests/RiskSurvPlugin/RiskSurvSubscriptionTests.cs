using System.Collections.Concurrent;
using CozyMQFramework;
using MilaBex;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.RiskSurvPlugin
{
    /// <summary>
    /// The dashboard's live "RS" subscription as the plug-in makes it (SubHandler: name "Risk
    /// Survillence", key ["RS"], on the request end point) through the host's INorenApi
    /// (MilaBex NorenApiMain), against a bare CozyMQ server on 127.0.0.1. NorenApiMain is
    /// process-wide, so this shares the MilaBex tests' collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class RiskSurvSubscriptionTests : IDisposable
    {
        readonly CozyServer server = new CozyServer(0);
        readonly BlockingCollection<string[]> subscribed = new BlockingCollection<string[]>();
        readonly NorenApiMain api;

        public RiskSurvSubscriptionTests()
        {
            server.OnSubscribe = (client, key) => subscribed.Add(key);
            server.Start();
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("Test", new Notify(), string.Empty, false);
            Assert.True(api.CreateConnection());
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        [Fact]
        public void PushUnderRS_ReachesThePluginsCallback_UntilUnsubscribed()
        {
            INorenApi norenApi = api;
            var pushed = new BlockingCollection<RedGetParamInput>();
            OnElseMessage onUpdate = (publish, key) => pushed.Add((RedGetParamInput)publish);

            Assert.True(norenApi.NorenApi_AddSubscription("Risk Survillence", norenApi.GetRequestEndPoint(), new[] { "RS" },
                new NorenApiSubscription<RedGetParamInput>(onUpdate)));
            Assert.True(subscribed.TryTake(out string[] key, TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "RS" }, key);

            var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, new RedGetParamInput { EntityId = "C-ACC1", Segment = "NSE", Cash = 123456 });
            Assert.Equal(1, server.Publish(new[] { "RS", "C-ACC1" }, stream.ToArray()));
            Assert.True(pushed.TryTake(out RedGetParamInput update, TimeSpan.FromSeconds(10)));
            Assert.Equal("C-ACC1", update.EntityId);

            Assert.True(norenApi.NorenApi_RemoveSubscription("Risk Survillence", norenApi.GetRequestEndPoint(), new[] { "RS" }, true));
            Assert.True(SpinWait.SpinUntil(() => server.Publish(new[] { "RS", "C-ACC1" }, stream.ToArray()) == 0, TimeSpan.FromSeconds(10)));
        }

        sealed class Notify : NorenApiNotify
        {
        }
    }
}
