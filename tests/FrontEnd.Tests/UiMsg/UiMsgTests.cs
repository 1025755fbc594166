using System.Collections.Concurrent;
using MilaBex;
using OmsProtos;
using OmsServer;
using UiMsg;

namespace FrontEnd.Tests.UiMsg
{
    /// <summary>The recipients' keys that the sender's view model builds for each target type.</summary>
    public class UiMsgViewModelTests
    {
        [Fact]
        public void SubKeys_NameTheRecipientsOfEachTargetType()
        {
            var vm = new UiMsgViewModel();
            Assert.Equal(new[] { "UI_MSG", "0" }, vm.SetSubKey());

            vm.IsPrev = true;
            vm.SelectedPrivilegeIndex = 1;
            Assert.Equal(new[] { "UI_MSG", "2" }, vm.SetSubKey());
            // The privilege combo's index plus one is the code a user's privilege maps back from.
            vm.UserIdPrevMap["ADM2"] = 2;
            Assert.Equal(vm.EnabledPrev[vm.SelectedPrivilegeIndex], vm.GetPrevForUserId("ADM2"));

            vm.IsPrev = false;
            vm.IsUserSet = true;
            Assert.Equal(new[] { "UI_MSG", "6", "DLR1" }, vm.SetSubKey("DLR1"));
        }
    }

    /// <summary>
    /// ReqHandler.PublishUiMessage through NorenApiMain (the host's INorenApi) to the trading-server
    /// stand-in, which pushes the message to the UI_MSG subscribers its keys name; 007's UI_MSG
    /// route hands it to NorenApiNotify.OnGetUiMsgTypeUpdate. NorenApiMain is process-wide
    /// (NorenStore), hence the MilaBex collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class UiMsgPublishTests : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly NorenApiMain api;
        readonly Notify notify = new Notify();

        sealed class Notify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly BlockingCollection<(UiMsgData Message, string[] Key)> UiMessages = new BlockingCollection<(UiMsgData, string[])>();

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }

            public override void OnGetUiMsgTypeUpdate(UiMsgData message, string[] subscriptionKey)
                => UiMessages.Add((message, subscriptionKey));
        }

        public UiMsgPublishTests()
        {
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("UiMsgTest", notify, "CLI1", false);
            Assert.True(api.CreateConnection());
            Assert.True(ReqBroker.SendLogin("CLI1", "Client@123", string.Empty));
            Assert.True(notify.Login.Task.Wait(Timeout), "no login reply");
            Assert.Equal(NorenConstants.STATUS_OK, notify.Login.Task.Result.ReqStatus);
            UiMsgPlugnStores.NorenApi = api;
        }

        public void Dispose()
        {
            UiMsgPlugnStores.NorenApi = null;
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        (UiMsgData Message, string[] Key) Next()
        {
            Assert.True(notify.UiMessages.TryTake(out var item, Timeout), "no UI message came");
            return item;
        }

        /// <summary>
        /// The messages reach only the subscribers their keys name. The specific user is the one the user search
        /// (IReqApi.SendEntitySearchUserId, "crEtSrch:D:I") finds by the start of its id, with its privilege, taken in
        /// as OnSearchUserIdResponse does.
        /// </summary>
        [Fact]
        public void PublishedMessage_ReachesOnlyTheUiMsgSubscribersItsKeysName()
        {
            var vm = new UiMsgViewModel();
            vm.SetEnabledUser(Assert.Single(FrontEnd.Tests.PluginSession.Collect<EntityList>(cb => new ReqBroker().SendEntitySearchUserId(cb, "cl")).Rows));
            Assert.Equal(new[] { "CLI1" }, vm.EnabledUser);
            Assert.Equal(5u, vm.UserIdPrevMap["CLI1"]);
            vm.IsSpecificUser = true;
            vm.SelectedUser = vm.EnabledUser[0];
            // CLI1 is a client (privilege 5): it subscribes to [UI_MSG, 5].
            Assert.True(ReqBroker.SengUIMsgTypeSub(5));

            Assert.True(ReqHandler.PublishUiMessage(new UiMsgData { UiMsgType = 3, MsgStr = "masters only", UserPrivilege = 1 }, new[] { "UI_MSG", "1" }));
            Assert.True(ReqHandler.PublishUiMessage(new UiMsgData { UiMsgType = 3, MsgStr = "for DLR1", UserId = "DLR1", UserPrivilege = 6 }, new[] { "UI_MSG", "6", "DLR1" }));
            Assert.True(ReqHandler.PublishUiMessage(new UiMsgData { UiMsgType = 3, MsgStr = "to all" }, new[] { "UI_MSG", "0" }));
            Assert.True(ReqHandler.PublishUiMessage(new UiMsgData { UiMsgType = 1, TransType = "B", ExchSeg = "NSE", TradingSymbol = "RELIANCE-EQ", RecoPrice = "2450.50", UserId = vm.SelectedUser, UserPrivilege = 6, SrcUserId = "ADMIN1" }, vm.SetSubKey()));

            var all = Next();
            Assert.Equal("to all", all.Message.MsgStr);
            Assert.Equal(new[] { "UI_MSG", "5" }, all.Key);
            var call = Next().Message;
            Assert.Equal((1, "B", "NSE", "RELIANCE-EQ", "2450.50", "CLI1"), (call.UiMsgType, call.TransType, call.ExchSeg, call.TradingSymbol, call.RecoPrice, call.UserId));
        }
    }
}
