using System.Collections.Generic;
using MilaBex;

namespace SyvaDex
{
    public sealed partial class DiagnosticsViewModel
    {
        /// <summary>
        /// The window starts (Diagnostics.UFT_StartDiagnostics): one row per link of the API,
        /// named after the link and headed by its configured end point; the window's timer fills
        /// their counters.
        /// </summary>
        public void UFT_Initialize()
        {
            var api = NorenStores.Noren_ApiMain;
            ReqInfo = new BrokerInfo("Request", api?._req_endpoint);
            OrdInfo = new BrokerInfo("Order", api?._order_endpoint);
            FeedInfo = new BrokerInfo("Feed", api?._feed_endpoint);
            TchLineInfo = new BrokerInfo("TouchLine", api?._touchline_endpoint);
            BrokersInfo.Clear();
        }

        /// <summary>
        /// Depth (DOM) ticks of the "exchange|token" instruments: a non-zero flag subscribes them,
        /// zero drops the subscriptions.
        /// </summary>
        public void UFT_SubscribeDomHandler(List<string> DomTickExchInst, int iFlag)
        {
            if (DomTickExchInst == null)
                return;
            foreach (string exchInst in DomTickExchInst)
            {
                string[] parts = (exchInst ?? string.Empty).Split('|');
                if (parts.Length < 2)
                    continue;
                if (iFlag != 0)
                    FeedBroker.SubscribeFor_DEPTH_Update(parts[0], parts[1], false);
                else
                    FeedBroker.UnSubscribeFor_DEPTH_Update(parts[0], parts[1], false);
            }
        }

        /// <summary>
        /// The rows of the other connections (chart and plug-in links) are dropped; the window's
        /// next tick lists the connections present now.
        /// </summary>
        public void UFT_InitializeChartWorkspaceData()
        {
            BrokersInfo.Clear();
        }
    }
}
