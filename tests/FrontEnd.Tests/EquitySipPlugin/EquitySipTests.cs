using EquitySipPlugin;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.EquitySipPlugin
{
    /// <summary>
    /// The SIP book's store, through the plug-in's own SipStore. The plug-in keeps its APIs and rows in
    /// statics (EquitySipPluginStores, SipStore.SipItemsList), so these tests share one collection with
    /// those against the stand-in.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class EquitySipTests
    {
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
    }

    /// <summary>
    /// The SIP jobs against the trading-server stand-in: the create/modify form's SIP
    /// (CreateEquitySipViewModel.BuildSipDetails) sent by the plug-in's ReqHandler through the host's
    /// NorenApiMain, each reply read as the book's handlers read it (SipStore's lines ask the host,
    /// IUFTActions, whose members take WPF types: the rows are checked as they come).
    /// </summary>
    [Collection("MilaBex API layer")]
    public class EquitySipStandInTests : IDisposable
    {
        readonly PluginSession session = new PluginSession("DLR1", "Dealer@123", "BRK1");

        public EquitySipStandInTests()
        {
            EquitySipPluginStores.NorenApi = session.Api;
        }

        public void Dispose()
        {
            EquitySipPluginStores.NorenApi = null;
            session.Dispose();
        }

        static CreateEquitySipViewModel Form(string name)
        {
            var vm = new CreateEquitySipViewModel { SipName = name, AccountId = "ACC1", Frequency = 3, EndPeriod = 12, Price = 1250.5 };
            vm.AddUpdateBasketItem(new ScripData { Exchange = "NSE", Token = "2885", TradingSymbol = "RELIANCE-EQ" });
            return vm;
        }

        /// <summary>Places the form's SIP (esreg); gives the id of the OK ack.</summary>
        ulong Place(CreateEquitySipViewModel vm)
        {
            var ack = Assert.Single(PluginSession.Collect<SIPAck>(cb => ReqHandler.PlaceSipBasket(cb, vm.BuildSipDetails())).Rows);
            Assert.Equal("OK", ack.ReqStatus);
            return Assert.Single(ack.Sipids);
        }

        [Fact]
        public void PlacedSip_ComesBackByItsId_TheModifiedOneIsListedForTheBroker_AndACancelledOneIsGone()
        {
            ulong id = Place(Form("Blue"));
            Place(Form("Green"));

            // As OnSipAck does: the ack's id asks for its details (esdets).
            var sip = Assert.Single(PluginSession.Collect<SIPDetails>(cb => ReqHandler.GetSipBasketDetails(cb, id)).Rows);
            Assert.Equal((id, "Blue", "ACC1", "DLR1", "BRK1", 3, 12), (sip._Internal.Sipid, sip.SipName, sip.AcctId, sip.UserId, sip.BrokerId, sip.Frequency, sip.EndPeriod));
            Assert.Equal(("RELIANCE-EQ", 125050L), (Assert.Single(sip.Scrips).TradingSymbol, sip.Scrips[0].PriceToFill));

            var vm = new CreateEquitySipViewModel();
            vm.LoadSipItem(new EquitySIPItems { SIPId = id.ToString(), SipName = "Blue", AccId = "ACC1", Frequency = "Monthly", EndPeriod = 12 });
            vm.AddUpdateBasketItem(new ScripData { Exchange = "NSE", Token = "11536", TradingSymbol = "TCS-EQ" });
            vm.EndPeriod = 36;
            var modified = Assert.Single(PluginSession.Collect<SIPAck>(cb => ReqHandler.PlaceModifySipBasket(cb, vm.BuildSipDetails())).Rows);
            Assert.Equal(("OK", id), (modified.ReqStatus, Assert.Single(modified.Sipids)));

            // A branch log-in (3) lists by broker (eslstDt): one ByteFields, a SIPDetails per SIP.
            var list = Assert.Single(PluginSession.Collect<ByteFields>(cb => ReqHandler.GetSipOrdersDetailsOnRecovery(cb, 3)).Rows);
            var sips = list.Keys.Select(EquityUtils.ProtoDeSerializer<SIPDetails>).ToList();
            Assert.Equal(new[] { "Blue", "Green" }, sips.Select(s => s.SipName).OrderBy(n => n));
            var blue = sips.Single(s => s._Internal.Sipid == id);
            Assert.Equal((36, "TCS-EQ"), (blue.EndPeriod, Assert.Single(blue.Scrips).TradingSymbol));

            // Cancel (escn): an OK ack with the id, and its details are refused from then on, with the end the book
            // (OnGetSipBasketDetailsResponse) takes for a SIP to drop: first byte 2.
            var cancelled = Assert.Single(PluginSession.Collect<SIPAck>(cb => ReqHandler.SendCancelSip(cb, id)).Rows);
            Assert.Equal(("OK", id), (cancelled.ReqStatus, cancelled.Sipids[0]));
            var after = PluginSession.Collect<SIPDetails>(cb => ReqHandler.GetSipBasketDetails(cb, id));
            Assert.Empty(after.Rows);
            Assert.Equal(2, after.End[0]);
        }
    }
}
