using System.Text;
using CozyMQFramework;
using EquitySipPlugin;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.EquitySipPlugin
{
    /// <summary>
    /// The SIP book's store and the create/modify form's requests, through the plug-in's own
    /// SipStore, CreateEquitySipViewModel and ReqHandler. The plug-in keeps its APIs in static
    /// EquitySipPluginStores, so these tests share one collection.
    /// </summary>
    [Collection("EquitySipPlugin")]
    public class EquitySipTests
    {
        /// <summary>Host API that records what the plug-in sends.</summary>
        sealed class RecordingNorenApi : INorenApi
        {
            public readonly List<(string Request, byte[] Payload, byte[] Echo)> Sent = new();
            public string GetRequestEndPoint() => "req";
            public string GetOrderEndPoint() => "ord";
            public string GetUserId() => "DLR1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "RGN1";
            public void NorenApi_RegisterRequest(string sRequest, CozyServiceCallback callback, string endPoint) { }
            public bool NorenApi_SendRequest(string sLog, string endPoint, string sRequest, byte[] payload, byte[] echoBack = null)
            {
                Sent.Add((sRequest, payload, echoBack));
                return true;
            }
            public bool NorenApi_AddSubscription(string sName, string endPoint, string[] keys, CozyDeviceCallback callback) => true;
            public bool NorenApi_RemoveSubscription(string sName, string endPoint, string[] keys, bool bRemoveCallback) => true;
            public void Noren_AddToLog(string message, string category = "") { }
        }

        readonly RecordingNorenApi api = new RecordingNorenApi();

        public EquitySipTests()
        {
            EquitySipPluginStores.NorenApi = api;
        }

        /// <summary>A SIP as the server sends it in the eslstDt reply's ByteFields keys.</summary>
        static byte[] SipReply(ulong sipid, string name, int frequency, int endPeriod, int periodsDone)
        {
            var sip = new SIPDetails { SipName = name, AcctId = "CLI1", Frequency = frequency, EndPeriod = endPeriod };
            sip._Internal = new SIPInternal { Sipid = sipid, Period = periodsDone };
            return EquityUtils.ProtoSerialize(sip);
        }

        [Fact]
        public void SipReply_AddsOneRowPerSipId_AndALaterReplyUpdatesIt()
        {
            var store = new SipStore();

            store.AddUpdateEquitySipItems(EquityUtils.ProtoDeSerializer<SIPDetails>(SipReply(42, "Blue", 3, 12, 5)));
            var row = Assert.Single(SipStore.SipItemsList);
            store.AddUpdateEquitySipItems(EquityUtils.ProtoDeSerializer<SIPDetails>(SipReply(42, "Blue", 1, 12, 6)));

            Assert.Same(row, Assert.Single(SipStore.SipItemsList));
            Assert.Equal("42", row.SIPId);
            Assert.Equal("Weekly", row.Frequency);
            Assert.Equal(6, row.Period);
        }

        [Fact]
        public void CancelledSip_IsRemovedFromRowsAndKeys()
        {
            var store = new SipStore();
            store.AddUpdateEquitySipItems(EquityUtils.ProtoDeSerializer<SIPDetails>(SipReply(7, "A", 0, 10, 0)));
            store.AddUpdateEquitySipItems(EquityUtils.ProtoDeSerializer<SIPDetails>(SipReply(8, "B", 0, 10, 0)));

            store.DeleteInvalidData("7");

            Assert.Equal("8", Assert.Single(SipStore.SipItemsList).SIPId);
            Assert.Null(store.GetEquitySipItems("7"));
        }

        [Fact]
        public void SipList_ForABranchLogin_IsFilteredByBroker()
        {
            ReqHandler.GetSipOrdersDetailsOnRecovery(null, 3);

            var sent = Assert.Single(api.Sent);
            Assert.Equal("eslstDt", sent.Request);
            var ack = EquityUtils.ProtoDeSerializer<SIPAck>(sent.Payload);
            Assert.Equal("BRK1", ack.BrokerId);
            Assert.False(ack.ShouldSerializeUserId());
        }

        [Fact]
        public void CreateSip_SendsEsregWithTheBasket_AmountsInPaise()
        {
            var vm = new CreateEquitySipViewModel();
            vm.SipName = "Monthly Blue";
            vm.AccountId = "CLI1";
            vm.Frequency = 3;
            vm.EndPeriod = 12;
            vm.Price = 1250.5;
            vm.AddUpdateBasketItem(new ScripData { Exchange = "NSE", Token = "22", TradingSymbol = "ACC-EQ" });
            vm.IsAmount = false;
            vm.IsQty = true;
            vm.Qty = 10;
            vm.AddUpdateBasketItem(new ScripData { Exchange = "NSE", Token = "11", TradingSymbol = "ABB-EQ" });

            Assert.True(vm.SendSip());

            var sent = Assert.Single(api.Sent);
            Assert.Equal("esreg", sent.Request);
            var sip = EquityUtils.ProtoDeSerializer<SIPDetails>(sent.Payload);
            Assert.Null(sip._Internal);
            Assert.Equal(("Monthly Blue", "CLI1", 3, 12), (sip.SipName, sip.AcctId, sip.Frequency, sip.EndPeriod));
            Assert.Equal(2, sip.Scrips.Count);
            var byAmount = sip.Scrips.Single(s => s.Token == "22");
            Assert.Equal(125050, byAmount.PriceToFill);
            Assert.False(byAmount.ShouldSerializeQtyToFill());
            var byQty = sip.Scrips.Single(s => s.Token == "11");
            Assert.Equal(10, byQty.QtyToFill);
            Assert.False(byQty.ShouldSerializePriceToFill());
        }

        [Fact]
        public void ModifySip_SendsEsmodWithTheLoadedSipsIdAndLines()
        {
            var row = new EquitySIPItems { SIPId = "42", SipName = "Blue", AccId = "CLI1", Frequency = "Fortnightly", EndPeriod = 24 };
            row.ScripData.Add(new EquityScripItems { Exchange = "NSE", Token = "22", TrdSym = "ACC-EQ", Price = "125.50", IsAmount = true });
            var vm = new CreateEquitySipViewModel();

            vm.LoadSipItem(row);
            vm.EndPeriod = 36;
            Assert.True(vm.SendSip());

            var sent = Assert.Single(api.Sent);
            Assert.Equal("esmod", sent.Request);
            Assert.Equal("42", Encoding.ASCII.GetString(sent.Echo));
            var sip = EquityUtils.ProtoDeSerializer<SIPDetails>(sent.Payload);
            Assert.Equal(42UL, sip._Internal.Sipid);
            Assert.Equal(("Blue", "CLI1", 2, 36), (sip.SipName, sip.AcctId, sip.Frequency, sip.EndPeriod));
            Assert.Equal(12550, Assert.Single(sip.Scrips).PriceToFill);
            Assert.Equal(24, row.EndPeriod);
        }
    }
}
